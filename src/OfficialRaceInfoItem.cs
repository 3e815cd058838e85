/*
 * Fills one official-race list row from an OfficialRaceEntity and wires its buttons.
 * SetOfficialRaceData stores the entity and calls SetBattleRaceInfo, which pushes its fields into
 * the inherited and own NGUI widgets and picks the register or view layout from
 * BattleRaceTopView's current mode. Pressing the row hands the entity to ListOffcialRaceView, the
 * cancel button sends its race id to BattleRaceManager, and the copy button puts its race code on
 * the clipboard. These handlers all read OfficialData, so they expect SetOfficialRaceData to have
 * run with a non-null entity first.
 */
using UnityEngine;
using FENVELIX;

public class OfficialRaceInfoItem : BattleRaceInfoItem
{
    /// <summary>
    /// Background sprites for the rank badge: Primary uses rank_Primary, Intermediate uses
    /// rank_Range, and Premiem or any other rank falls back to rank_Senior.
    /// </summary>
    private const string  rank_Primary      = "base_RaceInfo_3";
    private const string  rank_Range        = "base_RaceInfo_2";
    private const string  rank_Senior       = "base_RaceInfo_1";
    protected const string officialIcon = "raceGrade_OfficialRace";
    /// <summary>
    /// Entity currently shown; assigned only by SetOfficialRaceData and read by every handler
    /// below.
    /// </summary>
    private OfficialRaceEntity OfficialData;
    [SerializeField] private UISprite bgRank;
    [SerializeField] private UILabel lblRankName;
    [SerializeField] private UILabel lblLevel;
    [SerializeField] private UIButton btnCancelRace;
    [SerializeField] private GameObject lockObj;
    [SerializeField] private UILabel lockText;
    public override void OnButtonPress()
    {
        // Hands this row's entity to the list view with false as the second argument; nothing
        // happens when no list view instance exists.
        if(null != ListOffcialRaceView.Instances)ListOffcialRaceView.Instances.GetOfficialData(OfficialData, false);
    }

    public void SetOfficialRaceData(OfficialRaceEntity pOfficialRaceData)
    {
        // A null entity is ignored, so the row keeps its previous data and display.
        if (pOfficialRaceData == null)
        {
            return;
        }
        OfficialData            = pOfficialRaceData;
        SetBattleRaceInfo();
    }

    public override void SetBattleRaceInfo()
    {
        // The lock overlay is updated only when all three of its widgets are assigned.
        if(lockObj != null && lockText != null && btnCancelRace != null)
        {
            // NORMAL and unknown values hide the overlay; EDIT_DELETE shows it with the cancel
            // button, LOCK_ONLY without it, and both use text_display as the message.
            switch (OfficialData.is_cancel_race)
            {
                case Define.VISIBLE_LOCK_TEXT.NORMAL: lockObj.gameObject.SetActive(false); break;
                case Define.VISIBLE_LOCK_TEXT.EDIT_DELETE: lockObj.gameObject.SetActive(true); btnCancelRace.gameObject.SetActive(true);  lockText.text = OfficialData.text_display; break;
                case Define.VISIBLE_LOCK_TEXT.LOCK_ONLY: lockObj.gameObject.SetActive(true); btnCancelRace.gameObject.SetActive(false); lockText.text = OfficialData.text_display; break;
                default : lockObj.gameObject.SetActive(false); break;
            }
            // Runs after the switch for every case, so the message label is hidden whenever
            // text_display is null or empty.
            lockText.gameObject.SetActive(!string.IsNullOrEmpty(OfficialData.text_display));
        }
        // A remain_time of zero or less leaves any countdown on this object untouched.
        if (OfficialData.remain_time > 0)
        {
            var countDownComponent = GetComponent<CountDownComponent>();
            if (countDownComponent != null) countDownComponent.SetSecond(CountDownComponent.MODE_COUNTDOUNT.FREE_BATTLE, OfficialData.remain_time);
        }
        ownerHorseJoinBattleRace.gameObject.SetActive(OfficialData.count_owner_horses >= 1);
        // With no raceIDObj the code label is still filled, even when race_code is empty.
        if (raceIDObj != null)
        {
            if (string.IsNullOrEmpty(OfficialData.race_code))
            {
                raceIDObj.gameObject.SetActive(false);
            }
            else
            {
                raceIDObj.gameObject.SetActive(true);
                lblBattleRaceCode.text = OfficialData.race_code;
            } 
        }
        else
        {
            lblBattleRaceCode.text = OfficialData.race_code; 
        }
        // An empty owner name leaves the label's current text in place.
        if(!string.IsNullOrEmpty(OfficialData.race_owner_name) && lblOwnerName != null)lblOwnerName.text = OfficialData.race_owner_name;
        lblBattleRaceName.text = OfficialData.race_name;
        lblBattleTrackName.text = OfficialData.track;
        // For example, a race_distance of 1600 gives 1600 followed by the meter unit, with the
        // outer-course suffix appended when race_course matches the outer direction.
        lblBattleRaceDistance.text = OfficialData.race_distance+TextDefine.TEXT_METER_UNIT;
        if (OfficialData.race_course == Define.RACE_COURSE_OUTER_DIRECTION) lblBattleRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
        // Ground types other than grass and dirt keep the sprite already set.
        if (OfficialData.Race_ground == Define.RaceGroundType.grass)
        {
            battleRaceGroundIcon.spriteName = GRASS_SPRITE_NAME;
        }
        else if (OfficialData.Race_ground == Define.RaceGroundType.dirt)
        {
            battleRaceGroundIcon.spriteName = DIRT_SPRITE_NAME;
        }
        if (raceTypeIcon != null) raceTypeIcon.spriteName = officialIcon;
        lblAgeCondition.text = OfficialData.race_age;
        if (!string.IsNullOrEmpty(OfficialData.race_sex))  lblSexCondition.text = OfficialData.race_sex;
        lblStartTime.text = OfficialData.start_datetime;
        // Register mode shows the entry deadline and the joined-horse count; view mode shows the
        // view deadline and marks the race as viewed when not_viewed is false. Other modes leave
        // these objects unchanged.
        if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE)
        {
            lblRemainStartTime.text=OfficialData.entry_limit_datetime;
            countHorseJoinObj.SetActive(true);
            limitViewBattleRaceObj.SetActive(false);
            countDownRegisterObj.SetActive(true);
        }
        else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_OFFICIAL_RACE)
        {
            lblLimitViewBattleRace.text = OfficialData.view_limit_datetime;
            countHorseJoinObj.SetActive(false);
            limitViewBattleRaceObj.SetActive(true);
            countDownRegisterObj.SetActive(false);
            if (viewedIcon != null) viewedIcon.gameObject.SetActive(!OfficialData.not_viewed);
        }
        lblCurrentSlotJoin.text = OfficialData.total_horse_join.ToString();
        lblMaxSlotJoin.text = OfficialData.fullgate.ToString();
        // Free slots are fullgate minus joined horses, e.g. 16 - 10 = 6.
        lblRemainSlotJoin.text  = (OfficialData.fullgate - OfficialData.total_horse_join).ToString();
        if (battleRaceSlopeIcon != null) battleRaceSlopeIcon.spriteName   = OfficialData.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF;
        // A left turn takes priority over right and right over straight; with no flag set, the
        // straight sprite is used.
        if (battleRaceTurnIcon != null) battleRaceTurnIcon.spriteName    = OfficialData.is_left_turn ? TextDefine.SPRITE_NAME_LEFT : OfficialData.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT : OfficialData.is_straight_turn ? TextDefine.SPRITE_NAME_STRAIGHT : TextDefine.SPRITE_NAME_STRAIGHT;
        bgRank.spriteName                                                                   = OfficialData.RankOfficial == Define.Rank.Primary ? rank_Primary:
                                                                                            OfficialData.RankOfficial == Define.Rank.Intermediate ? rank_Range:
                                                                                            OfficialData.RankOfficial == Define.Rank.Premiem ? rank_Senior : rank_Senior;
        lblRankName.text                                                                    = Define.GetRankingClassString(OfficialData.rank);
        lblLevel.text                                                                       = OfficialData.level.ToString();
        if (btnCancelRace != null)
        {
            // The delegate finds its handler by the name OnClickCancelRace, so renaming that
            // method breaks the binding; its single parameter is set to this row's entity.
            EventDelegate eventBtnCancel = new EventDelegate(this, "OnClickCancelRace");
            eventBtnCancel.parameters[0].value = OfficialData;
            // Clearing first keeps repeated refreshes from stacking cancel handlers.
            btnCancelRace.onClick.Clear();
            btnCancelRace.onClick.Add(eventBtnCancel);
        }
        copyBattleRaceCodeBtn.onClick                                                       = OnCopyBattleRaceCode;
    }

    private void OnClickCancelRace(OfficialRaceEntity OfficialData)
    {
        // Cancels by the race_id of the entity bound when the row was last refreshed.
        FENVELIX.Singleton<BattleRaceManager>.Instance.CancelBattleRace(OfficialData.race_id);
    }

    public override void OnCopyBattleRaceCode()
    {
        // Copies only while the list view exists and its own GameObject is active; the copied code
        // is then echoed in the list's message.
        if (null != ListOffcialRaceView.Instances && ListOffcialRaceView.Instances.gameObject.activeSelf)
        {
            UniPasteBoard.SetClipBoardString(OfficialData.race_code);//copy vao bo nho dem
            ListOffcialRaceView.Instances.ShowMessageCopiedBattleRaceCode(OfficialData.race_code);
        }
    }
}
