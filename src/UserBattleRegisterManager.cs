using UnityEngine;
using System.Collections;
/// <summary>
/// Drives the register flow: pick a race, then a saved horse, then a tactic to confirm. Both lists
/// are fetched in full and then paged locally, five entries at a time.
/// </summary>
public class UserBattleRegisterManager : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it is only usable once this object has started.
	/// </summary>
	public static UserBattleRegisterManager instance;
	public UILabel sceneTitle;

	// Grid
	public UIGrid gridOfListRace;
	public UIGrid gridOfListHorseSaveForBattle;

	// Some sections in list room
	public UILabel lblCurrentPageOfListBattle;
	public UILabel lblTotalPageOfListBattle;

	// Some sections in list horse
	public UILabel lblCurrentPageOfListHorse;
	public UILabel lblTotalPageOfListHorse;

	public GUIButton backPageOfListBattleBtn;
	public GUIButton nextPageOfListBattleBtn;

	public GUIButton backPageOfListHorseBtn;
	public GUIButton nextPageOfListHorseBtn;

	// Object
	public GameObject chooseRaceObj;
	public GameObject chooseHorseObj;
	public GameObject raceInfoObj;
	public GameObject confirmAndChooseTacticObj;
	public GameObject topBarObj;
	public GameObject mainMenuObj;
	public GameObject horseInformationInUserBattleObj;

	// Button
	public GUIButton backButton;
	public GUIButton backButtonInConfirmAndChooseTactic;
	public GUIButton registerHorseWithBattleBtn;

	// effect
	public GameObject glowEffectObj;

	// Refresh Button
	public GUIButton refreshBtn;

	// Private Variable and properties
	protected bool isShowListRace;
	protected bool isShowListHorse;

	// Total Page and Limit in List Battle
	protected int currentPageOfListBattle = 1;
	/// <summary>
	/// Taken from the server's total_page. A value of 0 or 1 disables both pager buttons.
	/// </summary>
	protected int totalPageOfListBattle ;
	protected int limitOfListBattle;

	// Total Page and LImit in List Horse
	protected int currentPageOfListHorse = 1;
	protected int totalPagePageOfListHorse ;
	protected int limitOfListHorseSave;

	/// <summary>
	/// Set by OnReceiveBattleRace. Its race_id is used for every horse page request and for the
	/// register call, so it must not change while those are pending.
	/// </summary>
	protected RaceEntity onChooseRaceData;
	protected HorseEntity onChooseHorseData;

	protected bool isFromCreateBattle ;
	/// <summary>
	/// Once true, the back button leaves for the UserBattle scene instead of stepping back inside
	/// this screen.
	/// </summary>
	protected bool isRegisterDone ;												// When Horse Register Done ! ---> continue step

	/// <summary>
	/// Page 1 is stored first, then later pages are appended in page order as their responses arrive. Local
	/// paging slices this list.
	/// </summary>
	protected System.Collections.Generic.List<RaceEntity> listBattle = new System.Collections.Generic.List<RaceEntity> ();
	// Later pages wait here until every earlier page has arrived. The request ids drop responses
	// that belong to an older load.
	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<RaceEntity>> pendingBattlePages = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<RaceEntity>> ();
	private int nextBattlePage;
	private int listBattleRequestId;
	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<HorseEntity>> pendingHorsePages = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<HorseEntity>> ();
	private int nextHorsePage;
	private int horseListRequestId;
	protected System.Collections.Generic.List<HorseEntity> listHorseSave = new System.Collections.Generic.List<HorseEntity> () ; 

#region Init
	// Use this for initialization
	void Start () 
	{
		isRegisterDone = false;
		// This object is only a template. OnShowSuccessfulRegister shows a clone of it, so the
		// template stays hidden.
		glowEffectObj.SetActive (false);												// Disable glow effect
		
		// Local slicing assumes every fetched page except the last held exactly this many entries.
		limitOfListBattle = 5;													// Init data for List battle pagging
		limitOfListHorseSave = 5;												// Init data List horse pagging

		instance = this;														// Init private and protected variable
		// A race passed in from the create-battle flow skips the race list and opens the horse
		// list directly.
		if (DataManager.commonBattleRaceEntity != null) 
		{
			isFromCreateBattle = true;
		}
		else
		{
			isFromCreateBattle = false;
		}

		if (isFromCreateBattle == false)
		{
			// First, you will see a list of Race
			GetData ();
			chooseRaceObj.SetActive (true);
			chooseHorseObj.SetActive (false);
			sceneTitle.text = "出走前のレース";
		}
		else
		{
			// Get data from the chosen battle race and set for additional information 
			sceneTitle.text = "保存馬一覧";
			OnReceiveBattleRace (DataManager.commonBattleRaceEntity);
			// Cleared after use so the next load of this scene starts from the race list again.
			DataManager.commonBattleRaceEntity = null;
			chooseRaceObj.SetActive (false);
			chooseHorseObj.SetActive (true);
			sceneTitle.text = "保存馬一覧";
		}

		// List of button
		backPageOfListBattleBtn.onClick = BackPageButton;
		nextPageOfListBattleBtn.onClick = NextPageButton;

		backPageOfListHorseBtn.onClick = BackPageListHorseSaveButton;
		nextPageOfListHorseBtn.onClick = NextPageListHorseSaveButton;

		backButton.onClick = OnBackButtonPress;
        backButtonInConfirmAndChooseTactic.onClick = OnBackInConfirmAndChooseTacticButtonPress;

		// Refresh always reloads from page 1 and rebuilds listBattle.
		refreshBtn.onClick = GetData;
	}

	/// <summary>
	/// On back button press. If register done then back to User Battle.... Otherwise check and recall hide object and show again.
	/// </summary>
	private void OnBackButtonPress()
	{
		// Check was done or not
		if (isRegisterDone == true)
		{
			// Back to previous scene
			AutoFade.LoadLevel("UserBattle");
		} 
		else
		{
			// Nếu chưa thì quay về vị trí trước đó
			if (chooseHorseObj.activeSelf == true ) 
			{
				// Closes the confirm popup first, but navigation below still continues in the same
				// press.
				if ( confirmAndChooseTacticObj.activeSelf == true)
				{
					this.confirmAndChooseTacticObj.SetActive(false);
					ScriptCameraPopup.Instance.BlurOff();
				}
				// If from Create Battle ( Make a new battle)
				if (isFromCreateBattle == true)
				{
					// Coming from create battle there is no race list to return to, so leave the
					// scene.
					isFromCreateBattle = false;
					AutoFade.LoadLevel("UserBattle");
				}
				else
				{
					// An open horse detail popup is closed before the horse list itself is left.
					if(this.horseInformationInUserBattleObj.activeSelf == true)
					{
						this.horseInformationInUserBattleObj.SetActive(false);
						ScriptCameraPopup.Instance.BlurOff();
					}
					else
					{
						chooseHorseObj.SetActive (false);
						chooseRaceObj.SetActive (true); 
						sceneTitle.text = "出走前のレース";
					}
				}
			}
			// nếu chưa từ vị trí list race thì back lại màn hình trước
			else if (chooseRaceObj.activeSelf == true) 
			{
				// Back from the race list leaves this scene.
				AutoFade.LoadLevel("UserBattle");
			}
		}
	}
	/// <summary>
	/// Raises the back button in horse infor object press.
	/// </summary>
	public void OnBackButtonInHorseInforObjPress()
	{
		// Restores the top bar and main menu if they are hidden while the horse detail is closed.
		if (topBarObj.activeSelf == false)
		{
			topBarObj.SetActive(true);
		}
		if (mainMenuObj.activeSelf == false)
		{
			mainMenuObj.SetActive(true);
		}
	}

	void Update()
    {
        // For Native Back Button when Key Pressed Down
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
        	// The Android hardware back key follows the same path as the on-screen back button.
        	OnBackButtonPress();
        }
    }
#endregion

#region Show per page
	/// <summary>
	/// Shows the page of list battle info.
	/// </summary>
	private void ShowPageOfListBattle()
	{
		// When list has one page only or none
		if (totalPageOfListBattle == 1 || totalPageOfListBattle == 0)
		{
			// With no pages or a single page there is nowhere to move, so both buttons are off.
			backPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = false;
			nextPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			if (currentPageOfListBattle == 1)
			{
				backPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				backPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = true;
			}
			
			if (currentPageOfListBattle == totalPageOfListBattle)
			{
				nextPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				nextPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = true;
			}
		}
		
		// The labels are updated even when the total is 0, which then shows as "1 / 0".
		lblCurrentPageOfListBattle.text = currentPageOfListBattle.ToString();
		lblTotalPageOfListBattle.text = totalPageOfListBattle.ToString();

	}
	/// <summary>
	/// Shows the page of list horse info.
	/// </summary>
	private void ShowPageOfListHorse()
	{
		// When list has one page only or none
		if (totalPagePageOfListHorse == 1 || totalPagePageOfListHorse == 0)
		{
			backPageOfListHorseBtn.GetComponent<UIButton>().isEnabled = false;
			nextPageOfListHorseBtn.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			if (currentPageOfListHorse == 1)
			{
				backPageOfListHorseBtn.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				backPageOfListHorseBtn.GetComponent<UIButton>().isEnabled = true;
			}
			
			if (currentPageOfListHorse == totalPagePageOfListHorse)
			{
				nextPageOfListHorseBtn.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				nextPageOfListHorseBtn.GetComponent<UIButton>().isEnabled = true;
			}
		}
		
		lblCurrentPageOfListHorse.text = currentPageOfListHorse.ToString();
		lblTotalPageOfListHorse.text = totalPagePageOfListHorse.ToString();
	}
#endregion

#region get and receive data race-list and get, receive horse save. default current page = 1
	/// <summary>
	/// User call this function when needed to Get data race list
	/// </summary>
	void GetData()
	{
		// Always asks for page 1. The remaining pages are requested from the callback.
		ModuleHandler.API.UserBattle.GetUserBattleEntryRaceList (1, OnReceiveUserBattleEntryRaceList);                     
	}
	/// <summary>
	/// The following function will call after GetData call, this function will call after server return data
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	/// <param name="errorMessage">Error message.</param>
	/// <param name="data">Data.</param>
	void OnReceiveUserBattleEntryRaceList(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			UserBattleRaceListEntity raceListData = (UserBattleRaceListEntity) data;
			listBattleRequestId++;
			pendingBattlePages.Clear();
			nextBattlePage = 2;
			// A fresh load resets the pager to page 1 before the buttons are updated.
			currentPageOfListBattle = 1;
			totalPageOfListBattle = raceListData == null ? 0 : raceListData.total_page;
			ShowPageOfListBattle();
			// With no races, the old rows are removed, but listBattle keeps its previous contents.
			if (raceListData == null ||  raceListData.listUserBattleRaceEntity.Count == 0) 
			{
				Debug.Log("Data in get list entry race : null" );
				int i = this.gridOfListRace.transform.childCount;
				while(i > 0)
				{
					i -- ;
					Destroy(this.gridOfListRace.transform.GetChild(i).gameObject);
				}
			}
			else
			{
				listBattle.Clear();
				listBattle.AddRange(raceListData.listUserBattleRaceEntity);
				// Show Info  
				SetUserBattleEntryRaceListInfo(raceListData.listUserBattleRaceEntity);
				// Get and insert data to list for next page .... get all battle data 
				if (totalPageOfListBattle > 1)
				{
					// Pages 2 to total_page are requested together. Each response is appended in
					// OnGetAllBattleRace and not displayed until the user changes page.
					for ( int i = 2; i < totalPageOfListBattle + 1; i++)
					{
						OnGetBattleByPage(i);
					}
				}
			}
			
		}
		else
		{
			Debug.Log("Error when load User Battle's list of entry race");
		}
	}
	/// <summary>
	/// Return list of All Battle horse in all page.
	/// </summary>
	/// <param name="pPage">P page.</param>
	private void OnGetBattleByPage(int pPage)
	{
		int requestId = listBattleRequestId;
		ModuleHandler.API.UserBattle.GetUserBattleEntryRaceList (pPage, (e, m, d) => {
			if (requestId == listBattleRequestId)
			{
				OnGetAllBattleRace(pPage, e, m, d);
			}
		});
	}
	/// <summary>
	/// The fowwlowing function will set list battle horse data beside while first page of list battle was loaded
	/// </summary>
	/// <param name="page">The page this reply answers.</param>
	/// <param name="errorCode">Error code.</param>
	/// <param name="errorMessage">Error message.</param>
	/// <param name="data">Data.</param>
	private void OnGetAllBattleRace(int page, string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			UserBattleRaceListEntity raceListData = (UserBattleRaceListEntity) data;
			
			if (raceListData == null ||  raceListData.listUserBattleRaceEntity.Count == 0) 
			{
				Debug.Log("Data in get list entry race : null" );
			}
			else
			{
				// Appends only, in page order. Nothing is redrawn here.
				Utils.AddPageInOrder(pendingBattlePages, page, raceListData.listUserBattleRaceEntity, ref nextBattlePage, listBattle);
			}
		}
		else
		{
			Debug.Log("Have error when get list battle race: " + errorCode);
		}
	}
	/// <summary>
	/// List all battle race
	/// </summary>
	private void SetUserBattleEntryRaceListInfo(System.Collections.Generic.List<RaceEntity> listRaces)
	{
		// Set drag and drop can move again
		this.gridOfListRace.GetComponentInParent<UIScrollView> ().ResetPosition ();
		// To clean all children while prepared new batch of battle race to display
		int i = this.gridOfListRace.transform.childCount;
		while(i > 0)
		{
			i -- ;
			Destroy(gridOfListRace.GetChild(i).gameObject);
		}
		
		// Destroy takes effect at the end of the frame, so the grid is also flagged to lay itself
		// out again once the old rows are gone.
		gridOfListRace.repositionNow = true;
		// Have to refresh next batch of battle race
		for (int j=0; j < listRaces.Count; j++)
		{
			// The row is named after race_name, and Display builds its content from the entity.
			GameObject obj = (GameObject) Instantiate(ResourcesManager.Load("Prefabs/UserBattle/BattleRace", true)) as GameObject;
			RaceEntity infoData = listRaces[j] ;
			
			obj.name = infoData.race_name;
			obj.transform.parent = gridOfListRace.transform;
			obj.transform.localScale = Vector3.one;
			
			BattleRaceManager info = obj.GetComponent<BattleRaceManager> ();
			info.Display (false, infoData ,true);
		}
		
		gridOfListRace.Reposition();
	}
	/// <summary>
	/// Frist page of list via raceId after choose battle race.
	/// </summary>
	/// <param name="pRaceData">Race data.</param>
	public void OnReceiveBattleRace(RaceEntity pRaceData)
	{
		// Get data and set to param
		onChooseRaceData = pRaceData;
		this.chooseRaceObj.SetActive(false);
		this.chooseHorseObj.SetActive(true);
		sceneTitle.text = "保存馬一覧";
		// Call function to get response data from server
		ModuleHandler.API.UserBattle.GetListHorseSaveForRace(onChooseRaceData.race_id, 1 , OnGetFirstListOfHorseSaveForBattle);

		// Update additional information to battleRaceInfoObj
		this.raceInfoObj.GetComponent<BattleRaceManager>().DisplayInfoOnly(onChooseRaceData);
	}
	/// <summary>
	/// On choose horse data from list , first this function will receive Horse data and show confirm and register window
	/// </summary>
	/// <param name="horseData">Horse data.</param>
	public void OnReceiveHorseRegisterBattle(HorseEntity horseData)
	{
		// If small detail of horse information is shown, force close it 
		if (horseInformationInUserBattleObj.activeSelf == true)
		{
			horseInformationInUserBattleObj.SetActive(false);
		}
		if (chooseHorseObj.transform.GetChild (0).gameObject.activeSelf == false) 
		{
			// The list window is the first child of chooseHorseObj and must be visible behind the
			// confirm popup.
			chooseHorseObj.transform.GetChild (0).gameObject.SetActive (true);	// Force show again list horse window
		}
		// Get data
		onChooseHorseData = horseData;
		// Set active and update data
		this.confirmAndChooseTacticObj.SetActive(true);
		// Child indices refer to the popup's hierarchy order: 1 race info, 2 horse card, 3 tactic
		// chooser. Reordering the prefab breaks these lookups.
		confirmAndChooseTacticObj.transform.GetChild(1).GetComponent<BattleRaceManager>().DisplayInfoOnly(onChooseRaceData);
		 
		if (confirmAndChooseTacticObj.transform.GetChild(2).gameObject.activeSelf == false)
		{
			confirmAndChooseTacticObj.transform.GetChild(2).gameObject.SetActive (true);									// Force show list Horse save for battle list window
		}
		confirmAndChooseTacticObj.transform.GetChild(2).GetComponent<HorseSaveForBattleManager>().OnlyDisplay(onChooseHorseData);

		// check the number of registered frame in second Tab
		if (onChooseRaceData.count_owner_horses == 0)
		{
			// Child 8 of the race info is the registered-count flag. It is hidden when the owner
			// has no horse in this race.
			confirmAndChooseTacticObj.transform.GetChild(1).GetChild(8).gameObject.SetActive (false);						// Hide CanRegister frame
		}
		else
		{
			if (onChooseRaceData.count_owner_horses == 1)
			{
				// The first argument is false for exactly one registered horse and true for more
				// than one.
				confirmAndChooseTacticObj.transform.GetChild(1).GetChild(8).GetComponent<BattleRegisterFlagManager>().Display(false, "register", onChooseRaceData.count_owner_horses);
			}
			else
			{
				confirmAndChooseTacticObj.transform.GetChild(1).GetChild(8).GetComponent<BattleRegisterFlagManager>().Display(true, "register", onChooseRaceData.count_owner_horses);
			}
		}

		// Back camera
		ScriptCameraPopup.Instance.AddToCamera (confirmAndChooseTacticObj);

		// Plain assignment, so reopening the popup replaces the handler and never stacks it.
		registerHorseWithBattleBtn.onClick = OnRegisterHorseWithBattleButtonPress;

		// Init tactic for chosen horse
		int index = int.Parse (onChooseHorseData.instantaneousforce );
		// The recommended tactic comes from instantaneousforce. int.Parse needs numeric text and
		// otherwise throws FormatException before the tactic is set.
		this.confirmAndChooseTacticObj.transform.GetChild(3).GetComponent<UserBattleChooseTacticManager>().SetRecommendTactic(index);
	}
	/// <summary>
	/// Gets the list horse save data .
	/// </summary>
	private void GetListHorseSaveDataByPage(int raceID, int page)
	{
		int requestId = horseListRequestId;
		ModuleHandler.API.UserBattle.GetListHorseSaveForRace(raceID, page , (e, m, d) => {
			if (requestId == horseListRequestId)
			{
				OnGetAllListOfHorseSaveForBattle(page, e, m, d);
			}
		});
	}
	/// <summary>
	/// after received battle race to do this (with all information) only first page
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	/// <param name="errorMessage">Error message.</param>
	/// <param name="data">Data.</param>
	void OnGetFirstListOfHorseSaveForBattle(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			UserBattleHorseSaveEntity horseSaveData = (UserBattleHorseSaveEntity) data;
			System.Collections.Generic.List<HorseEntity> listHorseSave = horseSaveData == null ? null : horseSaveData.listHorseSaveForBattle;
			horseListRequestId++;
			pendingHorsePages.Clear();
			nextHorsePage = 2;
			currentPageOfListHorse = 1 ;
			totalPagePageOfListHorse = horseSaveData == null ? 0 : horseSaveData.total_page ;
			ShowPageOfListHorse();
			if (horseSaveData == null || listHorseSave.Count == 0)
			{
				Debug.Log("List of horse is null!!");
				this.listHorseSave.Clear();
				OnSetListHorseSaveForBattle(this.listHorseSave);
			}
			else
			{
				// The local list shadows the field, so "this." is needed to reach the stored full
				// list.
				this.listHorseSave.Clear();
				this.listHorseSave.AddRange (listHorseSave);
				OnSetListHorseSaveForBattle(listHorseSave);

				// Get and insert data to list for next page .... get all battle data 
				if (totalPagePageOfListHorse > 1)
				{
					for ( int i = 2; i < totalPagePageOfListHorse + 1; i++)
					{
						// Uses the race chosen when page 1 was requested. Responses are appended
						// in OnGetAllListOfHorseSaveForBattle.
						GetListHorseSaveDataByPage(onChooseRaceData.race_id, i);
					}
				}
			}
		}
		else
		{
			Debug.Log("Error when get list of horse save for battle");
		}
	}
	/// <summary>
	/// The following function using to get other data in the old page, and after that, if reload page will be shown
	/// </summary>
	/// <param name="page">The page this reply answers.</param>
	/// <param name="errorCode">Error code.</param>
	/// <param name="errorMessage">Error message.</param>
	/// <param name="data">Data.</param>
	void OnGetAllListOfHorseSaveForBattle(int page, string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			UserBattleHorseSaveEntity horseSaveData = (UserBattleHorseSaveEntity) data;
			System.Collections.Generic.List<HorseEntity> listHorseSave = horseSaveData == null ? null : horseSaveData.listHorseSaveForBattle;
			
			if (horseSaveData == null || listHorseSave.Count == 0)
			{
				Debug.Log("List of horse is null!!");
			}
			else
			{
				// Appends only, in page order. The visible page changes only through the pager buttons.
				Utils.AddPageInOrder(pendingHorsePages, page, listHorseSave, ref nextHorsePage, this.listHorseSave);
			}
		}
		else
		{
			Debug.Log("Error when get list of horse save for battle");
		}
	}
	/// <summary>
	/// Having new list of horse , this function will using to update current list.
	/// </summary>
	/// <param name="listHorseSave">List horse save.</param>
	void OnSetListHorseSaveForBattle(System.Collections.Generic.List<HorseEntity> listHorseSave)
	{
		// Set drag and drop can move again
		this.gridOfListHorseSaveForBattle.GetComponentInParent<UIScrollView>().ResetPosition();
		int i = this.gridOfListHorseSaveForBattle.transform.childCount;
		while(i > 0)
		{
			i--;
			Destroy(gridOfListHorseSaveForBattle.transform.GetChild(i).gameObject);
		}

		// Destroy is deferred, so the grid is flagged to lay itself out again after the old rows
		// are removed.
		gridOfListHorseSaveForBattle.repositionNow = true;

		Debug.Log("List Horse count = " + listHorseSave.Count);
		
		for (int j=0; j < listHorseSave.Count; j++)
		{
			GameObject obj = (GameObject) Instantiate(ResourcesManager.Load("Prefabs/UserBattle/HorseSaveForBattle", true)) as GameObject;
			HorseEntity infoData = listHorseSave[j] ;
			
			obj.name = infoData.name;
			obj.transform.parent = gridOfListHorseSaveForBattle.transform;
			obj.transform.localScale = Vector3.one;
			
			HorseSaveForBattleManager info = obj.GetComponent<HorseSaveForBattleManager>();
			info.Display (false, infoData);
		}
		
		gridOfListHorseSaveForBattle.Reposition();
	}

#endregion

#region Button Action
	/// <summary>
	/// When back page button in list of battle race press.
	/// </summary>
	private void BackPageButton()
	{
		if (currentPageOfListBattle > 1)
		{
			currentPageOfListBattle--;
		}
		// Call function when one page is changed
		ShowListRaceByCurrentPage();
		ShowPageOfListBattle();
	}
	/// <summary>
	/// When next page button in list of battle race press.
	/// </summary>
	private void NextPageButton()
	{
		if (currentPageOfListBattle < totalPageOfListBattle)
		{
			currentPageOfListBattle++;
		}
		// Call function when one page is changed
		ShowListRaceByCurrentPage();
		ShowPageOfListBattle();
	}
	/// <summary>
	/// Shows the list race by current page.
	/// </summary>
	private void ShowListRaceByCurrentPage()
	{
		// Create new variable to hold temp list battle
		System.Collections.Generic.List<RaceEntity> newList = new System.Collections.Generic.List<RaceEntity>();
		
		// Example with 12 races and limit 5: page 1 is 0..5, page 2 is 5..10, and the last page 3
		// is 10 up to 10 + (12 - 10) = 12.
		int firstIndex = 0 + ((currentPageOfListBattle-1) * limitOfListBattle);
		int lastIndex = firstIndex + limitOfListBattle;
		
		// nếu trang hiện tại là trang cuối hoặc duy nhất
		if (currentPageOfListBattle == totalPageOfListBattle)
		{
			// last index sẽ là số lượng list battle còn lại
			lastIndex = firstIndex + (listBattle.Count - ((currentPageOfListBattle-1) * limitOfListBattle));
		}
		// gán list mới để hiển thị mỗi bách bi trên UI ( 5 bi )
		for (int i=firstIndex; i < lastIndex && i < listBattle.Count; i ++)
		{
			// Stops at the end of listBattle while later pages are still loading.
			newList.Add(listBattle[i]);
		}
		// Hiển thị
		SetUserBattleEntryRaceListInfo(newList);
	}
	/// <summary>
	/// When back page button in list of horse save press.
	/// </summary>
	private void BackPageListHorseSaveButton()
	{
		if (currentPageOfListHorse > 1)
		{
			currentPageOfListHorse--;
		}
		// Call function when one page is changed
		ShowListHorseByCurrentPage();
		ShowPageOfListHorse();
	}
	/// <summary>
	/// When next page button in list of horse save press.
	/// </summary>
	private void NextPageListHorseSaveButton()
	{
		if (currentPageOfListHorse < totalPagePageOfListHorse)
		{
			currentPageOfListHorse++;
		}
		// Call function when one page is changed
		ShowListHorseByCurrentPage();
		ShowPageOfListHorse();
	}

	/// <summary>
	/// Shows the state of the list horse by current page. ( by reload listHorseSave)
	/// </summary>
	private void ShowListHorseByCurrentPage()
	{
		Debug.Log("Current page: " + currentPageOfListHorse + "| Total page: " + totalPagePageOfListHorse);
		// Create new variable to hold temp list battle
		System.Collections.Generic.List<HorseEntity> newList = new System.Collections.Generic.List<HorseEntity>();
		
		// Same slicing as the race list. With 7 horses, page 2 covers indices 5 and 6.
		int firstIndex = 0 + ((currentPageOfListHorse-1) * limitOfListHorseSave);
		int lastIndex = firstIndex + limitOfListHorseSave;
		
		// nếu trang hiện tại là trang cuối hoặc duy nhất
		if (currentPageOfListHorse == totalPagePageOfListHorse)
		{
			// last index sẽ là số lượng list battle còn lại
			lastIndex = firstIndex + (listHorseSave.Count - ((currentPageOfListHorse-1) * limitOfListHorseSave));
		}

		Debug.Log("first: " + firstIndex + "| last: " + lastIndex);
		// gán list mới để hiển thị mỗi bách bi trên UI ( 5 bi )
		for (int i=firstIndex; i < lastIndex && i < listHorseSave.Count; i ++)
		{
			newList.Add(listHorseSave[i]);
		}
		// Hiển thị
		OnSetListHorseSaveForBattle(newList);
	}

	public void OnShowHorseSmallDetail(HorseEntity horseData)
	{
		horseInformationInUserBattleObj.SetActive(true);
		horseInformationInUserBattleObj.transform.GetComponent<HorseInformationInUserBattleManager>().Dipslay(horseData, true);
		ScriptCameraPopup.Instance.AddToCamera (horseInformationInUserBattleObj);
	}

	/// <summary>
	/// Call to register function to data server, (1 of 3 step)
	/// </summary>
	public void OnRegisterHorseWithBattleButtonPress()
	{
		// Both buttons stay disabled while the request chain runs, to block a second submit. They
		// are re-enabled in ChangeToListBattleRace, or when a request in the chain fails.
		registerHorseWithBattleBtn.GetComponent<UIButton> ().isEnabled = false;
        backButtonInConfirmAndChooseTactic.GetComponent<UIButton>().isEnabled = false;
		// Step 1: the server answers with a confirm_key instead of completing the entry.
		ModuleHandler.API.UserBattle.RegisterHorseWithBattle (onChooseRaceData.race_id, onChooseHorseData.horse_id, DataManager.onChooseTactic, OnReceiveRegisterHorseWithBattleInfo);
	}

	/// <summary>
	/// 2 Of 3 steps , give confirm_key to register battle horse 
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	/// <param name="errorMessage">Error message.</param>
	/// <param name="data">Data.</param>
	void OnReceiveRegisterHorseWithBattleInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			Debug.Log("Register Horse with Battle and confirm --->");
			UserBattleHorseSaveEntity horseRegister = (UserBattleHorseSaveEntity) data;
			// Step 2: the key must go back to the server before the entry counts.
			ConfirmRegisterAction(horseRegister.confirm_key);
		}
		else
		{
			Debug.Log("Error: " + errorCode);
			registerHorseWithBattleBtn.GetComponent<UIButton>().isEnabled = true;
			backButtonInConfirmAndChooseTactic.GetComponent<UIButton>().isEnabled = true;
		}
	}

	/// <summary>
	/// 3 Of 3 step when have confirm_key , it is sent to server to confirm the register action
	/// </summary>
	/// <param name="confirmKey">Confirm key.</param>
	void ConfirmRegisterAction(string confirmKey)
	{
		// Step 3: only a successful confirm marks the register as done.
		ModuleHandler.API.Horse.ConfirmAction(confirmKey, OnReceiveConfirmActionInfo);
	}

	/// <summary>
	/// When having sereseable data 
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	/// <param name="errorMessage">Error message.</param>
	/// <param name="data">Data.</param>
	void OnReceiveConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode)) 
		{
			Debug.Log ("Confirm register successful!");
			OnShowSuccessfulRegister();

		}
		else
		{
			Debug.Log ("Error, cannot confirm: " + errorCode);
			registerHorseWithBattleBtn.GetComponent<UIButton>().isEnabled = true;
			backButtonInConfirmAndChooseTactic.GetComponent<UIButton>().isEnabled = true;
		}
	}

	/// <summary>
	/// Shows the Register Horse Action successful. And change to default page after 2 second
	/// </summary>
	void OnShowSuccessfulRegister()
	{
		// Set first so that back navigation during the two-second wait leaves the scene.
		isRegisterDone = true;
		confirmAndChooseTacticObj.transform.GetChild (1).GetChild (8).gameObject.SetActive (true); 								// Show Obj CanRegister flag frame....
		if (onChooseRaceData.count_owner_horses == 0)
		{
			// The local race data is not reloaded, so the new count is shown as the old count + 1.
			// The flag is false when that makes 1 and true otherwise, matching
			// OnReceiveHorseRegisterBattle.
			confirmAndChooseTacticObj.transform.GetChild(1).GetChild(8).GetComponent<BattleRegisterFlagManager>().Display(false, "register", onChooseRaceData.count_owner_horses + 1);
		}
		else
		{
			confirmAndChooseTacticObj.transform.GetChild(1).GetChild(8).GetComponent<BattleRegisterFlagManager>().Display(true, "register", onChooseRaceData.count_owner_horses + 1);
		}

		// Enable Glow effect
		GameObject glowObj = (GameObject) Instantiate (glowEffectObj) as GameObject;
		// The clone is parented under the race info panel and placed at a fixed local position
		// inside it.
		glowObj.transform.parent = confirmAndChooseTacticObj.transform.GetChild (1).transform;
		glowObj.transform.localPosition = new Vector3 (310, 60, - 50);
		glowObj.SetActive (true);
		// Hides the horse card so the race panel with the updated flag stays in view.
		confirmAndChooseTacticObj.transform.GetChild (2).gameObject.SetActive (false);											// Hide list window ....
		StartCoroutine (ChangeToListBattleRace ());
	}
	/// <summary>
	/// Raises the success register process. Have to get New data and show again frist list
	/// </summary>
	/// <returns>The to list battle race.</returns>
	IEnumerator ChangeToListBattleRace()
	{
		// Gives the glow and updated flag two seconds on screen before the view resets.
		yield return new WaitForSeconds(2.0f);																							// Wait for a while with effect time
		ScriptCameraPopup.Instance.BlurOff();																							// Remove blur effect
		chooseRaceObj.SetActive (true);																									// Back to list all of battle race.....
		sceneTitle.text = "出走前のレース";
		chooseHorseObj.SetActive(false);
		confirmAndChooseTacticObj.SetActive(false);
		horseInformationInUserBattleObj.SetActive (false);																				// Hide some object........
		topBarObj.SetActive(true);
		mainMenuObj.SetActive(true);
		// Re-enables the buttons disabled in OnRegisterHorseWithBattleButtonPress.
		registerHorseWithBattleBtn.GetComponent<UIButton>().isEnabled = true;
        backButtonInConfirmAndChooseTactic.GetComponent<UIButton>().isEnabled = true;
        
        // Reloads the race list so its counts reflect the new entry.
        GetData ();																														// re-get data to update new list ...
	}

	/// <summary>
	/// to closed horse infomation in user battle object.
	/// </summary>
	public void horseInformationInUserBattle ()
	{
		ScriptCameraPopup.Instance.BlurOff();
		horseInformationInUserBattleObj.SetActive(false);
	}
    /// <summary>
    /// Raises the back button in confirm and choose tactic object press.
    /// </summary>
    void OnBackInConfirmAndChooseTacticButtonPress()
    {
        // Closes the popup only. The horse list stays open so another horse can be picked.
        if (this.confirmAndChooseTacticObj.activeSelf == true)
        {
            this.confirmAndChooseTacticObj.SetActive(false);
            ScriptCameraPopup.Instance.BlurOff();
            // The top bar and main menu are shown again in case they were hidden while the popup
            // was open.
            if (this.topBarObj.activeSelf == false)	                    // hack topbar ui 
            {
                this.topBarObj.SetActive(true);
            }
            if (this.mainMenuObj.activeSelf == false)	                    // hack topbar ui 
            {
                this.mainMenuObj.SetActive(true);
            }
        }
	}
#endregion
}
