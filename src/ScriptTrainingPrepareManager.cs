/*
 * Runs the training preparation screen as a singleton. ShowTrainingDatas fills the track grid,
 * then GetTrainingBonus either reuses a per-horse bonus reply from a static cache or requests one.
 * OnGetTrainingBonusCallback feeds ChooseTrack and applies recommended settings, tutorial locks
 * and the skill-based difficulty limit. OnClickTraining, gated by readyToNext, then opens grazing
 * or requests the training result and loads the TrainingAnimation scene, with the selected horse,
 * track, difficulty and partner list shared through static DataManager fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScriptTrainingPrepareManager : MonoBehaviour 
{

    /// <summary>
    /// Set in Awake. The picker managers call UpdateStatsGraph through it, so it must exist before
    /// they receive OnCenterOnChild.
    /// </summary>
    public static ScriptTrainingPrepareManager Instance;

    public TrainingChooseRaceManager ChooseTrack;
    public UIButton TrainingButton;
    public delegate void FinishAction();
    /// <summary>
    /// Invoked after a bonus reply is processed and before the buttons are re-enabled; an error
    /// reply returns before reaching it.
    /// </summary>
    public FinishAction GetTrainingBonusFinish;

    public Transform RaceweekChooseDifficulty;
    [SerializeField]
    private UIButton RecommendedButton;
    [SerializeField]
    private UIButton BackButton;
    
    const int FOUR_WEEK = 4;
    const int EGHT_WEEk = 8;
    
    /// <summary>
    /// Each entry maps one horse id to its bonus reply. The list is null until an Awake runs and is
    /// replaced by every Awake, so the static clear methods need an instance to have woken first.
    /// </summary>
    private static List<Dictionary<int,IDictionary>> listCachedTrainingEffect;

    /// <summary>
    /// Zero means no recommendation has arrived, and SetRecommended then does nothing.
    /// </summary>
    private int RecommendedTrack;
    private int RecommendedDifficulty;

    public bool readyToNext = false;
    public List<FacilityEntity> listFacility = new List<FacilityEntity>();
    public bool isOnsen = false;
    /// <summary>
    /// Casts the stored program_type straight to the enum, so the enum values have to follow the
    /// reply's numbering.
    /// </summary>
    private Define.TrainingDifficulty TrainingDifficulty
    {
        get { return (Define.TrainingDifficulty)RecommendedDifficulty; }
    }

    public void Awake()
    {
        Instance = this;
        listCachedTrainingEffect = new List<Dictionary<int,IDictionary>>();
    }

    /// <summary>
    /// Scans the whole list and removes the last entry holding horseID. Because the bonus callback
    /// clears before adding, that path leaves at most one entry per horse.
    /// </summary>
    public static void ClearCacheTrainingEffect(int horseID)
    {
        Dictionary<int, IDictionary> dictResult = null;
        foreach (Dictionary<int, IDictionary> dict in listCachedTrainingEffect)
        {
            if (dict.ContainsKey(horseID))
                dictResult = dict;
        }

        if (dictResult != null)
            listCachedTrainingEffect.Remove(dictResult);
    }

    public static void ClearCacheTrainingEffect()
    {
        listCachedTrainingEffect.Clear();
    }

    #region Get Training Datas

    /// <summary>
    /// DataManager.selectedHorse is dereferenced here and in GetTrainingBonus, so a horse must be
    /// selected before calling. The grid is cleared first so old items are hidden before new tracks
    /// are added.
    /// </summary>
    public void ShowTrainingDatas(IDictionary facilityData)
    {
        ClearTrackGrid();

        // The onsen flag is one-shot: this branch reuses the facility list kept from the last
        // facility reply and clears the flag, so the next call reads facilityData again.
        if (isOnsen)
        {
            OnGetTrainingFacilitiesCallback(listFacility);
            isOnsen = false;
        }
        else
            GetTrainingFacility(facilityData);

        
        GetTrainingBonus();
        // The difficulty chooser applies only when a race is registered with turn_left 0. It stays
        // hidden for the three grazing facility ids, yet the back handler is still registered.
        if (DataManager.selectedHorse.raceRegistered != null && DataManager.selectedHorse.raceRegistered.turn_left == 0)
        {
            bool onGrazing = DataManager.trainingGrazingId == 1000
                                || DataManager.trainingGrazingId == 1001
                                || DataManager.trainingGrazingId == 1002;
            RaceweekChooseDifficulty.gameObject.SetActive(!onGrazing);
            

            ScriptBackButtonManager.AddBackFunction("Difficulty", OnClickBackgroundChooseDifficulty);
        }
        else
        {
            RaceweekChooseDifficulty.gameObject.SetActive(false);
            ScriptBackButtonManager.Remove("Difficulty");
        }
    }

    public void ClearTrackGrid()
    {
        Transform grid = ChooseTrack.Grid.transform;
        for (int i = 0; i < grid.childCount; i++)
            grid.GetChild(i).gameObject.SetActive(false);
    }

    /// <summary>
    /// On a cache hit the callback runs synchronously with an empty error code. On a miss the
    /// request is sent and the training and recommended buttons stay disabled until the reply; the
    /// back button stays disabled in both cases until the callback runs.
    /// </summary>
    private void GetTrainingBonus()
    {
        bool isInCached = false;

        BackButton.isEnabled = false;

        foreach (Dictionary<int, IDictionary> dict in listCachedTrainingEffect)
        {
            if (dict.ContainsKey(DataManager.selectedHorse.horse_id))
            {
                Debug.Log("using cached bonus");
                OnGetTrainingBonusCallback(string.Empty, string.Empty, dict[DataManager.selectedHorse.horse_id]);
                isInCached = true;
                break;
            }
        }

        if (!isInCached)
        {
            LoadingManager.SetCustomBlackness(0f);
            if (DataManager.selectedHorse != null)
            {
                ModuleHandler.API.Training.GetTrainingEffectInfo(DataManager.selectedHorse.horse_id, OnGetTrainingBonusCallback);
                TrainingButton.isEnabled = false;
                RecommendedButton.isEnabled = false;
            }
        }
    }

    /// <summary>
    /// Called by the picker managers whenever a child is centered, so the graph follows the current
    /// track and race-week difficulty.
    /// </summary>
    public void UpdateStatsGraph()
    {
        ChooseTrack.UpdateBonusStats(GetTrackOption(), RaceweekChooseDifficulty.GetComponent<ScriptRaceWeekChooseDifficultyManager>().GetValue());
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// On an error code it enables the training, recommend and back buttons disabled in
    /// GetTrainingBonus and returns early.
    /// </summary>
    private void OnGetTrainingBonusCallback(string errorCode, string errorMessage, IDictionary data)
    {
        if (!string.IsNullOrEmpty(errorCode))
        {
            TrainingButton.isEnabled = true;
            RecommendedButton.isEnabled = true;
            BackButton.isEnabled = true;
            return;
        }

        // Only a reply with a "training" key is cached and shown; its "training" and "history"
        // values are passed on as a dictionary and a list.
        if (data != null && data.Contains("training"))
        {
            Dictionary<int, IDictionary> dict = new Dictionary<int, IDictionary>();
            dict.Add(DataManager.selectedHorse.horse_id, data);
            // Cached on every successful reply, replacing any earlier entry for the same horse.
            ClearCacheTrainingEffect(DataManager.selectedHorse.horse_id);
            listCachedTrainingEffect.Add(dict);
            DataManager.trainingBonus = data;
            ChooseTrack.SetBonusData(data["training"] as IDictionary, data["history"] as IList);
            ChooseTrack.FillFacilityByAvailableBonuses(data["training"] as IDictionary);
        }
        else
            Debug.Log("Bonus data is null:" + errorMessage);

        if (GetTrainingBonusFinish != null)
            GetTrainingBonusFinish();

        TrainingButton.isEnabled = true;
        RecommendedButton.isEnabled = true;
        BackButton.isEnabled = true;

        // Recommended values come from the same reply, except in the two scripted tutorial states
        // that force their own track.
        if (data != null && data.Contains("recommend_training")
            && TutorialControl.currentState != TutorialPharse.REQUIRE_TRAINING_FIRST
            && TutorialControl.currentState != TutorialPharse.TRAINING_SECOND)
            OnGetRecommendedSettingCallback(string.Empty, string.Empty, data);

        // Tutorial steps center a fixed grid child and disable scrolling and every item's collider
        // so the track cannot change. They then write the track straight to
        // DataManager.TrainingTrack.
        if (TutorialControl.currentState == TutorialPharse.REQUIRE_TRAINING_FIRST)
        {
            ChooseTrack.GetComponent<UIScrollView>().centerOnChild.CenterOn(ChooseTrack.Grid.GetChild(1));
            ChooseTrack.GetComponent<UIScrollView>().enabled = false;

            for (int i = 0; i < ChooseTrack.Grid.transform.childCount; i++)
                ChooseTrack.Grid.transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;

            DataManager.TrainingTrack = 10;
        }
        if (TutorialControl.currentState == TutorialPharse.TRAINING_SECOND)
        {
            ChooseTrack.GetComponent<UIScrollView>().centerOnChild.CenterOn(ChooseTrack.Grid.GetChild(0));
            ChooseTrack.GetComponent<UIScrollView>().enabled = false;

            for (int i = 0; i < ChooseTrack.Grid.transform.childCount; i++)
                ChooseTrack.Grid.transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;

            DataManager.TrainingTrack = 9;
        }
        // Runs on every reply without an error code, including one with null data.
        disableDifficultyBaseOnSkill();
    }

    /// <summary>
    /// Scans every skill. When the horse has skill 25 and its age year is 2 or less, chooser value
    /// 2 is disabled and the reset is skipped; otherwise the chooser resets to the difficulty minus
    /// one, e.g. RecommendedDifficulty 2 gives ResetValue(1).
    /// </summary>
    void disableDifficultyBaseOnSkill()
    {
        bool setDifficultyEasyLater = true;
        foreach (HorseSkillEnity skill in DataManager.selectedHorse.horseSkills)
        {
            if (skill.id == 25 && DataManager.selectedHorse.ageEntities.year <= 2)
            {
                RaceweekChooseDifficulty.GetComponent<ScriptRaceWeekChooseDifficultyManager>().DisableValue(2);
                setDifficultyEasyLater = false;
            }
        }
        if(setDifficultyEasyLater)
            RaceweekChooseDifficulty.GetComponent<ScriptRaceWeekChooseDifficultyManager>().ResetValue((int)TrainingDifficulty - 1);
    }

    public void GetTrainingFacility()
    {
        ModuleHandler.API.Training.GetUserTrainingFacilitiesInfo(OnGetTrainingFacilitiesCallback);
    }

    /// <summary>
    /// The callback runs synchronously with an empty error code, and readyToNext is set even if the
    /// data carried an "error" entry and no track was added.
    /// </summary>
    public void GetTrainingFacility(IDictionary data)
    {
        if (data != null && DataManager.selectedHorse != null)
        {
            OnGetTrainingFacilitiesCallback(string.Empty, string.Empty, data);
            readyToNext = true;
        }
    }

    /// <summary>
    /// A dictionary under "recommend_training" takes precedence over "result". When neither is
    /// used, the fields of a new RecommendedTrainingSettingEntity are kept.
    /// </summary>
    private void OnGetRecommendedSettingCallback(string errorCode, string errorMessage, IDictionary data)
    {
        if (data != null 
            && (data["result"] != null || data["recommend_training"] != null))
        {
            RecommendedTrainingSettingEntity Recommended = new RecommendedTrainingSettingEntity();
            if(data.Contains("recommend_training") && data["recommend_training"] is IDictionary)
                Recommended = Utils.GetObject<RecommendedTrainingSettingEntity>(data["recommend_training"] as IDictionary);
            else if(data["result"] != null)
                Recommended = Utils.GetObject<RecommendedTrainingSettingEntity>(data["result"] as IDictionary);

            // race_type becomes the recommended track and program_type the difficulty;
            // SetRecommended applies both at once.
            RecommendedTrack = Recommended.race_type;
            RecommendedDifficulty = Recommended.program_type;
            SetRecommended();
        }
        else
            Debug.Log("Recommended setting return null");
    }

    /// <summary>
    /// An error code aborts, and in debug mode with the tutorial complete the reply is ignored
    /// altogether.
    /// </summary>
    private void OnGetTrainingFacilitiesCallback(string error, string message, IDictionary data)
    {
        if (!string.IsNullOrEmpty(error))
            return;

        if (!DataManager.isDebugMode || TutorialControl.currentState != TutorialPharse.COMPLETE)
        {
            if (data != null && data["error"] == null)
            {
                IList facilitylist = data["facility"] as IList;
                List<FacilityEntity> result = Utils.GetList<FacilityEntity>(facilitylist);
                // From REQUIRE_TRAINING_FIRST onward in the enum's order, the three ids tested as
                // grazing elsewhere in this class are appended as extra tracks.
                if(TutorialControl.currentState >= TutorialPharse.REQUIRE_TRAINING_FIRST)
                {
                    result.Add(new FacilityEntity(1002));
                    result.Add(new FacilityEntity(1000));
                    result.Add(new FacilityEntity(1001));
                }
                ChooseTrack.AddTrainingTrack(result);
                // Kept so the onsen path of ShowTrainingDatas can rebuild the grid without a new
                // reply.
                listFacility = result;
            }
            else
                Debug.Log("False to get Track data: " + (data != null ? data["error"] : null));
        }
    }

    public void OnGetTrainingFacilitiesCallback(List<FacilityEntity> data)
    {
        if (!DataManager.isDebugMode || TutorialControl.currentState != TutorialPharse.COMPLETE)
        {
            if (data != null && data == null)
            {
                List<FacilityEntity> result = data;
                result.Add(new FacilityEntity(1002));
                result.Add(new FacilityEntity(1000));
                result.Add(new FacilityEntity(1001));
                ChooseTrack.AddTrainingTrack(result);
                readyToNext = true;
            }          
        }
    }
    #endregion
    
    private void ShowUserTP()
    {
    }

    private int GetTrackOption()
    {
        int track = ChooseTrack.GetSelectedTrackType();
        return track;
    }

    private int GetPartnerOption()
    {
        int partner = 1;
        return partner;
    }

    /// <summary>
    /// Difficulty is pushed only while the race-week chooser exists and is active; the track is
    /// always set.
    /// </summary>
    private void SetFixedOptions(int trackType, Define.TrainingDifficulty difficulty)
    {
        if (RaceweekChooseDifficulty != null && RaceweekChooseDifficulty.gameObject.activeSelf)
            RaceweekChooseDifficulty.GetComponent<ScriptRaceWeekChooseDifficultyManager>().SetValue(difficulty);
        ChooseTrack.SetValue(trackType);
    }

    /// <summary>
    /// readyToNext stops a second tap from sending a second request. Every gated click clears it,
    /// and only a failed training result or new facility data sets it again.
    /// </summary>
    public void OnClickTraining()
    {
        if (readyToNext)
        {
            HelpTipPopup.Instance.Hide();
            PartnerSkillAndScenarioPopup.Instance.Hide();
            bool onGrazing = DataManager.trainingGrazingId == 1000
                                || DataManager.trainingGrazingId == 1001
                                || DataManager.trainingGrazingId == 1002;
            // A ride is id 1002 with tired at 0 or below. For example, 1002 with tired 0 loads
            // training, while 1002 with tired 3, or id 1000, opens grazing.
            bool OnGrazingRide = DataManager.trainingGrazingId == 1002 && !(DataManager.selectedHorse.tired > 0);


            if (onGrazing && !OnGrazingRide)
            {
                StableManager.Instance.OnShowGrazing();
            }
            else
            {
                LoadTraining();
            }
            readyToNext = false;
        }



        Debug.Log("Track " + DataManager.TrainingTrack + " Partner " + " Difficulty " + DataManager.TrainingDifficulty);
    }

    /// <summary>
    /// Unlike LoadTraining, this reads the track from ChooseTrack and sets usePreLoad. It then
    /// fires the preload request without a callback and loads the TrainingAnimation scene at once.
    /// </summary>
    private void preLoadTraining()
    {
        DataManager.TrainingTrack = GetTrackOption();
        DataManager.horseList = ChooseTrack.partnerHorseList;
        DataManager.TrainingDifficulty = RaceweekChooseDifficulty.GetComponent<ScriptRaceWeekChooseDifficultyManager>().GetValue();
        DataManager.usePreLoad = true;
        if (DataManager.selectedHorse != null)
        {
            ModuleHandler.API.Training.GetAfterTrainingDataPreload(DataManager.selectedHorse.horse_id,
                                                                   DataManager.TrainingTrack,
                                                                   DataManager.TrainingDifficulty);
            ScriptLongLoadingManager.Instance.LoadSceneQuick("TrainingAnimation");
        }
        else
            Debug.Log("No SelectedHorse data");
    }

    /// <summary>
    /// Does not read the track from ChooseTrack; it sends whatever DataManager.TrainingTrack
    /// already holds, such as the value written by the tutorial branches.
    /// </summary>
    private void LoadTraining()
    {
        DataManager.horseList = ChooseTrack.partnerHorseList;
        DataManager.TrainingDifficulty = RaceweekChooseDifficulty.GetComponent<ScriptRaceWeekChooseDifficultyManager>().GetValue();
        if (DataManager.selectedHorse != null)
        {
            ModuleHandler.API.Training.GetAfterTrainingData(DataManager.selectedHorse.horse_id,
                                                            DataManager.TrainingTrack,
                                                            DataManager.TrainingDifficulty,
                                                            OnGetTrainingResult);
        }
        else
            Debug.Log("No SelectedHorse data");
    }

    /// <summary>
    /// On success the raw reply reaches the next scene through DataManager.genericDictionary. On
    /// error the click gate is reopened so the player can retry.
    /// </summary>
    private void OnGetTrainingResult(string errorCode, string errorMessage, IDictionary data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            DataManager.genericDictionary = data;
            ScriptLongLoadingManager.Instance.LoadSceneQuick("TrainingAnimation");
        }
        else
        {
            Debug.Log("Training Error");
            readyToNext = true;
        }
    }

    /// <summary>
    /// Also registered as the "Difficulty" back handler in ShowTrainingDatas, so the back key
    /// closes the chooser the same way.
    /// </summary>
    public void OnClickBackgroundChooseDifficulty()
    {
        RaceweekChooseDifficulty.gameObject.SetActive(false);
        RecommendedButton.isEnabled = true;
        ScriptCameraPopup.Instance.BlurOff();
        ScriptBackButtonManager.Remove("Difficulty");
    }

    public void OnClickRecommended()
    {
        NaviManager.Instance.Show(NaviState.TRAINING_RECOMMENDED_CONFIRM, NaviPatternType.PATTERN_11, SetRecommended);
    }

    public void OnClickBack()
    {
        AutoFade.LoadLevel("Stables");
    }

    public void SetRecommended()
    {
        if (RecommendedTrack == 0)
            return;

        SetFixedOptions(RecommendedTrack, TrainingDifficulty);
    }
}
