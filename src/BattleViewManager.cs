/*
 * Drives a battle-viewing scene with three panels: a paged race list, the horse list for a chosen
 * race, and a race backdrop. Start either opens straight onto a race handed over in
 * DataManager.commonBattleRaceEntity or fetches page 1 of the race list. When page 1 is non-empty,
 * its reply requests pages 2 onward, which are appended into listBattle. Paging then slices
 * listBattle locally. Choosing a race through OnViewRace fetches its entrants into the horse grid,
 * and BackToBeforeAction steps back according to which panel is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleViewManager : MonoBehaviour {
	public static BattleViewManager instance;
	public UILabel sceneTitle;
	
	public GUIButton backPageOfListBattleBtn;
	public GUIButton nextPageOfListBattleBtn;
	public UILabel lblCurrentPageOfListBattle;
	public UILabel lblTotalPageOfListBattle;
	
	
	public GameObject chooseRaceObj;
	public GameObject listHorseJoinBattleObj;
	public GameObject viewRaceBackdropObj;
	public GameObject raceOnChooseInfo;
	public GameObject topBarObj;
	public GameObject mainMenuObj;
	
	public UIGrid gridOfListRace;
	public UIGrid gridOfListHorseJoinBattle;
	
	public List<Texture> listEmotionTexture;
	
	public GUIButton viewRaceButton;
	public GUIButton viewResultButton;
	public GUIButton backButton;
	
	/// <summary>
	/// Race whose horse list is shown. Start's direct path and OnViewRace set it, and the view
	/// button reads it.
	/// </summary>
	protected RaceEntity onChooseRace;
	
	/// <summary>
	/// listBattle collects races from every fetched page. currentPageOfListBattle is 1-based,
	/// totalPageOfListBattle comes from the server, and limitOfListBattle is the page size used to
	/// slice listBattle.
	/// </summary>
	protected List<RaceEntity> listBattle = new List<RaceEntity>();
	protected int currentPageOfListBattle;
	protected int totalPageOfListBattle;
	protected int limitOfListBattle = 5;
	
	/// <summary>
	/// True when the scene opened on a handed-over race, so back leaves the scene instead of
	/// returning to the race list.
	/// </summary>
	protected bool fromImmediateButton;
	
	/// <summary>
	/// titleViewRace is shown while the race list is up, titleBattle while a race's horse list or
	/// backdrop is up.
	/// </summary>
	private string titleViewRace = "レース観戦";
	private string titleBattle = "出馬表";
	
	// Use this for initialization
	void Start () {
		instance = this;
		
		// A handed-over race skips the list. The field is cleared right after it is read, so the
		// next Start here takes the list path unless it is set again.
		if (DataManager.commonBattleRaceEntity != null) {
			onChooseRace =  DataManager.commonBattleRaceEntity;
			DataManager.commonBattleRaceEntity = null;	
			OnViewRace(onChooseRace);
			fromImmediateButton = true;
			sceneTitle.text = titleBattle;
			backButton.onClick = BackToBeforeAction;
		} else {
			fromImmediateButton = false;
			sceneTitle.text = titleViewRace;
			
			GetData();
			
			backPageOfListBattleBtn.onClick = BackPageOfListBattleButtonPress;
			nextPageOfListBattleBtn.onClick = NextPageOfListBattleButtonPress;
			
			chooseRaceObj.SetActive(true);
			listHorseJoinBattleObj.SetActive(false);
			viewRaceBackdropObj.SetActive(false);
			
			backButton.onClick = BackToBeforeAction;
			
			if (!topBarObj.activeSelf) {
				topBarObj.SetActive(true);
			}
			if (!mainMenuObj.activeSelf) {
				mainMenuObj.SetActive(true);
			}
			
		}
	}
	
	/// <summary>
	/// Checks run backdrop first, then horse list, then race list, so the deepest visible panel is
	/// the one closed. From the direct path it always loads UserBattle.
	/// </summary>
	void BackToBeforeAction() {
		if (fromImmediateButton) {
			AutoFade.LoadLevel("UserBattle");
		} else if (viewRaceBackdropObj.activeSelf) {
			// Reverses the slide in OnViewRaceButtonPress: the horse list returns to local x 0 and
			// the backdrop to x 720 over 0.5 s.
			iTween.MoveTo (listHorseJoinBattleObj, iTween.Hash("x", 0, "islocal", true, "time", 0.5, "looptype", "none", "easetype",  "spring"));
			iTween.MoveTo (viewRaceBackdropObj, iTween.Hash("x", 720, "islocal", true, "time", 0.5, "looptype", "none", "easetype",  "spring"));	
			
			listHorseJoinBattleObj.SetActive(true);
			viewRaceBackdropObj.SetActive(false);
			
			sceneTitle.text = titleBattle;
		} else if (listHorseJoinBattleObj.activeSelf){
			listHorseJoinBattleObj.SetActive(false);
			chooseRaceObj.SetActive(true);
			
			sceneTitle.text = titleViewRace;
			if (!topBarObj.activeSelf) {
				topBarObj.SetActive(true);
			}
			if (!mainMenuObj.activeSelf) {
				mainMenuObj.SetActive(true);
			}
		} else if (chooseRaceObj.activeSelf){
			AutoFade.LoadLevel("UserBattle");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.platform ==  RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
				BackToBeforeAction();
		}
	}
	
	void GetData() {
		ModuleHandler.API.UserBattle.GetUserBattleViewRaceList(1, OnReceiveUserBattleEntryRaceList);
	}
	
	void BackPageOfListBattleButtonPress() {
		if (currentPageOfListBattle > 1) {
			currentPageOfListBattle--;
		}
		
		ShowListRaceByCurrentPage();
		ShowPageOfListBattle();
	}
	
	void NextPageOfListBattleButtonPress() {
		if (currentPageOfListBattle < totalPageOfListBattle) {
			currentPageOfListBattle++;
		} 
		
		ShowListRaceByCurrentPage();
		ShowPageOfListBattle();
	}
	
	/// <summary>
	/// Copies one page of listBattle; with limit 5, page 2 takes indices 5 to 9.
	/// </summary>
	void ShowListRaceByCurrentPage() {
		List<RaceEntity> listJoinRaces = new List<RaceEntity>();
		
		int fromRace = 0 + (currentPageOfListBattle - 1) * limitOfListBattle;
		int toRace = fromRace + limitOfListBattle;
		
		// On the last page the end is cut to the list size: with 12 races over 3 pages, page 3
		// gets fromRace 10 and toRace 10 + (12 - 10) = 12. The bounds check below also drops
		// indices listBattle does not yet hold.
		if (currentPageOfListBattle == totalPageOfListBattle) {
			toRace = fromRace + (listBattle.Count - (currentPageOfListBattle - 1) * limitOfListBattle);
		}
		
		for (int i = fromRace; i < toRace; i++) {
			if (listBattle.Count > i && i >= 0) {
				listJoinRaces.Add(listBattle[i]);
			}
		}
		
		SetUserBattleEntryRaceListInfo(listJoinRaces);
	}
	
	void ShowPageOfListBattle() {
		// With zero or one page both arrows are disabled. Otherwise each arrow is disabled at its
		// own end, so page 1 of 3 disables only back.
		if (totalPageOfListBattle == 1 || totalPageOfListBattle == 0) {
			backPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = false;
			nextPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = false;
		} else {
			if (currentPageOfListBattle == 1) {
				backPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = false;	
			} else {
				backPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = true;
			}
			
			if (currentPageOfListBattle == totalPageOfListBattle) {
				nextPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = false;	
			} else {
				nextPageOfListBattleBtn.GetComponent<UIButton>().isEnabled = true;	
			}
		}
		
		
		lblCurrentPageOfListBattle.text = currentPageOfListBattle.ToString();
		lblTotalPageOfListBattle.text = totalPageOfListBattle.ToString();
	}
	
	void OnReceiveUserBattleEntryRaceList(string errorCode, string errorMessage, DataRow data) {
		if (string.IsNullOrEmpty(errorCode)) {
			UserBattleRaceListEntity item = (UserBattleRaceListEntity)(object)data;
			
			// Each reply resets paging to page 1 and takes the server's page count before the
			// arrows are refreshed.
			currentPageOfListBattle = 1;
			totalPageOfListBattle = item.total_page;
			
			ShowPageOfListBattle();
			
			if (item == null || item.listUserBattleRaceEntity.Count == 0) {
				Debug.Log("Data in get list entry race : null");
			} else {
				// listBattle is replaced with page 1, which is shown at once. Later pages are only
				// appended and appear when the user pages to them.
				listBattle.Clear();
				
				listBattle.AddRange(item.listUserBattleRaceEntity);
				SetUserBattleEntryRaceListInfo(item.listUserBattleRaceEntity);
				
				if (totalPageOfListBattle > 1) {
					// Requests pages 2 through total_page, e.g. 2 and 3 for 3 pages; each reply
					// goes to OnGetAllBattleRace.
					for (int i = 2; i < (totalPageOfListBattle + 1) ; i++) {
						OnGetBattleByPage(i);
					}
				}
			}
		} else {
			Debug.Log("Error when load User Battle's list of entry race");
		}
	}
	
	void OnGetBattleByPage(int pPage) {
		ModuleHandler.API.UserBattle.GetUserBattleViewRaceList(pPage, OnGetAllBattleRace);
	}
	
	/// <summary>
	/// Appends one further page to listBattle. Errors and empty pages are logged and leave the list
	/// unchanged.
	/// </summary>
	void OnGetAllBattleRace(string errorCode, string errorMessage, DataRow data) {
		if (string.IsNullOrEmpty(errorCode)) {
			UserBattleRaceListEntity item = (UserBattleRaceListEntity)(object)data;
			if (item == null || item.listUserBattleRaceEntity.Count == 0) {
				Debug.Log("Data in get list entry race : null");
			} else {
				listBattle.AddRange(item.listUserBattleRaceEntity);
				Debug.Log("Check count list race: "+ listBattle.Count + "||" + item.listUserBattleRaceEntity.Count);
			}
		} else {
			Debug.Log("Have error when get list battle race: "+ errorCode);
		}
	}
	
	void SetUserBattleEntryRaceListInfo(List<RaceEntity> listRaces) {
		// Children are destroyed last to first, one BattleRace prefab named after race_name is
		// added per race, and Reposition lays them out at the end.
		int childCount = gridOfListRace.transform.childCount;
		
        while(childCount > 0)
        {
            childCount--;
            Destroy(gridOfListRace.GetChild(childCount).gameObject);
        }
        gridOfListRace.repositionNow = true;
		
		for (int i = 0; i < listRaces.Count; i++) {
			GameObject newItem = Instantiate(ResourcesManager.Load("Prefabs/UserBattle/BattleRace", true)) as GameObject;
			
			RaceEntity item = listRaces[i];
			newItem.name = item.race_name;
			
			newItem.transform.parent = gridOfListRace.transform;
			newItem.transform.localScale = Vector3.one;
			
			BattleRaceManager detail = newItem.GetComponent<BattleRaceManager>();
			detail.Display(false, item, false);
			
			//Hide current batte indicator
			newItem.transform.GetChild(14).gameObject.SetActive(false);
		}
		
		gridOfListRace.Reposition();
	}
	
	/// <summary>
	/// Shows the top bar, hides the main menu, and fills the race info and backdrop. It also
	/// rewires the view buttons, records the race in DataManager and requests the entrants.
	/// </summary>
	public void OnViewRace(RaceEntity battleRaceData) {
		topBarObj.SetActive(true);
		mainMenuObj.SetActive(false);
		
		chooseRaceObj.SetActive(false);
		listHorseJoinBattleObj.SetActive(true);
		
		sceneTitle.text = titleBattle;
		
		raceOnChooseInfo.GetComponent<BattleRaceManager>().DisplayInfoOnly(battleRaceData);
		viewRaceBackdropObj.GetComponent<BattleViewSmallInfoManager>().Display(battleRaceData);
		
		viewRaceButton.onClick = OnViewRaceButtonPress;
		viewResultButton.onClick = OnViewResultButtonPress;
		
		onChooseRace = battleRaceData;
		
		Debug.Log("On choose Race: "+ onChooseRace.race_id);
		
		DataManager.raceID = onChooseRace.race_id;
		DataManager.selectedRace = onChooseRace;
		
		// The reply fills the horse grid only when its horse list is non-empty.
		ModuleHandler.API.UserBattle.GetBeforeBattleRace(onChooseRace.race_id, OnReceiveBeforeBattleInfo);
	}
	
	void OnReceiveBeforeBattleInfo(string errorCode, string errorMessage, DataRow data) {
		if (string.IsNullOrEmpty(errorCode)) {
			BeforeBattleRaceEntity beforeBattle = (BeforeBattleRaceEntity)(object)data;
			
			if (beforeBattle != null) {
				if (beforeBattle.listHorseEntities.Count == 0) {
					Debug.Log("List horse if Before Battle is null!");
				} else {
					OnSetListHorseJoinBattle(beforeBattle.listHorseEntities);
				}
				
			} else {
				Debug.Log("Before Battle Data is null!");
			}
		} else {
			Debug.Log("Error: " + errorCode);
		}
	}
	
	void OnSetListHorseJoinBattle(List <HorseEntity> listHorses) {
		int childCount = gridOfListHorseJoinBattle.transform.childCount;
		
        while(childCount > 0)
        {
            childCount--;
            Destroy(gridOfListHorseJoinBattle.transform.GetChild(childCount).gameObject);
        }
        gridOfListHorseJoinBattle.repositionNow = true;
		
		int total = listHorses.Count;

 		for (int i = 0; i < total; i++) {
			GameObject horseJoinBattle = Instantiate(ResourcesManager.Load("Prefabs/RacesRegister/HorseJoinRaceInfo", true)) as GameObject;
			
			horseJoinBattle.name = "HorseJoinRaceBattle "+ i ;
			
			horseJoinBattle.transform.parent = gridOfListHorseJoinBattle.transform;
			horseJoinBattle.transform.localScale = Vector3.one;
			
			HorseJoinRaceManager horseJoinBattleInfo = horseJoinBattle.GetComponent<HorseJoinRaceManager>();
			
			int faceOfHorseJoinBattle = listHorses[i].face;
			
			// Faces beyond the texture list fall back to the last texture.
			if (faceOfHorseJoinBattle >= listEmotionTexture.Count)
			{
				faceOfHorseJoinBattle = listEmotionTexture.Count - 1;
			}
			Texture emotionOfHorseJoinBattle = listEmotionTexture[faceOfHorseJoinBattle];
			
			// Position is 1-based, and the total entrant count is passed alongside it.
			horseJoinBattleInfo.SetData(i + 1, listHorses[i], total, emotionOfHorseJoinBattle, true);
			horseJoinBattleInfo.Display();
			
			// The entry flagged is_my_horse becomes DataManager.selectedHorse; if several are
			// flagged, the last one wins.
			if (listHorses[i].is_my_horse) {
				DataManager.selectedHorse = listHorses[i];
			}
		}
		
		gridOfListHorseJoinBattle.Reposition();
	}
	
	/// <summary>
	/// Slides the horse list out to local x -720 and the backdrop in to x 0, then swaps which panel
	/// is active.
	/// </summary>
	void OnViewRaceButtonPress() {
		DataManager.selectedRace = onChooseRace;
		
		iTween.MoveTo (listHorseJoinBattleObj, iTween.Hash("x", -720, "islocal", true, "time", 0.5, "looptype", "none", "easetype",  "spring"));
		iTween.MoveTo (viewRaceBackdropObj, iTween.Hash("x", 0, "islocal", true, "time", 0.5, "looptype", "none", "easetype",  "spring"));
		
		listHorseJoinBattleObj.SetActive(false);
		viewRaceBackdropObj.SetActive(true);
		
		
	}
	
	void OnViewResultButtonPress() {
	}
	
	IEnumerator MoveToViewRace() {
		yield return new WaitForSeconds(1f);
		AutoFade.LoadLevel("BattleView");	
	}
}
