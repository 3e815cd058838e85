/*
 * Runs the in-app item shop. Show requests the shop list and registers a back-button handler. When
 * the store reports product IDs through OnReceivedProductListFromPaymentServer, LoadItems rebuilds
 * the grid. Buying goes through ConfirmPurchase, then the confirm panel, then Purchase (a server
 * payment-status check), and finally DoTransaction (the store purchase). Results arrive as
 * GoogleIAPEventListener events subscribed only while enabled. selectedItemData carries the chosen
 * item across these asynchronous steps. A cached unfinished transaction is replayed first by
 * TransactionVerify, and while isTransactionVerifying is true, the next purchase result goes to
 * callbackVerifying instead of the normal success path.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemShopManager : MonoBehaviour 
{
    /// <summary>
    /// Substring searched for in the failure JSON. A match means the user cancelled, so no retry
    /// prompt is shown.
    /// </summary>
    private const string USER_CANCEL_PURCHASE = "response -1005:User cancelled";

    #region UI Variables

    [SerializeField]
    private UILabel lblTitle;
    [SerializeField]
    private UIGrid gridItem;
    [SerializeField]
    private ShopHistoryManager historyPanel;
    [SerializeField]
    private LegalManager legalPanel;
    [SerializeField]
    private ItemShopConfirm buyConfirmPanel;

    #endregion

    /// <summary>
    /// Set by Awake, or lazily by the Instance getter.
    /// </summary>
    private static ItemShopManager instance;
    private ItemShopEntity selectedItemData;
    private int currentList;
    private System.Action callback;

    //Transaction vereify flag and callback
    private bool isTransactionVerifying;
    /// <summary>
    /// Stored by TransactionVerify. OnBuyFinish calls it with true when errCode is empty.
    /// </summary>
    private System.Action<bool> callbackVerifying;

    /// <summary>
    /// Read by ItemShopObject as the title for campaign items. Nothing in this class assigns it.
    /// </summary>
    public static string campaignName = string.Empty;

    public static ItemShopManager Instance
    {
        get
        {
            // An existing object named ItemShopManager is reused before the prefab is
            // instantiated. If the found object lacks the component, instance stays null.
            if (instance == null)
            {
                GameObject obj = GameObject.Find("ItemShopManager");

                if (obj == null)
                {
                    obj = Instantiate(ResourcesManager.Load("Prefabs/Shop/ItemShopManager")) as GameObject;

                    obj.name = "ItemShopManager";

                    //Set scale & position
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.localPosition = Vector3.zero;
                }

                instance = obj.GetComponent<ItemShopManager>();
            }

            return instance;
        }
    }

    void Awake()
    {
        // Whichever copy awakes last becomes the cached instance.
        instance = this;
    }

    void OnEnable()
    {
        // Handlers are attached only while the shop is enabled, so store events that arrive while
        // it is inactive are not handled here.
        GoogleIAPEventListener.Instance.OnCompletedQueryInventory += OnReceivedProductListFromPaymentServer;
        GoogleIAPEventListener.Instance.OnSuccessedPurchase += OnBuyFinish;
        GoogleIAPEventListener.Instance.OnFailedPurchase += OnStoreTransactionFailed;
    }

    void OnDisable()
    {
        GoogleIAPEventListener.Instance.OnCompletedQueryInventory -= OnReceivedProductListFromPaymentServer;
        GoogleIAPEventListener.Instance.OnSuccessedPurchase -= OnBuyFinish;
        GoogleIAPEventListener.Instance.OnFailedPurchase -= OnStoreTransactionFailed;
    }

    public void OnClickShowHistory()
    {
        historyPanel.Show();
    }

    public void OnClickShowLegalPanel()
    {
        legalPanel.Show();
    }

    /// <summary>
    /// Checks run in order: store support, then a sold-out limited item (limit_sale &gt; 0 and
    /// remaining_number &lt;= 0, e.g. limit 3 with 0 left), then an unfinished cached transaction.
    /// The first two set a message that is shown instead of the confirm panel. The third leaves
    /// currentMessage empty, so the confirm panel below opens as well as the verify flow.
    /// </summary>
    public void ConfirmPurchase(ItemShopEntity data)
    {
        selectedItemData = data;

        string title = TextDefine.TITLE_CONFIRM_PURCHASE;
        string message = data.name + TextDefine.MESSAGE_CONFIRM_PURCHASE;

        bool isSupported = true;
        isSupported = GoogleIAPEventListener.IsSupported();
        string currentMessage = string.Empty;
        if (!isSupported)
        {
            currentMessage = TextDefine.MESSAGE_PURCHASE_NOT_SUPPORT;
        }
        else if (data.limit_sale > 0 && data.remaining_number <= 0)
        {
            // The {0} placeholder in the text is filled with limit_sale.
            currentMessage = string.Format(TextDefine.MESSAGE_PURCHASE_ITEM_INVALID, data.limit_sale);
        }
        else if (CacheTransactionData.Instance.IsTransactionUnfinish(data.platform_product_id))
        {
            Debug.LogWarning("IsTransactionUnfinish: " + data.platform_product_id);

            // Set before the call, so the OnBuyFinish result for the replayed purchase reaches the
            // verify callback.
            isTransactionVerifying = true;
            TransactionVerify(data.platform_product_id, delegate(bool result) 
            {
                Debug.LogWarning("TransactionVerify Id: " + data.platform_product_id + " - Result: " + result);

                isTransactionVerifying = false;

                if (!result)
                {
                    // A failed verify shows two messages in sequence; the second opens from the
                    // first's close action. The first combines the item name with its point value
                    // and the currency label.
                    MessageBoxCommon.Instance.Show(string.Format(TextDefine.MESSAGE_PURCHASE_ITEM_AWAIT_VERIFY_1, selectedItemData.name, (selectedItemData.point + TextDefine.LABEL_CURRENCY_MAI)),
                        delegate 
                        { 
                            MessageBox.Instance.Hide();

                            MessageBoxCommon.Instance.Show(TextDefine.MESSAGE_PURCHASE_ITEM_AWAIT_VERIFY_2, delegate 
                            {
                                MessageBox.Instance.Hide();
                            });
                        });
                }
                else
                {
                    // A successful verify, or no cached purchase at all, opens the normal confirm
                    // panel whose Yes runs Purchase.
                    buyConfirmPanel.Show(ItemShopConfirm.MessageType.YES_NO, title, message, null, delegate()
                    {
                        Purchase(data.platform_product_id);
                    });
                }
            });
        }

        if (string.IsNullOrEmpty(currentMessage))
        {
            buyConfirmPanel.Show(ItemShopConfirm.MessageType.YES_NO, title, message, null, delegate() 
            {
                Purchase(data.platform_product_id);
            });
        }
        else
        {
            MessageBoxCommon.Instance.Show(currentMessage, delegate { MessageBox.Instance.Hide(); });
        }
    }

    /// <summary>
    /// Loading is switched off in every case. During verification, only success (empty errCode) is
    /// passed on. Outside verification, success shows a single-button result and refreshes the
    /// list. A non-empty errCode shows nothing here.
    /// </summary>
    public void OnBuyFinish(string errCode, string errMessage, DataRow data)
    {
        ScriptLongLoadingManager.Instance.LoadingOff();

        if (isTransactionVerifying)
        {
            if (callbackVerifying != null)
            {
                callbackVerifying(string.IsNullOrEmpty(errCode));
            }
            isTransactionVerifying = false;
        }
        else
        {
            if (string.IsNullOrEmpty(errCode))
            {
                string title = TextDefine.TITLE_BUY_FINISH;
                string message = selectedItemData.name + TextDefine.MESSAGE_BUY_FINISH;

                //Dec remain number of limit shop item
                if (selectedItemData.limit_sale > 0 && selectedItemData.remaining_number > 0)
                {
                    // A local change only, e.g. 2 becomes 1. RefreshShopList then asks the server
                    // for the current list.
                    selectedItemData.remaining_number--;
                }

                buyConfirmPanel.Show(ItemShopConfirm.MessageType.YES, title, message, null, null);

                RefreshShopList();
            }
        }
    }

    /// <summary>
    /// Replays the cached unfinished purchase through the store, and the result comes back via
    /// OnBuyFinish. With no cached purchase, it reports success at once. If callback is null,
    /// nothing further happens.
    /// </summary>
    private void TransactionVerify(string platform_product_id, System.Action<bool> callback)
    {
        callbackVerifying = callback;

        GooglePurchase purchase = CacheTransactionData.Instance.GetTransactionUnfinish(platform_product_id);
        if (purchase != null)
        {
            isTransactionVerifying = true;
            GoogleIAPEventListener.Instance.RequestBuyProduct(purchase);
        }
        else
        {
            if (callbackVerifying != null)
            {
                isTransactionVerifying = false;
                callbackVerifying(true);
            }
        }
    }

    public void RefreshShopList()
    {
        // The same request Show makes. ItemShopObject also uses this as the timeout action for
        // item timers.
        ModuleHandler.API.Shop.GetShopList(GoogleIAPEventListener.Instance.OnReceivedProductList);
    }

    public void OnReceivedProductListFromPaymentServer(string[] productIDs)
    {
        // Maps the store's product IDs to shop entities and rebuilds the grid from them.
        LoadItems(PurchaseDataManager.Instance.GetShopItems(productIDs));
    }

    public void OnStoreTransactionFailed(string jsonString)
    {
        Debug.Log("----- OnStoreTransactionFailed");
        Debug.Log(jsonString);

        ScriptLongLoadingManager.Instance.LoadingOff();

        bool isUserCancelled = false;
        // Any failure other than cancellation reopens the confirm panel with a fail message, and
        // its Yes retries selectedItemData's purchase.
        isUserCancelled = jsonString.Contains(USER_CANCEL_PURCHASE);
        if (!isUserCancelled)
        {
            string title = TextDefine.TITLE_CONFIRM_PURCHASE;
            string message = selectedItemData.name + TextDefine.MESSAGE_PURCHASE_FAIL;

            buyConfirmPanel.Show(ItemShopConfirm.MessageType.YES_NO, title, message, null, delegate()
            {
                Purchase(selectedItemData.platform_product_id);
            });
        }
    }

    public static void LoadPaymentEventListener()
    {
        // Subscribed before init so the init result is received. OnInitIAB unsubscribes itself, so
        // it runs once per call.
        GoogleIAPEventListener.Instance.OnInitIAB += OnInitIAB;
        GoogleIAB.init(AndroidNativeSettings.Instance.base64EncodedPublicKey);
    }

    private static void OnInitIAB(bool result, string error)
    {
        GoogleIAPEventListener.Instance.OnInitIAB -= OnInitIAB;

        // On failure, init is retried with signature auto-verification off. Auto-verification is
        // then switched on and unconsumed products are checked, whatever the result.
        if (!result) 
        {
            GoogleIAB.setAutoVerifySignatures(false);
            GoogleIAB.init(AndroidNativeSettings.Instance.base64EncodedPublicKey);
        }

        GoogleIAB.setAutoVerifySignatures(true);
        GoogleIAPEventListener.Instance.CheckIfThereIsAnyUnconsumedProduct();
    }

    /// <summary>
    /// The callback runs from Hide, including when the back button closes the shop.
    /// </summary>
    public void Show(System.Action callback = null)
    {
        this.callback = callback;

        gameObject.SetActive(true);

        ModuleHandler.API.Shop.GetShopList(GoogleIAPEventListener.Instance.OnReceivedProductList);

        ScriptBackButtonManager.AddHigherPriorityFunction("ItemShop", Hide);
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        ScriptBackButtonManager.Remove("ItemShop");
        
        // The callback is not cleared, so a later Hide without a new Show calls it again.
        if (callback != null) callback();
    }

    private void LoadItems(List<ItemShopEntity> refinePaymentItems)
    {
        // Grid order: each campaign's banner (when show_banner is set) followed by its shopitems.
        // Then come payment items with campaign_id <= 0. Campaign items come only from campaign
        // data, so they are not added twice.
        List<CampaignShopEntity> campaigns = PurchaseDataManager.Instance.CampaignData;

        Utils.DestroyAllChilren(gridItem.transform);
        List<string> productIDs = new List<string>();
        for (int i = 0; i < campaigns.Count; i++)
        {
            if (campaigns[i].show_banner)
            {
                ItemCampaign.CreateItemCampaign(gridItem.transform, campaigns[i]);
            }

            if (campaigns[i].shopitems.Count > 0)
            {
                for (int j = 0; j < campaigns[i].shopitems.Count; j++)
                {
                    GameObject prefabItem = Instantiate(ResourcesManager.Load("Prefabs/Shop/Item")) as GameObject;
                    // Each card is parented under the grid with its scale reset to 1.
                    prefabItem.transform.parent = gridItem.transform;
                    prefabItem.transform.localScale = new Vector3(1, 1, 1);

                    ItemShopObject itemObj = prefabItem.GetComponent<ItemShopObject>();
                    itemObj.Display(campaigns[i].shopitems[j], campaigns);
                    productIDs.Add(campaigns[i].shopitems[j].platform_product_id);
                }
            }
        }

        foreach (var item in refinePaymentItems)
        {
            if (item.campaign_id <= 0)
            {
                GameObject prefabItem = Instantiate(ResourcesManager.Load("Prefabs/Shop/Item")) as GameObject;
                prefabItem.transform.parent = gridItem.transform;
                prefabItem.transform.localScale = new Vector3(1, 1, 1);

                ItemShopObject itemObj = prefabItem.GetComponent<ItemShopObject>();
                itemObj.Display(item, campaigns);
                productIDs.Add(item.platform_product_id);
            }
        }

        // Lays out the new children once all of them are added.
        gridItem.Reposition();
    }

    private void LoadTestData()
    {
        List<ItemShopEntity> data = new List<ItemShopEntity>();

        for (int i = 0; i < 10; i++)
        {
            ItemShopEntity item = new ItemShopEntity();
            data.Add(item);
        }
    }

    /// <summary>
    /// Asks the server whether payment is available first. The confirm panel is hidden on any
    /// response. The store purchase starts only with no error code, non-null data and
    /// payment_server_isvalid set; with an error code, nothing is shown.
    /// </summary>
    void Purchase(string productID)
    {
        ModuleHandler.API.Shop.PaymentStatus(delegate(string errorCode, string errorMessage, DataRow data)
        {
            buyConfirmPanel.Hide();

            if (string.IsNullOrEmpty(errorCode) && data != null)
            {
                PaymentStatusEntity status = (PaymentStatusEntity)data;
                if (status.payment_server_isvalid)
                {
                    DoTransaction(productID);
                }
                else
                {
                    MessageBoxCommon.Instance.Show(status.error, delegate { MessageBox.Instance.Hide(); });
                }
            }
        });
    }

    private void DoTransaction(string productID)
    {
        GoogleIAB.purchaseProduct(productID);

        // The loading overlay appears only on Android. OnBuyFinish or OnStoreTransactionFailed
        // turns it off.
        if (Application.platform == RuntimePlatform.Android)
        {
            ScriptLongLoadingManager.Instance.LoadingShow();
        }
    }

    public void ShowTransactionLaw()
    {
        // On device builds only, opens the page with the login token appended. Elsewhere, nothing
        // happens.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            WebViewManager.Instance.Show(Define.TRANSACTION_LAW_URL + DataManager.loginUserInfo.token, false, false, false, string.Empty);
        }
    }

    public void ShowFundSettlement()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            WebViewManager.Instance.Show(Define.FUND_SETTLEMENT_URL + DataManager.loginUserInfo.token, false, false, false, string.Empty);
        }
    }
}
