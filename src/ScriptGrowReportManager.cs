/*
 * Shows a list of horse growth reports one at a time in a popup. Instance finds the "GrowRecord"
 * object or instantiates the prefab under the UI root. LoadReportData(list) stores the reports and
 * shows the first one. Next, Previous and OK move currentIndex and pass the chosen dictionary to
 * LoadReportData(IDictionary), which fills the horse details, skill logs, open skills and facility
 * levels. PopulateHorseData animates six stat bars from the report's growth values to the current
 * ones, then turns the horse camera off after 1.5 seconds. OK on the last report destroys the
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class ScriptGrowReportManager : MonoBehaviour
{
    #region GITHUB_MAINTENANCE_NEEDED

    /// <summary>
    /// SetAwardData picks one of these sprites for each slot, by the list a race came from.
    /// </summary>
    private const string RACE_GRADE_SPRITE_G1 = "icon_userProfile_record_g1";
    private const string RACE_GRADE_SPRITE_G2 = "icon_userProfile_record_g2";
    private const string RACE_GRADE_SPRITE_G3 = "icon_userProfile_record_g3";



    [SerializeField]
    private UILabel Awards = null;

    [SerializeField]
    private UILabel Win = null;

    [SerializeField]
    private UILabel Prize = null;

    [SerializeField]
    private UILabel Lose = null;

    [SerializeField]
    private UILabel fieldWeeks = null;

    [SerializeField]
    private UILabel totalWeeks = null;

    [SerializeField]
    private UILabel grazingWeeks = null;

    [SerializeField]
    private UILabel trainWeeks = null;

    [SerializeField]
    private UILabel horseName = null;

    [SerializeField]
    private UILabel horseSex = null;

    [SerializeField]
    private UILabel horseAge = null;

    [SerializeField]
    private UIGrid RecordsGrid = null;

    [SerializeField]
    private StatsBarController progressBars = null;

    [SerializeField]
    private UnityEngine.Transform BasicDetailHorse = null;

    [SerializeField]
    private List<HorseSkillManager> listSkills = null;

    [SerializeField]
    private ScriptHorseTraining horseModel = null;

    [SerializeField]
    private GUIButton nextButton = null;

    [SerializeField]
    private GUIButton backButton = null;

    [SerializeField]
    private UILabel dataCount = null;

    [SerializeField]
    private UnityEngine.Transform FacilityArray = null;

    /// <summary>
    /// Award slots, paired by index with iconNationsArray; SetAward fills the same index in both
    /// arrays.
    /// </summary>
    [SerializeField]
    private UnityEngine.Transform[] VictoriesArray = null;

    [SerializeField]
    private UnityEngine.Transform[] iconNationsArray = null;

    [SerializeField]
    private UILabel TitleText = null;

    [SerializeField]
    private Camera horseCamera = null;

    [SerializeField]
    private Transform tfSpeed = null;

    [SerializeField]
    private Transform tfStamina = null;

    [SerializeField]
    private Transform tfGuts = null;

    [SerializeField]
    private Transform tfPower = null;

    [SerializeField]
    private Transform tfGate = null;

    [SerializeField]
    private Transform tfTemper = null;

    [SerializeField]
    private UISprite spturf_training = null;

    [SerializeField]
    private UISprite spdirt_training = null;

    [SerializeField]
    private UISprite spwoodchip_training = null;

    [SerializeField]
    private UISprite sppolytrack_training = null;

    [SerializeField]
    private UISprite sphill_training = null;

    [SerializeField]
    private UISprite spgate_training = null;

    [SerializeField]
    private UISprite spswimming_pool_training = null;

    [SerializeField]
    private UISprite sptreadmill_training = null;

    [SerializeField]
    private UISprite spwater_treadmill_training = null;

    [SerializeField]
    private UISprite spforest_pass_training = null;

    [SerializeField]
    private UISprite spforest_grazing = null;

    [SerializeField]
    private UISprite okieSprite = null;

    #endregion
    /// <summary>
    /// Position in listReportData. LoadReportData(list) resets it to 0, and the Next and Previous
    /// handlers move it.
    /// </summary>
    private int currentIndex = 0;



    List<IDictionary> listReportData = new List<IDictionary>();
    static ScriptGrowReportManager instance = null;

    // Developer usable
    #region PUBLIC_MEMBER_METHODS
    public static ScriptGrowReportManager Instance
    {
        // Because of Unity's overloaded null check, a destroyed popup counts as null here, so it
        // is found or instantiated again.
        get
        {

            if (instance == null)
            {
                GameObject growRecord = GameObject.Find("GrowRecord");

                if (growRecord == null)
                {
                    growRecord = UnityEngine.Object.Instantiate(ResourcesManager.Load("Prefabs/GrowRecord2", true)) as GameObject;
                    // Renamed so that the next GameObject.Find("GrowRecord") locates this copy.
                    growRecord.name = "GrowRecord";
                    growRecord.transform.parent = UIRoot.Instance.transform;
                    growRecord.transform.localPosition = Vector3.zero;
                    growRecord.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    ScriptCameraPopup.Instance.AddToCamera(growRecord);
                }

                instance = growRecord.GetComponent<ScriptGrowReportManager>();
            }
            return instance;
        }
    }

    void Start()
    {
        // Clicks on these buttons go straight to the navigation handlers. OnClickOK is registered
        // as the back action.
        nextButton.onClick = OnClickNextReport;
        backButton.onClick = OnClickPreviousReport;
        ScriptBackButtonManager.AddBackFunctionWithoutKey(OnClickOK);

        // Turns 0 through 26 inclusive show the last-year title; every other turn shows the
        // current-year title.
        if (DataManager.loginUserInfo.turnEntity.turn >= 0 && DataManager.loginUserInfo.turnEntity.turn <= 26)
        {
            TitleText.text = TextDefine.LABEL_REPORT_TITLE_LAST_YEAR;

        }
        else
        {
            TitleText.text = TextDefine.LABEL_REPORT_TITLE_CURRENT_YEAR;
        }

    }


    #region OnEnable
    void OnEnable()
    {
        // PopulateHorseData later schedules TurnOffCamera, so re-enabling the popup turns the
        // camera back on.
        horseCamera.gameObject.SetActive(true);
    }
    #endregion

    public void Show(int horseID)
    {
    }


    void LoadReportData(IDictionary data)
    {
        // Found by reference. The button reads OK on the last report and Next otherwise; with an
        // empty list, -1 equals Count - 1, so it reads OK.
        int idx = this.listReportData.FindIndex(p => p == data);
        okieSprite.spriteName = idx == this.listReportData.Count - 1 ? "btn_text_OK" : "btn_text_Next";
        okieSprite.MakePixelPerfect();
        // Cleared here; the navigation callers write the counter right after this call.
        dataCount.text = string.Empty;


        if (data != null)
        {
            Debug.Log(Json.Serialize(data));
            PopulateHorseData(data);
            PopulateSkillRecord(data);
            PopulateSkillData(data);
            PopulateFacilityInfomation(data);
        }

        if (FENVELIX.Singleton<SceneManager>.Instance.currentScene == "Stables")
            StableManager.Instance.SwitchToStableMode();
    }

    /// <summary>
    /// Reads three views of the same report: report_growth holds the earlier growth, current_growth
    /// the new growth, and the top level holds the totals and horse_id. Name, sex and age come from
    /// the DataManager.horseList entry with the same horse_id.
    /// </summary>
    public void PopulateHorseData(IDictionary data)
    {
        if (data != null)
        {

            if (data["character_serif"] is IDictionary)
            {
                IDictionary message = data["character_serif"] as IDictionary;                
                PopupManager.startPopup(message["popup"] as IList);
            }

            HorseEntity oldEntity = Utils.GetObject<HorseEntity>(data["report_growth"] as IDictionary);
            HorseEntity newEntity = Utils.GetObject<HorseEntity>(data["current_growth"] as IDictionary);
            HorseEntity other = Utils.GetObject<HorseEntity>(data);
            HorseEntity currentHorse = DataManager.horseList.Find(p => p.horse_id == other.horse_id);

            newEntity.ageEntities = currentHorse.ageEntities;
            newEntity.name = currentHorse.name;
            newEntity.sex = currentHorse.sex;
            horseAge.text = newEntity.ageEntities.year + "";

            // Sex 1 is shown as female; any other value is shown as male.
            if (newEntity.sex == 1)
            {
                horseSex.text = TextDefine.HorseSex.FEMALE;                
            }
            else 
            {
                horseSex.text = TextDefine.HorseSex.MALE;                
            }

            horseName.text = newEntity.name;
            totalWeeks.text = other.total_training + "";
            // The ints are added before the string is appended, so 10 normal weeks plus 4 graze
            // weeks shows "14", not "104".
            fieldWeeks.text = other.nomal_training + other.graze_training + "";
            grazingWeeks.text = other.graze_training + "";
            trainWeeks.text = other.nomal_training + "";
            Win.text = other.win_count + "";
            Lose.text = other.race_count + "";
            Prize.text = Utils.GetFormatedMoney(other.get_money);

            // The order speed, stamina, guts, power, gate, temper sets the bar index i used in the
            // loop below.
            int[] newGrowthValue = new int[] { 
                newEntity.speed_growth,

                newEntity.stamina_growth,

                newEntity.guts_growth,

                newEntity.power_growth,

                newEntity.gate_growth,

                newEntity.temper_growth
            };

            int[] oldGrowthValue = new int[] { 
                oldEntity.speed_growth,

                oldEntity.stamina_growth,

                oldEntity.guts_growth,

                oldEntity.power_growth,

                oldEntity.gate_growth,

                oldEntity.temper_growth
            };

            HorseEntity oldRankEntity = Utils.GetObject<HorseEntity>(data["current_rank"] as IDictionary);

            string[] rankEntity = new string[] { 
                oldRankEntity.speed_rank,
                
                oldRankEntity.stamina_rank,
                
                oldRankEntity.guts_rank,
                
                oldRankEntity.power_rank,
                
                oldRankEntity.gate_rank,
                
                oldRankEntity.temper_rank
            };
            for (int i = 0; i < oldGrowthValue.Length; i++)
            {
                // Growth is stored scaled by 10000, so 4500 becomes a 0.45 bar fill. Each bar
                // animates from the old value to the new one over 3 seconds.
                float newValue = (float)newGrowthValue[i] / 10000;
                float oldValue = (float)oldGrowthValue[i] / 10000;
            
                progressBars.SetRank(i, rankEntity[i],45);
                Debug.Log("Current:" + newValue + " Previous:" + oldValue);
                progressBars.SetValueWithAnimation(i, 3f, newValue, oldValue, false, false,true);
            }

            SetAwardData(data);
            SetStatsLimit(data);

            horseCamera.gameObject.SetActive(true);
            horseModel.UpdateSkin(currentHorse);

        }

        // Runs even when data is null. Invoke finds TurnOffCamera by name, so renaming that method
        // silently stops the camera shutdown.
        horseModel.Anim.enabled = false;
        Invoke("TurnOffCamera",1.5f);
    }

    /// <summary>
    /// Does nothing without a cap_growth entry. MiniJSON gives integers as long, so each cap is
    /// unboxed as long before it is narrowed to int.
    /// </summary>
    private void SetStatsLimit(IDictionary data)
    {
        if (data.Contains("cap_growth"))
        {
            IDictionary listCap_growth = data["cap_growth"] as IDictionary;
            int limit_speedStats = (int)(long)listCap_growth["speed_cap_growth"];
            int limit_staminaStats = (int)(long)listCap_growth["stamina_cap_growth"];
            int limit_gutsStats = (int)(long)listCap_growth["guts_cap_growth"];
            int limit_powerStats = (int)(long)listCap_growth["power_cap_growth"];
            int limit_gateStats = (int)(long)listCap_growth["gate_cap_growth"];
            int limit_temperStats = (int)(long)listCap_growth["temper_cap_growth"];

            // Speed's cap is not set here; it is set only in the comparison below.
            progressBars.SetCap((int)StatsConverterEnum.stamina, limit_staminaStats);
            progressBars.SetCap((int)StatsConverterEnum.guts, limit_gutsStats);
            progressBars.SetCap((int)StatsConverterEnum.power, limit_powerStats);
            progressBars.SetCap((int)StatsConverterEnum.gate, limit_gateStats);
            progressBars.SetCap((int)StatsConverterEnum.temper, limit_temperStats);

            HorseEntity growth = Utils.GetObject<HorseEntity>(data["current_growth"] as IDictionary);

            // When growth has reached the cap, the extra icon shows and the cap is set to 0. For
            // example, a cap of 8000 with growth 8000 takes this branch, while growth 7999 calls
            // SetCapMax.
            if (limit_speedStats <= growth.speed_growth)
            {
                progressBars.ShowExtraIcon((int)StatsConverterEnum.speed);
                progressBars.SetCap((int)StatsConverterEnum.speed, 0);
            }
            else
            {
                progressBars.SetCapMax((int)StatsConverterEnum.speed);
            }

            if (limit_staminaStats <= growth.stamina_growth)
            {
                progressBars.ShowExtraIcon((int)StatsConverterEnum.stamina);
                progressBars.SetCap((int)StatsConverterEnum.stamina, 0);
            }
            else
            {
                progressBars.SetCapMax((int)StatsConverterEnum.stamina);
            }


            if (limit_gutsStats <= growth.guts_growth)
            {
                progressBars.ShowExtraIcon((int)StatsConverterEnum.guts);
                progressBars.SetCap((int)StatsConverterEnum.guts, 0);
            }
            else
            {
                progressBars.SetCapMax((int)StatsConverterEnum.guts);
            }

            if (limit_powerStats <= growth.power_growth)
            {
                progressBars.ShowExtraIcon((int)StatsConverterEnum.power);
                progressBars.SetCap((int)StatsConverterEnum.power, 0);
            }
            else
            {
                progressBars.SetCapMax((int)StatsConverterEnum.power);
            }

            if (limit_gateStats <= growth.gate_growth)
            {
                progressBars.ShowExtraIcon((int)StatsConverterEnum.gate);
                progressBars.SetCap((int)StatsConverterEnum.gate, 0);
            }
            else
            {
                progressBars.SetCapMax((int)StatsConverterEnum.gate);
            }

            if (limit_temperStats <= growth.temper_growth)
            {
                progressBars.ShowExtraIcon((int)StatsConverterEnum.temper);
                progressBars.SetCap((int)StatsConverterEnum.temper, 0);
            }
            else
            {
                progressBars.SetCapMax((int)StatsConverterEnum.temper);
            }
        }
    }

    
    /// <summary>
    /// Fills slot counter and then advances it. Once counter reaches VictoriesArray.Length, further
    /// awards are ignored.
    /// </summary>
    private void SetAward(ref int counter, string value, string spriteName)
    {
        if (counter < VictoriesArray.Length)
        {
            VictoriesArray[counter].gameObject.SetActive(true);
            VictoriesArray[counter].GetComponent<UISprite>().spriteName = spriteName;

            // Splits at every '$' and drops empty pieces, so "Derby$$icon" gives ["Derby",
            // "icon"]. The first piece becomes the label text, and the second, if present, the
            // icon sprite name.
            string[] splitVariances = value.Split("$$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            if (splitVariances.Length > 0)
                VictoriesArray[counter].GetComponentInChildren<UILabel>().text = splitVariances[0];
            if (splitVariances.Length > 1)
            {
                UISprite grade = iconNationsArray[counter].GetComponent<UISprite>();
                if (grade != null)
                {
                    grade.spriteName = splitVariances[1];
                    grade.gameObject.SetActive(true);
                }
            }
            else
            {
                UISprite grade = iconNationsArray[counter].GetComponent<UISprite>();
                if (grade != null)
                {
                    grade.gameObject.SetActive(false);
                }
            }

            counter++;
        }
    }

    /// <summary>
    /// Hides every slot first, then fills slots in g1, g2, g3 order with a shared counter k, so
    /// higher grades take the earlier slots.
    /// </summary>
    private void SetAwardData(IDictionary data)
    {
        for (int i = 0; i < VictoriesArray.Length; i++)
        {
            VictoriesArray[i].gameObject.SetActive(false);
        }
        int k = 0;
        if (data["g1"] is IList)
        {

            foreach (var item in (data["g1"] as IList))
                SetAward(ref k, item.ToString(), RACE_GRADE_SPRITE_G1);
        }

        if (data["g2"] is IList)
        {
            foreach (var item in (data["g2"] as IList))
                SetAward(ref k, item.ToString(), RACE_GRADE_SPRITE_G2);
        }

        if (data["g3"] is IList)
        {
            foreach (var item in (data["g3"] as IList))
                SetAward(ref k, item.ToString(), RACE_GRADE_SPRITE_G3);
        }
    }

    void TurnOffCamera()
    {
        horseCamera.gameObject.SetActive(false);
    }

    public void PopulateFacilityInfomation(IDictionary data)
    {
        if (data != null)
        {
            GrowReportAdditionalDataEntity entity = Utils.GetObject<GrowReportAdditionalDataEntity>(data);

            SetFacility(spturf_training, entity.turf_training);
            SetFacility(spdirt_training, entity.dirt_training);
            SetFacility(spwoodchip_training, entity.woodchip_training);
            SetFacility(sppolytrack_training, entity.polytrack_training);
            SetFacility(sphill_training, entity.hill_training);
            SetFacility(spgate_training, entity.gate_training);
            SetFacility(spswimming_pool_training, entity.swimming_pool_training);
            SetFacility(sptreadmill_training, entity.treadmill_training);
            SetFacility(spwater_treadmill_training, entity.water_treadmill_training);
            SetFacility(spforest_pass_training, entity.forest_pass_training);
            SetFacility(spforest_grazing, entity.graze_training);
        }
    }

    /// <summary>
    /// Passes the level to FacilityManagar and hides its background sprite in both branches.
    /// </summary>
    void SetFacility(UISprite target, int level)
    {
        if (level > 0)
        {
            target.GetComponent<FacilityManagar>().SetData(level);
            target.GetComponent<FacilityManagar>().GetSpriteBg.gameObject.SetActive(false);
        }
        else
        {
            target.GetComponent<FacilityManagar>().SetData(level);
            target.GetComponent<FacilityManagar>().GetSpriteBg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets every slot, then packs the open skills from slot 0. For example, skills [open,
    /// closed, open] fill slots 0 and 1.
    /// </summary>
    public void PopulateSkillData(IDictionary data)
    {
        if (data == null)
            return;

        List<HorseSkillEnity> horse_skills = Utils.GetList<HorseSkillEnity>(data["skill"] as IList);
        for (int i = 0; i < listSkills.Count; i++)
        {
            listSkills[i].gameObject.SetActive(false);
            listSkills[i].SetSkillDisable();
        }

        if (horse_skills.Count > 0)
        {
            int j = 0;
            for (int i = 0; i < horse_skills.Count; i++)
            {
                if (horse_skills[i].open == true)
                {
                    listSkills[j].gameObject.SetActive(true);

                    listSkills[j].SetSkillData(horse_skills[i]);

                    j++;
                }
            }
        }
    }

    public void OnClickOK()
    {
        // Acts as Next until the last report; on the last report it destroys the popup and removes
        // the blur.
        if (currentIndex + 1 < listReportData.Count)
        {
            OnClickNextReport();
        }
        else
        {
            Destroy(gameObject);
            ScriptCameraPopup.Instance.BlurOff();
        }
    }

    /// <summary>
    /// Each grade field holds a JSON string that is parsed into a list. Every entry gets a coloured
    /// grade tag and a trailing comma, and the final comma is trimmed.
    /// </summary>
    public void PopulateHorseAchivement(IDictionary data)
    {
        if (data == null)
            return;

        Debug.Log(Json.Serialize(data));

        IList g1_achievements = Json.Deserialize(data["g1"].ToString()) as IList;
        IList g2_achievements = Json.Deserialize(data["g2"].ToString()) as IList;
        IList g3_achievements = Json.Deserialize(data["g3"].ToString()) as IList;

        string combined_achievement = string.Empty;

        if (g1_achievements != null)
            foreach (var item in g1_achievements)
            {
                combined_achievement += "[c][3EBFBB]GI[-][/c]";
                combined_achievement = string.Format("{0}{1},", combined_achievement, item.ToString());

            }

        if (g2_achievements != null)
            foreach (var item in g2_achievements)
            {
                combined_achievement += "[c][F7505A]GII[-][/c]";
                combined_achievement = string.Format("{0}{1},", combined_achievement, item.ToString());

            }

        if (g3_achievements != null)
            foreach (var item in g3_achievements)
            {
                combined_achievement += "[c][A0DB8E]GIII[-][/c]";
                combined_achievement = string.Format("{0}{1},", combined_achievement, item.ToString());

            }

        if (combined_achievement.Length > 0) combined_achievement = combined_achievement.Substring(0, combined_achievement.Length - 1);
        Awards.text = combined_achievement;
    }

    /// <summary>
    /// Grid children are reused: child i shows log i, and the remaining children are hidden. A
    /// missing or null skill_logs list hides them all.
    /// </summary>
    public void PopulateSkillRecord(IDictionary data)
    {
        if (data == null)
            return;

        IList listTemp = data["skill_logs"] as IList;
        List<SkillHistoryEntity> listReportSkill = Utils.GetList<SkillHistoryEntity>(listTemp);

        for (int i = 0; i < RecordsGrid.transform.childCount; i++)
        {
            if (listReportSkill != null && i < listReportSkill.Count)
            {
                ShowSkillRecord(RecordsGrid.transform.GetChild(i), listReportSkill[i]);
            }
            else
            {
                RecordsGrid.transform.GetChild(i).gameObject.SetActive(false);
            }

        }
    }

    void ShowSkillRecord(Transform skillReportItem, SkillHistoryEntity entity)
    {
        skillReportItem.gameObject.SetActive(true);
        skillReportItem.GetComponent<SkillRecordItem>().SetData(entity);
    }

    /// <summary>
    /// Shows the first report with the counter "1/N" and the back button disabled; Next is also
    /// disabled when there is a single report. An empty list loads nothing and the counter reads
    /// "1/0".
    /// </summary>
    public void LoadReportData(List<IDictionary> list)
    {
        listReportData = list;

        if (list != null && list.Count > 0)
            LoadReportData(list[0]);
        currentIndex = 0;
        dataCount.text = (currentIndex + 1) + "/" + listReportData.Count;
        backButton.SetEnable(false);

        if (currentIndex + 1 == listReportData.Count)
            nextButton.SetEnable(false);
    }

    /// <summary>
    /// The back button is re-enabled only when the last report is reached.
    /// </summary>
    public void OnClickNextReport()
    {
        currentIndex++;
        LoadReportData(listReportData[currentIndex]);
        dataCount.text = (currentIndex + 1) + "/" + listReportData.Count;

        if (currentIndex + 1 == listReportData.Count)
        {
            nextButton.SetEnable(false);
            backButton.SetEnable(true);
        }
    }

    /// <summary>
    /// After any step back the back button is disabled and Next is enabled again.
    /// </summary>
    public void OnClickPreviousReport()
    {
        if (currentIndex > 0)
        {
            currentIndex--;
            LoadReportData(listReportData[currentIndex]);
            dataCount.text = (currentIndex + 1) + "/" + listReportData.Count;
            nextButton.SetEnable(true);
            backButton.SetEnable(false);
        }
    }
    #endregion
}
