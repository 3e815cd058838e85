/*
 * Shows a scrolling list of saved horse cards and manages which of them are chosen. A request
 * entry point sets the mode and filter fields, and OnRequestListHorse uses them to pick a server
 * call: the delete list, the tournament list, the list by battle race id, or the list by age and
 * sex. Each response fills listAllHorseSave and listHorseData and is handed to the base list
 * through EndlessStart or EndlessUpdate, and each card built from it is set up in
 * AfterCreatedItem. Swipes and card callbacks add horses to listHorseSaveOnChoose or take them
 * out, and that selection feeds either multi-delete or the confirm step that passes the horses to
 * the battle race views. Hide undoes the registrations, returns to the calling menu, destroys the
 * object and fires onDestroy once.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using MiniJSON;

public class ListCardHorseObjectManager : ListDataFilterAbstract
{
    /// <summary>
    /// Page size handed to the base list through NumberItemLoadMore.
    /// </summary>
    private const int NUMBER_ITEM_LOAD_MORE = 10;
    /// <summary>
    /// The layer that OnSwipe raycasts against.
    /// </summary>
    private const int LAYER_IN_EDITOR = 5;
    /// <summary>
    /// Key under which OnEnable registers Hide with ScriptBackButtonManager and under which Hide
    /// removes it again; both calls must use the same key.
    /// </summary>
    private const string backKey = "HorseSaveList";
    /// <summary>
    /// Cache behind the Instance getter.
    /// </summary>
    private static ListCardHorseObjectManager instance;
    [SerializeField]
    protected UIGrid gridOfListCardHorse;
    [SerializeField]
    protected GameObject horseInfoObj;
    [SerializeField]
    private ListHorseSaveRemove MultiDeleteWarningPopup;
    [SerializeField]
    private GUIButton backBtn;
    [SerializeField]
    private GUIButton switchInfoBtn;
    [SerializeField]
    private GUIButton DeleteBtn;
    [SerializeField]
    private GameObject curtainObj;

    [SerializeField]
    private UILabel titleText;

    [SerializeField]
    private GUIButton confirmChooseListHorseSaveBtn;

    /// <summary>
    /// Overlay kept active while listHorseSaveOnChoose is empty; it is shown only in
    /// MultiChooseMode when data is set, and each selection change recomputes it from the count.
    /// </summary>
    [SerializeField]
    private GameObject deactiveConfirmButtonObj;

    [SerializeField]
    private GameObject SaveHorseStatisticObject;

    [SerializeField]
    private UILabel saveHorseNumber;

    [SerializeField]
    private UILabel saveHorseMaxNumber;

    [SerializeField]
    private GameObject changeDetailSaveHorseHouse;

    public delegate void CallbackWithParam(GameObject target);

    /// <summary>
    /// Called by OnClickItem for card taps. Both data setters reset it to null, so any caller must
    /// assign it after those calls, as the tournament callbacks do.
    /// </summary>
    public CallbackWithParam OnSelectItemCallback;
    public bool isLoadMoreData;

    //lis horse save list
    public List<HorseEntity> listAllHorseSave = new List<HorseEntity>();
    /// <summary>
    /// Own copy of the received horses; the join-race check in the data setters scans it, and
    /// deletion removes entries from it.
    /// </summary>
    private List<HorseEntity> listHorseData = new List<HorseEntity>();
    /// <summary>
    /// Current selection, filled by OnReceiveHorseSaveOnChoose and emptied by
    /// OnRemoveHorseSaveOnChoose, deletion, Hide and a fresh first page.
    /// </summary>
    private List<HorseEntity> listHorseSaveOnChoose = new List<HorseEntity>();
    public bool horselistNormal = true;
    /// <summary>
    /// Found in Start among the parent's children; OnSwipe does nothing while it is null.
    /// </summary>
    private Camera cameraObj;


    /// <summary>
    /// Looks first at the cached field, then at a scene object named ListCardHorseObject, and only
    /// then instantiates the prefab under UI Root. Each call after the first returns the cache
    /// until the field is cleared.
    /// </summary>
    public static ListCardHorseObjectManager Instance
    {
        get
        {
            if (ListCardHorseObjectManager.instance == null)
            {
                GameObject obj = GameObject.Find("ListCardHorseObject");
                if (obj == null)
                {
                    obj = Instantiate(ResourcesManager.Load("Prefabs/ListCardHorseObject", true)) as GameObject;
                    obj.name = "ListCardHorseObject";
                    obj.transform.parent = GameObject.Find("UI Root").transform;
                    obj.transform.localPosition = new Vector3(0, 0, -1000f);
                    // Assigning transform.parent keeps the world transform, so position and scale
                    // are reset afterwards to fixed local values under UI Root.
                    obj.transform.localScale = Vector3.one;
                }
                ListCardHorseObjectManager.instance = obj.GetComponent<ListCardHorseObjectManager>();
            }
            return ListCardHorseObjectManager.instance;
        }

    }

    /// <summary>
    /// Hooks the back, info, confirm and delete buttons. The camera lookup assumes the object
    /// already has a parent.
    /// </summary>
    void Start()
    {
        backBtn.onClick = Hide;
        switchInfoBtn.onClick = SwitchHorseCardInfo;

        // GetComponentInChildren searches the parent itself and all of its descendants, including
        // this object.
        cameraObj = transform.parent.GetComponentInChildren<Camera>();

        confirmChooseListHorseSaveBtn.onClick = ConfirmJoinHorseIntoBattle;
        DeleteBtn.onClick = DeleteMultiHorse;

    }

    void Update()
    {
       
    }

    /// <summary>
    /// The title follows BattleRaceTopView's mode; modes not listed leave the label as it is.
    /// </summary>
    void OnEnable()
    {
        // Subscribed on every enable and removed both in OnDisable and in Hide, so the handler is
        // attached only while the list is active.
        FingerGestures.OnSwipe += OnSwipe;
        ScriptBackButtonManager.AddHigherPriorityFunction(backKey, Hide);
        switch(BattleRaceTopView.Instance.OnChooseMode)
        {
            case BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT :
                SetTitleText(TextDefine.LABEL_HORSE_SAVE_TITLE);
                break;
            case BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE:
            case BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE:
                SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
                break;
        }
    }

    void OnDisable()
    {
        // Hide also unsubscribes before destroying; removing a handler that is not attached does
        // nothing.
        FingerGestures.OnSwipe -= OnSwipe;
    }

    /// <summary>
    /// Cap on the selection size outside DeleteMode. It comes from max_horse_save_entry in the
    /// server response, or is 1 on the tournament path.
    /// </summary>
    private int maxHorseSaveEntry;
    /// <summary>
    /// Fired once by Hide after Destroy is requested, then cleared.
    /// </summary>
    public System.Action onDestroy;
    /// <summary>
    /// Fired once after the first card is set up, then cleared.
    /// </summary>
    public System.Action onLoaded;
    /// <summary>
    /// Fired once on the first Show(true) after it is assigned, then cleared.
    /// </summary>
    public System.Action onLoading;

    /// <summary>
    /// Checked every frame: any Rigidbody added to UIRoot is removed on the frame it appears.
    /// </summary>
    void LateUpdate()
    {
        if (UIRoot.Instance != null && UIRoot.Instance.GetComponent<Rigidbody>() != null)
        {
            Destroy(UIRoot.Instance.GetComponent<Rigidbody>());
        }
    }

    public void SetTitleText(string text)
    {
        titleText.text = text;
    }

    //Receive DATA
    public void SetListCardHorseSaveData(int total_list_count, List<HorseEntity> pListHorseSaveData, ListHorseSaveChooseMultiMode pFlagListHorseSaveCanChooseMulti, int pMaxHorseSaveEntry )
    {
        // Loads a first page. It resets the selection, applies the mode to the buttons, copies the
        // entities, publishes the total and, in create or register battle race mode, warns when no
        // horse can join. It then restarts the list. Callers must have filled listAllHorseSave
        // first, because the cards read that list.
        maxHorseSaveEntry = pMaxHorseSaveEntry;
        listHorseSaveOnChoose.Clear();
        flagListHorseSaveCanChooseMulti = pFlagListHorseSaveCanChooseMulti;
        // Delete button only in DeleteMode; the confirm button and its overlay only in
        // MultiChooseMode, with the overlay on because the selection was just cleared.
        DeleteBtn.gameObject.SetActive(pFlagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.DeleteMode);
        confirmChooseListHorseSaveBtn.gameObject.SetActive(pFlagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.MultiChooseMode);
        deactiveConfirmButtonObj.SetActive(pFlagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.MultiChooseMode);


        // A new list, so later AddRange and Remove calls do not change the caller's list.
        listHorseData = new List<HorseEntity>(pListHorseSaveData);
        OnSelectItemCallback = null;
        SetNumberAfterFilter(string.Empty, total_list_count);
        // Server-side total; OnScrollToEndOfList compares TotalItem with it to stop loading more.
        totalListHorse = total_list_count;


        //KIEM TRA DIEU KIEN TUOI TREM, NEU KHONG DU SO VOI DIEU KIEN => SHOW THONG BAO

        if (null != BattleRaceTopView.Instance)
        {
            // Warns only when no horse has can_join_race true and at least one has
            // exists_in_battle_race equal to 0. Example: two horses, both unable to join, one with
            // exists_in_battle_race 0, so the message appears and its button hides the list. If
            // every horse is already in a battle race, or the list is empty, no message is shown.
            if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE ||
                BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
            {

                bool isEnoughMinAge = false;
                bool isIncapableRace = true;
                foreach (var item in listHorseData)
                {
                    if (item.can_join_race == true)
                    {
                        isIncapableRace = false;
                    }
                }
                if (isIncapableRace)
                {
                    foreach (var item in listHorseData)
                    {
                        if (item.exists_in_battle_race == 0)
                        {
                            isEnoughMinAge = true;
                        }
                    }
                    if (isEnoughMinAge)
                    {
                        MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                            TextDefine.MESSAGE_HAVE_NO_HORSE_ENOUGH_CONDITION_JOIN_BATTLE_RACE,
                            null,
                            () =>
                            {
                                Hide();
                                MessageBoxCommon.Instance.Hide();
                            },
                            null,
                            DataManager.defaultCharacterBattleRaceUrl,
                            null,
                            MessageBoxCommon.MessagePos.MIDDLE);

                    }

                }
            }

        }

       
        // First-page restart of the list; the load-more path calls EndlessUpdate instead.
        EndlessStart();
      

    }

    /// <summary>
    /// Load-more version of SetListCardHorseSaveData. It keeps the current selection, appends to
    /// listHorseData and re-runs the join check over every horse loaded so far.
    /// </summary>
    public void SetListCardHorseSaveMoreData(int total_list_count, List<HorseEntity> pListHorseSaveData, ListHorseSaveChooseMultiMode pFlagListHorseSaveCanChooseMulti, int pMaxHorseSaveEntry)
    {
        maxHorseSaveEntry = pMaxHorseSaveEntry;
        flagListHorseSaveCanChooseMulti = pFlagListHorseSaveCanChooseMulti;
        DeleteBtn.gameObject.SetActive(pFlagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.DeleteMode);
        confirmChooseListHorseSaveBtn.gameObject.SetActive(pFlagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.MultiChooseMode);
        deactiveConfirmButtonObj.SetActive(pFlagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.MultiChooseMode);
        
        listHorseData.AddRange(pListHorseSaveData);
        totalListHorse = total_list_count;
        OnSelectItemCallback = null;
        SetNumberAfterFilter(string.Empty, total_list_count);

        if (null != BattleRaceTopView.Instance)
        {
            if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE ||
                BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
            {

                bool isEnoughMinAge = false;
                bool isIncapableRace = true;
                foreach (var item in listHorseData)
                {
                    if (item.can_join_race == true)
                    {
                        isIncapableRace = false;
                    }
                }
                if (isIncapableRace)
                {
                    foreach (var item in listHorseData)
                    {
                        if (item.exists_in_battle_race == 0)
                        {
                            isEnoughMinAge = true;
                        }
                    }
                    if (isEnoughMinAge)
                    {
                        MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                            TextDefine.MESSAGE_HAVE_NO_HORSE_ENOUGH_CONDITION_JOIN_BATTLE_RACE,
                            null,
                            () =>
                            {
                                Hide();
                                MessageBoxCommon.Instance.Hide();
                            },
                            null,
                            DataManager.defaultCharacterBattleRaceUrl,
                            null,
                            MessageBoxCommon.MessagePos.MIDDLE);

                    }

                }
            }

        }

        // Updates the list with the appended data instead of restarting it.
        EndlessUpdate();

    }

    /// <summary>
    /// Sets up one card for position index; listAllHorseSave must hold more than index entries. The
    /// card name is the one OnSwipe matches on. The click delegate is bound by method name to
    /// OnClickItem, with the card itself as its single argument.
    /// </summary>
    protected override void AfterCreatedItem(int index, GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.name = "HorseSaveInfoItem";
        HorseSaveInfoItem info = obj.GetComponent<HorseSaveInfoItem>();
        var horseEntity = listAllHorseSave[index];
        info.SetHorseSaveData(horseEntity, flagListHorseSaveCanChooseMulti);
        // The method is found by its string name, so renaming OnClickItem breaks card taps without
        // a compile error.
        var eventDelegate = new EventDelegate(this, "OnClickItem");
        eventDelegate.parameters[0].value = obj;
        // Cleared before adding because pooled cards come through here again through AfterGetPool;
        // without it a reused card would call more than one delegate.
        info.onClickWithParams.Clear();
        info.onClickWithParams.Add(eventDelegate);
        // Puts new cards on the info page last chosen with the switch button, so they match the
        // cards already shown.
        info.SwitchInfoByPage(currentPageInfo);

        if (onLoaded != null)
        {
            onLoaded();
            onLoaded = null;
        }
    }

    /// <summary>
    /// Passes taps on to whoever set OnSelectItemCallback; with no callback a tap does nothing.
    /// </summary>
    void OnClickItem(GameObject target)
    {
        if (OnSelectItemCallback != null)
        {
            OnSelectItemCallback(target);
        }
    }

    /// <summary>
    /// Every position uses the same card prefab.
    /// </summary>
    protected override GameObject ProviderItem(int index)
    {
        return horseInfoObj;
    }

    /// <summary>
    /// Reused cards go through the same setup as new ones, so their data, delegate and page are
    /// rewritten.
    /// </summary>
    protected override void AfterGetPool(int index, GameObject obj)
    {
        AfterCreatedItem(index, obj);
    }

    /// <summary>
    /// Request list data from server. Data MUST valid
    /// </summary>
    /// <param name="postData"></param>
    /// <param name="isLoadMore"></param>
    protected override void OnRequestListHorse(Dictionary<string, object> postData, bool isLoadMore)
    {
        // Routes are tried in this order: DeleteMode, then DataManager.isFromTournament, then
        // checkByBattleRaceID, then the age and sex filter. The by-id route uses the same call as
        // the filter route, with battleRaceIds in the age slot and 0 in the sex slot. The first
        // page and load-more use the same routes with different callbacks.
        if (!isLoadMore)
        {
            if (flagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.DeleteMode)
            {
                ModuleHandler.API.Horse.HorsesListSave(postData, OnReceiveListCarryHorse);
            }
            else if (DataManager.isFromTournament)
            {
                ModuleHandler.API.BattleRace.GetListHorseSaveForRace(raceIDTournament, postData, OnGetListHorseSave);
            }
            else if (checkByBattleRaceID)
            {
                ModuleHandler.API.Horse.HorsesListSave(checkByBattleRaceID, battleRaceIds, 0, (int)FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace, postData, OnReceiveListCarryHorse);
            }
            else
            {
                ModuleHandler.API.Horse.HorsesListSave(checkByBattleRaceID, ageOption, sexOption, (int)FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace, postData, OnReceiveListCarryHorse);
            }
        }
        else
        {
            if (flagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.DeleteMode)
            {
                ModuleHandler.API.Horse.HorsesListSave(postData, OnReceiveListCarryHorseLoadMore);
            }
            else if (DataManager.isFromTournament)
            {
                ModuleHandler.API.BattleRace.GetListHorseSaveForRace(raceIDTournament, postData, OnGetListHorseSaveLoadMore);
            }
            else if (checkByBattleRaceID)
            {
                ModuleHandler.API.Horse.HorsesListSave(checkByBattleRaceID, battleRaceIds, 0, (int)FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace, postData, OnReceiveListCarryHorseLoadMore);
            }
            else
            {
                ModuleHandler.API.Horse.HorsesListSave(checkByBattleRaceID, ageOption, sexOption, (int)FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace, postData, OnReceiveListCarryHorseLoadMore);
            }
        }
    }


    /// <summary>
    /// Moves the visible range by NumberCardRemoved before asking for more. Example: totalListHorse
    /// 25 and 20 loaded, from 20 gives 24 &lt;= 20, false, so a request is sent. With from 24 the
    /// test 24 &lt;= 24 holds and nothing is sent.
    /// </summary>
    protected override void OnScrollToEndOfList(int from, int to)
    {
        var fromVal = from + NumberCardRemoved;
        var toVal = to + NumberCardRemoved;

        if (IsUsePaging || TotalItem == totalListHorse || totalListHorse - 1 <= fromVal)
        {
            return;
        }

        var queryDic = new Dictionary<string, System.Object>();
        queryDic = GetResult(fromVal, toVal, this.ResponseFilter.cache_key_for_server);
        OnRequestListHorse(queryDic, true);
    }

    /// <summary>
    /// Builds the list query. sort_option, filter_option and cache_key are always sent empty.
    /// limit_option is added only when from &gt;= 0 and to &gt; 0: from 20 and to 30 become a JSON
    /// object with string values "20" and "30", encoded with Utils.EncodeSafeBase64.
    /// </summary>
    public Dictionary<string, object> GetResult(int from = 0, int to = 0, string cache_key = "")
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        result.Add("sort_option", string.Empty);
        result.Add("filter_option", string.Empty);
        result.Add("cache_key", string.Empty);

        if (from >= 0 && to > 0)
        {
            result.Add("limit_option", Utils.EncodeSafeBase64(Json.Serialize(CreateOption("from", "" + (from), 
                                                                                           "to", "" + to))));
        }

        return result;
    }

    /// <summary>
    /// Reads its arguments as key and value pairs. An odd count throws an index error on the last
    /// key, and a repeated key throws from Dictionary.Add.
    /// </summary>
    private Dictionary<string, string> CreateOption(params string[] datas)
    {
        var result = new Dictionary<string, string>();
        for (int i = 0; i < datas.Length; i = i + 2)
        {
            result.Add(datas[i], datas[i + 1]);
        }
        return result;
    }

    protected override int NumberCardRemoved
    {
        get
        {
            // Public field written by the receive callbacks; this property exposes it to the base
            // list's range shift.
            return numberCardRemoved;
        }
    }

    protected override int NumberItemLoadMore
    {
        get { return NUMBER_ITEM_LOAD_MORE; }
    }

    protected override EnumSortFilterScene GetSortFilterType()
    {
        return EnumSortFilterScene.None;
    }

    /// <summary>
    /// Number of entities loaded so far, compared with totalListHorse.
    /// </summary>
    protected override int TotalItem
    {
        get
        {
            return listAllHorseSave.Count;
        }
    }

    //END HANDLE LOAD LIST DATA
    public void Hide()
    {

        // Clears the selection, removes the swipe and back-key hooks and restores the previous
        // ticker message. It then returns to the menu this list came from, resets the manager's
        // view mode and the tournament mode, and destroys the object. onDestroy is called right
        // after Destroy is requested.
        listHorseSaveOnChoose = new List<HorseEntity>();
        FingerGestures.OnSwipe -= OnSwipe;
        ScriptBackButtonManager.Remove(backKey);
        FENVELIX.Singleton<TickerMessageManager>.Instance.GetPreviousTickerMessage(null);
        // The menu is changed only in save-management mode while the tournament menu is hidden:
        // the main menu if the list was opened from there, otherwise the free battle or official
        // race menu.
        if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT && BattleRaceTopView.Instance.tournamentMenu.gameObject.activeSelf == false)
        {
            if (FENVELIX.Singleton<BattleRaceManager>.Instance.ShowListHorseSaveFromMain)
            {
                BattleRaceTopView.Instance.BackToMainBattleRaceMenu();
            }
            else
            {
                if(FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.FREE_BATTLE)
                {
                    BattleRaceTopView.Instance.BackToFreeBattleMenu();
                }
                else 
                {
                    BattleRaceTopView.Instance.BackToOfficialRaceMenu();
                }
            }
        }
        // Resets the manager's view mode only if it still names save management; other view modes
        // are left as they are.
        if (FENVELIX.Singleton<BattleRaceManager>.Instance != null && FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT)
        {
            FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = BattleRaceTopView.ON_MODE.MAIN_BATTLE_MENU;
        }

        if (DataManager.isFromTournament)
        {
            BattleRaceTopView.Instance.OnChooseMode = BattleRaceTopView.ON_MODE.TOURNAMENT;
        }
        // Unity's Destroy takes effect at the end of the frame, so onDestroy runs while this
        // object still exists.
        if (null != gameObject)
        {
            Destroy(gameObject);

            if (onDestroy != null)
            {
                onDestroy();
                onDestroy = null;
            }
        }
    }

    /// <summary>
    /// Besides toggling the object, fires onLoading once when it is shown.
    /// </summary>
    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);

        if (isShow && onLoading != null)
        {
            onLoading();
            onLoading = null;
        }
    }


    /// <summary>
    /// Info page index copied from the first card after a switch; AfterCreatedItem applies it to
    /// each card it sets up.
    /// </summary>
    int currentPageInfo;

    /// <summary>
    /// Tells every card in the grid to move to its next info page, then stores the first card's
    /// page number. The first child is assumed to carry HorseSaveInfoItem.
    /// </summary>
    void SwitchHorseCardInfo()
    {
        var gridCount = gridOfListCardHorse.transform.childCount;
        for (int i = 0; i < gridCount; i++)
        {
            if (gridOfListCardHorse.GetChild(i) != null)
            {
                var horseInfoItem = gridOfListCardHorse.GetChild(i).GetComponent<HorseSaveInfoItem>();
                if (horseInfoItem != null)
                {
                    horseInfoItem.SwitchHorseSaveInfo();
                }
            }
        }
        if (gridCount > 0)
        {
            currentPageInfo = gridOfListCardHorse.GetChild(0).GetComponent<HorseSaveInfoItem>().CurrentPageNumberInfo;
        }
       
    }

    public void ShowCurtainObject(bool isActive)
    {
        // Turns the curtain overlay on or off; the tournament callbacks turn it on.
        curtainObj.SetActive(isActive);
    }

    public void RemoveAllChildInGrid()
    {
        // Empties the grid; the receive callbacks use it when the server returns no horses.
        Utils.DestroyAllChilren(gridOfListCardHorse.transform);
    }

    /// <summary>
    /// A left swipe sends OnSwipeToUnChoose and a right swipe sends OnSwipeToChoose to each card
    /// hit by a ray from the swipe's start point. The cards are found by the name set in
    /// AfterCreatedItem, on the mask layer, within 100 units.
    /// </summary>
    void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (direction == FingerGestures.SwipeDirection.Left)
        {
            if (cameraObj != null)
            {
                Ray ray = cameraObj.ScreenPointToRay(new Vector3(startPos.x, startPos.y, 0));
                // The mask 1 << 5 is 32, so only colliders on layer 5 are hit.
                RaycastHit[] hits = Physics.RaycastAll(ray, 100, (1 << LAYER_IN_EDITOR));
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider.transform.name == "HorseSaveInfoItem")
                    {
                        Debug.Log("Start position: " + startPos);
                        Debug.Log("on hit obj: " + hits[i].collider.transform.name);
                        hits[i].collider.transform.gameObject.SendMessage("OnSwipeToUnChoose");
                    }
                    // Plays once for each collider the ray hits, whether or not it is a card.
                    SoundList.playSe(SoundList.Se.SELECT);
                }
            }
        }
        else if (direction == FingerGestures.SwipeDirection.Right)
        {
            if (cameraObj != null)
            {
                Ray ray = cameraObj.ScreenPointToRay(new Vector3(startPos.x, startPos.y, 0));
                RaycastHit[] hits = Physics.RaycastAll(ray, 100, (1 << LAYER_IN_EDITOR));
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider.transform.name == "HorseSaveInfoItem")
                    {
                        Debug.Log("Start position: " + startPos);
                        Debug.Log("on hit obj: " + hits[i].collider.transform.name);
                        hits[i].collider.transform.gameObject.SendMessage("OnSwipeToChoose");
                    }
                    SoundList.playSe(SoundList.Se.CANCEL);
                }
            }
        }
    }
    #region FOR DELETE HORSE SAVE MULTI

    /// <summary>
    /// Returns true only when the selection is not empty and every chosen horse has
    /// exists_in_battle_race equal to 0. Example: chosen values 0, 0, 1 give false, so deletion is
    /// refused.
    /// </summary>
    bool CheckListHorseSaveOnChooseForDelete()
    {
        if (listHorseSaveOnChoose == null || listHorseSaveOnChoose.Count == 0)
        {
            return false;
        }
        else
        {
            for (int i = 0; i < listHorseSaveOnChoose.Count; i++)
            {
                if (listHorseSaveOnChoose[i].exists_in_battle_race != 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Collects the save ids (id, not horse_id) of the chosen horses; empty when nothing is chosen.
    /// </summary>
    List<int> GetListHorseSaveIdxOnChooseForDelete()
    {
        List<int> result = new List<int>();
        if (listHorseSaveOnChoose == null || listHorseSaveOnChoose.Count == 0)
        {
            return result;
        }
        else
        {
            for (int i = 0; i < listHorseSaveOnChoose.Count; i++)
            {
                result.Add(listHorseSaveOnChoose[i].id);
            }
        }
        return result;
    }

    /// <summary>
    /// Does nothing when nothing is chosen. If every chosen horse may be deleted, it shows the
    /// popup, whose confirm hides it and sends the removal request and whose cancel only hides it.
    /// Otherwise it shows the cannot-delete message.
    /// </summary>
    public void DeleteMultiHorse()
    {
        if (listHorseSaveOnChoose == null || listHorseSaveOnChoose.Count == 0)
        {
            return;
        }
        if (CheckListHorseSaveOnChooseForDelete())
        {
            ShowDeleteWarningPopup();
            MultiDeleteWarningPopup.SetListHorseSaveDataForDelete(listHorseSaveOnChoose, () =>
            {
                HideDeleteWarningPopup();
                // The ids are read when the user confirms, so they reflect the selection at that
                // moment.
                ModuleHandler.API.Horse.RemoveSaveHorseRace(GetListHorseSaveIdxOnChooseForDelete(), OnRemoveHorseCallBack);
            }, HideDeleteWarningPopup);
        }
        else
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                TextDefine.MESSAGE_CANNOT_DELETE_HORSE_SAVE,
                null,
                null,
                null,
                DataManager.defaultCharacterBattleRaceUrl,
                null,
                MessageBoxCommon.MessagePos.MIDDLE);
        }
    }

   

    void ShowDeleteWarningPopup()
    {
        MultiDeleteWarningPopup.gameObject.SetActive(true);
        // Registers the popup with ScriptCameraPopup; HideDeleteWarningPopup turns the blur off
        // again.
        ScriptCameraPopup.Instance.AddToCamera(MultiDeleteWarningPopup.gameObject);
    }

    void HideDeleteWarningPopup()
    {
        MultiDeleteWarningPopup.gameObject.SetActive(false);
        ScriptCameraPopup.Instance.BlurOff();
    }

    /// <summary>
    /// Acts only when errCode is empty; on error nothing changes. The saved count drops by the
    /// selection size, clamped at 0: 10 saved and 3 chosen give 7, 3 saved and 5 chosen give 0.
    /// This must happen before RemoveHorseSaveComplete, which clears the selection. Without the top
    /// view the BattleRace scene is reloaded instead.
    /// </summary>
    private void OnRemoveHorseCallBack(string errCode, string message, DataRow data)
    {
        if (string.IsNullOrEmpty(errCode))
        {
            if (null != FENVELIX.Singleton<BattleRaceManager>.Instance)
            {
                FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT;
            }
            DataManager.selectedHorse = null;
            if (null != BattleRaceTopView.Instance)
            {
                if (DataManager.loginUserInfo.userStatus.horse_save <= listHorseSaveOnChoose.Count)
                {
                    DataManager.loginUserInfo.userStatus.horse_save = 0;
                }
                else
                {
                    DataManager.loginUserInfo.userStatus.horse_save -= listHorseSaveOnChoose.Count;
                }
                BattleRaceTopView.Instance.ClickBackSimpleInfo();
                RemoveHorseSaveComplete();
            }
            else
            {
                ScriptLongLoadingManager.Instance.LoadSceneQuick("BattleRace");
            }
            ShowSaveHorseStatistic(DataManager.loginUserInfo.userStatus.horse_save, DataManager.loginUserInfo.userStatus.max_horse_save, DataManager.loginUserInfo.userStatus.default_horse_save);
            ScriptCameraPopup.Instance.BlurOffImmediate();

            // Marks the tournament registration data as outdated after deletion.
            ScriptTournamentRegistrationManager.RequireClearCache = true;
        }
    }

    /// <summary>
    /// Takes the chosen horses out of both lists, lowers the total, restarts the list while keeping
    /// its scroll value, and adjusts the drag count when the view was past halfway. When no saves
    /// remain it returns to horse management.
    /// </summary>
    void RemoveHorseSaveComplete()
    {
        // Count captured before the selection is cleared below.
        int removeHorseCnt = listHorseSaveOnChoose.Count;
        foreach (HorseEntity item in listHorseSaveOnChoose)
        {
            if (listAllHorseSave != null)
            {
                listAllHorseSave.Remove(item);
            }
            if (listHorseData != null)
            {
                listHorseData.Remove(item);
            }
        }
        totalListHorse -= listHorseSaveOnChoose.Count;
        SetNumberAfterFilter(string.Empty, totalListHorse);
        listHorseSaveOnChoose.Clear();

        // Read before EndlessStart and written back after it, keeping the scroll position across
        // the restart.
        var oldValue = ScrollBarValue;

        EndlessStart();

        ScrollBarValue = oldValue;


        if (ScrollBarValue > 0.5f)
        {
            SetDragCount(removeHorseCnt, -1);
        }
        // FOR RESET POSITION HORSE SAVE LIST
        if (listAllHorseSave.Count == 0)
        {
            BattleRaceTopView.Instance.ViewHorseManagement();
        }
    }

    #endregion
    #region FOR CHOOSE HORSE SAVE MULTI

    /// <summary>
    /// Ignores a horse already chosen. In DeleteMode it adds without a limit. In other modes it
    /// refuses a second save of the same horse_id, and it refuses once maxHorseSaveEntry is
    /// reached. Each refusal shows a message whose buttons set the card back to unchosen. Example:
    /// max 3 with 3 chosen gives the warning formatted with 3.
    /// </summary>
    public void OnReceiveHorseSaveOnChoose(HorseSaveInfoItem horseSaveObj, HorseEntity horseOnChoose)
    {
        if (!listHorseSaveOnChoose.Contains(horseOnChoose))
        {
            if(flagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.DeleteMode)
            {
                if(flagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.DeleteMode || 
                    listHorseSaveOnChoose.Count < maxHorseSaveEntry)
                {
                    listHorseSaveOnChoose.Add(horseOnChoose);
                } 
            }
            else
            {
                var flagCanShowHorseOnChoose = true;
                // Contains compares entries, while this loop compares horse_id, so two different
                // saves of one horse still clash.
                foreach (HorseEntity item in listHorseSaveOnChoose)
                {
                    if (item.horse_id == horseOnChoose.horse_id)
                    {
                        flagCanShowHorseOnChoose = false;
                        break;
                    }
                }
                if (flagCanShowHorseOnChoose)
                {
                    if (listHorseSaveOnChoose.Count < maxHorseSaveEntry)
                    {
                        listHorseSaveOnChoose.Add(horseOnChoose);
                    }
                    else
                    {
                        string msg = string.Format(TextDefine.MESSAGE_WARNING_MAX_HORSE_IN_LIST, maxHorseSaveEntry);
                        MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                                                      msg,
                                                      () =>
                                                      {
                                                          horseSaveObj.ChangeStateChoose(false);
                                                          MessageBoxCommon.Instance.Hide();
                                                      },
                                                      () =>
                                                      {
                                                          horseSaveObj.ChangeStateChoose(false);
                                                          MessageBoxCommon.Instance.Hide();
                                                      },
                                                      null,
                                                      DataManager.defaultCharacterBattleRaceUrl);
                    }
                }
                else
                {
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                                                   TextDefine.MESSAGE_WARNING_HAVE_HORSE_BASE_IN_LIST,
                                                   () =>
                                                   {
                                                       horseSaveObj.ChangeStateChoose(false);
                                                       MessageBoxCommon.Instance.Hide();
                                                   },
                                                   () =>
                                                   {
                                                       horseSaveObj.ChangeStateChoose(false);
                                                       MessageBoxCommon.Instance.Hide();
                                                   },
                                                   null,
                                                   DataManager.defaultCharacterBattleRaceUrl);
                }
            }         
        }

        // Overlay on when the selection is empty, off as soon as it has one horse.
        deactiveConfirmButtonObj.SetActive(listHorseSaveOnChoose.Count <= 0);

    }

    /// <summary>
    /// Removing a horse that is not chosen only re-evaluates the overlay.
    /// </summary>
    public void OnRemoveHorseSaveOnChoose(HorseEntity horseUnChoose)
    {
        if (listHorseSaveOnChoose.Contains(horseUnChoose))
        {
            listHorseSaveOnChoose.Remove(horseUnChoose);
        }

        deactiveConfirmButtonObj.SetActive(listHorseSaveOnChoose.Count <= 0);
    }

    void ConfirmJoinHorseIntoBattle()
    {
        #region HANDLE BASE ON MODE
        // Acts only when the BattleRace scene is loaded and the manager exists. With horses
        // chosen, free battle sends them to the create or register view and stores the first
        // horse's id. Official races send them to the create or register view. With none chosen,
        // the same views clear their confirm lists.
        if (listHorseSaveOnChoose.Count > 0)
        {
            //BATTLE RACE
            if (null != FENVELIX.Singleton<BattleRaceManager>.Instance && Application.loadedLevelName == "BattleRace")
            {
                if (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.FREE_BATTLE)
                {
                    DataManager.selectedHorse = null;

                    if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE)
                    {
                        CreateBattleRaceView.Instance.ReceiveListHorseJoinBattleData(listHorseSaveOnChoose);
                    }
                    else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
                    {
                        // Assigns the same list object, not a copy, so a later Clear on
                        // listHorseSaveOnChoose, as in SetListCardHorseSaveData, also empties the
                        // manager's list.
                        FENVELIX.Singleton<BattleRaceManager>.Instance.listHorseOnChoose = listHorseSaveOnChoose;
                        ListBattleRaceView.Instance.ReceiveListHorseSaveForBattle(listHorseSaveOnChoose);
                    }
                    // Only the first chosen horse's save id is stored.
                    DataManager.horseSaveTournmentID = listHorseSaveOnChoose[0].id;
                }
                else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_OFFICIAL_RACE)
                {
                    CreateBattleRaceView.Instance.ReceiveListHorseJoinBattleData(listHorseSaveOnChoose);
                }
                else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE)
                {
                    FENVELIX.Singleton<BattleRaceManager>.Instance.listHorseOnChoose = listHorseSaveOnChoose;
                    ListBattleRaceView.Instance.ReceiveListHorseSaveForBattle(listHorseSaveOnChoose);
                }
            }
        }
        else    //XOA HORSE ROI => CONFIRM => RESET LIST HORSE
        {
            if (null != FENVELIX.Singleton<BattleRaceManager>.Instance && Application.loadedLevelName == "BattleRace")
            {
                if (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.FREE_BATTLE)
                {
                    DataManager.selectedHorse = null;

                    if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE)
                    {
                        CreateBattleRaceView.Instance.DestroyAllChildInScrollViewShowListHorseConfirm();
                    }
                    else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
                    {
                        FENVELIX.Singleton<BattleRaceManager>.Instance.listHorseOnChoose = new List<HorseEntity>();
                        ListBattleRaceView.Instance.DestroyAllItemHorseSaveInConfirmPopup();
                    }
                }
                else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_OFFICIAL_RACE)
                {
                    CreateBattleRaceView.Instance.DestroyAllChildInScrollViewShowListHorseConfirm();
                }
                else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE)
                {
                    FENVELIX.Singleton<BattleRaceManager>.Instance.listHorseOnChoose = new List<HorseEntity>();
                    ListBattleRaceView.Instance.DestroyAllItemHorseSaveInConfirmPopup();
                }
            }  //DESTROY
        }
        #endregion
    }
    #endregion
    #region GET DATA FROM SERVER AFTER CREATED

    /// <summary>
    /// Mode flag read by OnRequestListHorse, the button setup, the cards and the selection rules;
    /// the entry points set it before requesting.
    /// </summary>
    private ListHorseSaveChooseMultiMode flagListHorseSaveCanChooseMulti;
    /// <summary>
    /// Server total for the current list, lowered by deletion.
    /// </summary>
    private int totalListHorse;
    public int ageOption;
    public int sexOption;
    public bool canJoinMultis;
    public int battleRaceIds;
    /// <summary>
    /// Chooses the by-id request route over the age and sex route outside DeleteMode and tournament
    /// mode.
    /// </summary>
    public bool checkByBattleRaceID;
    /// <summary>
    /// Race id sent on the tournament route; set by GetListHorseSaveForRace.
    /// </summary>
    private int raceIDTournament;



    /// <summary>
    /// Switches to DeleteMode and requests the first page with null post data.
    /// </summary>
    public void GetListAllHorseSave(Dictionary<string, object> postData)
    {
        flagListHorseSaveCanChooseMulti = ListHorseSaveChooseMultiMode.DeleteMode;
        OnRequestListHorse(null, false);
    }

    public void GetListHorseSaveByBattleRaceID(int battleRaceID, bool canJoinMulti, Dictionary<string, object> postData)
    {
        // Sets the by-id route and picks MultiChooseMode or ChooseMode from canJoinMulti before
        // requesting.
        checkByBattleRaceID = true;
        flagListHorseSaveCanChooseMulti = canJoinMulti == true ? ListHorseSaveChooseMultiMode.MultiChooseMode : ListHorseSaveChooseMultiMode.ChooseMode;
        battleRaceIds = battleRaceID;
        canJoinMultis = canJoinMulti;
        OnRequestListHorse(null, false);
    }

    public void GetListHorseSaveByAgeCondtion(int ageOptionKey, int sexOptionKey, bool canJoinMulti, Dictionary<string, object> postData)
    {
        // Clears the by-id flag so the age and sex route is used, then stores the options and
        // requests.
        checkByBattleRaceID = false;
        flagListHorseSaveCanChooseMulti = canJoinMulti == true ? ListHorseSaveChooseMultiMode.MultiChooseMode : ListHorseSaveChooseMultiMode.ChooseMode;
        ageOption = ageOptionKey;
        sexOption = sexOptionKey;
        canJoinMultis = canJoinMulti;
        OnRequestListHorse(null, false);
    }

    /// <summary>
    /// Set by the receive callbacks to the page's count before the setter call minus its count
    /// after it; OnScrollToEndOfList adds it to the requested range.
    /// </summary>
    public int numberCardRemoved;

    /// <summary>
    /// On success it shows the object and, for a non-empty page, replaces listAllHorseSave, loads
    /// the page, fetches the ticker and sets the title for the current mode. In save management it
    /// also shows the saved-horse counter. An empty page empties the grid and shows the no-horse
    /// message. Any error code destroys the list.
    /// </summary>
    private void OnReceiveListCarryHorse(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            gameObject.SetActive(true);

            CarryHorseEntity carryHorsEntity = new CarryHorseEntity();

            // When data is null, the default-constructed entity is used instead.
            if (data != null)
            {
                carryHorsEntity = (CarryHorseEntity)data;
            }

            if (carryHorsEntity.listHorse.Count > 0)
            {
                var preCount = carryHorsEntity.listHorse.Count;
                // Must be filled before SetListCardHorseSaveData, because AfterCreatedItem reads
                // cards from this list by index.
                listAllHorseSave =new List<HorseEntity>(carryHorsEntity.listHorse);


                SetListCardHorseSaveData(carryHorsEntity.list_total_count, carryHorsEntity.listHorse, flagListHorseSaveCanChooseMulti, carryHorsEntity.max_horse_save_entry);
                numberCardRemoved = preCount - carryHorsEntity.listHorse.Count;
                FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_horse_list", null);
                if(null != BattleRaceTopView.Instance)
                {
                    BattleRaceTopView.Instance.CheckShowSimpleDetailHorseSave();
                }

                if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE)
                {
                    Instance.SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
                }
                if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_OFFICIAL_RACE)
                {
                    Instance.SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
                }
                if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE)
                {
                    Instance.SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
                }
                if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT)
                {
                    Instance.SetTitleText(TextDefine.LABEL_HORSE_SAVE_TITLE);
                    Instance.ShowSaveHorseStatistic(DataManager.loginUserInfo.userStatus.horse_save, DataManager.loginUserInfo.userStatus.max_horse_save, DataManager.loginUserInfo.userStatus.default_horse_save);
                }
                if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
                {
                    Instance.SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
                }
            }
            else
            {
                //CLEAR NULL AND DELETE SIGN IN COLLLIDER OF THIS LIST
                Instance.RemoveAllChildInGrid();

                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                                                                TextDefine.MESSAGE_HAVE_NO_HORSE_JOIN_BATTLE,
                                                                null,
                                                                null,
                                                                null,
                                                                DataManager.defaultCharacterBattleRaceUrl,
                                                                null,
                                                                MessageBoxCommon.MessagePos.MIDDLE);

            }
        }
        else
        {
            // Destroys the singleton's object, not only this component.
            Destroy(Instance.gameObject);
        }
    }

    /// <summary>
    /// Same as OnReceiveListCarryHorse, but it appends to listAllHorseSave before
    /// SetListCardHorseSaveMoreData, keeping the selection and the cards already loaded.
    /// </summary>
    private void OnReceiveListCarryHorseLoadMore(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            gameObject.SetActive(true);

            CarryHorseEntity carryHorsEntity = new CarryHorseEntity();

            if (data != null)
            {
                carryHorsEntity = (CarryHorseEntity)data;
            }

            if (carryHorsEntity.listHorse.Count > 0)
            {
                listAllHorseSave.AddRange(carryHorsEntity.listHorse);
                var preCount = carryHorsEntity.listHorse.Count;

                SetListCardHorseSaveMoreData(carryHorsEntity.list_total_count, carryHorsEntity.listHorse, flagListHorseSaveCanChooseMulti, carryHorsEntity.max_horse_save_entry);
                numberCardRemoved = preCount - carryHorsEntity.listHorse.Count;
                FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_horse_list", null);
                if (null != BattleRaceTopView.Instance)
                {
                    BattleRaceTopView.Instance.CheckShowSimpleDetailHorseSave();
                }
                if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE)
                {
                    Instance.SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
                }
                if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT)
                {
                    Instance.SetTitleText(TextDefine.LABEL_HORSE_SAVE_TITLE);
                    Instance.ShowSaveHorseStatistic(DataManager.loginUserInfo.userStatus.horse_save, DataManager.loginUserInfo.userStatus.max_horse_save, DataManager.loginUserInfo.userStatus.default_horse_save);

                }
                if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
                {
                    Instance.SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
                }
            }
            else
            {
                //CLEAR NULL AND DELETE SIGN IN COLLLIDER OF THIS LIST
                Instance.RemoveAllChildInGrid();
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                                                            TextDefine.MESSAGE_HAVE_NO_HORSE_JOIN_BATTLE,
                                                            null,
                                                            null,
                                                            null,
                                                            DataManager.defaultCharacterBattleRaceUrl,
                                                            null,
                                                            MessageBoxCommon.MessagePos.MIDDLE);


            }
        }
        else
        {
            Destroy(Instance.gameObject);
        }
    }

    public void GetListHorseSaveForRace(int raceID)
    {
        // Used by OnRequestListHorse only outside DeleteMode and while
        // DataManager.isFromTournament is set.
        raceIDTournament = raceID;
        OnRequestListHorse(null, false);
    }

    /// <summary>
    /// Returns quietly when data is null. It uses the response's list itself as listAllHorseSave,
    /// and it marks each horse already entered in the tournament manager, matched by save id, as
    /// unable to join with exists_in_battle_race 2. It then loads the page with mode None and a cap
    /// of 1.
    /// </summary>
    private void OnGetListHorseSave(string errorCode, string errorMessage, DataRow data)
    {
        if (data == null)
        {
            return;
        }

        var obj = (BattleRaceHorseSaveEntity)data;
        Instance.listAllHorseSave = obj.listHorseSaveForBattleRace;

        foreach (var item in obj.listHorseSaveForBattleRace)
        {
            var horse = item;
            if (ScriptTournamentRegistrationManager.Intance.horses.Find(o =>
            {
                return o.horseSaveData != null && o.horseSaveData.id == horse.id;
            }))
            {
                horse.can_join_race = false;
                horse.exists_in_battle_race = 2;
            }
        }
        Show(true);
        SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
        ShowCurtainObject(true);
        SetListCardHorseSaveData(obj.list_total_count, obj.listHorseSaveForBattleRace, ListHorseSaveChooseMultiMode.None, 1);
        // Assigned after SetListCardHorseSaveData because that call resets the callback to null.
        OnSelectItemCallback = ScriptTournamentRegistrationManager.Intance.OnSelectHorseItem;
        ScriptTournamentRegistrationManager.Intance.listHorseSave = obj;
        FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_horse_list", null);
    }

    private void OnGetListHorseSaveLoadMore(string errorCode, string errorMessage, DataRow data)
    {
        if (data == null)
        {
            return;
        }

        var obj = (BattleRaceHorseSaveEntity)data;
        // Appended before marking, and the loop runs over every loaded horse, so earlier pages are
        // checked again.
        listAllHorseSave.AddRange(obj.listHorseSaveForBattleRace);
        foreach (var item in listAllHorseSave)
        {
            var horse = item;
            if (ScriptTournamentRegistrationManager.Intance.horses.Find(o =>
            {
                return o.horseSaveData != null && o.horseSaveData.id == horse.id;
            }))
            {
                horse.can_join_race = false;
                horse.exists_in_battle_race = 2;
            }
        }

        Show(true);
        SetTitleText(TextDefine.LABEL_HORSE_ENTRY_TITLE);
        ShowCurtainObject(true);
        SetListCardHorseSaveMoreData(obj.list_total_count, obj.listHorseSaveForBattleRace, ListHorseSaveChooseMultiMode.None, 1);
        OnSelectItemCallback = ScriptTournamentRegistrationManager.Intance.OnSelectHorseItem;
        ScriptTournamentRegistrationManager.Intance.listHorseSave = obj;
    }

    /// <summary>
    /// Shows the saved-horse counter as the count and "/" plus the max. The shop action is set only
    /// when the max equals the default count; otherwise the MenuFarm action is left as it is.
    /// </summary>
    public void ShowSaveHorseStatistic(int saveHorse, int saveHorseMax, int defaultHorseSave)
    {
        this.SaveHorseStatisticObject.SetActive(true);
        if(saveHorseMax == defaultHorseSave)
        {
            this.changeDetailSaveHorseHouse.GetComponent<MenuFarm>().doAction = EnumSceneAction.FARM_SHOP_LIST;
        }
        this.saveHorseNumber.text = saveHorse.ToString();
        this.saveHorseMaxNumber.text = "/" + saveHorseMax.ToString();
    }
    #endregion
}
