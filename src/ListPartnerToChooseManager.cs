/*
 * Drives the scrolling list of candidate training partners for a foal. A slot press arrives
 * through SetHorseID, which either reuses the partner list cached in
 * DataManager.selectedPartnerList or has the base sort/filter class request it from the server.
 * The first page lands in OnGetListTrainingHorse and later pages in OnGetMoreListTrainingHorse;
 * both merge into selectPartnerData. SetListPartner then picks owner or other horses by slot and
 * isFriend, tags each with a kind value and hands them to the endless list, whose per-row
 * callbacks mark horses already picked in FoalSelectPartner. Picking a horse goes back to
 * FoalSelectPartner through SetIsChooseLeader, which also forces the next open to refetch.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListPartnerToChooseManager : ListDataFilterAbstract
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started;
    /// PartnerSelectItemManager reaches the simple info view through it.
    /// </summary>
    public static ListPartnerToChooseManager Instance;
    [SerializeField] private UIScrollView scrollViewObj;
    [SerializeField] GameObject horseInfoObj;
    [SerializeField] GameObject infoObj;
    [SerializeField] GameObject buttonsObj;
    [SerializeField] GameObject backgroundObj;
    [SerializeField] GameObject backgroundGlass;
    [SerializeField] GameObject horseFoalObj;
    /// <summary>
    /// Where RequestSortFilter places the sort/filter panel relative to this transform.
    /// </summary>
    private static readonly Vector3 SORT_FILTER_POSITION = new Vector3(0, 70, -1000);
    /// <summary>
    /// -1 means no slot is set, and SetListPartner builds nothing while it stays -1; slot 0 always
    /// lists owner horses, even in friend mode.
    /// </summary>
    private int slotOnChoose = -1;         // What's that slot user choosing
    public SelectPartnerEntity selectPartnerData;
    private bool isFriend = false;
    private bool isOnChooseLeader = false;
    private Vector3 firstPosOfScrollView;    //The first posiotion of scrollview
    private bool isAutoPickTrainingPartner = false;
    /// <summary>
    /// Set by SetHorseID and sent once as the "refresh" post value, then cleared, so only the first
    /// page request after opening asks for a refresh.
    /// </summary>
    private bool isNeedRefresh = false;
    /// <summary>
    /// True only until the first server request made by this component; it is passed to every
    /// request so the server can tell the first call apart.
    /// </summary>
    private bool isFirstRequest = true;
    /// <summary>
    /// Forces IsNeedRequest to return true; SetIsChooseLeader sets it and only
    /// SetIsChooseNewPartner clears it.
    /// </summary>
    private bool isChooseNewPartner = false;

    /// <summary>
    /// Rows shown by the endless list: TotalItem counts it and AfterCreatedItem indexes into it.
    /// SetListHorseByData replaces it, and load-more pages append to it.
    /// </summary>
    public List<HorseEntity> listHorseData;
    /// <summary>
    /// Row created most recently; its onInfoNumber is carried to the next row so every row shows
    /// the same info page.
    /// </summary>
    private HorseInfoItemManager horseItem;

    void Start()
    {
        Instance = this;
        firstPosOfScrollView = scrollViewObj.transform.localPosition;
    }

    /// <summary>
    /// Get the value of slot and friend situation and set ListTrainingHorsesType
    /// </summary>
    /// <param name="pSlotOnChoose"></param>
    /// <param name="pIsFriend"></param>
    public void SetHorseID(int pSlotOnChoose, bool pIsFriend)
    {
        // Opening a slot marks the next request as a refresh and turns off auto pick, so
        // CheckSlotOnChoose frees the horse held in this slot.
        isNeedRefresh = true;
        ActiveAllChild(true);
        slotOnChoose = pSlotOnChoose;
        isFriend = pIsFriend;
        isAutoPickTrainingPartner = false;
        GetListTrainingHorsesData();
        Debug.Log("slot choose: " + slotOnChoose);
    }

    /// <summary>
    /// Gets the list training horses data.
    /// </summary>
    public void GetListTrainingHorsesData()
    {
        // The loading overlay started here is stopped in SetListHorseByData, or in
        // OnGetListTrainingHorse when the request fails.
        AutoFade.Prolong();
        LoadingManager.Instance.StartProlong();
        if (IsNeedRequest())
        {
            GetListPartnerData(false);
        }
        else
        {
            // Cache path: the list saved by SetListPartner is reused without a server call.
            selectPartnerData = DataManager.selectedPartnerList;
            CheckSlotOnChoose();
        }
    }

    /// <summary>
    /// Set SelectedPartner data will be get from server.
    /// 
    /// </summary>
    /// <param name="_isChoose">If set to <c>true</c> is choose.</param>
    public void SetIsChooseNewPartner(bool _isChoose)
    {
        isChooseNewPartner = _isChoose;
    }

    /// <summary>
    /// Is need request
    /// </summary>
    /// <returns><c>true</c>, if need request was ised, <c>false</c> otherwise.</returns>
    private bool IsNeedRequest()
    {
        // The null check on selectedPartnerList comes before the Count checks, so those are never
        // read on a missing cache. Example: in friend mode with a cache holding 3 owner horses and
        // 0 other horses, the result is true and a request is made.
        return isChooseNewPartner || SortFilterObject == null || DataManager.selectedPartnerList == null || (isFriend && DataManager.selectedPartnerList.listOtherHorses.Count == 0) || (!isFriend && DataManager.selectedPartnerList.listOwnerHorses.Count == 0);
    }

    /// <summary>
    /// Checks the slot on choose and set it avaible if it chose by user
    /// </summary>
    private void CheckSlotOnChoose()
    {
        // Outside auto pick, the horse currently sitting in the pressed slot (numInList equal to
        // slotOnChoose) loses its chosen flag so it can be picked again; the list is rebuilt in
        // either case.
        if (!isAutoPickTrainingPartner)
        {
            if (!isFriend)
            {
                for (int i = 0; i < selectPartnerData.listOwnerHorses.Count; i++)
                {
                    if (selectPartnerData.listOwnerHorses[i].numInList == slotOnChoose)
                    {
                        selectPartnerData.listOwnerHorses[i].isOnChoosePartner = false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < selectPartnerData.listOtherHorses.Count; i++)
                {
                    if (selectPartnerData.listOtherHorses[i].numInList == slotOnChoose)
                    {
                        selectPartnerData.listOtherHorses[i].isOnChoosePartner = false;
                    }
                }
            }
        }

        SetListPartner();
    }

    /// <summary>
    /// Gets the list partner data.
    /// </summary>
    /// <param name="pIsAutoPickTrainingPartner">If set to <c>true</c> p is auto pick training partner.</param>
    private void GetListPartnerData(bool pIsAutoPickTrainingPartner)
    {
        // Stored before the request so OnGetListTrainingHorse knows whether to build the list when
        // the response arrives.
        isAutoPickTrainingPartner = pIsAutoPickTrainingPartner;
        if (IsNeedRequest())
        {
            ScriptBackButtonManager.isLocked = true; //To prevent crash game again when the animation at scroll view isn't complete.
            // Clears the shown item count, using an empty cache key, before the new request goes
            // out.
            SetNumberAfterFilter(string.Empty, ResponseFilter.total_item_after_filter);
            RequestSortFilter(transform, SORT_FILTER_POSITION, 235, true, true);
        }
        else
        {
            CheckSlotOnChoose();
        }
    }

    protected override EnumSortFilterScene GetSortFilterType()
    {
        // Friend mode and owner mode ask the base class for different sort/filter scenes.
        return isFriend ? EnumSortFilterScene.HorsePartnerListFriend : EnumSortFilterScene.HorsePartnerList;
    }

    protected override void OnRequestListHorse(Dictionary<string, object> postData, bool isLoadMore)
    {
        // A load-more page never sends refresh=true and also drops any pending refresh.
        if (isLoadMore)
            isNeedRefresh = false;
        postData.Add("refresh", isNeedRefresh);
        if (isNeedRefresh)
            isNeedRefresh = false;

        if (!isLoadMore)
        {
            // List type 2 is sent for friend mode and 1 otherwise. A first page is answered in
            // OnGetListTrainingHorse, and a load-more page in OnGetMoreListTrainingHorse.
            ModuleHandler.API.Partner.GetListTrainingPartner(DataManager.selectedHorse.horse_id, isFriend ? 2 : 1, isFirstRequest, FoalSelectPartner.Instance.GetListPartnerData(), postData, OnGetListTrainingHorse);
        }
        else
        {
            ModuleHandler.API.Partner.GetListTrainingPartner(DataManager.selectedHorse.horse_id, isFriend ? 2 : 1,
                isFirstRequest, FoalSelectPartner.Instance.GetListPartnerData(), postData, OnGetMoreListTrainingHorse);
        }

        if (isFirstRequest)
        {
            isFirstRequest = false;
        }
    }

    /// <summary>
    /// Raises the get list training horse event.
    /// </summary>
    /// <param name="errorCode">Error code.</param>
    /// <param name="errorMessage">Error message.</param>
    /// <param name="data">Data.</param>
    void OnGetListTrainingHorse(string errorCode, string errorMessage, DataRow data)
    {
        // On an error only the loading overlay is stopped, and selectPartnerData keeps its
        // previous content.
        if (string.IsNullOrEmpty(errorCode))
        {
            if (data != null)
            {
                var partnerData = (SelectPartnerEntity)data;
                SetNumberAfterFilter(partnerData.cache_key, partnerData.list_total_count);
                // The first response is taken whole. Later responses replace only the list for the
                // current mode, so the owner and other lists stay cached side by side.
                if (selectPartnerData == null)
                {
                    selectPartnerData = partnerData;
                }
                else
                {
                    if (!isFriend)
                    {
                        selectPartnerData.listOwnerHorses = new List<HorseEntity>(partnerData.listOwnerHorses);
                    }
                    else
                    {
                        selectPartnerData.listOtherHorses = new List<HorseEntity>(partnerData.listOtherHorses);
                    }
                }
                // Clears all chosen flags, and the slot numbers of owner horses, before
                // CheckSlotOnChoose applies the pressed slot.
                SetDefaultStateOfListSelectPartner();
                // In auto pick the list is not built here.
                if (!isAutoPickTrainingPartner)
                {
                    CheckSlotOnChoose();
                }
            }
            else
            {
                Debug.Log("Data of list training partner is null");
            }
        }
        else
        {
            AutoFade.StartFadeOut();
            LoadingManager.Instance.StopProlong();
        }
        // Unlocks after every response, including an error or null data.
        ScriptBackButtonManager.isLocked = false; //To prevent crash game again when the animation at scroll view isn't complete.
    }

    void OnGetMoreListTrainingHorse(string errorCode, string errorMessage, DataRow data)
    {
        // Failed or empty load-more responses only unlock the back button.
        if (string.IsNullOrEmpty(errorCode) && data != null)
        {
            SelectPartnerEntity partnerData = (SelectPartnerEntity)data;
            SetNumberAfterFilter(partnerData.cache_key, partnerData.list_total_count);
            // Tags other horses the same way SetListPartner does: 2 for friends and 3 for the
            // rest.
            partnerData.listOtherHorses.ForEach(p => p.kindHorseTrainingPartner = p.is_friend ? 2 : 3);
            if (selectPartnerData == null)
            {
                selectPartnerData = partnerData;
            }
            else
            {
                // Both lists grow in the cached data, but only the current mode's page is appended
                // to the rows on screen.
                selectPartnerData.listOwnerHorses.AddRange(partnerData.listOwnerHorses);
                selectPartnerData.listOtherHorses.AddRange(partnerData.listOtherHorses);
            }
            if (isFriend)
            {
                listHorseData.AddRange(partnerData.listOtherHorses);
            }
            else
            {
                listHorseData.AddRange(partnerData.listOwnerHorses);
            }
            // Lets the endless list pick up the rows appended to listHorseData.
            EndlessUpdate();
        }
        ScriptBackButtonManager.isLocked = false; //To prevent crash game again when the animation at scroll view isn't complete.
    }

    /// <summary>
    /// Sets the default state of list select partner. Make all horse ID can be choosing
    /// </summary>
    void SetDefaultStateOfListSelectPartner()
    {
        // Owner horses lose both their chosen flag and their slot number (-1); other horses lose
        // only the chosen flag and keep numInList.
        for (int i = 0; i < selectPartnerData.listOwnerHorses.Count; i++)
        {
            selectPartnerData.listOwnerHorses[i].isOnChoosePartner = false;
            selectPartnerData.listOwnerHorses[i].numInList = -1;
        }

        for (int i = 0; i < selectPartnerData.listOtherHorses.Count; i++)
        {
            selectPartnerData.listOtherHorses[i].isOnChoosePartner = false;
        }
    }


    /// <summary>
    /// Depend on data of horse. show horse information in list.
    /// </summary>
    private void SetListPartner()
    {
        // This local list shadows the field and becomes the field through SetListHorseByData.
        List<HorseEntity> listHorseData = new List<HorseEntity>();
        // With no data or no slot set, nothing is built and the cache is left untouched.
        if (selectPartnerData != null && slotOnChoose != -1)
        {
            // Slot 0 lists only owner horses, all tagged with kind 1.
            if (slotOnChoose == 0)
            {
                if (selectPartnerData.listOwnerHorses.Count > 0)
                {
                    for (int i = 0; i < selectPartnerData.listOwnerHorses.Count; i++)
                    {
                        selectPartnerData.listOwnerHorses[i].kindHorseTrainingPartner = 1;
                    }
                    listHorseData.AddRange(selectPartnerData.listOwnerHorses);
                }
            }
            else
            {
                if (!isFriend)
                {
                    if (selectPartnerData.listOwnerHorses.Count > 0)
                    {
                        for (int i = 0; i < selectPartnerData.listOwnerHorses.Count; i++)
                        {
                            selectPartnerData.listOwnerHorses[i].kindHorseTrainingPartner = 1;
                        }
                        listHorseData.AddRange(selectPartnerData.listOwnerHorses);
                    }
                }
                else
                {
                    // Friend mode lists other horses tagged with kind 2 when is_friend is set and
                    // 3 otherwise; for example, two horses with is_friend true and false get kinds
                    // 2 and 3.
                    if (selectPartnerData.listOtherHorses.Count > 0)
                    {
                        foreach (HorseEntity horse in selectPartnerData.listOtherHorses)
                        {
                            horse.kindHorseTrainingPartner = horse.is_friend ? 2 : 3;
                        }

                        listHorseData.AddRange(selectPartnerData.listOtherHorses);
                    }
                }
            }
            SetListHorseByData(listHorseData);
            // Saved so GetListTrainingHorsesData can reuse it while IsNeedRequest is false.
            DataManager.selectedPartnerList = selectPartnerData;
        }
    }

    /// <summary>
    /// Set the list of horse will be display in UI
    /// </summary>
    public void SetListHorseByData(List<HorseEntity> listHorseData)
    {
        this.listHorseData = listHorseData;
        // Cleared so the first row created by EndlessStart starts on info page 0.
        horseItem = null;
        EndlessStart();
        List<HorseEntity> listHorseUnChoose = new List<HorseEntity>();
        for (int i = 0; i < listHorseData.Count; i++)
        {
            if (!listHorseData[i].isOnChoosePartner)
                listHorseUnChoose.Add(listHorseData[i]);
        }
        if (!isAutoPickTrainingPartner)
        {
            // Checked right after EndlessStart: if the scroll view holds no rows, a message box is
            // shown, and confirming it leaves through FoalSelectPartner.OnBackFunction.
            if (scrollViewObj.transform.childCount == 0)
            {
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, "Your card remaining: 0", null, delegate {
                    FoalSelectPartner.Instance.OnBackFunction();
                    MessageBoxCommon.Instance.Hide();
                }, null);
            }
        }
        AutoFade.StartFadeOut();
        LoadingManager.Instance.StopProlong();
    }

    protected override void AfterCreatedItem(int index, GameObject obj)
    {
        var tmpData = listHorseData[index];
        // The chosen flag is recomputed from FoalSelectPartner's selected partners by horse_id,
        // overriding any flag set earlier.
        var partnerSelected = FoalSelectPartner.Instance.GetSelectedPartner().Find(p => p.horse_id == tmpData.horse_id);
        tmpData.isOnChoosePartner = partnerSelected != null;
        obj.name = "HorseInfoItem";
        // The previous row's info page is read before horseItem is replaced; for example, if the
        // previous row was swiped to page 2, this row is swiped to page 2 at once.
        int lastNumberInfo = horseItem == null ? 0 : horseItem.onInfoNumber;
        horseItem = obj.GetComponent<HorseInfoItemManager>();
        // In slot 0 only horses with a nonzero user_card_id and real_horse set are filled, with
        // the extra true argument; other rows in slot 0 get no SetHorseData call.
        if (slotOnChoose == 0)
        {
            if (listHorseData[index].user_card_id != 0 && listHorseData[index].real_horse)
            {
                horseItem.SetHorseData(tmpData, HorseInfoItemManager.HORSE_CHOOSE_CASE.PARTNER, index, true);
            }
        }
        else
        {
            horseItem.SetHorseData(tmpData, HorseInfoItemManager.HORSE_CHOOSE_CASE.PARTNER, index);
        }
        horseItem.SwipeInfoByIndexImmediate(lastNumberInfo);
    }

    protected override void AfterGetPool(int index, GameObject obj)
    {
        // Rows taken from the pool go through the same setup as new rows.
        AfterCreatedItem(index, obj);
    }

    protected override void AfterEndlessStart()
    {
        base.AfterEndlessStart();
        // During the choose-partner tutorial step, the tutorial pointer for choosing a horse is
        // shown once the list has started.
        if (TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE_CHOOSE_PARTNER)
        {
            TutorialButton.Instance(ButtonID.HORSE_LIST_CHOOSE_HORSE).Show();
        }
    }

    /// <summary>
    /// Call when chose partner for foal training
    /// </summary>
    /// <param name="pHorseData"></param>
    /// <param name="pIsChooseLeader"></param>
    public void SetIsChooseLeader(HorseEntity pHorseData, bool pIsChooseLeader)
    {
        // Stores the current slot on the horse and marks it chosen, and makes the next open
        // refetch the list. Owner horses are passed to FoalSelectPartner with their slot; friend
        // horses are passed without one.
        isOnChooseLeader = pIsChooseLeader;
        pHorseData.isOnChooseLeader = isOnChooseLeader;
        pHorseData.numInList = slotOnChoose;
        pHorseData.isOnChooseLeader = isOnChooseLeader;
        pHorseData.isOnChoosePartner = true;
        isChooseNewPartner = true;

        if (!isFriend)
        {
            FoalSelectPartner.Instance.OnReceivePartner(pHorseData, slotOnChoose);
        }
        else
        {
            FoalSelectPartner.Instance.OnReceiveFriendPartner(pHorseData);
        }
    }

    /// <summary>
    /// Set the active state of all children
    /// </summary>
    public void ActiveAllChild(bool isActive)
    {
        // Acts only on direct children of this transform.
        int i = 0;
        int childCount = transform.childCount;
        while (i < childCount)
        {
            transform.GetChild(i).gameObject.SetActive(isActive);
            i++;
        }
    }

    /// <summary>
    /// Set the horse, user don't choose is available
    /// </summary>
    public void SetBackToDefaultOnChoose()
    {
        Debug.Log("slotOnChoose = " + slotOnChoose);
        // Owner horses in the current slot get their chosen flag set back to true; other horses
        // are untouched. selectPartnerData must already be loaded.
        for (int i = 0; i < selectPartnerData.listOwnerHorses.Count; i++)
        {
            if (selectPartnerData.listOwnerHorses[i].numInList == slotOnChoose)
            {
                selectPartnerData.listOwnerHorses[i].isOnChoosePartner = true;
            }
        }
    }

    protected override GameObject ProviderItem(int index)
    {
        // Every row is loaded from the same prefab path.
        return ResourcesManager.Load("Prefabs/ListHorse/HorseInfoItem", true) as GameObject;
    }

    protected override int TotalItem
    {
        get
        {
            // The base list's row count follows listHorseData.
            return listHorseData.Count;
        }
    }

    public void ShowSimpleViewHorseInfo(HorseEntity horseData)
    {
        // Hides the list UI and shows the shared ScriptHorseInfoSimple under horseInfoObj,
        // registering "SimpleInfo" as a higher-priority back handler. OnClickBackSimpleView
        // reverses each of these steps.
        DataManager.isFromViewPartnerInfo = true;
        horseFoalObj.SetActive(false);
        DataManager.selectedPartnerList = selectPartnerData;
        horseInfoObj.SetActive(true);
        infoObj.SetActive(false);
        buttonsObj.SetActive(false);
        backgroundObj.SetActive(false);
        backgroundGlass.SetActive(false);
        ScriptBackButtonManager.AddHigherPriorityFunction("SimpleInfo", OnClickBackSimpleView);
        HorseInfoBase infoTmp = null;
        infoTmp = ScriptHorseInfoSimple.Instance;
        // Hides every other child of horseInfoObj so only the simple view is visible.
        for (int i = 0; i < horseInfoObj.transform.childCount; i++)
            horseInfoObj.transform.GetChild(i).gameObject.SetActive(false);
        infoTmp.gameObject.SetActive(true);
        infoTmp.AttachTo(horseInfoObj.transform);
        DataManager.selectedCardHorse = horseData;
        infoTmp.clickBack = OnClickBackSimpleView;
        infoTmp.SetData(horseData);
        infoTmp.HideButtonForOnlyShow();
        ScriptHorseInfoSimple.Instance.HideSubMenuForShowPartnerInfo();
    }

    /// <summary>
    /// Undoes ShowSimpleViewHorseInfo.
    /// </summary>
    private void OnClickBackSimpleView()
    {
        // Restores each object hidden by ShowSimpleViewHorseInfo and clears the DataManager flags,
        // including isShowButtonLock, which PartnerSelectItemManager sets before opening the view.
        horseFoalObj.SetActive(true);
        horseInfoObj.SetActive(false);
        infoObj.SetActive(true);
        buttonsObj.SetActive(true);
        backgroundObj.SetActive(true);
        backgroundGlass.SetActive(true);
        DataManager.isFromViewPartnerInfo = false;
        ScriptBackButtonManager.Remove("SimpleInfo");
        DataManager.selectedCardHorse = null;
        DataManager.isShowButtonLock = false;
    }
}
