/*
 * Lists official races page by page on top of the shared battle-race list view, in either a
 * registration mode or a view mode. The two modes use different sort-filter scenes and different
 * server list requests. Show resets the view to page 1 and requests sort-filter data; first-page
 * list requests arrive through OnRequestListHorse, and the returned page comes back through
 * SetListCurrentPageBattleRaceData, which stores the entities, builds the items and sets the
 * paging buttons. Choosing a race goes through GetOfficialData: view mode loads the pre-race
 * scene, while register mode checks the race, fetches the player's saved horses and ends in a
 * confirm popup whose yes button sends the registration.
 */
using UnityEngine;

using System.Collections.Generic;

public class ListOffcialRaceView : ListBattleRaceView
{
	private static readonly Vector3 SORT_FILTER_POSITION = new Vector3(0.0f, -230.0f, 0.0f);

	private static ListOffcialRaceView instance;
	/// <summary>
	/// Lazily finds the shared instance: it reuses a scene object named RegisterBattleRace, or else
	/// instantiates the prefab under UI Root at zero position and unit scale, then caches the
	/// ListOffcialRaceView component on it. If that object has no such component, the cache stays
	/// null and the lookup runs again on the next access.
	/// </summary>
	public static ListOffcialRaceView Instances
	{
		get
		{
			if(instance == null)
			{
				var obj = GameObject.Find("RegisterBattleRace");
				if(obj == null)
				{
					obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/OfficialRace/RegisterBattleRace", true)) as GameObject;
					// The name must match the Find above so later lookups reuse this object
					// instead of creating a second one.
					obj.name = "RegisterBattleRace";
					obj.transform.parent = GameObject.Find("UI Root").transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
				}
				instance = obj.GetComponent<ListOffcialRaceView>();
			}
			return instance;
		}
	}
		
	[SerializeField]
	protected UnityEngine.GameObject raceItemObject;

	[SerializeField]
	protected OfficialRaceWindowConfirmManager panelShowOfficialRaceInfoConfirmPopup = null;
	[SerializeField]
	protected OfficialRaceInfoItem officialRaceItemObject;

	/// <summary>
	/// The race the player picked, set by GetOfficialData or the search callbacks; the registration
	/// steps below read it, so one of those must run first.
	/// </summary>
	protected OfficialRaceEntity OfficialRaceOnChoose = null;
	/// <summary>
	/// The races on the page received last; AfterCreatedItem indexes into it and TotalItem reports
	/// its count.
	/// </summary>
	protected List<OfficialRaceEntity> listCurrentPageOfficialRaceData = new List<OfficialRaceEntity>();

	#region ListBattleRaceView Overwrite
	public override void Start()
    {
        base.Start();
        // Back leaves this screen entirely, and refresh reloads page 1 after re-reading the mode
        // from BattleRaceTopView.
        backBtn.onClick = BackToMenuOfficialRace;
		refreshListBattleRaceBtn.onClick = Show;
	}

	void Update()
	{
		
	}

	override protected EnumSortFilterScene GetSortFilterType(){
		return isRegisterBattleRaceMode ? EnumSortFilterScene.OFFICIAL_RACE_FOR_REGISTRATION : EnumSortFilterScene.OFFICIAL_RACE_FOR_VIEW;
	}

    public override void Show()
    {
        // The mode comes from the top view's current choice, so a refresh follows whatever mode
        // that view holds now.
        isRegisterBattleRaceMode = (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE);

        Show(isRegisterBattleRaceMode);
        // The search box is cleared after the reload starts, so a refresh drops any typed race
        // code.
        searchContent.value = string.Empty;
    }

    public override void Show(bool isRegisterBattle)
    {
        // Old items are removed and the page is reset to 1 before the sort-filter request, so
        // stale entries from the previous list are gone before the new first page is requested.
        Utils.DestroyAllChilren(gridOfListRace.transform);
        isRegisterBattleRaceMode = isRegisterBattle;
        gameObject.SetActive(true);
        currentPageOfListBattleRace = 1;

		ReuqestSortFilterData ();
        // Each mode has its own title and input-label objects; exactly one of each pair is active.
        titleFindIDRegister.SetActive(isRegisterBattle);
        titleFindIDView.SetActive(!isRegisterBattle);

		lblTitleInputIDRegister.gameObject.SetActive (isRegisterBattle);
		lblTitleInputIDView.gameObject.SetActive (!isRegisterBattle);
	}

	/// <summary>
	/// Both calls send the current page and the filter post data; only the endpoint differs by
	/// mode.
	/// </summary>
	void GetListOfficialRace(Dictionary<string, object> postData)
	{
		if (isRegisterBattleRaceMode)
		{
			FENVELIX.Singleton<BattleRaceManager>.Instance.GetListOfficialRaceForRegister(currentPageOfListBattleRace, postData);
		}
		else
		{
			FENVELIX.Singleton<BattleRaceManager>.Instance.GetListOfficialRaceForView(currentPageOfListBattleRace, postData);
		}
	}

	protected override void OnRequestListHorse(Dictionary<string, object> postData, bool isLoadMore)
	{
		// Only a non-load-more request fetches a page; a load-more request does nothing here.
		if (isLoadMore == false)
		{
			GetListOfficialRace(postData);
		}
	}

	/// <summary>
	/// Binds a new or pooled item to the race at the same index in the current page and shows the
	/// info page chosen by currentPageOfBattleRaceItemInfo.
	/// </summary>
	protected override void AfterCreatedItem(int index, GameObject obj)
	{
		obj.name = "RaceObj";
		var horse = obj.GetComponent<OfficialRaceInfoItem>();
		horse.SetOfficialRaceData(listCurrentPageOfficialRaceData[index]);
		horse.SwitchInfoByPage(currentPageOfBattleRaceItemInfo);
	}

	// #現在はレースが一種類しかない
	override protected GameObject ProviderItem(int index){
		// The index is ignored; TotalItem decides how many items are built from this template.
		return raceItemObject;
	}

	override protected void AfterGetPool(int index, GameObject obj){
		this.AfterCreatedItem(index, obj);
	}

    public override void SetListCurrentPageBattleRaceData(BattleRaceListEntity raceData)
    {
        // The cast throws InvalidCastException for any list that is not an OfficialRaceListEntity.
        OfficialRaceListEntity officialRaceList = (OfficialRaceListEntity)raceData;
        ShowNoBattleRaceObject(false);

		SetNumberAfterFilter(raceData.cache_key, raceData.list_total_count);

        // For example, page 3 of a total_page of 3 is the end and disables next, and page 1
        // disables previous.
        bool isEndPage = (currentPageOfListBattleRace == raceData.total_page);

        listCurrentPageOfficialRaceData = officialRaceList.listOfficialRaceEntity;
        // When the flow came from an endless race item, the race chosen there is loaded and copied
        // into battleRaceOnChoose before the items are built.
        if (FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse == true) // Register from Endless RaceItem
        {
            GetBattleRaceData(FENVELIX.Singleton<BattleRaceManager>.Instance.battleRaceOnChoose,false);
            battleRaceOnChoose = FENVELIX.Singleton<BattleRaceManager>.Instance.battleRaceOnChoose;
        }
        // The entity list is replaced before this call because building reads TotalItem and
        // AfterCreatedItem from it.
        EndlessStart();
        nextPageBtn.GetComponent<UIButton>().isEnabled = !isEndPage;
        prevPageBtn.GetComponent<UIButton>().isEnabled = !(currentPageOfListBattleRace == 1);
        lblCurrentPageInfo.text = currentPageOfListBattleRace.ToString();
        lblTotalPageInfo.text = raceData.total_page.ToString();
    }

	override protected int TotalItem {
		get {
			return listCurrentPageOfficialRaceData.Count;
		}
	}
	
	#endregion

	#region ButtionClick
	/// <summary>
	/// In Unity a destroyed object compares equal to null, so the next Instances access finds or
	/// recreates the view; the manager flag is cleared to mark the list as no longer shown.
	/// </summary>
	private void BackToMenuOfficialRace()
    {
        if (null != gameObject)
        {
            Destroy(gameObject);
        }
        BattleRaceTopView.Instance.BackToOfficialRaceMenu();
        FENVELIX.Singleton<BattleRaceManager>.Instance.showListBattleRaceView = false;
    }
    #endregion

    /// <summary>
    /// Stores the race here and in BattleRaceManager. In register mode a new entry continues only
    /// if the race is not full, otherwise a full-gate warning shows, while an edit goes straight to
    /// registration. In view mode it marks the trip as coming from battle, stores the race id and
    /// loads BeforeRace.
    /// </summary>
    public void GetOfficialData(OfficialRaceEntity pOfficialData, bool isEditOfficialRace)
    {
        OfficialRaceOnChoose = pOfficialData;
        FENVELIX.Singleton<BattleRaceManager>.Instance.OfficialRaceOnChoose = OfficialRaceOnChoose;

        if (isRegisterBattleRaceMode)
        {
            if (isEditOfficialRace == false)
            {
                if (OfficialRaceOnChoose.is_full == false)
                {
                    CheckConditionRegisterHorseForOfficialRace();
                }
                else
                {
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_WARNING_BATTLE_RACE_IS_FULL_GATE, null, null, null, DataManager.defaultCharacterBattleRaceUrl);
                }
            }
            else
            {
                ConfirmRegisterBattleRace(true);
            }
        }
        else
        {
            DataManager.isFromBattle = true;
            DataManager.raceID = OfficialRaceOnChoose.race_id;
            AutoFade.LoadLevel("BeforeRace");
        }
    }

    public void CheckConditionRegisterHorseForOfficialRace()
    {
        // A count_owner_horses of 0 means the player has no horse in this race; any other value
        // shows the already-registered popup.
        if (OfficialRaceOnChoose.count_owner_horses == 0)
        {
            if (FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse == true) // Register race or training from Endless RaceItem IF_17
            {
                if (FENVELIX.Singleton<BattleRaceManager>.Instance.isRegisterHorseSaveForBattle) // Register Official race Register Horse done - then  FromIF_17
                {
                    // On returning after a horse was saved for this race, that horse is applied
                    // and both flags are cleared, so the next choice takes the normal path.
                    ReceiveHorseSaveForBattle(FENVELIX.Singleton<BattleRaceManager>.Instance.horseOnChoose);

                    horseBattleOnChoose = FENVELIX.Singleton<BattleRaceManager>.Instance.horseOnChoose;
                    FENVELIX.Singleton<BattleRaceManager>.Instance.isRegisterHorseSaveForBattle = false;
                    FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse = false;
                }
                else    //Register race or training from Endless RaceItem First_Time IF_17
                {
                    // The selection is emptied before the card manager fetches the saved horses
                    // for this race, passing whether several horses may join.
                    listHorseBattleOnChoose.Clear();
                    ListCardHorseObjectManager.Instance.GetListHorseSaveByBattleRaceID(OfficialRaceOnChoose.race_id, OfficialRaceOnChoose.CanJoinMulti, null);
                }
            }
            else    //Register race or training normal - Not from Endless RaceItem
            {
                ShowOffcialRaceConfirmInfo(false);
            }
        }
        else    //already registerd this race
        {
            panelShowOfficialRaceInfoConfirmPopup.ShowBattleRaceHasAlreadyRegister(OfficialRaceOnChoose);
        }
    }

    private void ShowOffcialRaceConfirmInfo(bool isAfterSearch)
    {
        panelShowOfficialRaceInfoConfirmPopup.ShowConfirmJoinBattleRace(OfficialRaceOnChoose, isAfterSearch);
    }

    /// <summary>
    /// The edit flag is ignored; edits and new registrations take the same route.
    /// </summary>
    public override void ConfirmRegisterBattleRace(bool isEditBattleRace)
    {
        RegisterBattleRaceData();
    }

    public override void RegisterBattleRaceData()
    {
        HideBattleRaceInfoDetail();
        // With no horse registered yet, the horse list is fetched again for selection; otherwise
        // the join confirmation opens directly.
        if (!isAlreadyRegisterHorseBattleRace)
        {
            listHorseBattleOnChoose.Clear();
            ListCardHorseObjectManager.Instance.GetListHorseSaveByBattleRaceID(OfficialRaceOnChoose.race_id, OfficialRaceOnChoose.CanJoinMulti, null);
        }
        else
        {
            ShowConfirmJoinBattlePopup();
        }
    }

    /// <summary>
    /// Hides the horse cards, binds back, no and yes, then fills the popup with the race and one
    /// row per chosen horse.
    /// </summary>
    public override void ShowConfirmJoinBattlePopup()
    {
        if (null != ListCardHorseObjectManager.Instance)
        {
            ListCardHorseObjectManager.Instance.Show(false);
        }

        ScriptBackButtonManager.AddBackFunction("ConfirmJoinHorse", OnConfirmPopupClose);
        confirmPopupNoBtn.onClick = OnConfirmPopupClose;
        confirmPopupYesBtn.onClick = OnRegisterHorseForBattleRace;
        confirmJoinHorsePopupObj.SetActive(true);
        DestroyPanelEffect();
        officialRaceItemObject.SetOfficialRaceData(OfficialRaceOnChoose);

        if (listHorseBattleOnChoose.Count > 0)
        {
            // Old rows are destroyed first so reopening the popup does not stack duplicates.
            DestroyAllItemHorseSaveInConfirmPopup();
			for (int i = 0; i < listHorseBattleOnChoose.Count; i++) {
				GameObject horseSaveItem = (GameObject)Instantiate (horseSaveItemPrefab);
				horseSaveItem.transform.parent = scrollViewOfListHorseConfirm.transform;
				horseSaveItem.transform.localScale = Vector3.one;
				// Rows stack 300 units apart downward, so three horses sit at y 0, -300 and -600.
				horseSaveItem.transform.localPosition = new Vector3 (0, -300 * i, 0);
				HorseSaveInfoItem horse = horseSaveItem.GetComponent<HorseSaveInfoItem> ();
				horse.SetHorseSaveData (listHorseBattleOnChoose [i]);
				horse.horseSaveData.is_special = true;
			}
            scrollViewOfListHorseConfirm.ResetPosition();
        }
    }

    /// <summary>
    /// Closing returns to horse selection: the choice is cleared and the saved horses for the same
    /// race are requested again.
    /// </summary>
    public override void OnConfirmPopupClose()
    {
        confirmJoinHorsePopupObj.SetActive(false);
        if (null != ListCardHorseObjectManager.Instance)
        {
            listHorseBattleOnChoose.Clear();
            ListCardHorseObjectManager.Instance.GetListHorseSaveByBattleRaceID(OfficialRaceOnChoose.race_id, OfficialRaceOnChoose.CanJoinMulti, null);
        }
    }

    public override void OnRegisterHorseForBattleRace()
    {
        // Sends the chosen horse ids with horseSaveTactic, and yes does nothing if no horse is
        // chosen. If a horse was already registered, the popup just closes with the success
        // message.
        if (!isAlreadyRegisterHorseBattleRace)
        {
            if (listHorseBattleOnChoose.Count > 0)
            {
                List<int> listHorseId = new List<int>();
                foreach (HorseEntity horseData in listHorseBattleOnChoose)
                {
                    listHorseId.Add(horseData.id);
                }

                // The success effect plays before the request is sent, without waiting for the
                // server's answer.
                ShowEffectJoinSuccessful();
                FENVELIX.Singleton<BattleRaceManager>.Instance.RegisterHorseSaveForOfficialRace(OfficialRaceOnChoose.race_id, listHorseId, horseSaveTactic);
            }
        }
        else
        {
            confirmJoinHorsePopupObj.SetActive(false);
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_JOIN_BATTLE_RACE_SUCCESSFUL, null, null, null, DataManager.defaultCharacterBattleRaceUrl);
        }
    }

    /// <summary>
    /// A search result in register mode opens the confirm info in its after-search form; unlike
    /// GetOfficialData, it does not store the race in BattleRaceManager.
    /// </summary>
    public void GetOfficialRaceDataAfterSearch(OfficialRaceEntity officialData)
    {
        OfficialRaceOnChoose = officialData;
        if (officialData.count_owner_horses == 0)
        {
            ShowOffcialRaceConfirmInfo(true);
        }
        else
        {
            panelShowOfficialRaceInfoConfirmPopup.ShowBattleRaceHasAlreadyRegister(OfficialRaceOnChoose);
        }
    }

    /// <summary>
    /// A search result in view mode takes the same scene-loading steps as view mode in
    /// GetOfficialData.
    /// </summary>
    public void GetViewOfficialDataAfterSearch(OfficialRaceEntity pOfficialRaceData)
    {
        OfficialRaceOnChoose = pOfficialRaceData;
        FENVELIX.Singleton<BattleRaceManager>.Instance.OfficialRaceOnChoose = OfficialRaceOnChoose;

        DataManager.isFromBattle = true;
        DataManager.raceID = OfficialRaceOnChoose.race_id;
        AutoFade.LoadLevel("BeforeRace");
        
    }

    public override void ShowConfirmCannotFindBattleRaceByRaceCode()
    {
        panelShowOfficialRaceInfoConfirmPopup.ShowWarningCannotFindBattleRaceByRaceCode();
    }

	/// <summary>
	/// After a cancel, the top view returns to the official race menu and this list reloads in
	/// register mode.
	/// </summary>
	public override void HideObjectAfterCancelSuccessful() {
		BattleRaceTopView.Instance.BackToOfficialRaceMenu();
		this.Show(true);
	}
}
