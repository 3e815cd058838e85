/*
 * Runs the pre-race screen. Start chooses between a regular race (race and horse IDs from
 * DataManager) and a battle race, and GetData sends the matching request. The shared callback
 * OnGetBeforeRace then fills the race labels and icons, builds one row per entered horse and shows
 * the event bonus panel. The fade and loading overlay are prolonged before each request; they are
 * closed either on an error reply or at the end of OnSetListHorseJoinRace. Separately, a hook on
 * HttpError catches a not-enough-race-point error, updates the cost fields through the static
 * Instance, and opens the recovery popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FENVELIX;
using MiniJSON;
using UnityEngine;

public class BeforeRaceManager : MonoBehaviour
{
	private const string PURPLE_PINK_COLOR = "[c][FF007F]";

	/// <summary>
	/// Set in Start. HttpError_afterHandleError reaches the labels, buttons and popup through it,
	/// so it points at the most recently started screen.
	/// </summary>
	public static BeforeRaceManager Instance;

	public GameObject gridOfListHorseJoinRace;

	public Transform horseJoinRacePrefab;

	public UILabel lblRaceName;

	public UILabel lblRaceDistance;

	public UILabel lblStatus;

	public UILabel lblTrackName;

	public UILabel lblRaceCondition;

	public List<Texture> listEmotionTexture;

	public List<Texture> listWeatherTexture;

	public HorseJoinRaceManager ownerHorse;

	public GameObject menuObj;

	public UISprite raceIconTitle;

	public UISprite raceIconBackground;

	public UITexture backgroundOfRace;

	[SerializeField]
	private Transform[] raceInfoBackgroundArr;

	public UISprite backgroundOfListHorseJoinRace;

	public UILabel lblPrize;

	public GUIButton backButton;

	public bool isRequestUserPoint = true;

	public UILabel lblRacePointMinus;

	public WindowsConfirmRecoveryManager windowPopup;

	public GotoRaceButton gotoRaceButton;

	public GotoRaceButton skipRaceButton;

	public WeekTitleInListRaceManager weatherPanel;

	[SerializeField]
	private UISprite grassIconObj;

	[SerializeField]
	private UISprite dirtIconObj;

	[SerializeField]
	private UISprite raceSlope;

	[SerializeField]
	private UISprite raceTurn;

	[SerializeField]
	private UISprite raceTropy;

	[SerializeField]
	private BattleRaceInfoItem battleRaceInfoObj;

	[SerializeField]
	private GameObject normalRaceInfoObj;

	[SerializeField]
	private GameObject backgroundNormal;

	[SerializeField]
	private GameObject backgroundBattle;

	[SerializeField]
	private GameObject titleBeforeRaceNormal;

	[SerializeField]
	private GameObject titleBeforeRaceBattle;

	[SerializeField]
	private CommonNumber numberRisePoint;

	[SerializeField]
	private CommonNumber numberTiredDown;

	[SerializeField]
	private CommonNumber numberRiseRacePoint;

	[SerializeField]
	private UILabel lblNeedRacePoint;

	[SerializeField]
	private GUIButton btnRaceBonus;

	[SerializeField]
	private GUIButton btnSkipRaceBonus;

	[SerializeField]
	private UISprite textSprite_1;

	[SerializeField]
	private UISprite textSprite_2;

	[SerializeField]
	private UISprite textSprite_3;

	[SerializeField]
	private GameObject NomarlObj;

	[SerializeField]
	private GameObject SpecialObj;

	[SerializeField]
	private GameObject infoNeedPoint;

	[SerializeField]
	private GameObject backgroundButton;

	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private OfficialRaceInfoItem battleOfficialInfoObj;

	/// <summary>
	/// NGUI clip region: x and y are the centre offset, z and w are the width and height. This
	/// smaller region is used after the list is dragged upward.
	/// </summary>
	private Vector4 positionScrollView = new Vector4(57f, 107f, 1314f, 636f);

	/// <summary>
	/// Clip region restored after the list is dragged downward: centre 0,0 and size 1200x850.
	/// </summary>
	private Vector4 positionScrollViewDefault = new Vector4(0f, 0f, 1200f, 850f);

	private int bonusCounter;

	private int bonusInterval;

	[SerializeField]
	protected Transform bgForeignRace;

	[SerializeField]
	protected UISprite haveRoamingSprite;

	[SerializeField]
	protected UISprite iconNation;

	/// <summary>
	/// True while a ConfirmAction request is in flight.
	/// </summary>
	private bool isConfirming;

	protected int raceID;

	protected int horseID;

	/// <summary>
	/// Coin cost to regenerate race points. Taken from need_point in the before-race reply, or from
	/// need_DRCoin in a race-point error.
	/// </summary>
	public int needPointForRegen;

	/// <summary>
	/// Race points the race costs. Taken from minusrace_point, or from need_RP in a race-point
	/// error.
	/// </summary>
	private int minusRP;

	private int racePointAfterRecover;

	public int needRacePointSpecial;

	private BeforeRaceEntity beforeRace;

	/// <summary>
	/// Local y of the scroll view at the start of the last drag. ChangeScrollView compares against
	/// it when the drag ends.
	/// </summary>
	private float currentPosition;

	/// <summary>
	/// Width the nation icon had when the scene loaded. Domestic races set the width to 0, so
	/// foreign races need this value to restore it.
	/// </summary>
	private int originWidthIconNation;

	private static NaviManager.Callback arp;

	public int MinusRP => minusRP;

	public static float timeCount = 1f;


	/// <summary>
	/// Runs before Start and before any race data arrives, so the captured width has not yet been
	/// zeroed by OnSetRaceInfo.
	/// </summary>
	private void Awake()
	{
		if (iconNation != null)
		{
			originWidthIconNation = iconNation.width;
		}
	}

	public virtual void Start()
	{
		// Assigned first so the error handler can use Instance once any request below is running.
		Instance = this;
		if (TutorialControl.currentState != TutorialPharse.COMPLETE)
		{
			AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_RACE);
			GAWrapper.SendToken(GAToken.token.TUTORIAL_RACE);
		}
		// The raceID and horseID fields are only filled for regular races. The battle branch in
		// GetData reads DataManager.raceID directly.
		if (!DataManager.isFromBattle)
		{
			raceID = DataManager.raceID;
			horseID = DataManager.selectedHorse.horse_id;
			Debug.Log("race id = " + raceID + " | horseID = " + horseID);
		}
		GetData();
		backButton.onClick = OnBackButtonPress;
		ScriptBackButtonManager.AddBackFunction("BeforeRace", OnBackButtonPress);
		// Cleared on every entry. OnSetListHorseJoinRace sets it again when it finds the player's
		// horse in a battle list.
		DataManager.horseSaveIDJoinBattleRace = 0;
		titleBeforeRaceNormal.SetActive(!DataManager.isFromBattle);
		titleBeforeRaceBattle.SetActive(DataManager.isFromBattle);
		if (DataManager.isFromBattle)
		{
			backgroundNormal.SetActive(value: false);
			backgroundBattle.SetActive(value: true);
		}
		// Baseline for ChangeScrollView until the first drag start updates it.
		currentPosition = scrollView.transform.localPosition.y;
	}

	private void GetJockeyEffect()
	{
		// beforeRace stays null until a successful reply arrives. The only caller is the
		// navi-popup handler, which is subscribed after the list is built.
		if (beforeRace != null)
		{
			Singleton<BeforeRaceJockeyBonusPanelManager>.Instance.SetJockeyBonusAnimData(beforeRace);
		}
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Three paths: a regular race; a battle race in NORMAL or TOURNAMENT mode; an official battle
	/// race. In any other mode with no OfficialRaceOnChoose, no request is sent and every info
	/// panel stays hidden.
	/// </summary>
	private void GetData()
	{
		if (!DataManager.isFromBattle)
		{
			weatherPanel.gameObject.SetActive(value: true);
			normalRaceInfoObj.SetActive(value: true);
			battleRaceInfoObj.gameObject.SetActive(value: false);
			battleOfficialInfoObj.gameObject.SetActive(value: false);
			OnGetBeforeRaceData(raceID, horseID);
			return;
		}
		weatherPanel.gameObject.SetActive(value: false);
		normalRaceInfoObj.SetActive(value: false);
		if (Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.NORMAL || Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.TOURNAMENT)
		{
			battleRaceInfoObj.gameObject.SetActive(value: true);
			// A battle request is sent only when DataManager.raceID is nonzero.
			if (DataManager.raceID != 0 && null != Singleton<BattleRaceManager>.Instance)
			{
				OnGetBeforeBattleRaceData(DataManager.raceID);
				// Prefers the battle race chosen in BattleRaceManager and falls back to
				// DataManager.selectedBattleRace. The tournament flag is set on whichever one is
				// passed to the info item.
				if (Singleton<BattleRaceManager>.Instance.battleRaceOnChoose != null)
				{
					if (DataManager.isFromTournament)
					{
						Singleton<BattleRaceManager>.Instance.battleRaceOnChoose.isTournament = true;
					}
					battleRaceInfoObj.SetBattleRaceData(Singleton<BattleRaceManager>.Instance.battleRaceOnChoose);
				}
				else
				{
					if (DataManager.isFromTournament)
					{
						DataManager.selectedBattleRace.isTournament = true;
					}
					battleRaceInfoObj.SetBattleRaceData(DataManager.selectedBattleRace);
				}
				// Tournament races show neither a race ID nor an owner name.
				if (DataManager.isFromTournament)
				{
					battleRaceInfoObj.RemoveRaceID();
					battleRaceInfoObj.RemoveOwnerName();
				}
			}
		}
		else if (Singleton<BattleRaceManager>.Instance.OfficialRaceOnChoose != null)
		{
			OnGetBeforeBattleRaceData(DataManager.raceID);
			battleOfficialInfoObj.gameObject.SetActive(value: true);
			battleOfficialInfoObj.SetOfficialRaceData(Singleton<BattleRaceManager>.Instance.OfficialRaceOnChoose);
		}
	}

	/// <summary>
	/// Subscribing on enable and unsubscribing on disable limits error handling to while this
	/// screen is active.
	/// </summary>
	private void OnEnable()
	{
		HttpError.afterHandleError += HttpError_afterHandleError;
	}

	private void OnDisable()
	{
		HttpError.afterHandleError -= HttpError_afterHandleError;
	}

	/// <summary>
	/// Each value changes only when its key is present, and int.Parse throws on a non-integer
	/// value. Example: current_RP=3, need_RP=10, need_DRCoin=50 sets the user's points to 3, shows
	/// "10", passes (50, 10) to both buttons, and opens the popup for 50 coins.
	/// </summary>
	private void HttpError_afterHandleError(string error_code, bool? choose, IDictionary dict)
	{
		if (error_code == "CUS_DO_NOT_ENOUGHT_RACE_POINT")
		{
			if (dict != null && dict.Contains("current_RP"))
			{
				DataManager.loginUserInfo.racePoint.point = int.Parse(dict["current_RP"].ToString());
			}
			if (dict != null && dict.Contains("need_RP"))
			{
				minusRP = int.Parse(dict["need_RP"].ToString());
				Instance.lblRacePointMinus.text = minusRP.ToString();
			}
			if (dict != null && dict.Contains("need_DRCoin"))
			{
				needPointForRegen = int.Parse(dict["need_DRCoin"].ToString());
			}
			Instance.gotoRaceButton.SetIsFromBeforeRace(needPointForRegen, minusRP);
			Instance.skipRaceButton.SetIsFromBeforeRace(needPointForRegen, minusRP);
			Instance.SetConfirmPopupWindow();
		}
	}

	private void OnGetBeforeBattleRaceData(int battleRaceID)
	{
		// The prolong started here is ended either in the error branch of OnGetBeforeRace or at
		// the end of OnSetListHorseJoinRace.
		AutoFade.Prolong();
		LoadingManager.Instance.StartProlong();
		ModuleHandler.API.BattleRace.GetBeforeBattleRace(battleRaceID, OnGetBeforeRace);
	}

	private void OnGetBeforeRaceData(int raceID, int horseID)
	{
		AutoFade.Prolong();
		LoadingManager.Instance.StartProlong();
		ModuleHandler.API.Race.GetBeforeRaceInformation(raceID, horseID, OnGetBeforeRace);
	}

	/// <summary>
	/// Callback shared by the regular and battle requests. The reply data is cast to
	/// BeforeRaceEntity.
	/// </summary>
	private void OnGetBeforeRace(string erroreCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(erroreCode))
		{
			beforeRace = (BeforeRaceEntity)data;
			racePointAfterRecover = beforeRace.point_after_recover;
			minusRP = beforeRace.minusrace_point;
			needPointForRegen = beforeRace.need_point;
			lblRacePointMinus.text = beforeRace.minusrace_point + string.Empty;
			gotoRaceButton.SetIsFromBeforeRace(needPointForRegen, minusRP);
			skipRaceButton.SetIsFromBeforeRace(needPointForRegen, minusRP);
			OnSetBeforeRaceInfo(beforeRace);
			// The weather panel reads DataManager.selectedRace, which OnSetRaceInfo has just
			// replaced with this race. In battle flow the panel is hidden but still filled.
			weatherPanel.SetData(DataManager.loginUserInfo.turnEntity.week, DataManager.loginUserInfo.turnEntity.month, DataManager.selectedRace.weatherKind, DataManager.selectedRace.weather, true);
		}
		else
		{
			Debug.Log("Error when load before race : " + erroreCode);
			AutoFade.StartFadeOut();
			LoadingManager.Instance.StopProlong();
		}
	}

	private void OnSetBeforeRaceInfo(BeforeRaceEntity beforeRace)
	{
		OnSetRaceInfo(beforeRace.race);
		OnSetListHorseJoinRace(beforeRace.listHorses);
		ShowInfoRaceEventBonus(beforeRace);
	}

	/// <summary>
	/// Storing the race in DataManager.selectedRace comes first because the ground check below and
	/// the weather panel both read it from there.
	/// </summary>
	private void OnSetRaceInfo(RaceEntity race)
	{
		if (race != null)
		{
			DataManager.selectedRace = race;
		}
		if (bgForeignRace != null && iconNation != null)
		{
			// EU and AMERICAN races show the foreign background and nation flag at the saved
			// width. Every other world shrinks the flag to width 0 and hides both.
			if (race.World == RaceTrackType.EU || race.World == RaceTrackType.AMERICAN)
			{
				bgForeignRace.gameObject.SetActive(value: true);
				iconNation.width = originWidthIconNation;
				iconNation.spriteName = race.icon_nation_url;
				iconNation.gameObject.SetActive(value: true);
			}
			else
			{
				iconNation.width = 0;
				bgForeignRace.gameObject.SetActive(value: false);
				iconNation.gameObject.SetActive(value: false);
			}
		}
		if (haveRoamingSprite != null)
		{
			if (race.have_roaming)
			{
				haveRoamingSprite.gameObject.SetActive(value: true);
				// Roaming races in the JAPAN or LOCAL world get the to-Japan sprite; roaming races
				// anywhere else get the overseas sprite.
				haveRoamingSprite.spriteName = ((race.World == RaceTrackType.JAPAN || race.World == RaceTrackType.LOCAL) ? Define.SPRITE_TO_JAPAN : Define.SPRITE_TO_OVERSEAS);
			}
			else
			{
				haveRoamingSprite.gameObject.SetActive(value: false);
			}
		}
		lblTrackName.text = race.track_name;
		// The ground name is compared with the grass label text. Any other name shows the dirt
		// icon.
		if (DataManager.selectedRace.ground_name == TextDefine.LABEL_TRAINING_GRASS_TRACK)
		{
			grassIconObj.gameObject.SetActive(value: true);
			dirtIconObj.gameObject.SetActive(value: false);
		}
		else
		{
			grassIconObj.gameObject.SetActive(value: false);
			dirtIconObj.gameObject.SetActive(value: true);
		}
		lblStatus.text = race.turf_ground;
		lblRaceName.text = race.race_name;
		// Example: race_distance 1600 gives "1600m". The outer-course suffix is appended only when
		// race_course equals Define.RACE_COURSE_OUTER_DIRECTION.
		lblRaceDistance.text = race.race_distance + "m";
		if (race.race_course == Define.RACE_COURSE_OUTER_DIRECTION)
		{
			lblRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
		}
		lblPrize.text = Utils.GetFormatedMoney(race.prize);
		// Age, sex and condition are joined with the ideographic comma "、".
		lblRaceCondition.text = race.race_age + "、" + race.race_sex + "、" + race.race_condition;
		SetRaceIcon(race);
		if (raceTropy != null)
		{
			// The trophy sprite is lit if this race has been won at least once. The trophy is
			// shown only when the grade, cast to int, is 7 or more.
			raceTropy.spriteName = ((race.count_won_this_race > 0) ? TextDefine.SPRITE_NAME_TROPHY_ON : TextDefine.SPRITE_NAME_TROPHY_OFF);
			raceTropy.gameObject.SetActive((int)race.raceGrade >= 7);
		}
		if (raceSlope != null)
		{
			raceSlope.spriteName = (race.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF);
		}
		if (raceTurn != null)
		{
			// Left turn takes precedence over right turn, and right over straight. With no flag
			// set, the straight sprite is used.
			raceTurn.spriteName = (race.is_left_turn ? TextDefine.SPRITE_NAME_LEFT : (race.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT : (race.is_straight_turn ? TextDefine.SPRITE_NAME_STRAIGHT : TextDefine.SPRITE_NAME_STRAIGHT)));
		}
	}

	/// <summary>
	/// Clears earlier rows and lays the new ones out by hand at 100 units each. Example: 8 horses
	/// make the background 25 + 800 = 825 high, and row 3 sits at y = -325.
	/// </summary>
	private void OnSetListHorseJoinRace(List<HorseEntity> listHorses)
	{
		foreach (Transform item in gridOfListHorseJoinRace.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		int count = listHorses.Count;
		backgroundOfListHorseJoinRace.height = 25 + 100 * count;
		int num = 0;
		// For a tournament, num becomes the smallest horse_id among the saved entry horses; with
		// none it stays 0. Example: ids 42, 17 and 30 give 17.
		if (DataManager.isFromTournament && DataManager.onChooseTournamentRoundData != null && DataManager.onChooseTournamentRoundData.listOwnerHorseSaveJoin.Count > 0)
		{
			num = DataManager.onChooseTournamentRoundData.listOwnerHorseSaveJoin[0].horse_id;
			for (int i = 1; i < DataManager.onChooseTournamentRoundData.listOwnerHorseSaveJoin.Count; i++)
			{
				if (num > DataManager.onChooseTournamentRoundData.listOwnerHorseSaveJoin[i].horse_id)
				{
					num = DataManager.onChooseTournamentRoundData.listOwnerHorseSaveJoin[i].horse_id;
				}
			}
		}
		for (int j = 0; j < count; j++)
		{
			Transform obj = UnityEngine.Object.Instantiate(horseJoinRacePrefab, Vector3.zero, Quaternion.identity) as Transform;
			obj.name = "HorseJoinRaceObject " + j;
			obj.parent = gridOfListHorseJoinRace.transform;
			obj.localScale = Vector3.one;
			obj.localPosition = new Vector3(0f, -100 * j - 25, 0f);
			HorseJoinRaceManager component = obj.GetComponent<HorseJoinRaceManager>();
			int face = listHorses[j].face;
			// Faces beyond the texture list fall back to the last texture.
			if (face >= listEmotionTexture.Count)
			{
				face = listEmotionTexture.Count - 1;
			}
			Texture texture = listEmotionTexture[face];
			// Rank is passed 1-based, so row j shows j + 1.
			component.SetData(j + 1, listHorses[j], count, texture, DataManager.isFromBattle);
			component.Display();
			// Regular race: the player's row becomes ownerHorse. Computer horses get their COM
			// tactic. The player's horse gets the tactic saved under the key "HORSE_<id>" (for
			// example "HORSE_12"), or its best tactic when nothing is saved.
			if (!DataManager.isFromBattle)
			{
				if (listHorses[j].horse_id == DataManager.selectedHorse.horse_id)
				{
					ownerHorse = component;
				}
				if (listHorses[j].horse_id != DataManager.selectedHorse.horse_id)
				{
					component.SetOnChooseTactic(listHorses[j].horseCOMTactic);
				}
				else if (PlayerPrefs.HasKey("HORSE_" + DataManager.selectedHorse.horse_id))
				{
					int @int = PlayerPrefs.GetInt("HORSE_" + DataManager.selectedHorse.horse_id);
					component.SetOnChooseTactic(@int);
					Debug.Log("tactic old: " + @int);
				}
				else
				{
					component.SetOnChooseTactic(listHorses[j].SetOnChooseBestTactic);
				}
			}
			else if (listHorses[j].is_my_horse)
			{
				if (DataManager.isFromTournament)
				{
					if (num != 0 && listHorses[j].horse_id == num)
					{
						DataManager.selectedHorse = listHorses[j];
						DataManager.horseSaveIDJoinBattleRace = num;
					}
				}
				else
				{
					DataManager.selectedHorse = listHorses[j];
					DataManager.horseSaveIDJoinBattleRace = DataManager.selectedHorse.horse_id;
				}
			}
		}
		gridOfListHorseJoinRace.GetComponent<UIGrid>().Reposition();
		if (!DataManager.isFromBattle)
		{
			// ownerHorse is the row matched in the loop. The regular flow dereferences it here, so
			// the selected horse must be in the list.
			ownerHorse.ActiveButtonChooseTactic(isActive: false);
			if (TutorialControl.currentState == TutorialPharse.TACTICS)
			{
				ownerHorse.ShowSelectIcon(isActive: true);
				// In the TACTICS tutorial step, the row is highlighted and a navi message is
				// shown. Its delegate then shows the race-confirm tutorial button.
				NaviManager.Instance.Show(NaviState.TUTORIAL_RECOMMEND_7, NaviPatternType.PATTERN_1, delegate
				{
					TutorialButton.Instance(ButtonID.RACE_CONFIRM).Show();
				});
			}
			else
			{
				ownerHorse.ShowSelectIcon(isActive: false);
			}
			ownerHorse.ActiveButtonChooseTactic(isActive: true);
		}
		// The fade and loading prolong started before the request are closed here on success; an
		// error response closes them in OnGetBeforeRace.
		AutoFade.StartFadeOut();
		LoadingManager.Instance.StopProlong();
		if (!DataManager.isFromBattle)
		{
			// Regular races only. The handler plays the jockey bonus animation once, at the first
			// popup change while not force-muted, and then unsubscribes itself.
			PopupManager.onNaviPopupChange += PopupManager_onNaviPopupChange;
		}
	}

	private void PopupManager_onNaviPopupChange(bool isShowing)
	{
		if (!PopupManager.ForceMute)
		{
			GetJockeyEffect();
			PopupManager.onNaviPopupChange -= PopupManager_onNaviPopupChange;
		}
	}

	/// <summary>
	/// Grades 11, 10 and 9 select backgrounds 0, 1 and 2; any other grade selects 3, so the array
	/// needs at least four entries. The title scale is set after MakePixelPerfect, which would
	/// otherwise override it.
	/// </summary>
	public virtual void SetRaceIcon(RaceEntity race)
	{
		for (int i = 0; i < raceInfoBackgroundArr.Length; i++)
		{
			raceInfoBackgroundArr[i].gameObject.SetActive(value: false);
		}
		switch (race.race_grade)
		{
		case 11:
			raceInfoBackgroundArr[0].gameObject.SetActive(value: true);
			break;
		case 10:
			raceInfoBackgroundArr[1].gameObject.SetActive(value: true);
			break;
		case 9:
			raceInfoBackgroundArr[2].gameObject.SetActive(value: true);
			break;
		default:
			raceInfoBackgroundArr[3].gameObject.SetActive(value: true);
			break;
		}
		raceIconTitle.spriteName = race.raceIconTitleSpriteName;
		raceIconBackground.spriteName = race.raceIconBackgroundSpriteName;
		raceIconBackground.MakePixelPerfect();
		raceIconTitle.MakePixelPerfect();
		raceIconTitle.transform.localScale = new Vector3(2f, 2f, 2f);
	}

	/// <summary>
	/// Unregisters the back function first so it cannot fire again. The battle flow returns to
	/// BattleRace and the regular flow returns to Stables, with the tournament flags set for the
	/// next scene.
	/// </summary>
	private void OnBackButtonPress()
	{
		ScriptBackButtonManager.Remove("BeforeRace");
		if (DataManager.isFromBattle)
		{
			if (DataManager.tournamentType > 0)
			{
				DataManager.isToTournament = true;
			}
			else
			{
				DataManager.isToTournament = false;
			}
			AutoFade.LoadLevel("BattleRace");
			// When only the tournament info was being shown, this clears that flag and forces
			// isToTournament to true, overriding the tournamentType check above.
			if (DataManager.isOnlyShowBeforeRaceTournamentInfo)
			{
				DataManager.isOnlyShowBeforeRaceTournamentInfo = false;
				DataManager.isToTournament = true;
			}
		}
		else
		{
			DataManager.tournamentType = 0;
			DataManager.isToTournament = false;
			AutoFade.LoadLevel("Stables");
		}
	}

	/// <summary>
	/// After a recovery, both buttons are refreshed with the stored cost values, which this method
	/// itself does not change.
	/// </summary>
	public void SetConfirmPopupWindow()
	{
		windowPopup.SetConfirmPopupWindow(needPointForRegen);
		windowPopup.OnRecovered = delegate
		{
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_REGENERATE_POINT);
			gotoRaceButton.SetIsFromBeforeRace(needPointForRegen, minusRP);
			skipRaceButton.SetIsFromBeforeRace(needPointForRegen, minusRP);
		};
		windowPopup.Show();
	}

	/// <summary>
	/// On success it records the stamina analytics event, confirms the action with the returned
	/// confirm_key, and refreshes both race buttons.
	/// </summary>
	private void OnGetRegenerateRacePointInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			AdjustWrapper.SendToken(AdjustToken.token.STAMINA);
			GAWrapper.SendToken(GAToken.token.STAMINA);
			RaceEntity raceEntity = (RaceEntity)data;
			ConfirmAction(raceEntity.confirm_key);
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_REGENERATE_POINT);
			gotoRaceButton.SetIsFromBeforeRace(needPointForRegen, minusRP);
			skipRaceButton.SetIsFromBeforeRace(needPointForRegen, minusRP);
		}
		else
		{
			Debug.Log("Error when regenerate race point: " + errorCode);
		}
	}

	/// <summary>
	/// Callers must pass the confirm_key taken from a server reply.
	/// </summary>
	public void ConfirmAction(string confirm_key)
	{
		// isConfirming blocks a second confirm request while one is running; it is reset when the
		// call answers.
		if (!isConfirming)
		{
			isConfirming = true;
			ModuleHandler.API.Horse.ConfirmAction(confirm_key, ConfirmActionInfo);
		}
	}

	private void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
	{
		// The flag is cleared before the error check, so a failed confirm still allows a retry.
		isConfirming = false;
		if (string.IsNullOrEmpty(errorCode))
		{
			ModuleHandler.API.User.GetUserStatus(OnGetUserStatus);
			return;
		}
		Debug.Log("Error : " + errorCode);
	}

	/// <summary>
	/// The status reply replaces loginUserInfo completely, so the current session token is copied
	/// onto it first to keep it.
	/// </summary>
	private void OnGetUserStatus(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			UserEntity userEntity = (UserEntity)data;
			userEntity.token = DataManager.loginUserInfo.token;
			DataManager.loginUserInfo = userEntity;
		}
	}

	public UISprite RaceSlope => raceSlope;

	public UISprite RaceTurn => raceTurn;

	public UISprite RaceTrophy => raceTropy;

	/// <summary>
	/// Battle races hide the button background and the point requirement. Regular races show the
	/// normal panel, and show the bonus panel only when eventRaceBonus exists, also hooking the
	/// drag callbacks that resize the list's clip region.
	/// </summary>
	public void ShowInfoRaceEventBonus(BeforeRaceEntity raceData)
	{
		if (DataManager.isFromBattle)
		{
			backgroundButton.SetActive(value: false);
			infoNeedPoint.gameObject.SetActive(value: false);
		}
		else
		{
			NomarlObj.gameObject.SetActive(value: true);
			backgroundButton.SetActive(value: true);
			infoNeedPoint.gameObject.SetActive(value: true);
			if (raceData.eventRaceBonus != null)
			{
				scrollView.onDragFinished = ChangeScrollView;
				scrollView.onDragStarted = ChangeScrollViewPosition;
				SpecialObj.gameObject.SetActive(value: true);
				numberRisePoint.SetValue(raceData.eventRaceBonus.rise_point, "text_RaceBoard_x", textSprite_2);
				numberRiseRacePoint.SetValue(raceData.eventRaceBonus.rise_rp, "text_RaceBoard2_x", textSprite_1);
				numberTiredDown.SetValue(raceData.eventRaceBonus.tired_down, "text_RaceBoard2_x", textSprite_3);
				lblNeedRacePoint.text = raceData.eventRaceBonus.need_rp.ToString();
				// Kept as a field so the required points of the special race can be read
				// elsewhere.
				needRacePointSpecial = raceData.eventRaceBonus.need_rp;
			}
			else
			{
				SpecialObj.gameObject.SetActive(value: false);
			}
		}
		// Runs last, so tournament info-only mode hides the normal panel whichever branch ran
		// above.
		if (DataManager.isOnlyShowBeforeRaceTournamentInfo)
		{
			NomarlObj.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Null until the first successful before-race reply.
	/// </summary>
	public BeforeRaceEntity BeforRaceData => beforeRace;

	/// <summary>
	/// Compares the y at drag end with the y at drag start. Higher selects the smaller clip region,
	/// lower selects the default region, and an equal position leaves the region unchanged.
	/// </summary>
	public void ChangeScrollView()
	{
		if (scrollView.transform.localPosition.y > currentPosition)
		{
			scrollView.GetComponent<UIPanel>().baseClipRegion = positionScrollView;
		}
		else if (currentPosition > scrollView.transform.localPosition.y)
		{
			scrollView.GetComponent<UIPanel>().baseClipRegion = positionScrollViewDefault;
		}
	}

	/// <summary>
	/// Hooked to onDragStarted, so currentPosition always holds the start of the current drag.
	/// </summary>
	private void ChangeScrollViewPosition()
	{
		currentPosition = scrollView.transform.localPosition.y;
	}
}
