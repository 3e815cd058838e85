/*
 * Drives a scrolling, centered list of training facility items. AddTrainingTrack builds the items
 * and SetBonusData stores per-facility bonus JSON; whichever of the two arrives second runs
 * SetPartnerHorseIcon, and AddTrainingTrack also replays any deferred
 * FillFacilityByAvailableBonuses call. When the scroll view centers an item,
 * OnCenterFacilityCallback records the chosen track in DataManager. It then looks up that track's
 * bonus for the current difficulty and fills the stat bars, the injury, health and tired readouts,
 * and the partner panel. Arrow buttons jump to items that have partners, and clicking the centered
 * item starts training through ScriptTrainingPrepareManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainingChooseRaceManager : MonoBehaviour {
    public UIGrid Grid;

    [SerializeField]
    private Transform TrainingTrackItemPrefab;

    [SerializeField]
    private StatsBarController statsBars;

    [SerializeField]
    private ScriptTrainingPartnerManager PartnerPanel;

    [SerializeField]
    private ColorNumber InjuryChance;

    [SerializeField]
    private ScriptRaceWeekChooseDifficultyManager difficultyManager;

    [SerializeField]
    private UIButton rightArrow;

    [SerializeField]
    private UIButton leftArrow;

    [SerializeField]
    private UILabel healthBefore;

    [SerializeField]
    private ColorNumber healthAfterSprite;

    [SerializeField]
    private UILabel tiredBefore;

    [SerializeField]
    private ColorNumber tiredAfterSprite;

    [SerializeField]
    private UISprite trackNameLabel;

    [SerializeField]
    private UISprite conditionSpirte;

    [SerializeField]
    private UILabel conditionWeek;

    /// <summary>
    /// Bonus JSON keyed by facility type as a string; each entry can hold a partner list, a
    /// facility level and effect, and one stats dictionary per difficulty, keyed by the difficulty
    /// as a string.
    /// </summary>
    private IDictionary BonusData;

    /// <summary>
    /// GotTracks and GotBonusData let the two inputs arrive in either order; whichever arrives
    /// second runs the work that needs both.
    /// </summary>
    private bool GotTracks = false;
    private bool GotBonusData = false;

    /// <summary>
    /// Holds a FillFacilityByAvailableBonuses call that was deferred because no tracks existed yet;
    /// AddTrainingTrack invokes it with BonusData, and the method clears it once it runs with
    /// tracks.
    /// </summary>
    private CallbackReceivedData OnGetFacility;

    public List<HorseEntity> partnerHorseList = new List<HorseEntity>();

    /// <summary>
    /// Realtime timestamp before which clicks on the centered item are ignored, giving a one-second
    /// debounce on starting training.
    /// </summary>
    private float counter = 0;

    // Use this for initialization
    void Start () {
        // Replaces any inspector-assigned Grid with the UIGrid on the first child, so the grid
        // must be child index 0.
        Grid = transform.GetChild (0).GetComponent<UIGrid> ();
    }

    public void OnClickCenteredItem (Transform item) {
        // A click starts training only when it lands on the selected item, that item sits within 5
        // units of the scroll center, and the training button is enabled. The counter moves
        // forward only after a real start, so ignored clicks do not extend the debounce.
        if (counter < Time.realtimeSinceStartup) {
            if (item.GetComponent<ScriptTrainingTrackItem> ().isSelected && Mathf.Abs (item.GetComponent<ScriptTrainingTrackItem> ().distanceToCenter) < 5) {
                if (ScriptTrainingPrepareManager.Instance.TrainingButton.isEnabled) {
                    ScriptTrainingPrepareManager.Instance.OnClickTraining ();
                        
                    counter = Time.realtimeSinceStartup + 1;
                }
            }
        }
    }

    public void AddTrainingTrack (List<FacilityEntity> list) {
        bool isNotAllowGrazing = false;
        if (DataManager.selectedHorse.raceRegistered != null) {
            if (DataManager.selectedHorse.raceRegistered.turn_left == 0) {
	            isNotAllowGrazing = true;
	        }
        }

        for (int i = 0; i < list.Count; i++) {
            Transform TrainingTrackObject;

            // Existing grid children are reused by index and left as they are. Only indices beyond
            // the current child count get a new item, which is initialized from the entity, wired
            // to OnClickCenteredItem and kept inactive until FillFacilityByAvailableBonuses
            // activates it.
            if (i < Grid.transform.childCount) {
                TrainingTrackObject = Grid.transform.GetChild (i);
            } else {
                TrainingTrackObject = (Transform)Instantiate (TrainingTrackItemPrefab);
                TrainingTrackObject.GetComponent<ScriptTrainingTrackItem>().SetDataFromEntity (list [i]);
                TrainingTrackObject.GetComponent<ScriptTrainingTrackItem>().OnClickItem = OnClickCenteredItem;

                // The GameObject is named after the facility type.
                TrainingTrackObject.name = list[i].facility_type.ToString ();
                TrainingTrackObject.parent = Grid.transform;
                TrainingTrackObject.localScale = Vector3.one;
                TrainingTrackObject.gameObject.SetActive (false);
            }
        }

        UIScrollView sv = GetComponent<UIScrollView>();
        // From here on, every centering of the scroll view reports to OnCenterFacilityCallback.
        if (sv != null)
            if (sv.centerOnChild != null)
                sv.centerOnChild.onCenter = OnCenterFacilityCallback;

        ScriptTrainingPrepareManager.Instance.SetRecommended ();

        foreach (ScriptTrainingTrackItem item in Grid.GetComponentsInChildren<ScriptTrainingTrackItem>()) {
            item.RefreshScaling ();
        }

        GotTracks = true;

        // Bonus data arrived first, so the pending facility filter and the partner icons run now;
        // the deferred filter receives BonusData rather than the dictionary first passed to it.
        if (GotBonusData)
        {
            if (OnGetFacility != null)
                OnGetFacility(BonusData);
            SetPartnerHorseIcon();
        }
    }

    private void OnCenterFacilityCallback(GameObject target)
    {
        Utils.DestroyDesposableParticles();

        if (target != null){
            // The difficulty is the difficulty manager's current value; the track ID is stored as
            // both the grazing id and the training track.
            SetBonusStats (target.GetComponent<ScriptTrainingTrackItem>().TrackID, difficultyManager.GetValue());
            DataManager.trainingGrazingId = target.GetComponent<ScriptTrainingTrackItem>().TrackID;
            DataManager.TrainingTrack = target.GetComponent<ScriptTrainingTrackItem>().TrackID;

            // When the registered race has no turns left, the difficulty picker is hidden while
            // track 1000, 1001 or 1002 is centered and shown for any other track; in all other
            // cases its visibility is left unchanged.
            if (DataManager.selectedHorse.raceRegistered != null) {
            	if (DataManager.selectedHorse.raceRegistered.turn_left == 0) {
            		bool flag = DataManager.trainingGrazingId == 1000;
					flag = flag || DataManager.trainingGrazingId == 1001;
					flag = flag || DataManager.trainingGrazingId == 1002;

					difficultyManager.gameObject.SetActive(!flag);
            	}
            }

            if (trackNameLabel != null){
	            trackNameLabel.spriteName = target.GetComponent<ScriptTrainingTrackItem>().nameSprite.spriteName;
	            DataManager.genericString = trackNameLabel.spriteName;
	            trackNameLabel.MakePixelPerfect();
	        }

            // Training is blocked only for track 1002 while the horse's tired value is zero or
            // below.
            ScriptTrainingPrepareManager.Instance.TrainingButton.isEnabled = !(DataManager.trainingGrazingId == 1002 && DataManager.selectedHorse.tired <= 0);
        }

        // Every active item is unselected before the centered one is selected, so at most one
        // active item shows the selected state.
        foreach (ScriptTrainingTrackItem item in Grid.GetComponentsInChildren<ScriptTrainingTrackItem>()) {
            item.SetUnselected ();
        }

        if (target != null){
            partnerHorseList = target.GetComponent<ScriptTrainingTrackItem>().partnerList;
            target.GetComponent<ScriptTrainingTrackItem>().SetSelected ();
            CheckAvailablePartner (target);
        }
        
        // The swipe sound is skipped only when isPlaySoud was false beforehand; it is set true
        // afterwards, so later centerings play it.
        if (StableManager.Instance.isPlaySoud) {
            SoundList.stopAllLoopSe();
            SoundList.playSe (SoundList.Se.SWIPE, false);
        }
        StableManager.Instance.isPlaySoud = true;
        
        conditionSpirte.spriteName = DataManager.selectedHorse.ConditionTrendSpriteName;
        // A condition week of zero or less shows an empty label.
        conditionWeek.text = (DataManager.selectedHorse.condition_week > 0) ? DataManager.selectedHorse.condition_week.ToString() : string.Empty;
    }

    /// <summary>
    /// Centers every child whose TrackID matches, so if several match the last one ends up
    /// centered; with no match the view is unchanged.
    /// </summary>
    public void SetValue (int trackType) {
        foreach (Transform item in Grid.transform) {
            if (item.GetComponent<ScriptTrainingTrackItem>().TrackID == trackType){
                GetComponent<UIScrollView>().centerOnChild.CenterOn(item);
            }
        }
    }

    private void CheckAvailablePartner (GameObject target) {
        // Scans the active items for ones that have partners, and each match overwrites the stored
        // index. With items visited in sibling order, leftPartner ends as the nearest partner item
        // before the target and rightPartner as the farthest one after it. For example, partners
        // at 0, 2, 5 and 7 with the target at 4 give left 2 and right 7.
        bool leftHasParnter = false, rightHasParnter = false;
        ScriptTrainingTrackItem[] tracks = (Grid.transform).GetComponentsInChildren<ScriptTrainingTrackItem>();

        foreach (ScriptTrainingTrackItem track in tracks) {
            if (track.partnerList != null && track.partnerList.Count > 0)
            {
                if (track.transform.GetSiblingIndex() < target.transform.GetSiblingIndex()) {
                    leftPartner = track.transform.GetSiblingIndex();
                    leftHasParnter = true;
                }
                if (track.transform.GetSiblingIndex() > target.transform.GetSiblingIndex()) {
                    rightPartner = track.transform.GetSiblingIndex();
                    rightHasParnter = true;
                }
            }
        }

        // Each arrow is both disabled and hidden when no partner item lies on its side.
        if (leftHasParnter) {
            leftArrow.isEnabled =  true;
            leftArrow.transform.gameObject.SetActive(true);
        } else {
            leftArrow.isEnabled =  false;
            leftArrow.transform.gameObject.SetActive(false);
        }

        if (rightHasParnter) {
            rightArrow.isEnabled = true;
            rightArrow.transform.gameObject.SetActive(true);
        } else {
            rightArrow.isEnabled = false;
            rightArrow.transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sibling indices filled by CheckAvailablePartner and read by the arrow handlers; they keep
    /// their previous values when no partner exists on that side.
    /// </summary>
    private int rightPartner;
    private int leftPartner;

    public void OnClickRightArrow () {
        GetComponent<UIScrollView>().centerOnChild.CenterOn(Grid.GetChild(rightPartner));
    }

    public void OnClickLeftArrow() {
        GetComponent<UIScrollView>().centerOnChild.CenterOn(Grid.GetChild(leftPartner));
    }

    public int GetSelectedTrackType () {
        GameObject targetCenter = GetComponent<UIScrollView>().centerOnChild.centeredObject;

        // Returns 0 when the grid has one child or none, counting inactive children, or when
        // nothing is centered; otherwise it returns the centered item's facility type.
        if (Grid.transform.childCount > 1 && targetCenter != null) {
            int facility_type = targetCenter.GetComponent<ScriptTrainingTrackItem>().entity.facility_type;
            return facility_type;
        }
        return 0;
    }

    public void SetBonusData (IDictionary data, IList history)
    {
        // Partner icons need both inputs, so they are set here only if the tracks already exist;
        // otherwise AddTrainingTrack sets them.
        BonusData = data;
        GotBonusData = true;

        Debug.Log ("Got track" + GotTracks);

        if (GotTracks)
            SetPartnerHorseIcon();
    }

    private void SetPartnerHorseIcon()
    {
        foreach (Transform child in Grid.transform)
        {
            ScriptTrainingTrackItem script
                = child.GetComponent<ScriptTrainingTrackItem>();

            if(script != null)
            {
                if(script.entity != null)
                {
                    int facilityType = script.entity.facility_type;

                    // Items whose facility type has no bonus entry keep their current partner and
                    // effect values.
                    if (BonusData.Contains(facilityType.ToString()))
                    {
                        IDictionary facilityInfo = BonusData[facilityType.ToString()] as IDictionary;

                        if (facilityInfo.Contains(Define.HorseStatsJsonString.PARTNER))
                        {
                            IList partnerList = facilityInfo[Define.HorseStatsJsonString.PARTNER]
                                as IList;
                            script.SetPartner(partnerList);
                        }
                        // Level and effect are parsed from their string forms; when either one is
                        // null, both are set to 0.
                        if (facilityInfo["facility_level"] != null && facilityInfo["facility_effect"] != null)
                        {
                            script.SetEffectValue(int.Parse(facilityInfo["facility_level"].ToString()), int.Parse(facilityInfo["facility_effect"].ToString()));
                        }
                        else
                        {
                            script.SetEffectValue(0, 0);
                        }
                    }
                }
            }
        }
    }

    public void UpdateBonusStats (int trackID, int difficulty)
    {
        SetBonusStats (trackID, difficulty);
    }

    private delegate void CallbackReceivedData (IDictionary data);

    public void FillFacilityByAvailableBonuses (IDictionary bonusJson)
    {
        // Without tracks, the call is stored in OnGetFacility and replayed by AddTrainingTrack.
        // With tracks, each child is active only if its facility type, as a string, matches one of
        // the bonus keys; for example, keys "3" and "7" leave only those two facility types
        // visible.
        if (GotTracks) {
            for (int i = 0; i < Grid.transform.childCount; i++) {
                bool isActive = false;
                foreach (var item in bonusJson.Keys) {
                    if (Grid.transform.GetChild (i).GetComponent<ScriptTrainingTrackItem>().entity.facility_type.ToString () == item.ToString ()) {
                        isActive = true;
                    }
                }

                if (isActive == false) {
                    Grid.transform.GetChild (i).gameObject.SetActive (false);
                } else {
                    Grid.transform.GetChild (i).gameObject.SetActive (true);
                }
            }

            // Re-lays out the grid after the visibility changes.
            Grid.Reposition ();

            // Cleared so AddTrainingTrack does not replay the filter.
            OnGetFacility = null;
        } else {
            OnGetFacility = new CallbackReceivedData (FillFacilityByAvailableBonuses);
        }
    }

    private void SetBonusStats (int trackID, int difficulty)
    {
        // Unless bonus data and a selected horse exist and trackID is nonzero, the method only
        // logs.
        if (BonusData != null && DataManager.selectedHorse != null && trackID != 0) {
            // The stats for this track and difficulty are also stored in
            // DataManager.trainingBonus.
            IDictionary iTrackItem = BonusData [trackID.ToString ()] as IDictionary;
            IDictionary iStats = iTrackItem [difficulty.ToString()] as IDictionary;
            DataManager.trainingBonus = iStats;

            HorseEntity he = Utils.GetObject<HorseEntity> (iStats);
            statsBars.ResetAllBar();
            // Bar indices are 0 speed, 1 stamina, 2 guts, 3 power, 4 gate and 5 temper. A stat
            // with a rank string shows the bonus value against the horse's current value; without
            // one, the bar shows only the current value and is disabled.
            if (!string.IsNullOrEmpty(he.speed_rank))
            	statsBars.SetValue(0, he.speed, DataManager.selectedHorse.speed);
			else {
                statsBars.SetValue(0, DataManager.selectedHorse.speed);
                statsBars.DisableBar(0);
            }

			if (!string.IsNullOrEmpty(he.stamina_rank))
            	statsBars.SetValue(1, he.stamina, DataManager.selectedHorse.stamina);
			else {
                statsBars.SetValue(1, DataManager.selectedHorse.stamina);
                statsBars.DisableBar(1);
            }

			if (!string.IsNullOrEmpty(he.power_rank))
            	statsBars.SetValue(3, he.power, DataManager.selectedHorse.power);
			else {
                statsBars.SetValue(3, DataManager.selectedHorse.power);
                statsBars.DisableBar(3);
            }

			if (!string.IsNullOrEmpty(he.gate_rank))
            	statsBars.SetValue(4, he.gate, DataManager.selectedHorse.gate);
			else {
                statsBars.SetValue(4, DataManager.selectedHorse.gate);
                statsBars.DisableBar(4);
            }

			if (!string.IsNullOrEmpty(he.guts_rank))
            	statsBars.SetValue(2, he.guts, DataManager.selectedHorse.guts);
			else {
                statsBars.SetValue(2, DataManager.selectedHorse.guts);
                statsBars.DisableBar(2);
            }

			if (!string.IsNullOrEmpty(he.temper_rank))
            	statsBars.SetValue(5, he.temper, DataManager.selectedHorse.temper);
			else {
                statsBars.SetValue(5, DataManager.selectedHorse.temper);
                statsBars.DisableBar(5);
            }

            if (iStats.Contains(Define.HorseStatsJsonString.INJURY_PERCENT))
            {
                // The value is unboxed as a long, so the parsed JSON must store it as a long, or
                // the cast throws InvalidCastException. The color bands cover 0, 1 to 9, and 10 to
                // 1100.
                int injuryChance = (int)(long)iStats[Define.HorseStatsJsonString.INJURY_PERCENT];

                ColorCalculator calc=new ColorCalculator(ColorCalculator.CalcType.ANALOG, null);
                calc.addColor(0, "42b524");
                calc.addColor(1, 9, "ff7a00");
                calc.addColor(10, 1100, "c90000");

                InjuryChance.setPaintColorCalculator(calc);

                InjuryChance.setNumber(injuryChance);
                DataManager.injuryChance = injuryChance;
            }

            if (iStats.Contains(Define.HorseStatsJsonString.HEATH))
            {
                // Health is shown as value / 100 percent, capped at 10000, and integer division
                // truncates; for example, 8750 shows 87 and 12000 is clamped to 100.
                long health = (long)iStats[Define.HorseStatsJsonString.HEATH];
                if (health > 10000)
                    health = 10000;

                string strHealth = (health / 100).ToString () + "%";
                healthAfterSprite.setSimpleColor(Define.ColorHexValue.HEATH_AFTER).setNumber((int)health/100);
                healthBefore.text = (DataManager.selectedHorse.condition / 100) + "%";
            }
            else
            {
                // Without a health bonus, the after readout repeats the horse's current condition.
                healthAfterSprite.setSimpleColor("14759c").setNumber(DataManager.selectedHorse.condition / 100);
                healthBefore.text = (DataManager.selectedHorse.condition / 100) + "%";
            }

            if (iStats.Contains(Define.HorseStatsJsonString.TIRED))
            {
                string strTired = iStats[Define.HorseStatsJsonString.TIRED].ToString() + "%";
                // Tired values are shown as they are, without the division applied to health.
                tiredAfterSprite.setSimpleColor(Define.ColorHexValue.TIRED_AFTER).setNumber((int)(long)iStats[Define.HorseStatsJsonString.TIRED]); 
                tiredBefore.text = DataManager.selectedHorse.tired + "%";

            }
            else
            {
                tiredBefore.text = DataManager.selectedHorse.tired + "%";
                tiredAfterSprite.setSimpleColor("bd2f4f").setNumber(DataManager.selectedHorse.tired);
            }
            
            // The partner list is rebuilt on each call: every entry is converted, and optional
            // skills and story lists are attached. The special horse is then moved to the end and
            // the list reversed so it comes first; for example, [A, S, B] becomes [A, B, S] and
            // then [S, B, A]. With several special horses, only the last one found moves.
            if (iTrackItem.Contains(Define.HorseStatsJsonString.PARTNER)) {
                HorseEntity he_special = null;
                List<HorseEntity> old_horses = new List<HorseEntity> ();
                IList partners = iTrackItem [Define.HorseStatsJsonString.PARTNER] as IList;
                foreach (IDictionary partner in partners) {
                    HorseEntity partnerHorse = Utils.GetObject<HorseEntity> (partner);
                    if (partner.Contains ("skill"))
                        partnerHorse.horseSkills = Utils.GetList<HorseSkillEnity> (partner["skill"] as IList);
                    if (partner.Contains ("story_list")) {
                        partnerHorse.scenarioList = Utils.GetObject<HorseScenarioEntity> (partner["story_list"] as IDictionary);
                    }
                    old_horses.Add(partnerHorse);
                }

                foreach (HorseEntity item in old_horses) {
                    if (item.is_special)
                        he_special = item;
                }
                if (he_special != null) {
                    old_horses.Remove (he_special);
                    old_horses.Add (he_special);
                }
                old_horses.Reverse ();
                PartnerPanel.GetListPartner (old_horses);
            }
        } else {
            Debug.Log ("Fail to receive bonus data");
        }
    }
}
