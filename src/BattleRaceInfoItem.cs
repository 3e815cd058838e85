/*
 * Fills one battle race card from a BattleRaceEntity and handles its buttons. Outside the
 * BattleRace scene, Start loads the card itself from the current tournament race or the race
 * chosen in BattleRaceManager; otherwise a caller must call SetBattleRaceData. SetBattleRaceData
 * stores the entity and then runs SetBattleRaceInfo, which writes the labels and icons and sets
 * which panels are visible. SetBattleRaceInfo reads the mode of BattleRaceTopView.Instance to pick
 * between the registration and viewing panels, so that view must exist first. The press, edit and
 * copy handlers later read the stored entity, and the page field drives a slide between two info
 * pages.
 */
using UnityEngine;

public class BattleRaceInfoItem : GUIButton {
    protected const string BATTLESPRITENAME = "raceGrade_FreeBattle";
    protected const string TOURNAMENTSPRITENAME = "icon_Tournament";
    /// <summary>
    /// Vertical local offset per info page: page n slides battleRaceInfoObj to y = 200 * n, so page
    /// 1 sits at 200.
    /// </summary>
    protected const int RANGE_BETWEEN_RACE_PAGE_INFO = 200;
    protected const string GRASS_SPRITE_NAME = "icon_base_Turf";
    protected const string DIRT_SPRITE_NAME = "icon_base_Dirt";

    [SerializeField]
    protected GameObject ownerHorseJoinBattleRace;

    [SerializeField]
    protected UILabel lblBattleRaceCode;
    [SerializeField]
    protected UILabel lblBattleRaceName;
    [SerializeField]
    protected UILabel lblBattleTrackName;
    [SerializeField]
    protected UISprite battleRaceGroundIcon;
    [SerializeField]
    protected UILabel lblBattleRaceDistance;
    [SerializeField]
    protected UISprite battleRaceSlopeIcon;
    [SerializeField]
    protected UISprite battleRaceTurnIcon;

    [SerializeField]
    protected UILabel lblAgeCondition;
    [SerializeField]
    protected UILabel lblWeightCondition;
    [SerializeField]
    protected UILabel lblSexCondition;

    [SerializeField]
    protected UILabel lblStartTime;
    [SerializeField]
    protected UILabel lblRemainStartTime;
    [SerializeField]
    protected UILabel lblLimitViewBattleRace;

    [SerializeField]
    protected UILabel lblCurrentSlotJoin;
    [SerializeField]
    protected UILabel lblMaxSlotJoin;
    [SerializeField]
    protected UILabel lblRemainSlotJoin;

    [SerializeField]
    protected GUIButton editBattleRaceBtn;
    //　コピーボタン
    [SerializeField]
    protected GUIButton copyBattleRaceCodeBtn;
    [SerializeField]
    GameObject battleRaceInfoObj;
    [SerializeField]
    protected GameObject countHorseJoinObj;
    [SerializeField]
    protected GameObject countDownRegisterObj;
    [SerializeField]
    protected GameObject limitViewBattleRaceObj;

    [SerializeField]
    protected UISprite raceTypeIcon;
    [SerializeField]
    protected Transform raceIDObj;

    //　自身の出馬情報を見るモードの対戦名の左に出馬番号
    [SerializeField]
    protected  UILabel lblOwnerName;

    //　対戦記録閲覧判定アイコン
    [SerializeField]
    protected UISprite viewedIcon;

    /// <summary>
    /// Entity shown by this card. It stays null until SetBattleRaceData receives a non-null value,
    /// and the press, edit and copy handlers read it.
    /// </summary>
    protected BattleRaceEntity battleRaceData;
    /// <summary>
    /// Index of the info page shown. SwitchBattleRaceInfo keeps it at 0 or 1, while
    /// SwitchInfoByPage stores any value it is given.
    /// </summary>
    protected int currentPageNumberInfo;

    public int CurrentPageNumberInfo
    {
        get
        {
            return currentPageNumberInfo;
        }
        set
        {
            currentPageNumberInfo = value;
        }
    }

    void Start()
    {
        // In the BattleRace scene nothing is loaded here, so the card waits for a caller to set
        // its data.
        if (Application.loadedLevelName != "BattleRace")
        {
            // The tournament race is used only when the tournament flag is set and both the time
            // and its raceInfo exist; its race ID row is then hidden.
            if (DataManager.isFromTournament && DataManager.CurrentTournamentTime != null
                && DataManager.CurrentTournamentTime.raceInfo != null)
            {
                SetBattleRaceData(DataManager.CurrentTournamentTime.raceInfo);
                RemoveRaceID();
            }
            else
            {
                SetBattleRaceData(FENVELIX.Singleton<BattleRaceManager>.Instance.battleRaceOnChoose);
            }
        }

        if (copyBattleRaceCodeBtn != null)
        {
            // The copy handler is attached here in every scene, so copying works whenever the
            // button is present.
            copyBattleRaceCodeBtn.onClick = OnCopyBattleRaceCode;
        }
    }

    public override void OnButtonPress()
    {
        if (null != ListBattleRaceView.Instance)
        {
            // Pressing the card passes its entity to the list view with false; EditBattleRaceInfo
            // makes the same call with true.
            ListBattleRaceView.Instance.GetBattleRaceData(battleRaceData, false);
        }
    }

    public void RemoveRaceID()
    {
        if (raceIDObj != null)
        {
            raceIDObj.gameObject.SetActive(false);
        }
    }

    public void RemoveOwnerName()
    {
        if (lblOwnerName != null)
        {
            // Hides the label's parent object, not just the label, so the whole owner-name area
            // disappears.
            lblOwnerName.parent.gameObject.SetActive(false);
        }
    }

    public virtual void SetBattleRaceData(BattleRaceEntity pBattleRaceData)
    {
        // A null entity leaves the card, including any earlier data, unchanged.
        if (pBattleRaceData == null)
        {
            return;
        }

        battleRaceData = pBattleRaceData;

        SetBattleRaceInfo();

        if (editBattleRaceBtn != null)
        {
            // The edit button shows only for races the logged-in user owns, and only in register
            // mode; any other case, or a missing BattleRaceTopView, hides it.
            if (null != BattleRaceTopView.Instance && battleRaceData.race_owner_id == DataManager.loginUserInfo.id)
            {
                editBattleRaceBtn.gameObject.SetActive(BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE);
                editBattleRaceBtn.onClick = EditBattleRaceInfo;
            }
            else
            {
                editBattleRaceBtn.gameObject.SetActive(false);
            }
        }
    }

    public virtual void SetBattleRaceInfo()
    {
        // The countdown starts only for a positive remaining time; zero or less leaves any
        // CountDownComponent untouched.
        if (battleRaceData.remain_time > 0)
        {
            CountDownComponent cd = GetComponent<CountDownComponent>();
            if (cd != null)
            {
                cd.SetSecond(CountDownComponent.MODE_COUNTDOUNT.FREE_BATTLE, battleRaceData.remain_time);
            }
        }

        if (viewedIcon != null)
        {
            viewedIcon.gameObject.SetActive(CacheUserData.Instance.IsBattleRaceViewed(battleRaceData.race_id));
        }

        // Marks races in which the owner has at least one horse.
        ownerHorseJoinBattleRace.gameObject.SetActive(battleRaceData.count_owner_horses >= 1);

        if (raceIDObj != null)
        {
            // When the race ID row exists, an empty code hides the row instead of showing a blank
            // label.
            if (string.IsNullOrEmpty(battleRaceData.race_code))
            {
                raceIDObj.gameObject.SetActive(false);
            }
            else
            {
                raceIDObj.gameObject.SetActive(true);

                lblBattleRaceCode.text = battleRaceData.race_code;
            }
        }
        else
        {
            lblBattleRaceCode.text = battleRaceData.race_code;
        }

        // The owner name is overwritten only when it is non-empty, so an empty name keeps the
        // previous text.
        if (!string.IsNullOrEmpty(battleRaceData.race_owner_name) && lblOwnerName != null)
        {
            lblOwnerName.text = battleRaceData.race_owner_name;
        }

        lblBattleRaceName.text = battleRaceData.race_name;
        lblBattleTrackName.text = battleRaceData.track;

        // Distance text is the number followed by the meter unit, so 1600 gives 1600 plus the
        // unit. The outer-direction label is appended when race_course equals
        // Define.RACE_COURSE_OUTER_DIRECTION.
        lblBattleRaceDistance.text = battleRaceData.race_distance + TextDefine.TEXT_METER_UNIT;
        if (battleRaceData.race_course == Define.RACE_COURSE_OUTER_DIRECTION)
        {
            lblBattleRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
        }

        // Ground types other than grass or dirt keep whatever sprite was already set.
        if (battleRaceData.Race_ground == Define.RaceGroundType.grass)
        {
            battleRaceGroundIcon.spriteName = GRASS_SPRITE_NAME;
        }
        else if (battleRaceData.Race_ground == Define.RaceGroundType.dirt)
        {
            battleRaceGroundIcon.spriteName = DIRT_SPRITE_NAME;
        }

        if (raceTypeIcon != null)
        {
            if (battleRaceData.isTournament)
            {
                raceTypeIcon.spriteName = TOURNAMENTSPRITENAME;
                raceTypeIcon.MakePixelPerfect(95);
            }
            else
            {
                raceTypeIcon.spriteName = BATTLESPRITENAME;
                raceTypeIcon.MakePixelPerfect(95);
            }
        }

        //race condictions data
        lblAgeCondition.text = battleRaceData.race_age;
        if (!string.IsNullOrEmpty(battleRaceData.race_sex))
        {
            lblSexCondition.text = battleRaceData.race_sex;
        }

        //time
        lblStartTime.text = battleRaceData.start_datetime;
        // Register mode shows the entry deadline and the join counters, and view mode shows the
        // viewing deadline instead. Any other mode leaves visibility and these labels as they
        // were.
        if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
        {
            lblRemainStartTime.text = battleRaceData.entry_limit_datetime;

            countHorseJoinObj.SetActive(true);
            limitViewBattleRaceObj.SetActive(false);

            countDownRegisterObj.SetActive(true);
        }
        else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_BATTLE_RACE)
        {
            lblLimitViewBattleRace.text = battleRaceData.view_limit_datetime;

            countHorseJoinObj.SetActive(false);
            limitViewBattleRaceObj.SetActive(true);

            countDownRegisterObj.SetActive(false);
        }

        //remain slot join
        lblCurrentSlotJoin.text = battleRaceData.total_horse_join.ToString();
        lblMaxSlotJoin.text = battleRaceData.fullgate.ToString();
        // Free slots are fullgate minus joined horses, so 18 and 11 give 7.
        lblRemainSlotJoin.text = (battleRaceData.fullgate - battleRaceData.total_horse_join).ToString();

        if (null != battleRaceSlopeIcon)
        {
            battleRaceSlopeIcon.spriteName = (battleRaceData.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF);
        }

        if (null != battleRaceTurnIcon)
        {
            // A left turn takes precedence over right, and right over straight; with no flag set
            // the straight sprite is used.
            battleRaceTurnIcon.spriteName = (battleRaceData.is_left_turn ? TextDefine.SPRITE_NAME_LEFT :
                                            ( battleRaceData.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT :
                                            ( battleRaceData.is_straight_turn ? TextDefine.SPRITE_NAME_STRAIGHT :
                                             TextDefine.SPRITE_NAME_STRAIGHT)));
        }
    }

    private void SwithcBattleRaceInfo()
    {
    }

	public void EditBattleRaceInfo()
	{
        // Registers a higher-priority back-button handler under BattleRaceEditInfo that hides the
        // edit window, before handing the entity to the list view with true.
        ScriptBackButtonManager.AddHigherPriorityFunction("BattleRaceEditInfo", ListBattleRaceView.Instance.HideWindowEditBattleRace);

        ListBattleRaceView.Instance.GetBattleRaceData(battleRaceData, true);
	}

    public virtual void SwitchBattleRaceInfo()
    {
        currentPageNumberInfo += 1;

        // Toggles between pages 0 and 1. From 0 it moves to 1 (y 200), and from 1 it wraps back to
        // 0 (y 0).
        if (currentPageNumberInfo > 1)
        {
            currentPageNumberInfo = 0;
        }

        // Animates in local space over 0.5 seconds with spring easing, playing once.
        iTween.MoveTo(battleRaceInfoObj, iTween.Hash("y", RANGE_BETWEEN_RACE_PAGE_INFO * currentPageNumberInfo, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
    }

    public virtual void SwitchInfoByPage(int pageIndex)
    {
        // Unlike SwitchBattleRaceInfo, the index is not limited, so page 2 would move to y 400.
        currentPageNumberInfo = pageIndex;
        iTween.MoveTo(battleRaceInfoObj, iTween.Hash("y", RANGE_BETWEEN_RACE_PAGE_INFO * currentPageNumberInfo, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
    }

    /// <summary>
    /// 　コピーボタンイベント
    /// </summary>
    public virtual void OnCopyBattleRaceCode()
    {
        // Copying happens only while the list view exists and its object is active; otherwise the
        // press does nothing.
        if (null != ListBattleRaceView.Instance && ListBattleRaceView.Instance.gameObject.activeSelf)
        {
            UniPasteBoard.SetClipBoardString(battleRaceData.race_code);

            // The same code is passed to the list view so it can show the copied message.
            ListBattleRaceView.Instance.ShowMessageCopiedBattleRaceCode(battleRaceData.race_code);
        }
    }
}
