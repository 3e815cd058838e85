/*
 * Shows a paged list of battle races and lets the player either register saved horses into one or
 * open it for viewing. Show picks register or view mode, resets to page 1 and asks the sort/filter
 * base for data. The base's request reaches OnRequestListHorse, which asks BattleRaceManager for
 * the current page. The result comes back through SetListCurrentPageBattleRaceData, which stores
 * the page and starts the list display that the item overrides fill by index. Choosing a race goes
 * through GetBattleRaceData: view mode loads the BeforeRace scene, while register mode checks
 * fullness and ownership, gathers horses into a confirm popup and sends the registration. The
 * chosen race is written to BattleRaceManager.Instance as well, so the manager and this view work
 * on the same race.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListBattleRaceView : ListDataFilterAbstract
{
	/// <summary>
	/// Vertical gap in local units between stacked items in the confirm popup: item i sits at y =
	/// -300 * i, so the third item (i = 2) is at -600.
	/// </summary>
	protected const float WIDTH_BETWEEN_HORSE_ITEMS = 300.0f;
	/// <summary>
	/// DestroyPanelEffect finds and removes the join-success effect object by this name.
	/// </summary>
	protected const string PANEL_EFFECT = "effectjoinSuccess";
	
	private static ListBattleRaceView instance;
	/// <summary>
	/// Lazily finds the scene object named "RegisterBattleRace", or builds it from the prefab under
	/// "UI Root", then caches its component. Hide destroys that object, and Unity's null comparison
	/// then treats the cache as null, so the next access rebuilds it.
	/// </summary>
	public static ListBattleRaceView Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject objTemp = GameObject.Find("RegisterBattleRace");
				if(objTemp == null)
				{
					objTemp = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/RegisterBattleRace", true)) as GameObject;
					// The name must match the GameObject.Find lookup above, or later accesses
					// would create duplicates.
					objTemp.name = "RegisterBattleRace";
					objTemp.transform.parent = GameObject.Find("UI Root").transform;
					objTemp.transform.localPosition = Vector3.zero;
					objTemp.transform.localScale = Vector3.one;
				}
				instance = objTemp.GetComponent<ListBattleRaceView>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Local position handed to the sort/filter request in ReuqestSortFilterData.
	/// </summary>
	private static readonly Vector3 SORT_FILTER_POSITION = new Vector3(0f, -230f, 0f);

	[SerializeField]
	protected UIGrid gridOfListRace;

	// Races Data	
	[SerializeField]
	private GameObject raceObject;
	private List<BattleRaceEntity> listAllBattleRaceData = new List<BattleRaceEntity>();
	/// <summary>
	/// Races on the visible page; TotalItem and AfterCreatedItem index into it, so it is replaced
	/// before EndlessStart runs.
	/// </summary>
	protected List<BattleRaceEntity> listCurrentPageBattleRaceData = new List<BattleRaceEntity>();
	/// <summary>
	/// The race that selection, search, edit, cancel, share and copy all act on.
	/// </summary>
	protected BattleRaceEntity battleRaceOnChoose;
	protected List<HorseEntity> listHorseBattleOnChoose = new List<HorseEntity>();
	protected HorseEntity horseBattleOnChoose;
	/// <summary>
	/// Recomputed by SetBattleRaceDetailInfo; when true, RegisterBattleRaceData skips fetching
	/// horses and OnRegisterHorseForBattleRace only shows the success message.
	/// </summary>
	protected bool isAlreadyRegisterHorseBattleRace = false;

	// Search Race
	[SerializeField]
	protected UIInput searchContent;
	[SerializeField]
	private GUIButton findRaceBtn;

	// Paging button
	[SerializeField]
	protected GUIButton nextPageBtn;
	[SerializeField]
	protected GUIButton prevPageBtn;
	[SerializeField]
	protected UILabel lblCurrentPageInfo;
	[SerializeField]
	protected UILabel lblTotalPageInfo;

	// Main Button
	[SerializeField]
	protected GUIButton backBtn;

	// obj battle race deatil info
	[SerializeField]
	private RaceDetailManager raceDetailObj;

	[HideInInspector]
	public GameObject confirmJoinHorsePopupObj;

	// confirm popup yes/no btn
	[SerializeField]
	protected GUIButton confirmPopupYesBtn;
	[SerializeField]
	protected GUIButton confirmPopupNoBtn;

	// object horse save info onchoose item
	[SerializeField]
	private HorseSaveInfoItem horseSaveOnChooseObj;

	// window confirm horse save
	[SerializeField]
	protected UIScrollView scrollViewOfListHorseConfirm;
	[SerializeField]
	protected GameObject horseSaveItemPrefab;

	// object label message registerbattle
	[SerializeField]
	private UILabel lblMessageConfirmJoinBattle;

	// window edit battlerace
	[SerializeField]
	protected GameObject windowEditBattleRaceObj;
	[SerializeField]
	private UILabel lblBattleRaceID;

	// settup race
	[SerializeField]
	private GUIButton publicBattleRaceBtn;
	[SerializeField]
	private GameObject publicBattleRaceBtnOff;
	[SerializeField]
	private GUIButton notPublicBattleRaceBtn;
	[SerializeField]
	private GameObject notPublicBattleRaceBtnOff;
	[SerializeField]
	private GUIButton cancelBattleRaceBtn;
	[SerializeField]
	private GUIButton shareTwitterBtn;
	[SerializeField]
	private GUIButton hideWindowEditBattleRaceBtn;

	// popup menu
	[SerializeField]
	protected GUIButton switchInfoBtn;

	// popup confirm
	[SerializeField]
	public BattleRaceWindowConfirmManager panelShowRaceInfoConfirmPopup;

	// refresh
	[SerializeField]
	protected GUIButton refreshListBattleRaceBtn;

	[SerializeField]
	protected GameObject titleFindIDRegister;
	[SerializeField]
	protected GameObject titleFindIDView;
	// label title
	[SerializeField]
	protected UILabel lblTitleInputIDRegister;
	[SerializeField]
	protected UILabel lblTitleInputIDView;

	// lbl code btn text field
	[SerializeField]
	private GUIButton raceCodeTextFieldBtn;

	// no text obj
	[SerializeField]
	private GameObject noBattleRaceShowObj;

	// panel join suceess
	[SerializeField]
	private GameObject panelJoinSuccessful;

	/// <summary>
	/// Info page of the race items, taken from the first item after SwitchAllBattleRaceInfo and
	/// applied to newly built items so every item shows the same page.
	/// </summary>
	protected int currentPageOfBattleRaceItemInfo;

	protected bool isRegisterBattleRaceMode = false;

	/// <summary>
	/// Last access choice made by the edit-window buttons.
	/// </summary>
	protected bool publicBattleRace = true;
	/// <summary>
	/// Sent as the tactic value with each registration request in OnRegisterHorseForBattleRace.
	/// </summary>
	protected int horseSaveTactic = 1;

	/// <summary>
	/// 1-based page of the race list sent with each fetch; Show and filter changes reset it to 1.
	/// </summary>
	protected int currentPageOfListBattleRace = 1;

	public virtual void Start()
	{
		backBtn.onClick 					= Hide;

		findRaceBtn.onClick 				= FindRaceByRaceSearchID;

		publicBattleRaceBtn.onClick 		= OnPublicBattleRace;
		notPublicBattleRaceBtn.onClick 		= NotPuclicBattleRace;
		cancelBattleRaceBtn.onClick 		= CancelBattleRace;
		shareTwitterBtn.onClick 			= ShareBattleRaceToTwitter;
		hideWindowEditBattleRaceBtn.onClick = HideWindowEditBattleRace;

		switchInfoBtn.onClick 				= SwitchAllBattleRaceInfo;
		nextPageBtn.onClick 				= NextPageOfListBattleRace;
		prevPageBtn.onClick 				= BackPageOfListBattleRace;

		// Refresh reuses Show, so it reloads page 1 in the mode the top view currently has.
		refreshListBattleRaceBtn.onClick	= Show;

		raceCodeTextFieldBtn.onClick 		= TapTextFieldToCopyRaceCode;
	}

	public virtual void Show()
	{						
		isRegisterBattleRaceMode = BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE;

		// Show(bool) runs first and the search box is cleared afterwards, so text typed in the
		// previous session does not carry over.
		Show (isRegisterBattleRaceMode);

		searchContent.value = string.Empty;
	}
	
	public void ReuqestSortFilterData()
	{
		// The base's request ends in OnRequestListHorse, which fetches currentPageOfListBattleRace
		// with the filter post data.
		this.RequestSortFilter(transform, SORT_FILTER_POSITION, 235, true, true);    
	}

	public virtual void Show(bool isRegisterBattle)
	{
		// Clears items from the previous mode or page before new data arrives.
		Utils.DestroyAllChilren(gridOfListRace.transform);

		isRegisterBattleRaceMode = isRegisterBattle;

		this.gameObject.SetActive(true);

		// Reset before the request so the fetch asks for page 1.
		currentPageOfListBattleRace = 1;
		ReuqestSortFilterData();

		// label info title if is register battle then title register else view
		titleFindIDRegister.SetActive(isRegisterBattle);
		titleFindIDView.SetActive(!isRegisterBattle);

		lblTitleInputIDRegister.gameObject.SetActive(isRegisterBattle);
		lblTitleInputIDView.gameObject.SetActive(!isRegisterBattle);
	}

	public void NextPageOfListBattleRace()
	{
		// There is no upper bound here; on the last page SetListCurrentPageBattleRaceData disables
		// the next button instead.
		currentPageOfListBattleRace++;

		ReuqestSortFilterData();
	}
	public void BackPageOfListBattleRace()
	{
		// Keeps the page at 1 or above.
		if(currentPageOfListBattleRace > 1)
		{
			currentPageOfListBattleRace--;

			ReuqestSortFilterData();
		}
	}
	private void GetListBattleRace(Dictionary<string, object> postData)
	{
		// The same page number and filter data go to the register or the view request, depending
		// on mode.
		if(isRegisterBattleRaceMode)
		{
			BattleRaceManager.Instance.GetListBattleRaceForRegister(currentPageOfListBattleRace, postData);
		}
		else
		{
			BattleRaceManager.Instance.GetListBattleRaceForView(currentPageOfListBattleRace, postData);
		}
	}

	/// <summary>
	/// Receives one page from the server. Example: page 3 of total_page 3 disables next, enables
	/// prev and sets both labels to "3".
	/// </summary>
	public virtual void SetListCurrentPageBattleRaceData(BattleRaceListEntity raceData)
	{
		ShowNoBattleRaceObject(false);

		SetNumberAfterFilter(raceData.cache_key, raceData.list_total_count);

		var isLastPage		= currentPageOfListBattleRace == raceData.total_page;
		listCurrentPageBattleRaceData = raceData.listBattleRaceEntity;
		   
		// When the manager has flagged a return with a race and horse list, selection is rerun for
		// the manager's remembered race, reopening registration without a tap.
		if(BattleRaceManager.Instance.showBattleRaceAndListHorse)
		{
			GetBattleRaceData(BattleRaceManager.Instance.battleRaceOnChoose, false);
			battleRaceOnChoose = BattleRaceManager.Instance.battleRaceOnChoose;
		}

		// Runs after listCurrentPageBattleRaceData is replaced, because the item overrides below
		// read it by index.
		EndlessStart();

		nextPageBtn.GetComponent<UIButton>().isEnabled			= !isLastPage;
		prevPageBtn.GetComponent<UIButton>().isEnabled			= currentPageOfListBattleRace != 1;

		lblCurrentPageInfo.text						= currentPageOfListBattleRace.ToString();
		lblTotalPageInfo.text						= raceData.total_page.ToString();

	}
	/// <summary>
	/// Used when there are no races: both paging buttons are disabled and the placeholder is shown.
	/// </summary>
	public void SetDisableButtonPaging()
	{
		nextPageBtn.GetComponent<UIButton>().isEnabled			= false;
		prevPageBtn.GetComponent<UIButton>().isEnabled			= false;

		ShowNoBattleRaceObject(true);
	}
	virtual public void Hide()
	{
		// Besides destroying the view, Hide returns to the free battle menu, clears the manager's
		// flag and drops the back-button handler.
		TickerMessageManager.Instance.GetTickerMessage("battle_race_top", null);
		if(null != gameObject)
		{
			Destroy(gameObject);
		}			
		BattleRaceTopView.Instance.BackToFreeBattleMenu();
		BattleRaceManager.Instance.showListOfficeRaceView = false;
		ScriptBackButtonManager.Remove("RegisterBattle");		
	}

	protected override EnumSortFilterScene GetSortFilterType()
	{
		// Register and view mode use different sort/filter scenes.
		return isRegisterBattleRaceMode ? EnumSortFilterScene.BATTLE_RACE_REGISTER
			: EnumSortFilterScene.BATTLE_RACE_VIEW;
	}

	protected override void OnRequestListHorse(Dictionary<string, object> postData, bool isLoadMore)
	{
		// Only fresh requests fetch; load-more calls are ignored because paging goes through the
		// page buttons.
		if(!isLoadMore)
		{
			GetListBattleRace(postData);
		}
	}

	protected override void sortFilter_onSortFilterChanged()
	{
		// Set before the base reacts, so new filter results start from page 1.
		this.currentPageOfListBattleRace = 1;
		base.sortFilter_onSortFilterChanged();
	}

	/// <summary>
	/// Binds the race at this index and applies the shared info page, so new and pooled items match
	/// the others.
	/// </summary>
	protected override void AfterCreatedItem(int index, GameObject obj)
	{
		obj.name = "RaceObj";
		var script = obj.GetComponent<BattleRaceInfoItem>();
		script.SetBattleRaceData(listCurrentPageBattleRaceData[index]);
		script.SwitchInfoByPage(currentPageOfBattleRaceItemInfo);
	}

	protected override GameObject ProviderItem(int index)
	{
        // Every index uses the same race prefab.
        return raceObject;
    }

	protected override void AfterGetPool(int index, GameObject obj)
	{
		// Pooled items are rebound exactly like new ones.
		this.AfterCreatedItem(index, obj);
	}

	protected override int TotalItem
	{
		get {return listCurrentPageBattleRaceData.Count;}
	}

	/// <summary>
	/// Routes a chosen race. In register mode with isEditBattleRace false, a full race only shows a
	/// warning and any other race goes to CheckConditionRegisterHorseForBattle; isEditBattleRace
	/// true opens the edit window.
	/// </summary>
	public void GetBattleRaceData(BattleRaceEntity pBattleData, bool isEditBattleRace)		
	{
		battleRaceOnChoose = pBattleData;
		BattleRaceManager.Instance.battleRaceOnChoose = battleRaceOnChoose;

		if(isRegisterBattleRaceMode)
		{
			if(!isEditBattleRace)
			{
				if(!battleRaceOnChoose.is_full)
				{
					CheckConditionRegisterHorseForBattle();
				}
				else
				{
					MessageBoxCommon.Instance.Show(
			              MessageBoxCommon.MessageType.YES,
			              TextDefine.MESSAGE_WARNING_BATTLE_RACE_IS_FULL_GATE,
			              null,
			              null,
			              null,
			              DataManager.defaultCharacterBattleRaceUrl);
				}
			}
            else
            {
                ConfirmRegisterBattleRace(true);

			}
		}
		else
		{
			// View mode stores the race id in DataManager and loads the BeforeRace scene.
			DataManager.isFromBattle = true;
			DataManager.raceID = battleRaceOnChoose.race_id;
			AutoFade.LoadLevel("BeforeRace");
		}
	}

	public void CheckConditionRegisterHorseForBattle()
	{
		// count_owner_horses of 0 means the player has no horse in this race yet; otherwise the
		// already-registered panel is shown.
		if(battleRaceOnChoose.count_owner_horses == 0)
		{
            // show form register horse real Battle Race
            if (BattleRaceManager.Instance.showBattleRaceAndListHorse)
            {
                // A saved horse chosen elsewhere is registered alone. Both manager flags are
                // cleared so the next page load does not repeat this step.
                if(BattleRaceManager.Instance.isRegisterHorseSaveForBattle)
                {
                    ReceiveHorseSaveForBattle(BattleRaceManager.Instance.horseOnChoose);

                    horseBattleOnChoose = BattleRaceManager.Instance.horseOnChoose;

                    BattleRaceManager.Instance.isRegisterHorseSaveForBattle = false;
                    BattleRaceManager.Instance.showBattleRaceAndListHorse = false;
                }
                else
                {
                    // Otherwise the list is emptied and the saved horses for this race are
                    // requested again.
                    listHorseBattleOnChoose.Clear();

                    ListCardHorseObjectManager.Instance.GetListHorseSaveByBattleRaceID(battleRaceOnChoose.race_id, battleRaceOnChoose.CanJoinMulti, null);
                }
            }
            else
            {
                // show form not have horse battle race
                ShowBattleRaceConfirmInfo(false);
            }
		}
        else
        {
            panelShowRaceInfoConfirmPopup.ShowBattleRaceHasAlreadyRegister(battleRaceOnChoose);
        }
	}

	virtual public void ConfirmRegisterBattleRace(bool isEditBattleRace)
	{
		// true opens the edit window and stops; false continues to registration.
		if(isEditBattleRace)
		{
			ShowEditBattleRaceWindow();
			return;
		}
		RegisterBattleRaceData();
	}

	virtual public void RegisterBattleRaceData()
	{
		HideBattleRaceInfoDetail();

		// When the detail data already held one of the player's horses, the popup opens at once
		// instead of fetching saved horses.
		if(!isAlreadyRegisterHorseBattleRace)
		{
			listHorseBattleOnChoose.Clear();
            ListCardHorseObjectManager.Instance.GetListHorseSaveByBattleRaceID(battleRaceOnChoose.race_id, battleRaceOnChoose.CanJoinMulti, null);
		}
		else
		{
			ShowConfirmJoinBattlePopup();
		}
	}

	public void HideBattleRaceInfoDetail()
	{
	}

	virtual public void ReceiveHorseSaveForBattle(HorseEntity pHorseBattle)
	{
		// A single horse replaces whatever list was chosen before.
		horseBattleOnChoose = pHorseBattle;
		listHorseBattleOnChoose.Clear();
		listHorseBattleOnChoose.Add(horseBattleOnChoose);

		ShowConfirmJoinBattlePopup();
	}

	public void ReceiveListHorseSaveForBattle(List<HorseEntity> pListHorseBattle)
	{
		// Copies the list, so the later Clear calls on listHorseBattleOnChoose leave the caller's
		// list intact.
		listHorseBattleOnChoose = new List<HorseEntity>(pListHorseBattle);

		ShowConfirmJoinBattlePopup();
	}

	virtual public void ShowConfirmJoinBattlePopup()
	{
		if(null != ListCardHorseObjectManager.Instance)
		{
			ListCardHorseObjectManager.Instance.Show(false);
		}
		// Yes/No handlers and the back handler are rebound on every open, so they act on the
		// current selection.
		ScriptBackButtonManager.AddBackFunction("ConfirmJoinHorse", OnConfirmPopupClose);

		confirmPopupNoBtn.onClick 	= OnConfirmPopupClose;
		confirmPopupYesBtn.onClick 	= OnRegisterHorseForBattleRace;

		confirmJoinHorsePopupObj.SetActive(true);

		// Removes any success effect left from an earlier join before the popup is reused.
		DestroyPanelEffect();

		if(listHorseBattleOnChoose.Count > 0)
		{
			// Old horse items are destroyed before new ones are added, so items do not pile up
			// across opens.
			DestroyAllItemHorseSaveInConfirmPopup();

			for(int i = 0; i < listHorseBattleOnChoose.Count; i++)
			{
				GameObject horseSaveInfoItemObject = Instantiate(horseSaveItemPrefab);
				horseSaveInfoItemObject.transform.parent = scrollViewOfListHorseConfirm.transform;
				horseSaveInfoItemObject.transform.localScale = Vector3.one;
				Vector3 onePos = new Vector3(0, WIDTH_BETWEEN_HORSE_ITEMS * -i, 0);
				horseSaveInfoItemObject.transform.localPosition = onePos;

				var horseSaveScript = horseSaveInfoItemObject.GetComponent<HorseSaveInfoItem>();
				horseSaveScript.SetHorseSaveData(listHorseBattleOnChoose[i]);
				// is_special is set on the bound data after SetHorseSaveData, on every horse
				// shown.
				horseSaveScript.horseSaveData.is_special = true;
			}
			// Scrolls the rebuilt list back to its start.
			scrollViewOfListHorseConfirm.ResetPosition();

		}
	}

	virtual public void OnConfirmPopupClose()
	{
		ScriptBackButtonManager.Remove("ConfirmJoinHorse");

		confirmJoinHorsePopupObj.SetActive(false);

		// After closing, the saved horse list for the race is requested again so the player can
		// choose anew.
		if(null != ListCardHorseObjectManager.Instance)
		{
			listHorseBattleOnChoose.Clear();
			ListCardHorseObjectManager.Instance.GetListHorseSaveByBattleRaceID(battleRaceOnChoose.race_id, battleRaceOnChoose.CanJoinMulti, null);
		}
	}

	virtual public void OnRegisterHorseForBattleRace()
	{
		ScriptBackButtonManager.Remove("ConfirmJoinHorse");

		// If not yet registered, the horse ids are sent with horseSaveTactic; an empty list sends
		// nothing and leaves the popup open. If already registered, the popup closes and the
		// success message is shown.
		if(!isAlreadyRegisterHorseBattleRace)
		{
			if(listHorseBattleOnChoose.Count > 0)
			{
				List<int> listHorseSaveInfoId = new List<int>();

				foreach(HorseEntity horse in listHorseBattleOnChoose)
				{
					listHorseSaveInfoId.Add(horse.id);
				}
				BattleRaceManager.Instance.RegisterHorseSaveForBattleRace(battleRaceOnChoose.race_id, listHorseSaveInfoId, horseSaveTactic);
			}
		}
		else
		{
			confirmJoinHorsePopupObj.SetActive(false);
			MessageBoxCommon.Instance.Show(
				MessageBoxCommon.MessageType.YES,
				TextDefine.MESSAGE_JOIN_BATTLE_RACE_SUCCESSFUL,
				null,
				null,
				null,
				DataManager.defaultCharacterBattleRaceUrl);
		}
	}

	private void FindRaceByRaceSearchID()
	{   
		// Empty input does nothing; each mode maps to a normal or official search with "entry" or
		// "view", and other modes send nothing.
		if(!string.IsNullOrEmpty(searchContent.value))
		{
			if(BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
			{
				BattleRaceManager.Instance.SearchRaceByRaceSearchID(searchContent.value, "entry");
			}
			else if(BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_BATTLE_RACE)
			{
				BattleRaceManager.Instance.SearchRaceByRaceSearchID(searchContent.value, "view");
			}
			else if(BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE)
			{
				BattleRaceManager.Instance.SearchRaceOfficialByRaceSearchID(searchContent.value, "entry");
			}
			else if(BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.VIEW_OFFICIAL_RACE)
			{
				BattleRaceManager.Instance.SearchRaceOfficialByRaceSearchID(searchContent.value, "view");
			}

		}
	}

	virtual public void GetBattleRaceDataAfterSearch(BattleRaceEntity pBattleRaceData)
	{
		battleRaceOnChoose = pBattleRaceData;

		// After a search, a race without the player's horse opens the join confirm with
		// isAfterSearch true; otherwise the already-registered panel is shown.
		if(battleRaceOnChoose.count_owner_horses == 0)
		{
			ShowBattleRaceConfirmInfo(true);
		}
        else
        {
            panelShowRaceInfoConfirmPopup.ShowBattleRaceHasAlreadyRegister(battleRaceOnChoose);
        }
	}

	public void GetViewBattleRaceDataAfterSearch(BattleRaceEntity pBattleRaceData)
	{
		// Same steps as the view branch of GetBattleRaceData, for a race found by search.
		battleRaceOnChoose = pBattleRaceData;
		BattleRaceManager.Instance.battleRaceOnChoose = battleRaceOnChoose;

		DataManager.isFromBattle = true;
		DataManager.raceID = battleRaceOnChoose.race_id;
		AutoFade.LoadLevel("BeforeRace");
	}

	private void ShowEditBattleRaceWindow()
	{
		windowEditBattleRaceObj.SetActive(true);

		// The "Off" overlay covers whichever option is not active.
		publicBattleRaceBtnOff.SetActive(!battleRaceOnChoose.PublicBattleRace);
		notPublicBattleRaceBtnOff.SetActive(battleRaceOnChoose.PublicBattleRace);

		lblBattleRaceID.text = battleRaceOnChoose.race_code;
	}

	public void OnSetBattleRacePublicData(bool publicBattleRace)
	{
		// Maps public to access_type 0 and not public to 1, the same values the toggle buttons
		// send.
		battleRaceOnChoose.access_type = publicBattleRace ? 0 : 1;
	}

	private void OnPublicBattleRace()
	{
		publicBattleRace = true;
		// The overlays change right away, without waiting for the server's answer.
		BattleRaceManager.Instance.UpdateBattleRacePublic(battleRaceOnChoose.race_id, 0);

		publicBattleRaceBtnOff.SetActive(false);
		notPublicBattleRaceBtnOff.SetActive(true);
	}

	private void NotPuclicBattleRace()
	{
		publicBattleRace = false;
		BattleRaceManager.Instance.UpdateBattleRacePublic(battleRaceOnChoose.race_id, 1);

		publicBattleRaceBtnOff.SetActive(true);
		notPublicBattleRaceBtnOff.SetActive(false);
	}

	public void CancelBattleRace()
	{
	    // The Yes callback hides the box and then cancels the race held in battleRaceOnChoose at
	    // the moment of the tap.
	    MessageBoxCommon.Instance.Show(
	        MessageBoxCommon.MessageType.YES_NO,
	        TextDefine.MESSAGE_CONFIRM_CANCEL_RACE,
	        null,
	        () =>
	        {
	            MessageBoxCommon.Instance.Hide();	            
	            BattleRaceManager.Instance.CancelBattleRace(battleRaceOnChoose.race_id);
			
	        },
	        null,
	        DataManager.defaultCharacterBattleRaceUrl);
	}   

	private void ShareBattleRaceToTwitter()
	{
		string race_code 	= battleRaceOnChoose.race_code;
		// The race code is formatted into the share text; the url and image path stay empty and
		// the language is "en". The edit window closes after sending.
		string contents		= string.Format(TextDefine.CONTENT_SHARE_TO_TWITTER, race_code);
		string url			= string.Empty;
		string imagePath	= string.Empty;
		string language		= "en";

		BattleRaceManager.Instance.ShareToTwitter(contents, url, imagePath, language);

		HideWindowEditBattleRace();
	}

	public void HideWindowEditBattleRace()
	{
		windowEditBattleRaceObj.SetActive(false);
	}

	public void SetBattleRaceDetailInfo(BattleRaceEntity battleRaceDetaiData)
	{
		raceDetailObj.OnSetListHorseJoinRaceBattle(battleRaceDetaiData.listHorse);

		// Reset before the scan, so the flag holds only for this race's data. Any horse marked
		// is_my_horse sets it, and the last such horse becomes horseBattleOnChoose.
		isAlreadyRegisterHorseBattleRace = false;

		// get data horse register already
		foreach(HorseEntity horse in battleRaceDetaiData.listHorse)
		{
			if(horse.is_my_horse)
			{ 
				horseBattleOnChoose = horse;
				isAlreadyRegisterHorseBattleRace = true;		
			}
		}

		raceDetailObj.OnSetRaceInfo(battleRaceDetaiData);
	}

	private HorseEntity ConvertHorseBattleRaceToHorseEntityData(HorseEntity con)
	{
		return Utils.GetObject<HorseEntity>(con);
	}

	public virtual void HideObjectAfterCancelSuccessful()
	{
		// After a cancel, the view returns to the menu, reloads the register list from page 1 and
		// sets the top view to register mode.
		HideWindowEditBattleRace();
		BattleRaceTopView.Instance.BackToFreeBattleMenu();
		Show(true);
		BattleRaceTopView.Instance.OnChooseMode = BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE;
	}
		
	public void SwitchAllBattleRaceInfo()
	{
		// Flips every child item to its next info page, then reads the first child's page into
		// currentPageOfBattleRaceItemInfo so items built later match.
		int countRaceObject = gridOfListRace.transform.childCount;

		for(int i = 0; i < countRaceObject; i++)
		{
			if(gridOfListRace.GetChild(i) != null)
			{
				var scriptBattleRace = gridOfListRace.GetChild(i).GetComponent<BattleRaceInfoItem>();
				if(scriptBattleRace != null)
				{
					scriptBattleRace.SwitchBattleRaceInfo();
				}
			}
		}

		if(countRaceObject > 0)
		{
			currentPageOfBattleRaceItemInfo = gridOfListRace.GetChild(0).GetComponent<BattleRaceInfoItem>().CurrentPageNumberInfo;
		}
	}

	private void ShowBattleRaceConfirmInfo(bool isAfterSearch)
	{
		panelShowRaceInfoConfirmPopup.ShowConfirmJoinBattleRace(battleRaceOnChoose, isAfterSearch);
	}

	public void ConfirmJoinBattleRace()
	{
		ConfirmRegisterBattleRace(false);
	}

	virtual public void ShowConfirmCannotFindBattleRaceByRaceCode()
	{
		panelShowRaceInfoConfirmPopup.ShowWarningCannotFindBattleRaceByRaceCode();
	}

	public void ShowMessageCopiedBattleRaceCode(string raceCode)
	{
		MessageBoxCommon.Instance.Show(
			MessageBoxCommon.MessageType.YES,
			TextDefine.MESSAGE_CONFIRM_RACE_CODE_COPIED,
			null,
			null,
			null,
			DataManager.defaultCharacterBattleRaceUrl);
	}

	private void TapTextFieldToCopyRaceCode()
	{
		// Copies the selected race's code to the clipboard, then shows the copied message.
		UniPasteBoard.SetClipBoardString(battleRaceOnChoose.race_code);
		ShowMessageCopiedBattleRaceCode(battleRaceOnChoose.race_code);
	}

	public void ShowNoBattleRaceObject(bool isActive)
	{
		noBattleRaceShowObj.SetActive(isActive);

		var textObject = noBattleRaceShowObj.GetComponentInChildren<UILabel>();
		if(textObject != null)
		{
			// The placeholder text follows the current mode.
			textObject.text = isRegisterBattleRaceMode ? TextDefine.MESSAGE_NO_BATTLE_RACE_FOR_REGISTER : TextDefine.MESSAGE_NO_BATTLE_RACE_FOR_VIEW;
		}
	}

	public void DestroyAllItemHorseSaveInConfirmPopup()
	{
		Utils.DestroyAllChilren(scrollViewOfListHorseConfirm.transform);
	}

	public void ShowEffectJoinSuccessful()
	{
		// Adds the success effect as a child of the popup, under the name DestroyPanelEffect looks
		// for.
		var prefab = NGUITools.AddChild(confirmJoinHorsePopupObj, panelJoinSuccessful);
		prefab.name = PANEL_EFFECT;
		prefab.transform.localScale = Vector3.one;
		prefab.transform.localPosition = Vector3.zero;
		prefab.SetActive(true);
	}

	public void DestroyPanelEffect()
	{
		// Destroy takes effect at the end of the frame, so childCount does not shrink during this
		// loop and indexing stays valid.
		for(int i = 0; i < confirmJoinHorsePopupObj.transform.childCount; i++)
		{
			if(confirmJoinHorsePopupObj.transform.GetChild(i).name == PANEL_EFFECT)
			{
				Destroy(confirmJoinHorsePopupObj.transform.GetChild(i).gameObject);
			}
		}
	}
}
