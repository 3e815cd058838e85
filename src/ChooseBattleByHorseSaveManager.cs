/*
 * Runs a scene where the player picks one saved horse, then one race for that horse, then
 * registers the two together. Start shows the horse list and asks for its first page. Choosing a
 * horse switches to the race view and loads that horse's races, and choosing a race opens the
 * confirm and tactic popup. Each list keeps every loaded item in memory, draws page 1 when it
 * arrives, requests the later pages in one burst, and slices the stored list when the player
 * pages. Registration takes two calls, a register request that returns a confirm key and then a
 * confirm call, after which the scene reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChooseBattleByHorseSaveManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start. HorseSaveForBattleManager and HorseInformationInUserBattleManager reach this
    /// manager through this field, so it holds whichever instance started last.
    /// </summary>
    public static ChooseBattleByHorseSaveManager instance;

    public UILabel sceneTitle;
    public UIGrid gridOfListRace;
    public UIGrid gridOfListHorseSaveForBattle;
    public UILabel lblCurrentPageOfListBattle;
    public UILabel lblTotalPageOfListBattle;
    public UILabel lblCurrentPageOfListHorse;
    public UILabel lblTotalPageOfListHorse;
    public GUIButton backPageOfListBattleBtn;
    public GUIButton nextPageOfListBattleBtn;
    public GUIButton backPageOfListHorseBtn;
    public GUIButton nextPageOfListHorseBtn;
    public GUIButton registerHorseWithBattleBtn;
    public GameObject chooseRaceObj;
    public GameObject chooseHorseObj;
    public GameObject horseInfoObj;
    public GameObject confirmAndChooseTacticObj;
    public GameObject topBarObj;
    public GameObject mainMenuObj;
    public GameObject horseInformationInUserBattleObj;
    public GUIButton backButton;

    /// <summary>
    /// Both lists count pages from 1. Each total page count comes from the total_page of that
    /// list's page 1 response.
    /// </summary>
    protected int currentPageOfListBattle = 1;
    protected int totalPageOfListBattle;
    protected int currentPageOfListHorse = 1;
    protected int totalPagePageOfListHorse;
    /// <summary>
    /// The slicing treats each server page as exactly this many items, so display page n starts at
    /// item (n - 1) * limit of the stored list. Start sets both limits to 5.
    /// </summary>
    protected int limitOfListBattle;
    protected int limitOfListHorseSave;
    /// <summary>
    /// Set by OnReceiveBattleRace. The register request reads its race_id.
    /// </summary>
    protected RaceEntity onChooseRaceData;
    /// <summary>
    /// Set by OnReceiveHorseRegisterBattle before any race request. The race paging requests, the
    /// confirm popup and the register request all read it.
    /// </summary>
    protected HorseEntity onChooseHorseData;
    protected List<RaceEntity> listBattle = new List<RaceEntity>();
    protected List<HorseEntity> listHorseSave = new List<HorseEntity>();
    // Later pages wait here until every earlier page has arrived. The request id drops responses
    // that belong to an older race load.
    private Dictionary<int, List<RaceEntity>> pendingBattlePages = new Dictionary<int, List<RaceEntity>>();
    private int nextBattlePage;
    private int listBattleRequestId;
    private Dictionary<int, List<HorseEntity>> pendingHorsePages = new Dictionary<int, List<HorseEntity>>();
    // The horse list is loaded once, in Start, so its pages need no request id.
    private int nextHorsePage = 2;
    /// <summary>
    /// Once true, the back button leaves for the UserBattle scene instead of stepping back through
    /// the views.
    /// </summary>
    protected bool isRegisterDone;


    private void Start()
    {
        instance = this;
        isRegisterDone = false;
        limitOfListBattle = 5;
        limitOfListHorseSave = 5;
        GetData();
        backPageOfListBattleBtn.onClick = BackPageButton;
        nextPageOfListBattleBtn.onClick = NextPageButton;
        backPageOfListHorseBtn.onClick = BackPageListHorseSaveButton;
        nextPageOfListHorseBtn.onClick = NextPageListHorseSaveButton;

        // The scene opens on the horse list. The race view appears only after a horse is chosen.
        chooseRaceObj.SetActive(false);
        chooseHorseObj.SetActive(true);
        sceneTitle.text = "保存馬一覧";

        backButton.onClick = OnBackButtonPress;
    }

    /// <summary>
    /// Steps back one level. After registration it leaves the scene. In the horse view it closes
    /// the horse popup if that is open, and otherwise leaves. In the race view it closes the
    /// confirm popup if that is open, and otherwise returns to the horse view.
    /// </summary>
    void OnBackButtonPress()
    {
        if (isRegisterDone)
        {
            AutoFade.LoadLevel("UserBattle");
        }
        else if (chooseHorseObj.activeSelf)
        {
            if (horseInformationInUserBattleObj.activeSelf)
            {
                horseInformationInUserBattleObj.SetActive(false);
                // Pairs with the AddToCamera call made when the popup opened, so the blur ends
                // along with the popup.
                ScriptCameraPopup.Instance.BlurOff();
            }
            else
            {
                AutoFade.LoadLevel("UserBattle");
            }
        }
        else if (chooseRaceObj.activeSelf)
        {
            if (confirmAndChooseTacticObj.activeSelf)
            {
                confirmAndChooseTacticObj.SetActive(false);
                ScriptCameraPopup.Instance.BlurOff();
            }
            else
            {
                // back page
                chooseRaceObj.SetActive(false);
                chooseHorseObj.SetActive(true);
                sceneTitle.text = "保存馬一覧";
            }
        }
    }

    private void Update()
    {
        // Unity reports the Android back key as KeyCode.Escape, so the hardware key takes the same
        // path as the on-screen back button.
        if (Application.platform == RuntimePlatform.Android
            && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonPress();
        }
    }

    /// <summary>
    /// Example with 3 pages: page 1 disables back, page 2 enables both buttons, and page 3 disables
    /// next. With 0 or 1 pages both buttons stay off, and the labels still show the numbers, so an
    /// empty list reads as page 1 of 0.
    /// </summary>
    private void ShowPageOfListBattle()
    {
        if (totalPageOfListBattle == 1 || totalPageOfListBattle == 0)
        {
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
        lblCurrentPageOfListBattle.text = currentPageOfListBattle.ToString();
        lblTotalPageOfListBattle.text = totalPageOfListBattle.ToString();
    }

    /// <summary>
    /// Applies the same button rules as ShowPageOfListBattle to the horse list and its labels.
    /// </summary>
    private void ShowPageOfListHorse()
    {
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

    #region Get Data From Server

    void GetData()
    {
        // Only page 1 is requested here. Its callback requests the remaining pages once it knows
        // total_page.
        ModuleHandler.API.UserBattle.GetListUserHorseSave(1, OnGetFirstListOfHorseSaveForBattle);
    }

    /// <summary>
    /// Handles page 1 of the chosen horse's races. Raising listBattleRequestId makes every page
    /// still in flight from an earlier race load fail the check in OnGetBattleByPage.
    /// nextBattlePage restarts at 2 because page 1 goes straight into listBattle.
    /// </summary>
    void OnReceiveUserBattleEntryRaceList(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            UserBattleRaceListEntity listEntity = (UserBattleRaceListEntity)data;
            listBattleRequestId++;
            pendingBattlePages.Clear();
            nextBattlePage = 2;

            currentPageOfListBattle = 1;
            // A null entity counts as zero pages and reaches the no-race message below.
            totalPageOfListBattle = listEntity == null ? 0 : listEntity.total_page;

            // Runs before the empty check, so the paging buttons and labels are reset even when no
            // races come back.
            ShowPageOfListBattle();
            if (listEntity == null || listEntity.listUserBattleRaceEntity.Count == 0)
            {
                Debug.Log("Data in get list entry race : null" );
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.HAVE_NO_RACE_COMBILITY);
                // The message stays up while the coroutine waits, then the view steps back to the
                // horse list.
                StartCoroutine(BackToListHorseSave());
            }
            else
            {
                //get data success
                listBattle.Clear();
                listBattle.AddRange(listEntity.listUserBattleRaceEntity);
                SetUserBattleEntryRaceListInfo(listEntity.listUserBattleRaceEntity);

                if (totalPageOfListBattle > 1)
                {
                    // Requests pages 2 to total_page in one burst. The callbacks append them in
                    // page order, whatever order the responses arrive in.
                    for (int page = 2; page < totalPageOfListBattle + 1; page++)
                        OnGetBattleByPage(page);
                }
            }
        }
        else
        {
            Debug.Log("Error when load User Battle's list of entry race");
        }
    }

    /// <summary>
    /// Keeps the message on screen for two seconds, then calls OnBackButtonPress. In the race view
    /// with no confirm popup open, that call returns to the horse list.
    /// </summary>
    IEnumerator BackToListHorseSave()
    {
        yield return new WaitForSeconds(2);
        MessageBoxCommon.Instance.Hide();

        OnBackButtonPress();
    }

    private void OnGetBattleByPage(int pPage)
    {
        // Like the page 1 request, this passes the chosen horse's id.
        int requestId = listBattleRequestId;
        ModuleHandler.API.UserBattle.GetListBattleRaceByHorseID(onChooseHorseData.id, pPage, (e, m, d) => {
            // Example: horse A's load ran with id 1. The player went back and chose horse B, which
            // raised the id to 2. A late page 3 response for A still carries 1, so it is ignored
            // and never mixes into B's list.
            if (requestId == listBattleRequestId)
            {
                OnGetAllBattleRace(pPage, e, m, d);
            }
        });
    }

    /// <summary>
    /// Appends later pages to listBattle in page order without redrawing; they only show when the
    /// player pages there.
    /// </summary>
    private void OnGetAllBattleRace(int page, string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            UserBattleRaceListEntity listEntity = (UserBattleRaceListEntity)data;
            // An empty or failed page is only logged and never reaches AddPageInOrder.
            if (listEntity == null || listEntity.listUserBattleRaceEntity.Count == 0)
            {
                Debug.Log("Data in get list entry race : null");
            }
            else
            {
                //get data success
                Utils.AddPageInOrder(pendingBattlePages, page, listEntity.listUserBattleRaceEntity, ref nextBattlePage, listBattle);
            }
        }
        else
        {
            Debug.Log("Have error when get list battle race: " + errorCode);
        }
    }
    #endregion

    #region Ui Control
    /// <summary>
    /// Rebuilds the race grid from the given list. It receives page 1's races on load and a page
    /// slice from ShowListRaceByCurrentPage on each page change. Every existing row is removed,
    /// then one BattleRace prefab is made per race, in list order.
    /// </summary>
    void SetUserBattleEntryRaceListInfo(List<RaceEntity> listRaces)
    {
        int childs = gridOfListRace.transform.childCount;
        // Counts down from the last index, so each index is still valid when it is used.
        while (childs > 0)
        {
            childs--;
            Destroy(gridOfListRace.GetChild(childs).gameObject);
        }
        // Unity defers Destroy to the end of the frame, so the old rows are still children during
        // the Reposition below. This flag asks the grid to lay out again on a later update, after
        // those rows are gone.
        gridOfListRace.repositionNow = true;
        for (int i = 0; i < listRaces.Count; i++)
        {
            GameObject fields = Instantiate(ResourcesManager.Load("Prefabs/UserBattle/BattleRace", true)) as GameObject;
            RaceEntity raceData = listRaces[i];
            fields.name = raceData.race_name;
            // Setting transform.parent keeps the object's world scale, so the local scale is reset
            // to fit the grid.
            fields.transform.parent = gridOfListRace.transform;
            fields.transform.localScale = Vector3.one;

            BattleRaceManager battleRaceManager = fields.GetComponent<BattleRaceManager>();
            battleRaceManager.Display(true, raceData, true);
            fields.transform.GetChild(14).gameObject.SetActive(false);
        }
        gridOfListRace.Reposition();
    }

    /// <summary>
    /// Opens the confirm and tactic popup for the chosen race. The popup's children show the horse
    /// and the race. onChooseHorseData must already be set. Assigning onClick replaces any earlier
    /// handler, so opening the popup again does not stack register calls.
    /// </summary>
    public void OnReceiveBattleRace(RaceEntity pRaceData)
    {
        onChooseRaceData = pRaceData;
        confirmAndChooseTacticObj.SetActive(true);
        confirmAndChooseTacticObj.transform.GetChild(2).GetComponent<HorseSaveForBattleManager>().OnlyDisplay(onChooseHorseData);
        confirmAndChooseTacticObj.transform.GetChild(1).GetComponent<BattleRaceManager>().DisplayInfoOnly(onChooseRaceData);
        ScriptCameraPopup.Instance.AddToCamera(confirmAndChooseTacticObj);
        registerHorseWithBattleBtn.onClick = OnRegisterHorseWithBattleButtonPress;
        // Parses the horse's instantaneousforce string and passes it to the tactic picker.
        // int.Parse throws on a non-integer string, and by that point the register button is
        // already bound.
        int distance = int.Parse(onChooseHorseData.instantaneousforce);
        confirmAndChooseTacticObj.transform.GetChild(3).GetComponent<UserBattleChooseTacticManager>().SetRecommendTactic(distance);
    }

    /// <summary>
    /// Switches from the horse list to the race view and requests page 1 of this horse's races. The
    /// reply goes to OnReceiveUserBattleEntryRaceList. Horse cards and the horse info popup call
    /// this method.
    /// </summary>
    public void OnReceiveHorseRegisterBattle(HorseEntity horseData)
    {
        onChooseHorseData = horseData;
        chooseRaceObj.SetActive(true);
        chooseHorseObj.SetActive(false);
        sceneTitle.text = "参加レース選択";
        ModuleHandler.API.UserBattle.GetListBattleRaceByHorseID(onChooseHorseData.id, 1, OnReceiveUserBattleEntryRaceList);
        horseInfoObj.GetComponent<HorseSaveForBattleManager>().OnlyDisplay(onChooseHorseData);
    }
    #endregion

    #region Header
    void GetListHorseSaveDataByPage(int page)
    {
        // The lambda captures the page number, so out-of-order replies can be placed at the right
        // position.
        ModuleHandler.API.UserBattle.GetListUserHorseSave(page, (e, m, d) => OnGetAllListOfHorseSaveForBattle(page, e, m, d));
    }

    /// <summary>
    /// Handles page 1 of the saved horses in the same way as the race handler. There is no request
    /// id because this load happens once.
    /// </summary>
    void OnGetFirstListOfHorseSaveForBattle(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            UserBattleHorseSaveEntity entity = (UserBattleHorseSaveEntity)data;
            // A null entity yields no list and zero pages, and is handled by the check below.
            List<HorseEntity> listEntity = entity == null ? null : entity.listHorseSaveForBattle;

            currentPageOfListHorse = 1;
            totalPagePageOfListHorse = entity == null ? 0 : entity.total_page;

            ShowPageOfListHorse();

            if (entity == null || listEntity.Count == 0)
            {
                Debug.Log("List of horse is null!!");
            }
            else
            {
                //get data success
                listHorseSave.Clear();
                listHorseSave.AddRange(listEntity);
                OnSetListHorseSaveForBattle(listEntity);

                if (totalPagePageOfListHorse > 1)
                {
                    // Example: total_page 3 requests pages 2 and 3. Page 1 is already stored.
                    for (int i = 2; i < totalPagePageOfListHorse + 1; i++)
                        GetListHorseSaveDataByPage(i);
                }
            }
        }
        else
        {
            Debug.Log("Error when get list of horse save for battle");
        }
    }

    /// <summary>
    /// Appends a later horse page without redrawing. Pages can arrive out of order, so they are
    /// appended in page order.
    /// </summary>
    void OnGetAllListOfHorseSaveForBattle(int page, string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            UserBattleHorseSaveEntity entity = (UserBattleHorseSaveEntity)data;
            List<HorseEntity> listEntity = entity.listHorseSaveForBattle;
            if (entity == null || listEntity.Count == 0)
            {
                Debug.Log("List of horse is null!!");
            }
            else
            {
                //get data success
                Utils.AddPageInOrder(pendingHorsePages, page, listEntity, ref nextHorsePage, listHorseSave);
            }
        }
        else
        {
            Debug.Log("Error when get list of horse save for battle");
        }
    }
    #endregion

    #region Ui
    /// <summary>
    /// The parameter hides the field of the same name. It holds only the items to draw, which is
    /// page 1 on load or one page slice, never the whole stored list.
    /// </summary>
    void OnSetListHorseSaveForBattle(List<HorseEntity> listHorseSave)
    {
        // Rows are removed last to first, and repositionNow requests a later layout, for the same
        // reasons as in the race grid.
        int childs = gridOfListHorseSaveForBattle.transform.childCount;
        while (childs > 0)
        {
            childs--;
            Destroy(gridOfListHorseSaveForBattle.transform.GetChild(childs).gameObject);
        }

        gridOfListHorseSaveForBattle.repositionNow = true;

        Debug.Log("List Horse count = " + listHorseSave.Count);

        for (int i = 0; i < listHorseSave.Count; i++)
        {
            GameObject horseInfo = Instantiate(ResourcesManager.Load("Prefabs/UserBattle/HorseSaveForBattle", true)) as GameObject;
            HorseEntity horseData = listHorseSave[i];
            horseInfo.name = horseData.name;
            horseInfo.transform.parent = gridOfListHorseSaveForBattle.transform;
            horseInfo.transform.localScale = Vector3.one;

            HorseSaveForBattleManager horseSaveManager = horseInfo.GetComponent<HorseSaveForBattleManager>();
            horseSaveManager.Display(true, horseData);
        }
        gridOfListHorseSaveForBattle.Reposition();
    }
    #endregion

    #region ControllPage
    /// <summary>
    /// On page 1 the page number stays the same, but the slice and the buttons are redrawn anyway.
    /// </summary>
    void BackPageButton()
    {
        if (currentPageOfListBattle > 1)
        {
            currentPageOfListBattle--;
        }
        ShowListRaceByCurrentPage();
        ShowPageOfListBattle();
    }

    /// <summary>
    /// On the last page the number stays the same, and the current slice is redrawn.
    /// </summary>
    void NextPageButton()
    {
        if (currentPageOfListBattle < totalPageOfListBattle)
        {
            currentPageOfListBattle++;
        }
        ShowListRaceByCurrentPage();
        ShowPageOfListBattle();
    }

    /// <summary>
    /// Draws from listBattle without a new request, so a page whose data has not arrived yet shows
    /// short or empty until the player pages to it again.
    /// </summary>
    void ShowListRaceByCurrentPage()
    {
        List<RaceEntity> listRace = new List<RaceEntity>();
        // Slice bounds for the current page. With 5 per page and 12 races, page 3 gives first 10
        // and last 12. Pages before the last expect a full 5 items, capped at what is loaded.
        int first = 0 + (currentPageOfListBattle - 1) * limitOfListBattle;
        int last = first + limitOfListBattle;
        if (currentPageOfListBattle == totalPageOfListBattle)
        {
            // On the last page the end becomes listBattle.Count. The end never passes what has
            // arrived so far.
            last = first + (listBattle.Count - (currentPageOfListBattle - 1) * limitOfListBattle);
        }
        if (last > listBattle.Count) last = listBattle.Count;
        for (int i = first; i < last; i++)
        {
            listRace.Add(listBattle[i]);
        }
        SetUserBattleEntryRaceListInfo(listRace);
    }

    void BackPageListHorseSaveButton()
    {
        if (currentPageOfListHorse > 1)
        {
            currentPageOfListHorse--;
        }
        ShowListHorseByCurrentPage();
        ShowPageOfListHorse();
    }

    /// <summary>
    /// Paging stops at the total page count.
    /// </summary>
    void NextPageListHorseSaveButton()
    {
        if (currentPageOfListHorse < totalPagePageOfListHorse)
        {
            currentPageOfListHorse++;
        }
        ShowListHorseByCurrentPage();
        ShowPageOfListHorse();
    }

    void ShowListHorseByCurrentPage()
    {
        Debug.Log("Current page: " + currentPageOfListHorse + "| Total page: " + totalPagePageOfListHorse);
        List<HorseEntity> listHorse = new List<HorseEntity>();
        // Example with 5 per page and 7 horses, so 2 pages: page 2 gives first 5 and last 5 + (7 -
        // 5) = 7. If page 2's data has not arrived yet, the count is 5, last becomes 5, and the
        // grid is drawn empty.
        int first = 0 + (currentPageOfListHorse - 1) * limitOfListHorseSave;
        int last = first + limitOfListHorseSave;
        if (currentPageOfListHorse == totalPagePageOfListHorse)
        {
            last = first + (listHorseSave.Count - (currentPageOfListHorse - 1) * limitOfListHorseSave);
        }
        if (last > listHorseSave.Count) last = listHorseSave.Count;

        Debug.Log("first: " + first + "| last: " + last);

        for (int i = first; i < last; i++)
        {
            listHorse.Add(listHorseSave[i]);
        }
        OnSetListHorseSaveForBattle(listHorse);
    }
    #endregion

    #region Small Detail Horse
    /// <summary>
    /// Passing false tells the popup that its register button should call back into this manager
    /// rather than into UserBattleRegisterManager. Horse cards in choose-by-save mode call this
    /// method when their image is tapped.
    /// </summary>
    public void OnShowHorseSmallDetail(HorseEntity horseData)
    {
        ScriptCameraPopup.Instance.AddToCamera(horseInformationInUserBattleObj);
        horseInformationInUserBattleObj.SetActive(true);
        horseInformationInUserBattleObj.transform.GetComponent<HorseInformationInUserBattleManager>().Dipslay(horseData, false);
    }
    #endregion

    #region RegisterHorseWithBattle
    /// <summary>
    /// Both the register and tactic buttons are disabled until registration finishes, to stop
    /// repeat submits. The error callbacks turn them back on so the player can retry.
    /// </summary>
    void OnRegisterHorseWithBattleButtonPress()
    {
        registerHorseWithBattleBtn.GetComponent<UIButton>().isEnabled = false;
        confirmAndChooseTacticObj.transform.GetChild(3).GetChild(1).GetComponent<UIButton>().isEnabled = false;
        // Sends the race id, the horse id and the tactic held in DataManager.onChooseTactic. A
        // successful reply carries the confirm key that ConfirmRegisterAction forwards.
        ModuleHandler.API.UserBattle.RegisterHorseWithBattle(onChooseRaceData.race_id, onChooseHorseData.id, DataManager.onChooseTactic, OnReceiveRegisterHorseWithBattleInfo);
    }

    /// <summary>
    /// The first step of registration. On error both buttons are enabled again so the player can
    /// retry.
    /// </summary>
    void OnReceiveRegisterHorseWithBattleInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            Debug.Log("Register Horse with Battle and confirm --->");
            UserBattleHorseSaveEntity entity = (UserBattleHorseSaveEntity)data;
            ConfirmRegisterAction(entity.confirm_key);
        }
        else
        {
            Debug.Log("Error: " + errorCode);
            registerHorseWithBattleBtn.GetComponent<UIButton>().isEnabled = true;
            confirmAndChooseTacticObj.transform.GetChild(3).GetChild(1).GetComponent<UIButton>().isEnabled = true;
        }
    }

    /// <summary>
    /// The second step. The confirm key from the register reply completes the registration.
    /// </summary>
    void ConfirmRegisterAction(string confirmKey)
    {
        ModuleHandler.API.Horse.ConfirmAction(confirmKey, OnReceiveConfirmActionInfo);
    }

    /// <summary>
    /// Final step of registration. isRegisterDone is set in the same call that starts the
    /// two-second coroutine, so a back press during the wait leaves for UserBattle instead of
    /// stepping back.
    /// </summary>
    void OnReceiveConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            Debug.Log("Confirm register successful!");
            OnShowSuccessfulRegister();
            isRegisterDone = true;
        }
        else
        {
            Debug.Log("Error, cannot confirm: " + errorCode);
            registerHorseWithBattleBtn.GetComponent<UIButton>().isEnabled = true;
            confirmAndChooseTacticObj.transform.GetChild(3).GetChild(1).GetComponent<UIButton>().isEnabled = true;
        }
    }

    void OnShowSuccessfulRegister()
    {
        StartCoroutine(ChangeToListBattleRace());
    }

    /// <summary>
    /// After two seconds the blur is cleared and this same scene is reloaded, which starts again on
    /// the horse list with fresh data.
    /// </summary>
    IEnumerator ChangeToListBattleRace()
    {
        yield return new WaitForSeconds(2);
        ScriptCameraPopup.Instance.BlurOff();
        AutoFade.LoadLevel("ChooseBattleByHorseSave");
        registerHorseWithBattleBtn.GetComponent<UIButton>().isEnabled = true;
        confirmAndChooseTacticObj.transform.GetChild(3).GetChild(1).GetComponent<UIButton>().isEnabled = true;
    }
    #endregion

    //press return button.
    public void horseInformationInUserBattle()
    {
        ScriptCameraPopup.Instance.BlurOff();
        horseInformationInUserBattleObj.SetActive(false);
    }
}
