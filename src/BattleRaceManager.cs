/*
 * A singleton Unity component that links the battle race and official race screens to the server
 * API. Public methods send requests through ModuleHandler.API.BattleRace. Many of them lock the
 * back button and pass a first-call flag of 0 or 1, chosen by whether a PlayerPrefs key exists.
 * The callbacks cast the returned DataRow to an entity and hand it to ListBattleRaceView,
 * ListOffcialRaceView, CreateBattleRaceView, BattleRaceTopView or other views. OnChooceModeRace is
 * shared state that decides which branch the search, cancel, option and create code takes, so it
 * must be set before those requests are sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FENVELIX;

public class BattleRaceManager : Singleton<BattleRaceManager> {
	public BattleRaceEntity battleRaceOnChoose;

	public OfficialRaceEntity OfficialRaceOnChoose;
	public HorseEntity horseOnChoose;
	public bool isRegisterHorseSaveForBattle;
	public bool showBattleRaceAndListHorse;
	public bool showListBattleRaceView,showListOfficeRaceView;
	
	/// <summary>
	/// Tweet intent endpoint; ShareToTwitter appends an escaped query string to it.
	/// </summary>
	const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	
	public List<HorseEntity> listHorseOnChoose = new List<HorseEntity>();
	
	private BattleRaceTopView.ON_MODE onChooseModeView;
	/// <summary>
	/// Read directly through Instance in GetOptionCreateRace, and through the OnChooceModeRace
	/// property elsewhere.
	/// </summary>
	private BattleRaceTopView.MODE_RACE onChooceModeRace;

	/// <summary>
	/// Written by UpdateBattleRacePublic before its request and read in
	/// OnGetBattleRaceInfoAfterUpdate. If two updates overlap, the callback sees whichever value
	/// was written last.
	/// </summary>
	bool publicBattleRace = true;
	
	bool showListHorseSaveFromMain = false;
	
	public ListHorseSaveChooseMultiMode flagListHorseSaveCanChooseMulti;

	/// <summary>
	/// Delay in seconds that the coroutines wait before closing popups or the create view; 2 unless
	/// changed in the inspector.
	/// </summary>
	public float timePlayAnimation = 2;
	/// <summary>
	/// Menu keys accepted by GetBattleTopBadgeNotification, each mapped there to its own
	/// PlayerPrefs first-call key.
	/// </summary>
	const string MAIN_BATTLE_RACE_MENU = "battle_home";
	const string FREE_BATTLE_RACE_MENU = "battle_free_top";
	const string OFFICIAL_RACE_MENU = "official_home";
	
	public BattleRaceTopView.ON_MODE OnChooseModeView
	{
		get { return onChooseModeView; }
		set { onChooseModeView = value; }
	}
	
	public BattleRaceTopView.MODE_RACE OnChooceModeRace
	{
		get { return onChooceModeRace; }
		set { onChooceModeRace = value; }
	}

	public bool ShowListHorseSaveFromMain
	{
		get
		{
			return showListHorseSaveFromMain;
		}

		set
		{
			showListHorseSaveFromMain = value;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#region API response
	/// <summary>
	/// Sends 0 as the second argument while the FIRST_TIME_CALL_BATTLE_RACE_FLOW key is absent and
	/// 1 once it exists. The SaveGameSetting call comes right after the first request. The back
	/// button stays locked until OnGetAllBattleRace runs.
	/// </summary>
	public void GetListBattleRaceForView(int pPage, Dictionary<string, System.Object> postData) 
	{
		ScriptBackButtonManager.isLocked = true;
		if (!PlayerPrefs.HasKey("FIRST_TIME_CALL_BATTLE_RACE_FLOW")) 
		{
			ModuleHandler.API.BattleRace.GetBattleRaceFlowRaceList(pPage, 0, postData, OnGetAllBattleRace);
			SaveGameSetting.SetNotCallBattleRaceFlowFirstTime();
		} 

		else 
		{
			ModuleHandler.API.BattleRace.GetBattleRaceFlowRaceList(pPage, 1, postData, OnGetAllBattleRace);
		}
	}
	
	/// <summary>
	/// Same first-call pattern as GetListBattleRaceForView, but keyed on the official flow and
	/// answered by OnGetAllOfficialRace.
	/// </summary>
	public void GetListOfficialRaceForView(int pPage, Dictionary<string, System.Object> postData) 
	{
		ScriptBackButtonManager.isLocked = true;
		if (!PlayerPrefs.HasKey("FIRST_TIME_CALL_OFFICIAL_RACE_FLOW")) 
		{
			ModuleHandler.API.BattleRace.GetOfficialRaceFlowRaceList(pPage, 0, postData, OnGetAllOfficialRace);
			SaveGameSetting.SetNotCallOfficialRaceFlowFirstTime();
		} 
		else 
		{
			ModuleHandler.API.BattleRace.GetOfficialRaceFlowRaceList(pPage, 1, postData, OnGetAllOfficialRace);
		}
	}

	/// <summary>
	/// Register-side battle list. It uses its own entry key, so its first call is tracked apart
	/// from the view list, yet it shares the OnGetAllBattleRace callback.
	/// </summary>
	public void GetListBattleRaceForRegister(int pPage, Dictionary<string, System.Object> postData) 
	{
		ScriptBackButtonManager.isLocked = true;
		if (!PlayerPrefs.HasKey("FIRST_TIME_CALL_BATTLE_RACE_ENTRY")) 
		{
			ModuleHandler.API.BattleRace.GetBattleRaceEntryRaceList(pPage, 0, postData, OnGetAllBattleRace);
			SaveGameSetting.SetNotCallBattleRaceEntryFirstTime();
		} 

		else 
		{
			ModuleHandler.API.BattleRace.GetBattleRaceEntryRaceList(pPage, 1, postData, OnGetAllBattleRace);
		}
	}

	/// <summary>
	/// Register-side official list with its own entry key, sharing the OnGetAllOfficialRace
	/// callback.
	/// </summary>
	public void GetListOfficialRaceForRegister(int pPage, Dictionary<string, System.Object> postData) 
	{
		ScriptBackButtonManager.isLocked = true;
		if (!PlayerPrefs.HasKey("FIRST_TIME_CALL_OFFICIAL_RACE_ENTRY")) 
		{
			ModuleHandler.API.BattleRace.GetOfficialRaceEntryRaceList(pPage, 0, postData, OnGetAllOfficialRace);
			SaveGameSetting.SetNotCallOfficialRaceEntryFirstTime();
		} 

		else 
		{
			ModuleHandler.API.BattleRace.GetOfficialRaceEntryRaceList(pPage, 1, postData, OnGetAllOfficialRace);
		}
	}

	/// <summary>
	/// Answers both battle list requests, view and register alike.
	/// </summary>
	void OnGetAllBattleRace(string errorCode, string errorMessage, DataRow data) 
	{
		// Unlocks before checking the error, so a failed request also frees the back button.
		ScriptBackButtonManager.isLocked = false;
		if (string.IsNullOrEmpty(errorCode)) 
		{
			BattleRaceListEntity curData = (BattleRaceListEntity)data;

			if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_OFFICIAL_RACE) 
			{
				SaveGameSetting.BattleRaceLastTimeView = curData.last_time;
			}

			// The page goes to the view before the emptiness check, so an empty page is still
			// shown and the paging buttons are disabled afterwards.
			ListBattleRaceView.Instance.SetListCurrentPageBattleRaceData(curData);
			
			if (curData == null || curData.listBattleRaceEntity.Count == 0) 
			{
				Debug.Log("Data in get list entry race : null");
				ListBattleRaceView.Instance.SetDisableButtonPaging();
			}
		}

		else
		{
			Debug.Log("Have error when get list battle race: " + errorCode);
		}
	}

	/// <summary>
	/// Official counterpart of OnGetAllBattleRace. It unlocks first, passes the page on, then
	/// disables paging when the list is empty.
	/// </summary>
	void OnGetAllOfficialRace(string errorCode, string errorMessage, DataRow data) 
	{
		ScriptBackButtonManager.isLocked = false;
		if (string.IsNullOrEmpty(errorCode)) 
		{
			OfficialRaceListEntity curData = (OfficialRaceListEntity)data;

			if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_OFFICIAL_RACE) 
			{
				SaveGameSetting.BattleRaceLastTimeView = curData.last_time;
			}

			ListOffcialRaceView.Instances.SetListCurrentPageBattleRaceData(curData);
			
			if (curData == null || curData.listOfficialRaceEntity.Count == 0) 
			{
				Debug.Log("Data in get list entry race : null");
				ListOffcialRaceView.Instances.SetDisableButtonPaging();
			}
		}
		
		else
		{
			Debug.Log("Have error when get list battle race: " + errorCode);
		}
	}
	
	HorseEntity ConvertHorseEntityToHorseBattleRaceData(HorseEntity con)
	{
		return Utils.GetObject<HorseEntity>(con);
	}

	/// <summary>
	/// On success, ReceiveRegisterHorseSaveForBattleRaceInfo re-shows the battle list after the
	/// animation delay.
	/// </summary>
	public void RegisterHorseSaveForBattleRace(int battleRaceID, List<int> listHorseSaveID, int tactic)
	{
		ModuleHandler.API.BattleRace.RegisterHorseWithBattle(battleRaceID, listHorseSaveID, tactic, ReceiveRegisterHorseSaveForBattleRaceInfo);
	}
	
	public void RegisterHorseSaveForOfficialRace(int battleRaceID, List<int> listHorseSaveID, int tactic)
	{
		ModuleHandler.API.BattleRace.RegisterHorseWithOfficial(battleRaceID, listHorseSaveID, tactic, ReceiveRegisterHorseSaveForOfficialRaceInfo);
	}

	/// <summary>
	/// Only success is handled here; on an error the join popup is left as it is.
	/// </summary>
	void ReceiveRegisterHorseSaveForBattleRaceInfo(string errorCode, string errorMessage, DataRow data) 
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			StartCoroutine(ShowListRaceFreeBattle());
		} 
	}
	
	/// <summary>
	/// Waits timePlayAnimation seconds, then closes the join confirmation popup and shows the list
	/// again.
	/// </summary>
	IEnumerator ShowListRaceFreeBattle()
	{
		yield return new WaitForSeconds(timePlayAnimation);
		ListBattleRaceView.Instance.confirmJoinHorsePopupObj.SetActive(false);
		ListBattleRaceView.Instance.Show(true);
	}
	
	/// <summary>
	/// Unlike the battle case, an error closes the join popup and shows the official list at once,
	/// with no delay.
	/// </summary>
	void ReceiveRegisterHorseSaveForOfficialRaceInfo(string errorCode, string errorMessage, DataRow data) 
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			StartCoroutine(ShowListOfficialRace());
		} 

		else
		{
			ListOffcialRaceView.Instances.confirmJoinHorsePopupObj.SetActive(false);
			ListOffcialRaceView.Instances.Show(true);
		}
	}
	
	IEnumerator ShowListOfficialRace()
	{
		yield return new WaitForSeconds(timePlayAnimation);
		ListOffcialRaceView.Instances.confirmJoinHorsePopupObj.SetActive(false);
		ListOffcialRaceView.Instances.Show(true);
	}

	/// <summary>
	/// The reply goes to ReceiveInfoBySearchRaceID, which casts by OnChooceModeRace. That mode must
	/// therefore be BATTLE_RACE here, or the cast to BattleRaceEntity fails.
	/// </summary>
	public void SearchRaceByRaceSearchID(string raceSearchID, string modeSearch)
	{
		ModuleHandler.API.BattleRace.SearchBattleRaceByRaceSearchID(raceSearchID, modeSearch, ReceiveInfoBySearchRaceID);
	}
	
	/// <summary>
	/// Shares the search callback; OnChooceModeRace must not be BATTLE_RACE, so that the reply is
	/// cast to OfficialRaceEntity.
	/// </summary>
	public void SearchRaceOfficialByRaceSearchID(string raceSearchID, string modeSearch)
	{
		ModuleHandler.API.BattleRace.SearchOfficialRaceByRaceSearchID(raceSearchID, modeSearch, ReceiveInfoBySearchRaceID);
	}
	
	/// <summary>
	/// With no error code, null data means no race matched, and a not-found confirmation appears in
	/// the list view for the current mode. Found races are routed by the top view mode, and modes
	/// outside the two matching ones do nothing. Error replies are ignored.
	/// </summary>
	void ReceiveInfoBySearchRaceID(string errorCode, string errorMessage, DataRow data) 
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			if (data != null) {
				if (Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.BATTLE_RACE) {
					BattleRaceEntity result = (BattleRaceEntity)data;
					if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE) 
					{
						ListBattleRaceView.Instance.GetBattleRaceDataAfterSearch(result);
					} 

					else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_BATTLE_RACE)
					{
						ListBattleRaceView.Instance.GetViewBattleRaceDataAfterSearch(result);
					}
				} else {
					OfficialRaceEntity result = (OfficialRaceEntity)data;
					if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE) 
					{
						ListOffcialRaceView.Instances.GetOfficialRaceDataAfterSearch(result);
					} 
					
					else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_OFFICIAL_RACE) 
					{
						ListOffcialRaceView.Instances.GetViewOfficialDataAfterSearch(result);
					}
				}
			}

			else
			{
				if (Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.BATTLE_RACE) 
				{
					ListBattleRaceView.Instance.ShowConfirmCannotFindBattleRaceByRaceCode();
				} 

				else
				{
					ListOffcialRaceView.Instances.ShowConfirmCannotFindBattleRaceByRaceCode();
				}
			}
		} 
	}

	public void GetBattleRaceDetailInfo(int battleRaceID) 
	{
		// The reply is cast to BattleRaceEntity and passed to ListBattleRaceView as detail data.
		ModuleHandler.API.BattleRace.GetBattleRaceInfo(battleRaceID, OnReceiveBattleRaceInfo);
	}
	
	void OnReceiveBattleRaceInfo(string errorCode, string errorMessage, DataRow data) 
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			BattleRaceEntity result = (BattleRaceEntity)data;
			ListBattleRaceView.Instance.SetBattleRaceDetailInfo(result);
		}

		else
		{
				Debug.LogError("Cannot get battle race data");
		}
	}

	public void UpdateBattleRacePublic(int battleRaceID, int publicType)
	{
		// publicType 0 means public. For example, publicType 1 stores false, and on success the
		// not-public message is shown.
		this.publicBattleRace = publicType == 0;
		ModuleHandler.API.BattleRace.UpdateBattleRaceWithPublicType(battleRaceID, publicType, OnGetBattleRaceInfoAfterUpdate);
	}

	/// <summary>
	/// The list view and message box update only on success, using the flag stored when the request
	/// was sent.
	/// </summary>
	void OnGetBattleRaceInfoAfterUpdate(string errorCode, string errorMessage, DataRow data) 
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			ListBattleRaceView.Instance.OnSetBattleRacePublicData(publicBattleRace);

			string stringPublic = publicBattleRace ? TextDefine.MESSAGE_UPDATE_BATTLE_RACE_PUBLIC_SUCCESSFUL : TextDefine.MESSAGE_UPDATE_BATTLE_RACE_NOT_PUBLIC_SUCCESSFUL;
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, stringPublic, null, null, null, DataManager.defaultCharacterBattleRaceUrl);
		}
	}
	
	public void CancelBattleRace(int battleRaceID)
	{
		ModuleHandler.API.BattleRace.CancelBattleRace(battleRaceID, OnGetBattleRaceInfoAfterCancel);
	}
	
	/// <summary>
	/// Picks the success text by race mode. The callback given to the message box hides it, then
	/// hides the cancelled race's objects in the matching list view. That callback reads
	/// OnChooceModeRace when it runs, not when the cancel was sent.
	/// </summary>
	void OnGetBattleRaceInfoAfterCancel(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			string messageCancel = (OnChooceModeRace == BattleRaceTopView.MODE_RACE.BATTLE_RACE) ? TextDefine.MESSAGE_SUCCESS_CANCEL_BATTLE_RACE : TextDefine.MESSAGE_SUCCESS_CANCEL_OFFICIAL_RACE;
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, messageCancel, null, () => {
				MessageBoxCommon.Instance.Hide();
				if (OnChooceModeRace == BattleRaceTopView.MODE_RACE.BATTLE_RACE) {
									ListBattleRaceView.Instance.HideObjectAfterCancelSuccessful();
								} else {
									ListOffcialRaceView.Instances.HideObjectAfterCancelSuccessful();
								}
			}, null, DataManager.defaultCharacterBattleRaceUrl);
		} 
	}

	public void ShareToTwitter(string text, string url, string related, string lang="en")
	{
		Application.OpenURL(TWITTER_ADDRESS + 
		                     "?text=" + WWW.EscapeURL(text) +
		                     "&url=" + WWW.EscapeURL(url) +
		                     "&related=" + WWW.EscapeURL(related) +
		                     "&lang=" + WWW.EscapeURL(lang));
	}
	#endregion // API response

	/// <summary>
	/// Same first-call flag pattern, keyed on FIRST_TIME_CALL_BATTLE_RACE_OPTION. The current race
	/// mode is sent as an int so the server can return options for battle or official races.
	/// </summary>
	public void GetOptionCreateRace()
	{
		ScriptBackButtonManager.isLocked = true;
		if (!PlayerPrefs.HasKey("FIRST_TIME_CALL_BATTLE_RACE_OPTION"))
		{
			ModuleHandler.API.BattleRace.GetOptionCreateRace(ReceiveOptionCreateRace, 0, (int)Singleton<BattleRaceManager>.Instance.onChooceModeRace);
			SaveGameSetting.SetNotCallBattleRaceOptionFirstTime();
		} 
		
		else 
		{
			ModuleHandler.API.BattleRace.GetOptionCreateRace(ReceiveOptionCreateRace, 1, (int)Singleton<BattleRaceManager>.Instance.onChooceModeRace);
		}
	}
	
	/// <summary>
	/// Unlocks the back button, then on success with data registers a "CreateBattle" back action
	/// that hides the create view, and passes the options on. Null data leaves the view untouched.
	/// </summary>
	void ReceiveOptionCreateRace(string errorCode, string errorMessage, DataRow data) 
	{

		ScriptBackButtonManager.isLocked = false;
		if (string.IsNullOrEmpty(errorCode)) 
		{
			if (data != null)
			{
				ScriptBackButtonManager.AddBackFunction("CreateBattle", CreateBattleRaceView.Instance.Hide);
				BattleRaceOptionEntity battleRaceOptionEntity = (BattleRaceOptionEntity)data;
				CreateBattleRaceView.Instance.ReceiveOptionCreateBattleRace(battleRaceOptionEntity);
			}
		}
	}
	
	/// <summary>
	/// The int parameter publicBattleRace hides the bool field of the same name and goes to the API
	/// unchanged. The race mode is added from OnChooceModeRace.
	/// </summary>
	public void CreateBattleRaceWithOption(string raceName, int raceDistance, int raceGround, int raceAgeLimit, int startTimeType, int publicBattleRace, List<int> listHorseSaveID, int trackID, int sexLimit, int multiType, int rankLimit)
	{
		ModuleHandler.API.BattleRace.CreateBattleRace(raceName, raceDistance, raceGround, raceAgeLimit, startTimeType, publicBattleRace, listHorseSaveID, trackID, sexLimit, multiType, (int)Singleton<BattleRaceManager>.Instance.OnChooceModeRace, rankLimit, OnGetCreateBattleRaceInfo);
	}
	
	/// <summary>
	/// On success it shows the success panel, enables the confirm button and schedules the view to
	/// close. User status is refreshed only when DataManager.isRefresh is set.
	/// </summary>
	void OnGetCreateBattleRaceInfo(string errorCode, string errorMessage, DataRow data) 
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			CreateBattleRaceView.Instance.panelShowSuccessful.SetActive(true);
			CreateBattleRaceView.Instance.confirmCreateBattleRaceObj.SetActiveButton();
			StartCoroutine(CloseCreateRace());

			if (DataManager.isRefresh)
				UpdateUserStatus();
		}
	}
	
	/// <summary>
	/// After the delay it hides the create view and removes the back action registered under
	/// "BattleRaceEditInfo".
	/// </summary>
	IEnumerator CloseCreateRace()
	{
		yield return new WaitForSeconds(timePlayAnimation);
		CreateBattleRaceView.Instance.Hide();
		ScriptBackButtonManager.Remove("BattleRaceEditInfo");
	}

	/// <summary>
	/// Shows a race on this row through its RaceInfoBarManager: in a list for a chosen horse, or for
	/// entering, or for viewing.
	/// </summary>
	public void Display(bool isForHorse, RaceEntity race, bool isForEntry)
	{
		// The GameObject is activated first, then a RaceInfoBarManager on the same GameObject
		// receives the race.
		gameObject.SetActive(true);
		GetComponent<RaceInfoBarManager>().SetRaceData(race);
	}

	public void DisplayInfoOnly(RaceEntity race)
	{
		// Passes true for both flags and the given race.
		Display(true, race, true);
	}

	public void UpdateUserStatus()
	{
		// The reply replaces DataManager.loginUserInfo in OnGetUserStatus.
		ModuleHandler.API.User.GetUserStatus(OnGetUserStatus);
	}

	void OnGetUserStatus(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			UserEntity result = (UserEntity)data;
			// The status reply replaces the whole user record, so the token already held is copied
			// onto it before the swap, keeping the login token.
			result.token = DataManager.loginUserInfo.token;
			DataManager.loginUserInfo = result;
		}
	}

	public void OnPressHorseBattleRaceItem()
	{
		// Sets register mode before loading the HorseInformationDetail scene through AutoFade.
		OnChooseModeView = BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE;
		AutoFade.LoadLevel("HorseInformationDetail");
	}

	/// <summary>
	/// Maps the menu key to its PlayerPrefs first-call key and sends 0 while that key is absent, 1
	/// once it exists. The reply goes to an empty callback. This method does not write the key; the
	/// SetNot...FirstTime methods below do.
	/// </summary>
	public void GetBattleTopBadgeNotification(string lastTime, string onModeMenu)
	{
		string nameBadgeFirstTimeCall = string.Empty;
		
		if (onModeMenu == MAIN_BATTLE_RACE_MENU)
		{
			nameBadgeFirstTimeCall = "FIRST_TIME_CALL_BATTLE_RACE_BADGE";
		} 

		else if (onModeMenu == FREE_BATTLE_RACE_MENU) 
		{
			nameBadgeFirstTimeCall = "FIRST_TIME_CALL_FREE_BATTLE_RACE_BADGE";
		}
		
		else if (onModeMenu == OFFICIAL_RACE_MENU) 
		{
			nameBadgeFirstTimeCall = "FIRST_TIME_CALL_OFFICIAL_RACE_BADGE";
		}

		if (!PlayerPrefs.HasKey(nameBadgeFirstTimeCall))
		{
			ModuleHandler.API.BattleRace.GetBattleBadgeNotificationIcon(lastTime, 0, onModeMenu, (string err, string mess, DataRow data) => {});
		}
		
		else 
		{
			ModuleHandler.API.BattleRace.GetBattleBadgeNotificationIcon(lastTime, 1, onModeMenu, (string err, string mess, DataRow data) => {});
		}
	}

	/// <summary>
	/// Opens the given page with the login token appended only while the badge key is absent and
	/// the URL is non-empty. The SaveGameSetting call runs either way, even for an empty URL.
	/// </summary>
	public void SetNotCallBattleRaceTopFirstTime(string url)
	{
		if (!string.IsNullOrEmpty(url) && !PlayerPrefs.HasKey("FIRST_TIME_CALL_BATTLE_RACE_BADGE"))
		{
			WebViewManager.Instance.Show(url + DataManager.loginUserInfo.token);
		}
		
		SaveGameSetting.SetNotCallBattleRaceBadgeFirstTime();
	}

	/// <summary>
	/// Official counterpart of SetNotCallBattleRaceTopFirstTime, gated on
	/// FIRST_TIME_CALL_OFFICIAL_RACE_BADGE.
	/// </summary>
	public void SetNotCallOfficialRaceTopFirstTime(string url)
	{
		if (!string.IsNullOrEmpty(url) && !PlayerPrefs.HasKey("FIRST_TIME_CALL_OFFICIAL_RACE_BADGE"))
		{
			WebViewManager.Instance.Show(url + DataManager.loginUserInfo.token);
		}
		
		SaveGameSetting.SetNotCallOfficialRaceBadgeFirstTime();
	}

	/// <summary>
	/// Free battle counterpart, gated on FIRST_TIME_CALL_FREE_BATTLE_RACE_BADGE.
	/// </summary>
	public void SetNotCallFreeBattleRaceFirstTime(string url)
	{
		if (!string.IsNullOrEmpty(url) && !PlayerPrefs.HasKey("FIRST_TIME_CALL_FREE_BATTLE_RACE_BADGE"))
		{
			WebViewManager.Instance.Show(url + DataManager.loginUserInfo.token);
		}
		
		SaveGameSetting.SetNotCallFreeBattleRaceBadgeFirstTime();
	}

	
	
	public void ShowBadgeIcon(bool release_official_race, bool isShow, int horseCountInRegister, int battleCountInView, int numberCreateRace)
	{
		// Forwards the badge flags and counts unchanged to BattleRaceTopView.
		BattleRaceTopView.Instance.ShowBadge(release_official_race, isShow, horseCountInRegister, battleCountInView, numberCreateRace);
	}

	public void ShowOfficialBadgeIcon(bool isShow, int horseCountInRegister, int battleCountInView)
	{
		BattleRaceTopView.Instance.ShowBadgeOfficialRace(isShow, horseCountInRegister, battleCountInView);
	}

	public void GetHorseSaveDetailByID(int horseSaveID)
	{
		ModuleHandler.API.BattleRace.GetHorseSaveDetailByHorseSaveID(horseSaveID, OnGetHorseSaveDetailData);
	}
	
	void OnGetHorseSaveDetailData(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			// The reply is cast to HorseEntity and passed to RaceResultManager; errors are only
			// logged.
			HorseEntity result = (HorseEntity)data;

			RaceResultManager.Instance.SetHorseSaveData(result);
		}

		else
		{
				Debug.Log("Error when get Horse Save detail: " + errorCode);
		}
	}

	/// <summary>
	/// There are three cases. In the top menu with the web view flag set, the given URL opens with
	/// the token, and an empty URL does nothing. In the top menu without the flag, the
	/// character-talk tips request is sent instead. Outside the top menu, the fixed free battle
	/// tips URL opens.
	/// </summary>
	public void ShowTips(bool inMainTopMenu, bool showWebViewTipInTop, string urlTipWebView)
	{
		if (inMainTopMenu) 
		{
			if (showWebViewTipInTop) 
			{
				if (!string.IsNullOrEmpty(urlTipWebView)) 
				{
					WebViewManager.Instance.Show(urlTipWebView + DataManager.loginUserInfo.token);
				} 

				else 
				{
				}
			} 

			else 
			{
				ModuleHandler.API.BattleRace.GetTipsCharacterTalkBattleRaceTop();
			}
		} 

		else 
		{
			WebViewManager.Instance.Show(Define.FREE_BATTLE_RACE_TIPS_URL + DataManager.loginUserInfo.token);
		}
	}
	
	/// <summary>
	/// Opens the official tips page with the token appended; an empty or null URL does nothing.
	/// </summary>
	public void ShowTipOfficialRace(string urlTipWebView)
	{

		if (!string.IsNullOrEmpty(urlTipWebView)) 
		{
			WebViewManager.Instance.Show(urlTipWebView + DataManager.loginUserInfo.token);
		} 
	}

	public void GetTournamentListMeeting()
	{
		ModuleHandler.API.BattleRace.GetListMoreTournament(OnGetListTournamentMeeting);
	}

	/// <summary>
	/// On success, the reply's tournament list goes to ListMoreTournamentManager; errors are
	/// ignored.
	/// </summary>
	void OnGetListTournamentMeeting(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			AllTournamentEntity result = (AllTournamentEntity)data;
			ListMoreTournamentManager.Instance.SetListTournament(result.listTournamentData);	
		}
	}

	public void GetTournamentTopInfo()
	{
		ModuleHandler.API.BattleRace.GetTournamentTopInformation(OnGetTournamentTopInfo);
	}

	/// <summary>
	/// Fills the top menu with tournaments and the character message, then clears the first-time
	/// flag. DataManager.isShowListTournament and isToTournament are one-shot requests: each is
	/// cleared once acted on, and tournamentType is reset to 0 on both branches. ShowTournament
	/// runs only when isToTournament was set.
	/// </summary>
	void OnGetTournamentTopInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			AllTournamentEntity result = (AllTournamentEntity)data;

			BattleRaceTopView.Instance.GetListTournamentDataOnTopMenu(result.listTournamentData);
			BattleRaceTopView.Instance.SetTopMenuCharacterMessage(result.message);

			SaveGameSetting.IsFirstTimeTournamentTop = false;

			if (DataManager.isShowListTournament)
			{
				this.GetTournamentListMeeting();
				DataManager.isShowListTournament = false;
			}

			if (DataManager.isToTournament)
			{
				DataManager.isToTournament = false;
				DataManager.tournamentType = 0;

				BattleRaceTopView.Instance.ShowTournament();
			}
			else
			{
				DataManager.isToTournament = false;
				DataManager.tournamentType = 0;
			}
		}
	}

	/// <summary>
	/// Only a success reply continues the create flow in CreateBattleRaceView.
	/// </summary>
	public void CheckValidBattleRaceName(string battleRaceName)
	{
		ModuleHandler.API.BattleRace.CheckValidBattleRaceCreateName(battleRaceName, OnGetCheckValidBattleRaceCreateName);
	}

	/// <summary>
	/// Unlike the other callbacks, this one receives an IDictionary; it ignores the data and reacts
	/// only to the absence of an error code.
	/// </summary>
	void OnGetCheckValidBattleRaceCreateName(string errorCode, string errorMessage, IDictionary data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			CreateBattleRaceView.Instance.ContinueCreateBattleFlow();
		}
	}

	public void ShowInfoRankStatusUser(RankingStatusEntity rankObj, int totalCreateRace)
	{
		// Forwards to BattleRaceTopView together with the user's created-race total.
		BattleRaceTopView.Instance.ShowInfoRankStatusUser(rankObj, totalCreateRace);
	}

	public void ShowRankCurrentUser(RankingStatusEntity rankObj)
	{
		BattleRaceTopView.Instance.ShowInfoRankUser(rankObj);
	}
}
