/*
 * Runs the present box screen. It lists unclaimed presents, claims them all through the API, plays
 * one rarity-up animation per card combination in the response, then shows a result popup and
 * refreshes the list and menu badge. currentPresentEntity holds the latest claim response, and
 * currentCardCombinationIndex walks its card_combination_list. isGetAllReceived picks between the
 * claim-all finish and a single-present callback, and isShowingRarityUp makes the claim-all, note
 * and back handlers return early while an animation runs. After any claim attempt, isChanged makes
 * closing the box refresh the user's status and assets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PresentBoxManager_New : MonoBehaviour
{

	/// <summary>
	/// Static listener, called by OnPresentReceive with the tab's present list after every
	/// claim-all response, including failed ones; it is skipped while null.
	/// </summary>
	public static System.Action<List<PresentEntity>> onReceive;
	[SerializeField]
	UIPanel presentListPanel;
	[SerializeField]
	UIPanel NotePanel;
	[SerializeField]
	GUIButton btnNote;
	[SerializeField]
	GUIButton btnReciveAll;
	[SerializeField]
	GUIButton btnCloseNote;
	[SerializeField]
	GUIButton btnBack;
	[SerializeField]
	UILabel lblTextExplan;
    [SerializeField]
    PresentTab tabPresent;
    [SerializeField]
    PresentTab tabHistory;
    /// <summary>
    /// Depth value reported by AlwaysTopComponent when ShowPresent raises the box.
    /// </summary>
    public int depthChanged;
    /// <summary>
    /// Latest claim response; claim-all, OnShowOneEffectRarityUp and the single-present path of
    /// SetDataConfirmItem replace it, and a failed claim-all sets it to null.
    /// </summary>
    public ReceivedAllPresentEntity currentPresentEntity;
    /// <summary>
    /// Position in card_combination_list of the next animation; it is reset to 0 before each
    /// sequence and advanced once each animation starts.
    /// </summary>
    private int currentCardCombinationIndex;
    private GameObject rarityUpObj;
    private bool isShowingRarityUp = false;
    /// <summary>
    /// True for a claim-all sequence, false for a single-present sequence, so the end of the
    /// animations knows which finish to run.
    /// </summary>
    private bool isGetAllReceived = false;
    /// <summary>
    /// Completion for a single-present sequence; it runs once and is then cleared.
    /// </summary>
    private Action GetOnePresentCallback;
    private bool isChanged;
    /// <summary>
    /// Caller's callback from ShowPresent, run when the box is closed with back.
    /// </summary>
    private Action callback;

    public bool IsShowingRarityUp
    {
        get { return isShowingRarityUp; }
        set { isShowingRarityUp = value; }
    }
    private static PresentBoxManager_New instance;
    public static PresentBoxManager_New Instance
    {
        get
        {
            // Loads the prefab and parents it under the UI root only when no instance exists yet;
            // Start also assigns instance, so a box that starts without going through this getter
            // still becomes the one returned.
            if (instance == null)
            {
                GameObject presentBoxObj = null;
                presentBoxObj = Instantiate(ResourcesManager.Load("Prefabs/PresentBox/PresentBox", true)) as GameObject;
                presentBoxObj.name = "PresentBox";
                presentBoxObj.transform.parent = UIRoot.Instance.transform;
                presentBoxObj.transform.localScale = new Vector3(1, 1, 1);
                presentBoxObj.transform.localPosition = Vector3.one;
                instance = presentBoxObj.GetComponent<PresentBoxManager_New>();
            }
            return instance;

        }
    }
    // Use this for initialization
    void Start()
    {
        btnReciveAll.onClick = ReceiveAll;
        btnBack.onClick = OnclickBack;
        btnCloseNote.onClick = OClickCloseNote;
        btnNote.onClick = OnClickNote;
        instance = this;
        lblTextExplan.text = TextDefine.TEXT_DESCRIPTION_PRESENT;
    }

    /// <summary>
    /// Shows the present.
    /// </summary>
    public void ShowPresent(Action callback = null)
    {
        // Registers back handling under the key "PresentBox", which OnclickBack removes again.
        ScriptBackButtonManager.AddBackFunction("PresentBox", OnclickBack);
        gameObject.SetActive(true);
        this.callback = callback;
        AlwaysTopComponent component = AlwaysTopComponent.Set(gameObject);
        this.depthChanged = component.DepthChanged;
        // Both tabs go back to their first page before the unclaimed list is reloaded.
        tabPresent.ResetPage();
        tabHistory.ResetPage();
        GetUserListPresentNotReceive();
    }

    /// <summary>
    /// Gets the user list present not receive.
    /// </summary>
    private void GetUserListPresentNotReceive()
    {
        // Switches to the unclaimed view: the present panel, claim-all button, note button and
        // explanation show, and the history tab hides. GetUserListPresentReceived does the reverse
        // for the history view.
        presentListPanel.gameObject.SetActive(true);
        btnReciveAll.gameObject.SetActive(true);
        GetListPresent();
        tabHistory.gameObject.SetActive(false);
        tabPresent.gameObject.SetActive(true);
        btnNote.gameObject.SetActive(true);
        lblTextExplan.gameObject.SetActive(true);
    }

    /// <summary>
    /// Gets the list present.
    /// </summary>
    public void GetListPresent()
    {
        // The callback runs after the tab loads; it enables claim-all only when presentList has at
        // least one entry, so an empty box disables it.
        tabPresent.Init(() =>
        {
            btnReciveAll.SetEnable(tabPresent != null && tabPresent.presentList.Count > 0);
        });
    }

    /// <summary>
    /// Gets the user list present received.
    /// </summary>
    private void GetUserListPresentReceived()
    {
        presentListPanel.gameObject.SetActive(false);
        btnReciveAll.gameObject.SetActive(false);
        tabHistory.gameObject.SetActive(true);
        tabPresent.gameObject.SetActive(false);
        btnNote.gameObject.SetActive(false);
        lblTextExplan.gameObject.SetActive(false);
        tabHistory.Init(null);
    }

    /// <summary>
    /// Receives all.
    /// </summary>
    private void ReceiveAll()
    {
        // A claim started during an animation would overwrite currentPresentEntity mid-sequence,
        // so it is ignored.
        if (IsShowingRarityUp)
        {
            return;
        }
        // Sends the tab's whole current list; the response arrives in GetAllPresentInfo.
        ModuleHandler.API.Present.ReceiveListPresent(tabPresent.presentList, GetAllPresentInfo);
    }

    /// <summary>
    /// Gets the all present info.
    /// </summary>
    /// <param name="errorCode">Error code.</param>
    /// <param name="errorMessage">Error message.</param>
    /// <param name="data">Data.</param>
    private void GetAllPresentInfo(string errorCode, string errorMessage, DataRow data)
    {
        // Stays false on error and when card combinations exist, so ClearPage below gets false in
        // those cases; the combination path calls ClearPage again with the real value when its
        // animations end.
        bool isZeroRemaining = false;
        if (string.IsNullOrEmpty(errorCode))
        {
            // Cast through object to reach the claim-all response type from the DataRow.
            ReceivedAllPresentEntity entity = (ReceivedAllPresentEntity)(object)data;
            currentPresentEntity = entity;
            // 進化.
            if (entity.card_combination_list != null && entity.card_combination_list.Count > 0)
            {
                // Claim-all mode with animations: starts at index 0, and the result popup waits
                // until the last animation ends.
                isGetAllReceived = true;
                currentCardCombinationIndex = 0;
                OnShowEffectRarityUp();
            }
            else
            {
                // 結果表示.
                OnEndGetPresentInfo();
                // True when the response's present_retrive equals its present_count, for example 5
                // and 5.
                isZeroRemaining = entity.present_retrive == entity.present_count;
            }
        }
        else
        {
            //エラー
            currentPresentEntity = null;
            currentCardCombinationIndex = 0;
        }
        // These steps run in every branch, including errors; in the animation branch they run
        // right after the coroutine starts, so the list refreshes once now and again after the
        // animations.
        OnPresentReceive(tabPresent.presentList);
        tabPresent.ClearPage(isZeroRemaining);
        GetListPresent();
        MainMenuManager.Instance.UpdateBadgeNumber();
    }

    /// <summary>
    /// Notifies the static listener and marks the box as changed, so OnclickBack asks the API for
    /// fresh user status and assets.
    /// </summary>
    public void OnPresentReceive(List<PresentEntity> list)
    {
        if (onReceive != null)
        {
            onReceive(list);
        }
        isChanged = true;
    }

    /// <summary>
    /// On success, copies the current and total page from the response into HistoryPanel and
    /// redraws its paging; an error code leaves the panel unchanged.
    /// </summary>
    public void OnReceiveListHistory(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            ResponsePresentEntity entity = (ResponsePresentEntity)data;
            HistoryPanel.Instance.CurrentPage = entity.current_page;
            HistoryPanel.Instance.TotalPage = entity.total_page;
            HistoryPanel.Instance.ShowPaging();
        }
    }

    /// <summary>
    /// Inits the rarity up effect.
    /// </summary>
    private void InitRarityUpEffect()
    {
        // Instantiated only on the first call, parented to this box at the origin, and left hidden
        // until the coroutine turns it on.
        if (rarityUpObj == null)
        {
            rarityUpObj = Instantiate(ResourcesManager.Load("Prefabs/IncreaseCompounding/RarityUp_AnimationObj", true)) as GameObject;
            if (rarityUpObj != null)
            {
                rarityUpObj.transform.parent = gameObject.transform;
                rarityUpObj.transform.localPosition = Vector3.zero;
                rarityUpObj.transform.localScale = new Vector3(1, 1, 1);
                AlwaysTopComponent.Set(rarityUpObj);
            }
        }
        rarityUpObj.SetActive(false);
    }

    /// <summary>
    /// Ons the show one effect rarity up.
    /// </summary>
    public void OnShowOneEffectRarityUp(ReceivedAllPresentEntity receivedEntity, Action completedCallback)
    {
        // Single-present mode: with isGetAllReceived false, the end of the sequence runs
        // completedCallback instead of the claim-all result popup.
        isGetAllReceived = false;
        GetOnePresentCallback = completedCallback;
        this.currentPresentEntity = receivedEntity;
        currentCardCombinationIndex = 0;
        OnShowEffectRarityUp();
    }

    /// <summary>
    /// Shows the effect rarity up.
    /// </summary>
    public void OnShowEffectRarityUp()
    {
        // Called once to start and again by the animation's click handler, so each call shows the
        // next combination or finishes. With 2 combinations: index 0 shows the first and becomes
        // 1, a click shows the second and makes it 2, and the next click finishes. The entity and
        // its card_combination_list must not be null.
        if (currentPresentEntity.card_combination_list.Count > currentCardCombinationIndex)
        {
            isShowingRarityUp = true;
            StartCoroutine(IE_OnShowEffectRarityUp());
        }
        else
        {
            // Before finishing, the click handler is cleared and the animation object is hidden,
            // so no further click can re-enter this method.
            rarityUpObj.GetComponent<RarityUpAnimationManager>().SetOnClick(null, null);
            rarityUpObj.SetActive(false);
            if (!isGetAllReceived)
            {
                if (GetOnePresentCallback != null)
                {
                    GetOnePresentCallback();
                    GetOnePresentCallback = null;
                }
            }
            else
            {
                // Claim-all finish: result popup, then ClearPage with the real zero-remaining
                // value, a list reload and a badge update.
                OnEndGetPresentInfo();
                bool isZeroRemaining = currentPresentEntity.present_retrive == currentPresentEntity.present_count;
                tabPresent.ClearPage(isZeroRemaining);
                GetListPresent();
                MainMenuManager.Instance.UpdateBadgeNumber();
            }
            isShowingRarityUp = false;
        }
    }

    /// <summary>
    /// Iés the on show effect rarity up.
    /// </summary>
    /// <returns>The on show effect rarity up.</returns>
    private IEnumerator<YieldInstruction> IE_OnShowEffectRarityUp()
    {
        // Waiting a frame after creating the animation object gives it a frame before the data is
        // set.
        InitRarityUpEffect();
        yield return new WaitForEndOfFrame();

        // The before and after horse data for this combination are published through DataManager
        // statics.
        DataManager.horseDataBefore = currentPresentEntity.card_combination_list[currentCardCombinationIndex];
        DataManager.horseDataAfter = currentPresentEntity.card_combination_list[currentCardCombinationIndex].horse_after_combination;
        List<HorseEntity> listMaterial = new List<HorseEntity>();

        // Material list: rankup_star 1 gives one copy of the before horse, 2 gives four copies of
        // the same entity, and any other value leaves the list empty.
        if (DataManager.horseDataBefore.rankup_star == 1)
        {
            listMaterial.Add(DataManager.horseDataBefore);
        }
        else if (DataManager.horseDataBefore.rankup_star == 2)
        {
            listMaterial.Add(DataManager.horseDataBefore);
            listMaterial.Add(DataManager.horseDataBefore);
            listMaterial.Add(DataManager.horseDataBefore);
            listMaterial.Add(DataManager.horseDataBefore);
        }

        yield return new WaitForEndOfFrame();

        // Closing runs CloseEffectUpgradeCard, and clicking calls OnShowEffectRarityUp with the
        // materials to advance the sequence.
        rarityUpObj.GetComponent<RarityUpAnimationManager>().SetOnCloseEffect(CloseEffectUpgradeCard);
        rarityUpObj.GetComponent<RarityUpAnimationManager>().SetOnClick(OnShowEffectRarityUp, listMaterial);
        rarityUpObj.SetActive(true);
        rarityUpObj.GetComponent<RarityUpAnimationManager>().StartAnimation();
        // The index advances only after the animation starts, so the next click's
        // OnShowEffectRarityUp reads the following combination.
        currentCardCombinationIndex = currentCardCombinationIndex + 1;
    }

    /// <summary>
    /// Ons the end get present info.
    /// </summary>
    private void OnEndGetPresentInfo()
    {
        ShowMessagePresentReceived();
    }

    /// <summary>
    /// Shows the message present received.
    /// </summary>
    private void ShowMessagePresentReceived()
    {
        // The popup appears only when something was retrieved; the title gains a formatted count
        // of combinations, for example 2, and closing it runs ShowMessageEndGetPresentInfo.
        if (currentPresentEntity.retrived_list != null && currentPresentEntity.retrived_list.Count > 0)
        {
            string contentTitle = TextDefine.TEXT_TITLE_RECEIVED_NOT_RARITY;
            if (currentPresentEntity.card_combination_list != null && currentPresentEntity.card_combination_list.Count > 0)
            {
                contentTitle += String.Format(TextDefine.TEXT_TITLE_RECEIVED_PRESENT_BOX, currentPresentEntity.card_combination_list.Count);
            }
            SetDataConfirmItem(null, null, contentTitle, ShowMessageEndGetPresentInfo);
        }
        else
        {
            // With nothing retrieved, the error messages are handled at once, without a popup.
            ShowMessageEndGetPresentInfo();
        }
    }

    /// <summary>
    /// Shows the message end get present info.
    /// </summary>
    void ShowMessageEndGetPresentInfo()
    {
        // Passes any per-present error messages from the response to HttpError with a handler that
        // does nothing.
        if (currentPresentEntity.message_error_dict != null)
        {
            HttpError.HandleError(currentPresentEntity.message_error_dict, (errorCode, errorMessage) =>
            {
            }, null);
        }
    }


    /// <summary>
    /// Ons the click back.
    /// </summary>
    public void OnclickBack()
    {
        // Back is ignored during an animation; otherwise the caller's callback runs before the box
        // hides.
        if (IsShowingRarityUp)
        {
            return;
        }
        if (callback != null)
        {
            callback();
        }
        // User status and assets are requested only if a claim happened since the last close, and
        // the flag is cleared after the request.
        if (isChanged)
        {
            ModuleHandler.API.User.GetUserStatus((DelegateHttpCallback)null);
            ModuleHandler.API.User.GetUserAssets(null);
            isChanged = false;
        }

        // Undoes ShowPresent's back-key registration, turns off the long-loading indicator and
        // hides the box.
        ScriptBackButtonManager.Remove("PresentBox");
        ScriptLongLoadingManager.Instance.LoadingOff();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ons the close note by click close button
    /// </summary>
    public void OClickCloseNote()
    {
        this.NotePanel.gameObject.SetActive(false);
        // The blur is turned off together with the note; OnClickNote adds the note panel to the
        // popup camera when it opens.
        ScriptCameraPopup.Instance.BlurOff();
    }

    /// <summary>
    /// On show note  by click Note button.
    /// </summary>
    public void OnClickNote()
    {
        if (IsShowingRarityUp)
        {
            return;
        }
        this.NotePanel.gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(this.NotePanel.gameObject);
    }

    /// <summary>
    /// Shows the current page.
    /// </summary>
    /// <param name="item">Item.</param>
    public void ShowCurrentPage(PresentEntity item)
    {
        // Removes the given present from the unclaimed tab.
        tabPresent.RemovePresent(item);
    }

    /// <summary>
    /// Builds the received-items text as two columns: the return value holds names and
    /// contentUnitList holds amounts, one line each. Both get a newline per item, even when empty,
    /// so the lines stay aligned.
    /// </summary>
    private string GetReceivedListMessage(out string contentUnitList)
    {
        contentUnitList = string.Empty;
        string sbReceivedList = string.Empty;
        List<PresentEntity> listNewItem = new List<PresentEntity>();
        foreach (PresentEntity _item in currentPresentEntity.retrived_list)
        {
            // Entries with the same item_id merge into one line; item 10 with amounts 3 and 2
            // becomes one line of 5. Because amount is assigned through the list indexer,
            // PresentEntity is a reference type, so the sum lands on the first entry inside
            // retrived_list itself.
            int index = listNewItem.FindIndex(e => e.item_id == _item.item_id);
            if (index >= 0)
            {
                listNewItem[index].amount += _item.amount;
            }
            else
            {
                listNewItem.Add(_item);
            }
        }
        foreach (PresentEntity p in listNewItem)
        {
            string sbReceivedItem = string.Empty;
            string sbReceivedItemUnit = string.Empty;

            switch ((Define.PresentType)p.type)
            {
                case Define.PresentType.GOLD:
                    sbReceivedItem = "[c][000000]" + DataManager.loginUserInfo.userStatus.point_unit + "[-]";
                    sbReceivedItemUnit = " [c][ffa500]x" + Utils.ConvertMoneyToOkuAndMan(p.amount) + "[-]";
                    break;
                case Define.PresentType.OTHER:
                    sbReceivedItem = "[c][000000]" + p.itemEntity.name + "[-]";
                    sbReceivedItemUnit = " [c][ffa500]x" + p.amount + "[-]";
                    break;
                case Define.PresentType.ITEM:
                    // For the money item, the converted amount is folded into the name text and
                    // the amount column stays empty.
                    if (p.item_id == Define.ITEM_ID_MONEY)
                    {
                        sbReceivedItem = " [c][000000]" + Utils.ConvertMoneyToOkuAndManPresent(p.amount) + p.itemEntity.name + "[-]";
                    }
                    else
                    {
                        sbReceivedItem = "[c][000000]" + p.itemEntity.name + "[-]";
                        sbReceivedItemUnit = " [c][ffa500]x" + p.amount.ToString() + "[-]";
                    }
                    break;
                case Define.PresentType.PRODUCT:
                    sbReceivedItem = "[c][000000]" + p.productEntity.name + "[-]";
                    sbReceivedItemUnit = " [c][ffa500]x" + p.amount + "[-]";
                    break;
                case Define.PresentType.CARD:
                    // Cards are listed only when not_rarity_up is 0; any other value leaves both
                    // strings empty.
                    if (p.cardEntity.not_rarity_up == 0)
                    {
                        sbReceivedItem = "[c][000000]" + p.cardEntity.name + "[-]";
                        sbReceivedItemUnit = " [c][ffa500]x" + p.amount + "[-]";
                    }
                    break;
            }

            sbReceivedList = sbReceivedList + sbReceivedItem + "\n";
            contentUnitList = contentUnitList + sbReceivedItemUnit + "\n";
        }

        if (currentPresentEntity.card_combination_list != null && currentPresentEntity.card_combination_list.Count > 0)
        {
            // Rarity-upped cards are appended to the name column only, each with a fixed suffix.
            foreach (HorseEntity p in currentPresentEntity.card_combination_list)
            {
                sbReceivedList = sbReceivedList + "[c][000000]" + p.name + "[-] [c][ffa500]（レア強化された）[-]\n";
            }
        }
        return sbReceivedList;
    }

    /// <summary>
    /// Fills ReceivedPresentBoxPopup with rows in two modes. With presentSelected, only that
    /// present is listed and receiveItem becomes currentPresentEntity. With null, the current
    /// entity's retrived_list is merged by item_id as in GetReceivedListMessage. Card combination
    /// rows follow in both modes.
    /// </summary>
    public void SetDataConfirmItem(ReceivedAllPresentEntity receiveItem, PresentEntity presentSelected, string titleReceivedList, System.Action _calback)
    {
        List<itemConfirm> LIST = new List<itemConfirm>();
        List<PresentEntity> listNewItem = new List<PresentEntity>();
        if (presentSelected != null)
        {
            listNewItem.Add(presentSelected);
            this.currentPresentEntity = receiveItem;
        }
        else
        {
            foreach (PresentEntity _item in currentPresentEntity.retrived_list)
            {
                int index = listNewItem.FindIndex(e => e.item_id == _item.item_id);
                if (index >= 0)
                {
                    listNewItem[index].amount += _item.amount;
                }
                else
                {
                    listNewItem.Add(_item);
                }
            }
        }
        foreach (PresentEntity p in listNewItem)
        {
            string sbReceivedItem = string.Empty;
            string sbReceivedItemUnit = string.Empty;

            switch ((Define.PresentType)p.type)
            {
                case Define.PresentType.GOLD:
                    sbReceivedItem = "[c][000000]" + DataManager.loginUserInfo.userStatus.point_unit + "[-]";
                    sbReceivedItemUnit = " [c][ffa500]x" + Utils.ConvertMoneyToOkuAndMan(p.amount) + "[-]";
                    break;
                case Define.PresentType.OTHER:
                    sbReceivedItem = "[c][000000]" + p.itemEntity.name + "[-]";
                    sbReceivedItemUnit = " [c][ffa500]x" + p.amount + "[-]";
                    break;
                case Define.PresentType.ITEM:
                    if (p.item_id == Define.ITEM_ID_MONEY)
                    {
                        sbReceivedItem = " [c][000000]" + Utils.ConvertMoneyToOkuAndManPresent(p.amount) + p.itemEntity.name + "[-]";
                    }
                    else
                    {
                        sbReceivedItem = "[c][000000]" + p.itemEntity.name + "[-]";
                        sbReceivedItemUnit = " [c][ffa500]x" + p.amount.ToString() + "[-]";
                    }
                    break;
                case Define.PresentType.PRODUCT:
                    sbReceivedItem = "[c][000000]" + p.productEntity.name + "[-]";
                    sbReceivedItemUnit = " [c][ffa500]x" + p.amount + "[-]";
                    break;
                case Define.PresentType.CARD:
                    if (p.cardEntity.not_rarity_up == 0)
                    {
                        sbReceivedItem = "[c][000000]" + p.cardEntity.name + "[-]";
                        sbReceivedItemUnit = " [c][ffa500]x" + p.amount + "[-]";
                    }
                    break;
            }

            // Rows whose name stayed empty are skipped, so a card with not_rarity_up set adds no
            // row here.
            if (sbReceivedItem != string.Empty)
            {
                LIST.Add(new itemConfirm(sbReceivedItem, sbReceivedItemUnit));
            }
        }

        if (currentPresentEntity.card_combination_list != null && currentPresentEntity.card_combination_list.Count > 0)
        {
            foreach (HorseEntity p in currentPresentEntity.card_combination_list)
            {
                string idString = string.Empty;
                // This text is never empty, so every combination adds a row, with the amount
                // column empty.
                idString = "[c][000000]" + p.name + "[-] [c][ffa500]（レア強化された）[-]\n";

                if (idString != string.Empty)
                {
                    LIST.Add(new itemConfirm(idString, string.Empty));
                }
            }
        }
        ReceivedPresentBoxPopup.Instance.SetShowData(LIST, titleReceivedList, _calback);
        // Clearing the combination list after the popup is filled keeps these rows from being
        // listed again. OnShowEffectRarityUp needs a non-null list, so a fresh entity must be set
        // before another animation sequence.
        this.currentPresentEntity.card_combination_list = null;
    }

    /// <summary>
    /// Closes the effect upgrade card.
    /// </summary>
    public void CloseEffectUpgradeCard()
    {
        // Closing the animation early runs the single-gift callback, or shows the result popup in
        // claim-all mode, right away and unblocks the buttons.
        if (!isGetAllReceived)
        {
            if (GetOnePresentCallback != null)
            {
                GetOnePresentCallback();
                GetOnePresentCallback = null;
            }
        }
        else
        {
            // In claim-all mode only the result popup is shown here; GetAllPresentInfo already
            // refreshed the list and badge once when the claim returned.
            OnEndGetPresentInfo();
        }
        isShowingRarityUp = false;
    }

}
