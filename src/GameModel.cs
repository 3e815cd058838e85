/*
 * Turns a race result reply into the lists held by the GameModel singleton and into static fields
 * on DataManager and GameManager. ReceiveData takes the race section through the virtual
 * GetRaceData, then calls one extractor per part of the reply: race info, horses, goal,
 * commentary, lap time, money, skills, rewards, rankings and gacha. After that it calls callBack
 * with "success" and hides the loading overlay. Keys treated as optional are checked with Contains
 * or a null test, and the rest are expected to be present. Several extractors leave their earlier
 * value in place when their key is missing, so data from a previous race can persist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FENVELIX;

public class GameModel
{
    /// <summary>
    /// Members are turned into JSON keys with ToString, so renaming a member changes the key that
    /// is looked up.
    /// </summary>
    protected enum key_json
    {
        racedata,
        race_data,
        race_distance,
        race_ground,
        race_name,
        race_no,
        grade_name,
        last_3f,
        last_4f,
        gacha_lunch_info,
        world,
    }

    private static GameModel instance;
    /// <summary>
    /// Filled only through AddHorse; ReceiveData never clears it.
    /// </summary>
    private List<HorseBase> horses = new List<HorseBase>();

    public List<HorseResultData> listHorse;
    public List<GoalEntity> listGoalInfo;
    public List<Commentary> commentaries = new List<Commentary>();
    /// <summary>
    /// One list per horse, in key order "1" to n, holding that horse's integer time samples.
    /// </summary>
    public List<List<int>> listRaceData;
    public EventRankingEntity eventRank;

    /// <summary>
    /// These are static, so they are shared by every GameModel instance and read through the class,
    /// not the singleton.
    /// </summary>
    public static List<AfterRaceItemEntity> listBossReward;
    public static List<AfterRaceItemEntity> listRaceReward;

    public static JockeyBonusEntity jockeyBonusData;

    public List<LapTime> listLapTime;

    public HorseResultData horsePlayer = new HorseResultData();

    public static GameModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameModel();
            }
            return instance;
        }
    }

    public void AddHorse(HorseBase horse)
    {
        horses.Add(horse);
    }

    public HorseBase GetHorse(int i)
    {
        return horses[i];
    }
    public List<HorseBase> GetAllHorses()
    {
        return horses;
    }
    /// <summary>
    /// Virtual, so a subclass can find the race section under a different key; here it is the
    /// "racedata" entry of the reply.
    /// </summary>
    protected virtual IDictionary GetRaceData(IDictionary rst)
    {
        IDictionary data = rst;
        IDictionary race_data = data[key_json.racedata.ToString()] as IDictionary;

        return race_data;
    }

    /// <summary>
    /// Holds one caller at a time; each GameManager request overwrites it before starting.
    /// </summary>
    public Action<string> callBack;
    public GameModel()
    {
    }

    public virtual void ReceiveData(IDictionary rst)
    {
        IDictionary raceData = GetRaceData(rst);
        // Read from the top level of the reply, not from the race section; it is optional and
        // handled only when it is a dictionary.
        IDictionary gacha_lunch_info = rst[key_json.gacha_lunch_info.ToString()] as IDictionary;

        // GetRaceInfo must run before GetFinalMoney, because it creates DataManager.selectedRace
        // when that is null and GetFinalMoney writes into it.
        GetRaceInfo(raceData);
        GetHorse(raceData);
        GetGoalInfo(raceData);
        GetCommentaryData(raceData);
        GetLapTime(raceData);
        GetFinalMoney(raceData);
        GetInfoSkillHorseRace(rst);
        GetHorseUpPower(rst);
        // Only a real boolean counts. Any other value, including a string such as "true", sets the
        // flag to false.
        if (rst["show_button_save"] is bool)
        {
            GameManager.show_button_save_AfterRace = (bool)rst["show_button_save"];
        }
        else
        {
            GameManager.show_button_save_AfterRace = false;
        }
        GetItemBonus(rst);
        GetJockeyBonus(rst);
        GetEventRankingInfo(rst);
        GetOfficialRankingStatus(rst);
        if (gacha_lunch_info != null)
        {
            GetGachaLunchAnimationStatus(gacha_lunch_info);
        }

        if (callBack != null)
        {
            callBack("success");
        }
        // This runs after the callback, and also for requests that never showed the overlay.
        ScriptLongLoadingManager.Instance.LoadingOff();
    }

    protected void GetRaceInfo(IDictionary data)
    {
        IDictionary raceData = data["race_data"] as IDictionary;
        IDictionary race_Data = raceData["race"] as IDictionary;
        if (DataManager.selectedRace == null)
        {
            DataManager.selectedRace = new RaceEntity();
        }

        //grade info;
        if (raceData.Contains("grade"))
        {
            IDictionary grade_info = raceData["grade"] as IDictionary;
            DataManager.selectedRace.race_grade_name = grade_info[key_json.grade_name.ToString ()].ToString();
        }

        // Values go through ToString and int.Parse, so either JSON numbers or numeric strings
        // work. Non-numeric text throws FormatException.
        DataManager.selectedRace.race_no = int.Parse(race_Data[key_json.race_no.ToString()].ToString());
        DataManager.selectedRace.race_ground = int.Parse(race_Data[key_json.race_ground.ToString()].ToString());
        DataManager.selectedRace.track_id = int.Parse(race_Data["track_id"].ToString());
        DataManager.selectedRace.track_name = race_Data["track_name"].ToString();
        // Updated only when the key has a value; otherwise selectedRace keeps its previous
        // is_official_race.
        if (race_Data["is_official_race"] != null)
        {
            DataManager.selectedRace.is_official_race = bool.Parse(race_Data["is_official_race"].ToString());
        }
        // race_ground is 1-based: a value of 1 maps to the GroundType member with value 0.
        DataManager.groundType = (PathParams.GroundType)(DataManager.selectedRace.race_ground - 1);

        DataManager.raceDistance = int.Parse(race_Data[key_json.race_distance.ToString()].ToString());
        DataManager.last3f = int.Parse(raceData[key_json.last_3f.ToString()].ToString());
        DataManager.last4f = int.Parse(raceData[key_json.last_4f.ToString()].ToString());

        // A missing world key yields 0.
        DataManager.selectedRace.world = race_Data.Contains(key_json.world.ToString())
            ? int.Parse(race_Data[key_json.world.ToString()].ToString())
            : 0;
    }
    protected void GetHorse(IDictionary data)
    {
        IDictionary raceData = data["race_data"] as IDictionary;
        IDictionary result_data = data["result_data"] as IDictionary;
        IDictionary horses = raceData["horse"] as IDictionary;
        IDictionary time_data = raceData["time_data"] as IDictionary;
        listHorse = new List<HorseResultData>();
        listRaceData = new List<List<int>>();
        ObjectDictionary<HorseResultData> horseRaceData = new ObjectDictionary<HorseResultData>();
        // Horses are keyed by the strings "1" to n, where n is the number of horse entries.
        // result_data and time_data must contain the same keys.
        for (int i = 0; i < horses.Count; i++)
        {
            string name = (i + 1).ToString();
            IDictionary horse = horses[name] as IDictionary;
            IDictionary result = result_data[name] as IDictionary;

            // The result dictionary is added first and entry_data is passed to Update next. Skills
            // and jockey info are then set on horseRaceData.Top, and each is set only when present
            // with the expected type.
            horseRaceData.Add(result);

            horseRaceData.Update(horse["entry_data"]);

            if (result.Contains("skill") && result["skill"] is IList)
            {
                IList skill = (IList)result["skill"];
                horseRaceData.Top.horseSkills = Utils.GetList<HorseSkillEnity>(skill);
            }
            if (result.Contains("jockey_info") && result["jockey_info"] is IDictionary)
            {
                IDictionary ele = (IDictionary)result["jockey_info"];
                horseRaceData.Top.jockeyEntity = Utils.GetObject<JockeyEntity>(ele);
            }
            // Time samples that do not parse as integers are dropped by ListIntParse.
            listRaceData.Add(ListIntParse(time_data[name] as List<object>));
        }
        if (listRaceData.Count > 0)
        {
            // For example, a first horse with 120 time samples sets totalTime to 120.
            GameManager.totalTime = listRaceData[0].Count;
        }

        listHorse = horseRaceData.ToArary();
        horsePlayer = new HorseResultData();
        int rank = 0;
           // The player's horse is the one with the lowest goal_rank among horses whose user_id
           // matches the logged-in user. Owned ranks 3 and 7 give rank 3.
           List<HorseResultData> listPlayed = listHorse.Where (c => c.user_id == DataManager.loginUserInfo.id).ToList ();
        if (listPlayed != null && listPlayed.Count > 0)
        {
            rank = listPlayed.Min(p => p.goal_rank);
        }
        // With no owned horse, rank stays 0. In that case horsePlayer is a horse whose goal_rank
        // is 0, or an empty HorseResultData if no such horse exists.
        int index = listHorse.FindIndex(o => o.goal_rank == rank);
        if (index >= 0)
            horsePlayer = listHorse[index];
    }

    private void GetCommentaryData(IDictionary data)
    {
        List<object> raceData = ((IDictionary)data["race_data"])["commentary_data"] as List<object>;

        ObjectDictionary<Commentary> commentaryData = new ObjectDictionary<Commentary>();
        // When commentary_data is absent, commentaries keeps the previous race's entries;
        // GetLapTime and GetGoalInfo behave the same way.
        if (raceData != null)
        {


            foreach (object ele in raceData)
            {
                commentaryData.Add(ele);
            }
            commentaries = commentaryData.ToArary();
        }
    }
    private void GetLapTime(IDictionary data)
    {
        IDictionary raceData = data["race_data"] as IDictionary;
        List<object> goal = raceData["lap_time"] as List<object>;
        if (goal != null)
        {
            ObjectDictionary<LapTime> horseRaceData = new ObjectDictionary<LapTime>();
            for (int i = 0; i < goal.Count; i++)
            {

                horseRaceData.Add(goal[i]);
            }
            listLapTime = horseRaceData.ToArary();
        }
    }
    private void GetGoalInfo(IDictionary data)
    {
        IDictionary raceData = data["race_data"] as IDictionary;
        List<object> goal = raceData["goal"] as List<object>;
        ObjectDictionary<GoalEntity> horseRaceData = new ObjectDictionary<GoalEntity>();

        if (goal != null)
        {

            for (int i = 0; i < goal.Count; i++)
            {
                horseRaceData.Add(goal[i]);
            }
            listGoalInfo = horseRaceData.ToArary();
        }
    }

    private void GetInfoSkillHorseRace(IDictionary info)
    {
        if (info != null && info.Contains("use_skills"))
        {
            DataManager.listSkillUsed = Utils.GetList<HorseSkillEnity>(info["use_skills"] as IList);
        }
        else
        {
            DataManager.listSkillUsed = null;
        }

        if (info != null && info.Contains("open_skills"))
        {
            DataManager.listSkillOpen = Utils.GetList<HorseSkillEnity>(info["open_skills"] as IList);
        }
        else
        {
            DataManager.listSkillOpen = null;
        }
        // The before-race skill list is always reset. The used and open skill lists become null
        // when their key is absent.
        DataManager.listSkillBeforeRace = new List<int>();
        if (info != null && info.Contains("before_race_active"))
        {
            foreach (object ele in (info["before_race_active"] as IList))
            {
                DataManager.listSkillBeforeRace.Add(int.Parse(ele.ToString()));
            }
        }
    }
    protected void GetItemBonus(IDictionary info)
    {

        // Each reward list is static and emptied when its key is absent, so no earlier race's
        // rewards show.
        if (info.Contains("won_boss_bonus"))
        {
            listBossReward = Utils.GetList<AfterRaceItemEntity>(info["won_boss_bonus"] as IList);
        }
        else
        {
            listBossReward = new List<AfterRaceItemEntity>();
        }
        if (info.Contains("first_won_bonus"))
        {
            listRaceReward = Utils.GetList<AfterRaceItemEntity>(info["first_won_bonus"] as IList);
        }
        else
        {
            listRaceReward = new List<AfterRaceItemEntity>();
        }

        int telopBonus;
        // A positive campaign bonus is multiplied by Define.ICHI_MAN and formatted by
        // ConvertMoney. It is then appended to listRaceReward as an item that uses the default
        // image.
        if (info["campaign_bonus_money"] != null && int.TryParse(info["campaign_bonus_money"].ToString(), out telopBonus))
        {
            if (telopBonus > 0)
            {
                // Guards against Utils.GetList having returned null for first_won_bonus.
                if(listRaceReward == null)
                {
                    listRaceReward = new List<AfterRaceItemEntity>();
                }
                listRaceReward.Add(new AfterRaceItemEntity
                {
                    name = Utils.ConvertMoney(telopBonus * Define.ICHI_MAN),
                    defaultImage = true
                });
            }
        }
    }
    protected void GetJockeyBonus(IDictionary info)
    {
        // When the key is absent, the static jockeyBonusData keeps whatever an earlier race set.
        if (info.Contains("jockey_bonus"))
        {
            IDictionary bonus_info = info["jockey_bonus"] as IDictionary;
            jockeyBonusData = Utils.GetObject<JockeyBonusEntity>(bonus_info);
        }
    }

    private void GetOfficialRankingStatus(IDictionary info)
    {
        // RankAfterRace changes only when rank_status is present. It becomes null if the value is
        // not a dictionary, and its two bonus lists are replaced only when their keys have values.
        if (info.Contains("rank_status"))
        {

            IDictionary rankStatusData = info["rank_status"] as IDictionary;
            if (rankStatusData != null)
            {
                DataManager.RankAfterRace = Utils.GetObject<RankingStatusEntity>(rankStatusData);
                if (rankStatusData["list_bonus"] != null)
                {
                    IList list_bonus_data = (IList)rankStatusData["list_bonus"];
                    DataManager.RankAfterRace.list_bonus = Utils.GetList<RankUpBonusItem>(list_bonus_data);
                }
                if (rankStatusData["prize_race_rank"] != null)
                {
                    IList prize_race_rank_data = (IList)rankStatusData["prize_race_rank"];
                    DataManager.RankAfterRace.prize_race_rank = Utils.GetList<RankUpBonusItem>(prize_race_rank_data);                    
                }                
            }
            else
                DataManager.RankAfterRace = null;

        }
    }

    protected void GetGachaLunchAnimationStatus(IDictionary info)
    {
        if (info.Contains("type"))
        {
            // DataManager.gachaLunch must already exist, since only its fields are set here.
            DataManager.gachaLunch.gachaLunchAfterRaceType = int.Parse(info["type"].ToString());
        }

        if (info.Contains("message"))
        {
            DataManager.gachaLunch.gachaLunchAfterRaceMessage = info["message"].ToString();
        }
    }

    protected void GetEventRankingInfo(IDictionary info)
    {
        // When event_ranking_info is absent, eventRank keeps its previous value. It becomes null
        // when the value is not a dictionary.
        if (info.Contains("event_ranking_info"))
        {
            IDictionary event_ranking_info = info["event_ranking_info"] as IDictionary;

            if (event_ranking_info != null)
            {
                eventRank = Utils.GetObject<EventRankingEntity>(event_ranking_info);
            }
            else
                eventRank = null;
        }
    }
    private void GetFinalMoney(IDictionary data)
    {
        // A null final_money is stored as an empty string instead of null.
        DataManager.selectedRace.final_money = data["final_money"] == null
            ? string.Empty
            : data["final_money"].ToString();
    }
    protected void GetHorseUpPower(IDictionary info)
    {
        // Becomes null when horsedata is missing or is not a dictionary.
        GameManager.horseAfterRace = info["horsedata"] as IDictionary;
    }
    /// <summary>
    /// Keeps only the entries that parse as Int32, so the result can be shorter than the input. A
    /// null list throws.
    /// </summary>
    List<int> ListIntParse(List<object> lstObject)
    {
        List<int> list = new List<int>();

        for (int i = 0; i < lstObject.Count; i++)
        {
            int output;
            if (Int32.TryParse(lstObject[i].ToString(), out output))
            {
                list.Add(output);
            }
        }

        return list;
    }
}
