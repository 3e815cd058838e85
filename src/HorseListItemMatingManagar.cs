/*
 * Runs the horse list used when choosing a mating partner, showing server results in the base
 * class's endless scroll list. ShowStudHorse or ShowBreedingHorse first records the partner's id
 * and the sex wanted, then calls RequestSortFilter. The OnRequestListHorse override then picks the
 * server call. First pages go through OnReceiveListHorse and EndlessStart; later pages are
 * appended through OnLoadMoreListHorse and EndlessUpdate. Results are stored on mainManagar, both
 * as the male or female list and as a cache keyed by partner id and sort filter. Picking an
 * unlocked horse hands it to mainManagar and closes the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorseListItemMatingManagar : ListCarryHorseManager
{
    public static HorseListItemMatingManagar Instance;
    
    public MatingManagar_New mainManagar;
    private int MaxCountSwipe = 3;

    private const float LOADING_TIMEOUT = 5.0f;
    /// <summary>
    /// These values are sent as ints to GetHorseCustomList as its sex argument, so MALE sends 2.
    /// </summary>
    private enum HORSE_SEX_MATTING
    {
        FEMALE = 1,
        MALE = 2,
        GELDING = 3
    }

    /// <summary>
    /// Set just before mainManagar.ShowHorseSeleted is called, so it already holds the picked horse
    /// when that runs.
    /// </summary>
    public HorseEntity horseSeleted;
    private int onHorseInfoNumber;

    /// <summary>
    /// Decides which of mainManagar's lists receives results: MALE fills listHorseMale, and any
    /// other value fills listHorseFmale.
    /// </summary>
    HORSE_SEX_MATTING onChooseSex = HORSE_SEX_MATTING.MALE;
    /// <summary>
    /// Starts at -1, meaning no partner is chosen; a value above 0 switches to mating-evaluation
    /// requests, first-page caching and the MATING_SELECT_BREED filter.
    /// </summary>
    int lastCardChooseId = -1;

    [SerializeField]
    private GUIButton btnWipe;

    [SerializeField]
    private UIScrollView scrListHorse;

    [SerializeField]
    private GUIButton btnHome;

    private static readonly Vector3 SORT_FILTER_POSITION = new Vector3(0f, -13f, -1000f);

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        cameraObj = UIRoot.Instance.GetComponentInChildren<Camera>();
        btnHome.onClick = GoToHome;
        // In the breeding simulation the home button is hidden, and BackButtonPress is then the
        // way out.
        if(DataManager.isShowBreedingSimulation)
            btnHome.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    void OnClickSwipe()
    {
    }

    public void ShowHorseInformationMating(HorseEntity horseData)
    {
        // A locked horse cannot be picked except in the breeding simulation; otherwise the tap
        // does nothing.
        if (!horseData.is_locked || DataManager.isShowBreedingSimulation)
        {
            
            // Both back-button entries are removed because the list is closing and the selected
            // horse takes over.
            ScriptBackButtonManager.Remove("HorseListToMating");
                    ScriptBackButtonManager.Remove("MatingToHorseList");

            horseSeleted = horseData;
            mainManagar.ShowHorseSeleted();
            mainManagar.HideModelHorse();
            DataManager.isShowHorseListMating = false;
        }
    }

    List<HorseEntity> listHorse = new List<HorseEntity>();
    /// <summary>
    /// Resets onInfoNumber to 0 so rows built for a new list open at the first entry of their page
    /// order.
    /// </summary>
    public override void SetListCarryHorseData(List<HorseEntity> listHorse)
    {
        onInfoNumber = 0;
        SetData(listHorse);
        CheckButtonSwipe(listHorse);
    }

    void SetData(List<HorseEntity> listHorse)
    {
        // Keeps the caller's list by reference, so a later AddRange on mainManagar's list also
        // changes what is shown here.
        this.listHorse = listHorse;
    }

    public void CheckButtonSwipe(List<HorseEntity> listHorse)
    {
        // The swipe button is turned off for an empty list, since there are no rows to swipe.
        btnWipe.GetComponent<UIButton>().isEnabled = (listHorse.Count > 0);
    }

    void SetListHorseData(List<HorseEntity> listHorse)
    {
        SetData(listHorse);
        CheckButtonSwipe(listHorse);
    }

    protected override void AfterEndlessStart()
    {
        base.AfterEndlessStart();
        if (TutorialControl.currentState == TutorialPharse.HORSE_MATING)
            TutorialButton.Instance(ButtonID.HORSE_LIST_CHOOSE_HORSE).Show();
    }

    protected override void AfterCreatedItem(int i, GameObject obj)
    {
        // The index comes from the scroll list and must be below TotalItem, which is
        // listHorse.Count.
        HorseEntity horseData = listHorse[i];
        obj.name = "HorseDetail";
        HorseInfoItemManager horseInfoSript = obj.GetComponent<HorseInfoItemManager>();
        // show page 5, 1, 2, 3, 4
        horseInfoSript.SelectDisplayingInfoPages(new int[] { 5, 1, 2, 3, 4 });

        horseInfoSript.SetHorseData(horseData);
        horseInfoSript.SetMode(Define.HORSE_TYPE.BLOOD_RETIRE);
        // Opens each new or reused row on the page last reached by OnClickHorseSwipe, so every row
        // shows the same page.
        horseInfoSript.SwipeInfoByIndexImmediate(onInfoNumber);
        horseInfoSript.CheckMatingCount();
        horseInfoSript.HideLock();
    }

    protected override void AfterGetPool(int index, GameObject obj)
    {
        // Pooled objects still hold an earlier horse, so they are set up again exactly like new
        // ones.
        AfterCreatedItem(index, obj);
    }

    protected override GameObject ProviderItem(int index)
    {
        // Every index uses the same template object; rows differ only by the data set in
        // AfterCreatedItem.
        return horseItemObject;
    }

    protected override int TotalItem
    {
        get
        {
            return listHorse.Count;
        }
    }

    public void BackButtonPress()
    {
        // If we're usin the Breeding Simulation, we have to return to the Gacha Screen
        if (DataManager.isShowBreedingSimulation && FENVELIX.Singleton<SceneManager>.Instance.GetLastScene() == "GachaFinal")
        {
            // The flag is cleared before loading, and the closing steps below still run after the
            // load begins.
            DataManager.isShowBreedingSimulation = false;
            AutoFade.LoadLevel("GachaFinal");
        }

        MatingManagar_New.Instance.OnCloseHorseList();
        ScriptBackButtonManager.Remove("MatingToHorseList");
        DataManager.isShowHorseListMating = false;
    }

    protected override EnumSortFilterScene GetSortFilterType()
    {
        // The chosen filter scene follows lastCardChooseId: above 0 gives MATING_SELECT_BREED,
        // otherwise MATING_SELECT_STUD.
        return lastCardChooseId > 0 ? EnumSortFilterScene.MATING_SELECT_BREED : EnumSortFilterScene.MATING_SELECT_STUD;
    }

    protected override void OnRequestListHorse(Dictionary<string,object> postData, bool isLoadMore)
    {
        if (!isLoadMore)
        {
            // The cache is read only for a first page with a partner chosen; load-more requests
            // always go to the server.
            if (lastCardChooseId > 0)
            {
                if (CacheListHorseEntity != null)
                {
                    // A cache hit goes through OnReceiveListHorse with empty error strings, so it
                    // takes the same path as a server reply.
                    OnReceiveListHorse(string.Empty, string.Empty, CacheListHorseEntity);
                    return;
                }

                if(!DataManager.isShowBreedingSimulation)
                ModuleHandler.API.Horse.HorsesSortByMatingEvaluation(lastCardChooseId, postData, OnReceiveListHorse);
                else
                    ModuleHandler.API.Horse.HorsesSortByMatingEvaluationWithHighlightHorse(lastCardChooseId, postData, OnReceiveListHorse);
            }
            else
                ModuleHandler.API.Horse.GetHorseCustomList(1, postData, OnReceiveListHorse, (int)onChooseSex);
        }
        else
        {
            if (lastCardChooseId > 0)
            {
                if (!DataManager.isShowBreedingSimulation)
                    ModuleHandler.API.Horse.HorsesSortByMatingEvaluation(lastCardChooseId, postData, OnLoadMoreListHorse);
                else
                    ModuleHandler.API.Horse.HorsesSortByMatingEvaluationWithHighlightHorse(lastCardChooseId, postData, OnLoadMoreListHorse);
            }
            else
                ModuleHandler.API.Horse.GetHorseCustomList(1, postData, OnLoadMoreListHorse, (int)onChooseSex);
        }
    }

    private CarryHorseEntity CacheListHorseEntity
    {
        get
        {
            // Two levels of keys: the partner id first, then the current sort filter string, so
            // each filter keeps its own result.
            if (mainManagar.cacheListCardMaterial.ContainsKey(lastCardChooseId) &&
                mainManagar.cacheListCardMaterial[lastCardChooseId].ContainsKey(SortFilterObject.CurrentSortFilter))
            {
                return mainManagar.cacheListCardMaterial[lastCardChooseId][SortFilterObject.CurrentSortFilter];
            }
            return null;
        }

        set
        {
            // Reuses the partner's inner dictionary when one exists, otherwise starts one; the
            // entry for the current filter is overwritten.
            var xDic = new Dictionary<string, CarryHorseEntity>();
            if (mainManagar.cacheListCardMaterial.ContainsKey(lastCardChooseId))
                xDic = mainManagar.cacheListCardMaterial[lastCardChooseId];
            xDic[SortFilterObject.CurrentSortFilter] = value;
            mainManagar.cacheListCardMaterial[lastCardChooseId] = xDic;
        }
    }

    private void OnReceiveListHorse(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            // A non-empty errorCode or a null data leaves the list as it was, and EndlessStart is
            // not called.
            CarryHorseEntity receiveData = new CarryHorseEntity();
            if (data != null)
            {
                receiveData = (CarryHorseEntity)data;

                if (lastCardChooseId > 0)
                {
                    // Only first pages are cached; pages from OnLoadMoreListHorse are not added to
                    // the cached entity.
                    CacheListHorseEntity = receiveData;
                }

                SetNumberAfterFilter(receiveData.cache_key, receiveData.list_total_count);

                if (receiveData.listHorse.Count > 0)
                {
                    if (onChooseSex == HORSE_SEX_MATTING.MALE)
                    {
                        // A new list is made so that later AddRange calls append to mainManagar's
                        // list, not to the cached entity's list.
                        mainManagar.listHorseMale = new List<HorseEntity>(receiveData.listHorse);
                        SetListHorseData(mainManagar.listHorseMale);
                    }
                    else
                    {
                        mainManagar.listHorseFmale = new List<HorseEntity>(receiveData.listHorse);
                        SetListHorseData(mainManagar.listHorseFmale);
                    }
                }
                else
                {
                    // An empty reply still swaps in an empty list and restarts the scroll list, so
                    // old rows don't remain.
                    SetListHorseData(new List<HorseEntity>());
                }

                EndlessStart();
            }
        }
    }

    private void OnLoadMoreListHorse(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            CarryHorseEntity receiveData = new CarryHorseEntity();
            if (data != null)
            {
                receiveData = (CarryHorseEntity)data;
                SetNumberAfterFilter(receiveData.cache_key, receiveData.list_total_count);
                // An empty page adds nothing, and EndlessUpdate is skipped.
                if (receiveData.listHorse.Count > 0)
                {
                    if (onChooseSex == HORSE_SEX_MATTING.MALE)
                    {
                        mainManagar.listHorseMale.AddRange(receiveData.listHorse);
                        SetListHorseData(mainManagar.listHorseMale);
                    }
                    else
                    {
                        mainManagar.listHorseFmale.AddRange(receiveData.listHorse);
                        SetListHorseData(mainManagar.listHorseFmale);
                    }

                    EndlessUpdate();
                }
            }
        }
    }

    public void ShowStudHorse(List<HorseEntity> horseList, int horseFemaleId)
    {
        // The female's id is kept as the partner, and males are the horses requested.
        lastCardChooseId = horseFemaleId;
        onChooseSex = HORSE_SEX_MATTING.MALE;

        RequestSortFilter(transform, SORT_FILTER_POSITION, 235, true, true);
    }

    public void ShowBreedingHorse(List<HorseEntity> horseList, int horseMaleId)
    {
        lastCardChooseId = horseMaleId;
        onChooseSex = HORSE_SEX_MATTING.FEMALE;

        RequestSortFilter(transform, SORT_FILTER_POSITION, 235, true, true);
    }

    public void OnClickHorseSwipe()
    {
        // Swipes every visible row the same way, then copies the first row's page index so rows
        // built later match it.
        int cCount = gridOfListCarryHorse.transform.childCount;

        if (cCount > 0)
        {
            for (int i = 0; i < cCount; i++)
            {
                if (gridOfListCarryHorse.GetChild(i) != null)
                {
                    HorseInfoItemManager tmpScript = gridOfListCarryHorse.GetChild(i).GetComponent<HorseInfoItemManager>();
                    if (tmpScript != null)
                    {
                        tmpScript.OnSwipeInfoButtonPress();
                    }
                }
            }
            onInfoNumber = gridOfListCarryHorse.GetChild(0).GetComponent<HorseInfoItemManager>().onInfoNumber;
        }
    }

    public UIScrollView GetScrollView { get { return scrListHorse; } }

    private void GoToHome()
    {
        // Besides loading the Farm scene, the stored female, male and selected horse are cleared.
        ScriptLongLoadingManager.Instance.LoadSceneLong("Farm");
        ScriptBackButtonManager.Remove("MatingToHome");
                    ScriptBackButtonManager.Remove("HorseListToMating");

        DataManager.isShowHorseListMating = false;
        DataManager.SelectHorseFemale = null;
        DataManager.SelectHorseMale = null;
        DataManager.selectedHorse = null;
    }
}
