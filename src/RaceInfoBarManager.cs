/*
 * Fills one row of a race list with a race's details and sends taps on that row to whichever
 * screen owns the list. A caller gives it either a regular race through SetRaceData or a battle
 * race through SetBattleRaceData. Each one stores the entity and writes labels and sprites from
 * it. The battle path also sets battleRaceFlag, which later decides how OnButtonPress routes the
 * tap. Battle rows can hold info pages stacked vertically inside allPageRaceInfoObj, and the page
 * methods slide that object so one page shows at a time.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class RaceInfoBarManager : GUIButton
{
	private const int RANGE_OF_INFO_OBJECT = 100;
	/// <summary>
	/// Race match level that turns on the recommend icon in SetRaceInfo; any other level hides it.
	/// </summary>
	private const int RECOMMEND_RACE_MATCHE_LEVEL = 3;
	/// <summary>
	/// Vertical distance in local units between info pages: page n is moved to y = 200 * n, so page
	/// 2 sits at y = 400.
	/// </summary>
	private const int RANGE_BETWEEN_RACE_PAGE_INFO = 200;

	[SerializeField]
	private bool isOnlyShowInfo;
	private RaceEntity raceData;
	private BattleRaceEntity battleRaceData;

	[SerializeField]
	private UILabel raceGroundCondition;
	[SerializeField]
	private UISprite recommendIcon;
	[SerializeField]
	private UISprite raceIconBackground;
	[SerializeField]
	private UISprite raceIconTitle;
	[SerializeField]
	private UILabel lblRaceName;
	[SerializeField]
	private UILabel lblTrackName;
	[SerializeField]
	private UILabel lblRaceDistance;
	[SerializeField]
	private UISprite raceGroundSprite;
	[SerializeField]
	private GUIButton showInfoRaceBtn;
	[SerializeField]
	private UILabel rpText;
	[SerializeField]
	private UILabel lblPrize;
	[SerializeField]
	private GameObject priceObj;
	[SerializeField]
	private UILabel lblRaceGround;
	[SerializeField]
	private UISprite raceSlope;
	[SerializeField]
	private UISprite raceTurn;
	[SerializeField]
	private UISprite raceTropy;
	[SerializeField]
	private UILabel lblRaceCondition;
	[SerializeField]
	private GameObject cannotRegisterPanel;
	/// <summary>
	/// Grade backgrounds indexed by SetBackground: 0 legend, 1 GI, 2 GII, 3 any other grade.
	/// SetBattleRaceInfo instead switches on the last element, so regular rows need at least four
	/// entries.
	/// </summary>
	[SerializeField]
	private Transform[]	raceInfoBackgroundArr;

	[SerializeField]
	private Transform bgForeignRace;
	[SerializeField]
	private UISprite haveRoamingSprite;
	[SerializeField]
	private UISprite iconNation;
	
	[SerializeField]
	private UILabel noRaceText;
	
	[SerializeField]
	private GUIButton editBattleRaceBtn;

	// Use for all page race
	[SerializeField]
	private GameObject allPageRaceInfoObj;
	[SerializeField]
	private UILabel lblCreateTime;
	[SerializeField]
	private UILabel lblStartTime;
	[SerializeField]
	private GameObject startTimeObj;
	[SerializeField]
	private UILabel lblRemainTime;
	[SerializeField]
	private GameObject remainTimeObj;
	[SerializeField]
	private UILabel lblAgeCondition;
	[SerializeField]
	private UILabel lblSexCondtion;
	[SerializeField]
	private UILabel lblWeightCondition;
	[SerializeField]
	private UILabel lblNumberHorseJoinBattleRae;
	[SerializeField]
	private UISprite iconHaveOwnerHorseJoin;
	[SerializeField]
	private GameObject raceCodeObj;
	[SerializeField]
	private GameObject prizeObj;
	[SerializeField]
	private UILabel lblRaceCode;

	
	/// <summary>
	/// Index of the visible info page. SwitchBattleRaceInfo keeps it in 0..2, while
	/// SwitchInfoByPage and the property store any value given.
	/// </summary>
	private int currentPageNumberInfo;
	/// <summary>
	/// Set by the owner. It picks the pressed scale in SetRaceInfo, and when true it stops
	/// OnButtonPress from opening the race detail window.
	/// </summary>
	public bool isOnRaceRegisterWindow;
	/// <summary>
	/// Becomes true once SetBattleRaceData has run, after which OnButtonPress hands battleRaceData
	/// to ListBattleRaceView instead of routing raceData. Nothing here sets it back to false.
	/// </summary>
	private bool battleRaceFlag;
	/// <summary>
	/// Pressed scale given to UIButtonScale when the row is on the race select list; the register
	/// window uses 1.0 instead.
	/// </summary>
	private Vector3 onRaceSelectWindowVector = new Vector3(0.92f, 0.92f, 0.92f);
	private Vector3 onRaceRegisterWindowVector = new Vector3(1.0f, 1.0f, 1.0f);

	#region Value refactor
	public string RacePrize
	{
		get
		{
			return lblPrize.text;
		}
		set
		{
			lblPrize.text = value;
		}
	}
	#endregion

	#region Event callback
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
	#endregion

	/// <summary>
	/// Regular rows are routed by checking which manager's list grid is this row's parent, in this
	/// order: user battle register, battle view, choose-by-horse-save. The first match receives
	/// raceData. With no match, the detail window opens only when not on the register window and
	/// raceData is set. Battle rows skip all of this and pass false to GetBattleRaceData, where
	/// EditBattleRaceInfo passes true.
	/// </summary>
	public override void OnButtonPress()
	{
		if (!battleRaceFlag) // not battle race
		{
			if (UserBattleRegisterManager.instance != null && UserBattleRegisterManager.instance.gridOfListRace.transform == transform.parent)
			{
				UserBattleRegisterManager.instance.OnReceiveBattleRace(raceData);
			}
			else if (BattleViewManager.instance != null && BattleViewManager.instance.gridOfListRace.transform == transform.parent)
			{
				BattleViewManager.instance.OnViewRace(raceData);
			}
			else if (ChooseBattleByHorseSaveManager.instance != null && ChooseBattleByHorseSaveManager.instance.gridOfListRace.transform == transform.parent)
			{
				ChooseBattleByHorseSaveManager.instance.OnReceiveBattleRace(raceData);
			}
			else if (!isOnRaceRegisterWindow && raceData != null)
			{
				RaceRegisterManager.Instance.ViewRaceDetailWindow(true, raceData);
			}
		}
		else if (null != ListBattleRaceView.Instance)
		{
			ListBattleRaceView.Instance.GetBattleRaceData(battleRaceData, false);
		}
	}

	public void SetBattleRaceData(BattleRaceEntity pBattleRace)
	{
		battleRaceData = pBattleRace;
		// SetBattleRaceInfo reads BattleRaceTopView.Instance without a null check, so that view
		// must exist before this call.
		SetBattleRaceInfo();

		battleRaceFlag = true;
		// The edit button shows only when the login user's id equals race_owner_id and the top
		// view is in register mode; its click then runs EditBattleRaceInfo. Other users, or a
		// missing top view, get it hidden.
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

	/// <summary>
	/// A null entity is ignored and the row keeps its previous content. Otherwise the row's object
	/// is named from the race id through ButtonNameCustom, which is added if absent.
	/// </summary>
	public void SetRaceData(RaceEntity pRaceData)
	{
		if (pRaceData != null)
		{
			raceData = pRaceData;
			SetRaceInfo();
			ButtonNameCustom buttonNameCustom = NGUITools.AddMissingComponent<ButtonNameCustom>(this.gameObject);
           		buttonNameCustom.SetNameWithIDItemList(TextDefine.EventItemNaming.raceItem+pRaceData.id);
		}
	}

	/// <summary>
	/// Optional widgets are null-checked before use: the recommend icon, background array, foreign
	/// and roaming sprites, trophy, slope and turn. The other labels and sprites must be assigned.
	/// </summary>
	private void SetRaceInfo()
	{
		if (isOnRaceRegisterWindow)
		{
			this.gameObject.GetComponent<UIButtonScale>().pressed = onRaceRegisterWindowVector;
		}
		else
		{
			this.gameObject.GetComponent<UIButtonScale>().pressed = onRaceSelectWindowVector;
		}

		// The blocking panel appears when the race cannot be joined or roaming prevents it. The
		// roaming message wins and drops the text to y = -45, while the plain no-race message sits
		// at y = 0. Each branch sets y, so an offset from an earlier fill does not carry over.
		if (!raceData.can_join || raceData.cannot_race_because_roaming)
		{
			cannotRegisterPanel.gameObject.SetActive(true);
			noRaceText.text = !raceData.cannot_race_because_roaming ? TextDefine.LABEL_NO_RACE : TextDefine.RACE_INFO_CANNOT_JOIN_BECAUSE_ROAMING;

			if(raceData.cannot_race_because_roaming)
			{
				noRaceText.transform.localPosition = new Vector3(noRaceText.transform.localPosition.x,-45, noRaceText.transform.localPosition.z);
			}
			else
			{
				noRaceText.transform.localPosition = new Vector3(noRaceText.transform.localPosition.x,0, noRaceText.transform.localPosition.z);
			}
		}
		else
		{
			cannotRegisterPanel.gameObject.SetActive(false);
		}
		
		// Example: race_matche_level 3 shows the icon, while 2 or 4 hides it.
		if (recommendIcon != null && raceData.race_matche_level == RECOMMEND_RACE_MATCHE_LEVEL)
		{
			recommendIcon.gameObject.SetActive(true);
		}
		else if (recommendIcon != null)
		{
			recommendIcon.gameObject.SetActive(false);
		}
		
		lblRaceName.text = raceData.race_name;

		SetRaceIcon();
		if (raceInfoBackgroundArr != null)
		{
			SetBackground();
		}

		if (bgForeignRace != null && iconNation != null)
		{
			// EU and American tracks show the foreign background and the nation sprite at width
			// 42. Every other world hides both and sets the width to 0.
			if (raceData.World == RaceTrackType.EU || raceData.World == RaceTrackType.AMERICAN)
			{
				bgForeignRace.gameObject.SetActive(true);
				iconNation.width = 42;
				iconNation.gameObject.SetActive(true);
				iconNation.spriteName = raceData.icon_nation_url;
			}
			else
			{
				bgForeignRace.gameObject.SetActive(false);
				iconNation.width = 0;
				iconNation.gameObject.SetActive(false);
			}
		}

		if (haveRoamingSprite != null)
		{
			if(raceData.have_roaming)
			{
				haveRoamingSprite.gameObject.SetActive(true);
				// A world value of 0 is treated like LOCAL and gets SPRITE_TO_JAPAN; every other
				// world gets SPRITE_TO_OVERSEAS.
				haveRoamingSprite.spriteName = (raceData.World == RaceTrackType.LOCAL || raceData.World == 0) ? Define.SPRITE_TO_JAPAN : Define.SPRITE_TO_OVERSEAS;
			}
			else
				haveRoamingSprite.gameObject.SetActive(false);
				
		}
		lblTrackName.text = raceData.track;
		rpText.text = raceData.race_point.ToString();
		raceGroundCondition.text = raceData.turf_ground;
		lblRaceDistance.text = raceData.race_distance + TextDefine.TEXT_METER_UNIT;

		// The outer-course label is appended after the distance and meter unit.
		if (raceData.race_course == Define.RACE_COURSE_OUTER_DIRECTION)
		{
			lblRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
		}

		// Ground types other than grass or dirt leave the sprite as it was.
		if (raceData.Race_ground == Define.RaceGroundType.grass)
		{
			raceGroundSprite.spriteName = TextDefine.SPRITE_NAME_GRASS;
		}
		else if (raceData.Race_ground == Define.RaceGroundType.dirt)
		{
			raceGroundSprite.spriteName = TextDefine.SPRITE_NAME_DIRT;
		}

		// Only the first prize entry is displayed, and a null or empty list clears the label.
		if (raceData.listPrize != null && raceData.listPrize.Count > 0)
		{
			lblPrize.text = raceData.listPrize[0];
		}
		else
		{
			lblPrize.text = string.Empty;
		}

		// Age, sex and condition are joined with the ideographic comma "、".
		lblRaceCondition.text = raceData.race_age + "、" + raceData.race_sex + "、" + raceData.race_condition;
		if (lblRaceGround != null)
		{
			lblRaceGround.text = raceData.turf_ground;
		}
		if (raceTropy != null)
		{
			raceTropy.spriteName = raceData.count_won_this_race > 0 ? TextDefine.SPRITE_NAME_TROPHY_ON : TextDefine.SPRITE_NAME_TROPHY_OFF;
			// The trophy sprite depends on count_won_this_race being above zero, and the trophy
			// itself shows only for grades whose enum value is at least maiden's.
			raceTropy.gameObject.SetActive((int)raceData.raceGrade >= (int)RaceGradeType.maiden);
		}
		if (raceSlope != null)
		{
			raceSlope.spriteName = raceData.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF;
		}
		if (raceTurn != null)
		{
			// Left wins over right, and right over straight. A race flagged with none of the three
			// still gets the straight sprite.
			raceTurn.spriteName = raceData.is_left_turn ? TextDefine.SPRITE_NAME_LEFT : raceData.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT : raceData.is_straight_turn ? TextDefine.SPRITE_NAME_STRAIGHT : TextDefine.SPRITE_NAME_STRAIGHT;
		}
	}

	/// <summary>
	/// Battle races switch on the last background and show the race code in place of the prize
	/// object. The countdown starts only for a positive remain_time, so zero or less leaves
	/// CountDownComponent untouched.
	/// </summary>
	private void SetBattleRaceInfo()
	{
		raceInfoBackgroundArr[raceInfoBackgroundArr.Length - 1].gameObject.SetActive(true);

		if (battleRaceData.remain_time > 0)
		{
			GetComponent<CountDownComponent>().SetSecond(CountDownComponent.MODE_COUNTDOUNT.FREE_BATTLE, battleRaceData.remain_time);
		}

		// Process show UI
		priceObj.SetActive(false);
		iconHaveOwnerHorseJoin.gameObject.SetActive(battleRaceData.count_owner_horses >= 1);
		raceCodeObj.SetActive(true);
		prizeObj.SetActive(false);
		lblRaceCode.text = battleRaceData.race_code;
		lblRaceName.text = battleRaceData.race_name;
		lblTrackName.text = battleRaceData.track;
		rpText.text = battleRaceData.race_point.ToString();
		raceGroundCondition.text = battleRaceData.turf_ground;
		lblRaceDistance.text = battleRaceData.race_distance + TextDefine.TEXT_METER_UNIT;

		if (battleRaceData.race_course == Define.RACE_COURSE_OUTER_DIRECTION)
		{
			lblRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
		}

		if (battleRaceData.Race_ground == Define.RaceGroundType.grass)
		{
			raceGroundSprite.spriteName = TextDefine.SPRITE_NAME_GRASS;
		}
		else if (battleRaceData.Race_ground == Define.RaceGroundType.dirt)
		{
			raceGroundSprite.spriteName = TextDefine.SPRITE_NAME_DIRT;
		}

		if (battleRaceData.listPrize != null && battleRaceData.listPrize.Count > 0)
		{
			lblPrize.text = battleRaceData.listPrize[0];
		}
		else
		{
			lblPrize.text = string.Empty;
		}

		lblRaceCondition.text = battleRaceData.race_age + "、" + battleRaceData.race_sex + "、" + battleRaceData.race_condition;
		if (lblRaceGround != null)
		{
			lblRaceGround.text = battleRaceData.turf_ground;
		}

		lblCreateTime.text = battleRaceData.start_datetime;
		// Register mode puts the entry limit in the start-time slot, and view mode puts the view
		// limit in the remain-time slot. Any other mode leaves both slots as they were.
		if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
		{
			lblStartTime.text = battleRaceData.entry_limit_datetime;
			startTimeObj.SetActive(true);
			remainTimeObj.SetActive(false);
		}
		else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_BATTLE_RACE)
		{
			lblRemainTime.text = battleRaceData.view_limit_datetime;
			startTimeObj.SetActive(false);
			remainTimeObj.SetActive(true);
		}
		lblAgeCondition.text = battleRaceData.race_age;
		lblSexCondtion.text = battleRaceData.race_sex;
		lblNumberHorseJoinBattleRae.text = battleRaceData.total_horse_join.ToString();
	}

	/// <summary>
	/// Sets the race icon.
	/// </summary>
	private void SetRaceIcon()
	{
		// Sprite names come from the entity, and MakePixelPerfect runs after each name is set so
		// the sizes match the new sprites.
		raceIconTitle.spriteName = raceData.raceIconTitleSpriteName;
		raceIconBackground.spriteName = raceData.raceIconBackgroundSpriteName;
		raceIconBackground.MakePixelPerfect();
		raceIconTitle.MakePixelPerfect();
	}

	/// <summary>
	/// Sets the background.
	/// </summary>
	private void SetBackground()
	{
		// All backgrounds are hidden first so only one stays active when a row is refilled. Then
		// race_grade picks index 0 for legend, 1 for GI, 2 for GII, or 3 for every other grade.
		for(int i =0; i < raceInfoBackgroundArr.Length; i++)
		{
			raceInfoBackgroundArr[i].gameObject.SetActive(false);
		}
		switch(raceData.race_grade)
		{
			case (int)RaceGradeType.legend:
				raceInfoBackgroundArr[0].gameObject.SetActive(true);
				break;

			case (int)RaceGradeType.GI:
				raceInfoBackgroundArr[1].gameObject.SetActive(true);
				break;

			case (int)RaceGradeType.GII:
				raceInfoBackgroundArr[2].gameObject.SetActive(true);
				break;

			default:
				raceInfoBackgroundArr[3].gameObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Callback for the horse-registration list. When the error code is null or empty, it stores
	/// the list on raceData and opens the detail window; otherwise it logs the code.
	/// </summary>
	private void OnGetListHorseRegisterRace(string errorCode, string errorMessage, List<HorseEntity> listHorseData)
	{
		if(String.IsNullOrEmpty(errorCode))
		{
			raceData.listHorseRegisterRace = listHorseData;
			RaceRegisterManager.Instance.ViewRaceDetailWindow(true, raceData);		
			Debug.Log(raceData.fullgate);
		}
		else
		{
			Debug.Log("Error when get list horse register race: " + errorCode);
		}
	}
	
	public void ShowHaveNoRace()
	{
		// Deactivates every direct child first. cannotRegisterPanel is then reactivated whether or
		// not it was one of them, and the row is named with nullName because there is no race id.
		for(int i = 0; i < transform.childCount;i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		
		cannotRegisterPanel.gameObject.SetActive(true);
		noRaceText.text = TextDefine.MESSAGE_NO_RACE_IN_WEEK;
		
		ButtonNameCustom buttonNameCustom = NGUITools.AddMissingComponent<ButtonNameCustom>(this.gameObject);
        buttonNameCustom.SetNameWithIDItemList(TextDefine.EventItemNaming.nullName);
	}

	/// <summary>
	/// Opens this battle race through ListBattleRaceView with true, unlike a plain tap, which
	/// passes false.
	/// </summary>
	private void EditBattleRaceInfo()
	{
		ListBattleRaceView.Instance.GetBattleRaceData(battleRaceData, true);
	}

	/// <summary>
	/// Moves through pages 0, 1, 2 and back to 0, tweening allPageRaceInfoObj to the page's local y
	/// over 0.5 s with a spring ease. Example: from page 1 the index becomes 2 and the target is y
	/// = 400; from page 2 it wraps to 0 and the target is y = 0.
	/// </summary>
	public void SwitchBattleRaceInfo()
	{
		currentPageNumberInfo++;
		if (currentPageNumberInfo > 2)
		{
			currentPageNumberInfo = 0;
		}

		iTween.MoveTo(allPageRaceInfoObj, iTween.Hash("y", RANGE_BETWEEN_RACE_PAGE_INFO * currentPageNumberInfo, "islocal", true, "time", 0.5f,
                                                    "looptype", "none", "easetype", "spring"));
	}

	/// <summary>
	/// Uses the same tween as SwitchBattleRaceInfo, but pageIndex is not wrapped or bounded, so 3
	/// moves to y = 600.
	/// </summary>
	public void SwitchInfoByPage(int pageIndex)
	{
		currentPageNumberInfo = pageIndex;
		iTween.MoveTo(allPageRaceInfoObj, iTween.Hash("y", RANGE_BETWEEN_RACE_PAGE_INFO * currentPageNumberInfo, "islocal", true, "time", 0.5f,
                                                    "looptype", "none", "easetype", "spring"));
	}
}
