/*
 * Connects the Google billing plugin's events to the game's shop and server. OnReceivedProductList
 * stores the server shop list in PurchaseDataManager and queries the store inventory. Purchases
 * still owned and new purchases go to the server through RequestBuyProduct.
 * OnCompletedSendingTransaction marks the matching cached transaction finished and consumes the
 * product, and WaitComsumeComplete holds OnSuccessedPurchase back until the consume result
 * arrives. sentTransaction and areConsuming carry state between these asynchronous steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// google IAP event listener.
/// For Purchase Management
/// </summary>
public class GoogleIAPEventListener : SingletonMonoBehaviour<GoogleIAPEventListener> {

    /// <summary>
    /// Receives the product id of every sku the inventory query returned, or, in the editor, every
    /// identifier from PurchaseDataManager.
    /// </summary>
    public System.Action<string[]> OnCompletedQueryInventory;
    /// <summary>
    /// Raised after a server reply once the consume step has settled, with the server's error code,
    /// message and data, so it also fires when the server reported an error.
    /// </summary>
    public System.Action<string, string, DataRow> OnSuccessedPurchase;
    public System.Action<string> OnFailedPurchase;
    public System.Action<bool, string> OnInitIAB;

    /// <summary>
    /// The purchase most recently handed to the server, and the one consumed after a successful
    /// reply; each later purchase overwrites it.
    /// </summary>
    GooglePurchase sentTransaction;
    /// <summary>
    /// Three-state consume flag: null while a consume is pending, true when it succeeded or none
    /// was needed, false when it failed; WaitComsumeComplete polls it until it is not null.
    /// </summary>
    bool? areConsuming = null;

    /// <summary>
    /// Each handler added here is removed in OnDisable with the same method, so a disabled listener
    /// receives no billing events.
    /// </summary>
    void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
    #region public methods

    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
        if (OnInitIAB != null) { OnInitIAB(true, string.Empty); }
    }
    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
        if (OnInitIAB != null) { OnInitIAB(false, error); }


    }

    #region Buying product method

    /// <summary>
    /// Records the purchase as unfinished in the transaction cache before contacting the server,
    /// then sends the server's item id with the store's response JSON; the reply goes to
    /// OnCompletedSendingTransaction. Callers check that the shop item exists, because item is
    /// dereferenced here.
    /// </summary>
    public void RequestBuyProduct(GooglePurchase purchase)
    {
        ItemShopEntity item = PurchaseDataManager.Instance.GetShopItem(purchase.productId);
        FENVELIX.WelleVik.AbstractDataSerializable<CacheTransactionData>.Instance.SetTransactionsUnfinish(purchase);
        ModuleHandler.API.Shop.BuyProduct(item.id, purchase.ResponseJson, OnCompletedSendingTransaction);
    }

    #endregion

    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {


        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Debug.Log("Purchase Infomation");


        #region check  purchases state

        // Canceled or refunded purchases are consumed without a server call; every other owned
        // purchase is sent to the server again, each resend overwriting sentTransaction.
        for (int i = 0; i < purchases.Count; i++)
        {
            if (purchases[i].purchaseState == GooglePurchase.GooglePurchaseState.Canceled ||
                purchases[i].purchaseState == GooglePurchase.GooglePurchaseState.Refunded)
            {
                GoogleIAB.consumeProduct(purchases[i].productId);
            }
            else
            {
                /**
                 * if product is not completed with invited sever.
                 * Buy server again
                 */
                sentTransaction = purchases[i];

                ItemShopEntity item =
                    PurchaseDataManager.Instance.GetShopItem(purchases[i].productId);


                if (item != null)
                {
                    RequestBuyProduct(purchases[i]);
                }
                else
                {
                    Debug.LogWarning("Item purchasing again not match with data from server! Please check admin tools!");
                }

                Debug.Log("Purchased Item : " + purchases[i].productId + " " + purchases[i].purchaseTime + "\n");
            }
        }

        // Built from skus, not from purchases, so it lists every sku the query returned.
        List<string> purchasedSkus = new List<string>();
        for (int i = 0; i < skus.Count; i++)
        {
            GoogleSkuInfo sku = skus[i];

            purchasedSkus.Add(sku.productId);
            Debug.Log("skusItem : " + skus[i]);
        }


        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);

        #endregion
        if (OnCompletedQueryInventory != null) OnCompletedQueryInventory(purchasedSkus.ToArray());

    }
    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }
    void purchaseSucceededEvent(GooglePurchase purchase)
    {

        Debug.Log("purchaseSucceededEvent: " + purchase);
        sentTransaction = purchase;
        ItemShopEntity item =
            PurchaseDataManager.Instance.GetShopItem(purchase.productId);

        // An unknown product is only logged: no server call is made and OnFailedPurchase is not
        // raised.
        if (item != null)
        {
            // Stock drops locally only for limited items with stock left: remaining_number 2
            // becomes 1, while 0 stays 0.
            if (item.limit_sale > 0 && item.remaining_number > 0) {
                item.remaining_number--;
            }

            RequestBuyProduct(purchase);
        }
        else
        {
            Debug.LogWarning("Item purchase not match with data from server! Please check recheck data!");
        }
    }

    void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
        if (OnFailedPurchase != null) OnFailedPurchase(error);
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        // Setting true releases WaitComsumeComplete; the cached transaction is then marked
        // finished.
        areConsuming = true;
        FENVELIX.WelleVik.AbstractDataSerializable<CacheTransactionData>.Instance.SetTransactionsFinished(purchase);
    }
    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
        // False also releases the wait, so OnSuccessedPurchase still fires after a failed consume.
        areConsuming = false;
    }

    #region for Sending Transaction

    public void OnReceivedProductList(string errCode, string errMessage, DataRow data)
    {
        // A reply with an error code leaves the stored shop data untouched and starts no inventory
        // query.
        if (string.IsNullOrEmpty(errCode))
        {
            Debug.Log("GoogleIAPEventListener : RoughPaymentItems Infomation");

            ItemShopListEntity enity = (ItemShopListEntity)data;

            PurchaseDataManager purchaseDataManager = PurchaseDataManager.Instance;

            purchaseDataManager.CampaignData = new List<CampaignShopEntity>(enity.campaigns);
            purchaseDataManager.RoughPaymentItems = new List<ItemShopEntity>(enity.items);

            // The query covers the platform product id of every item just stored; its result
            // arrives in queryInventorySucceededEvent.
            GoogleIAB.queryInventory(purchaseDataManager.GetPaymentIdentifies());

            // In the Windows or macOS editor the inventory result is also simulated at once from
            // all stored identifiers.
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                QueryInventorySucceededEventForEditor();
            }
        }
    }

    public void OnCompletedSendingTransaction(string errCode, string errMessage, DataRow data)
    {
        Debug.Log("OnCompletedSendingTransaction : " + sentTransaction);
        if (string.IsNullOrEmpty(errCode))
        {
            //トランザクションを送って正常終了したので、INAPPで購入したものを使用済みにして、購入せずに終了などの場合に有効なアイテムが残らないようにする
            PurchaseResultEntity enity = (PurchaseResultEntity)data;
            // キャッシュトランザクション取得
            List<GooglePurchase> purchases = FENVELIX.WelleVik.AbstractDataSerializable<CacheTransactionData>.Instance.GetCachePurchases();

            if (purchases != null)
            {
                // トランザクションコードが一致するものを探す
                GooglePurchase purchase = purchases.Find((GooglePurchase p) =>
                {
                    // Empty transaction codes never match, so a cached purchase without one cannot
                    // be taken for the server's transaction.
                    return !string.IsNullOrEmpty(p.TransactionCode) && (p.TransactionCode == enity.transaction_code);
                });

                if (purchase != null)
                {
                    // ローカルストレージのトランザクション到達済みにセット
                    FENVELIX.WelleVik.AbstractDataSerializable<CacheTransactionData>.Instance.SetTransactionsFinished(purchase);
                    // The cached purchase replaces sentTransaction, so the product consumed below
                    // is the one the server confirmed.
                    sentTransaction = purchase;
                }
            }

            // Reset to null so the coroutine waits for this consume's result; without a product id
            // nothing is consumed and the flag goes straight to true.
            areConsuming = null;
            if (sentTransaction != null && !string.IsNullOrEmpty(sentTransaction.productId))
            {
                GoogleIAB.consumeProduct(sentTransaction.productId);
            }
            else
            {
                areConsuming = true;
            }
            MainMenuManager.Instance.UpdateStatus();

            ItemShopEntity item = PurchaseDataManager.Instance.GetShopItem(sentTransaction.productId);
            // Adjust測定用sdk送信
            if (item != null && enity != null)
            {
                // A payment is reported to Adjust only when the server granted points and supplied
                // a token, passing the shop item's price.
                if (enity.charge_point > 0 && !string.IsNullOrEmpty(enity.adjust_token))
                {
                    Debug.Log("Product ID : " + item.platform_product_id + " Product Price : " + item.price + " Product Desc : " + item.message);
                    AdjustWrapper.SendPayment(item.price, enity.adjust_token);
                }
            }
        }
        else
        {
            // On a server error nothing is consumed, so the flag is set to true and the callback
            // fires without waiting.
            areConsuming = true;
        }

        //areConsumingがnullのときは、たまにコンシュームが帰ってこないので 負荷をかけない様にcoroutineを使ってチェック
        StartCoroutine(WaitComsumeComplete(errCode, errMessage, data));
    }

    /// <summary>
    /// Yields each frame until areConsuming is set by a consume result or by
    /// OnCompletedSendingTransaction, then passes on the server's original reply.
    /// </summary>
    IEnumerator WaitComsumeComplete(string errCode, string errMessage, DataRow data)
    {
        while (areConsuming == null)
        {
            yield return new WaitForEndOfFrame();
        }

        if (OnSuccessedPurchase != null) { OnSuccessedPurchase(errCode, errMessage, data); }
    }

    #endregion

    #endregion

    #region Editor Simulative method

    /// <summary>
    /// Stands in for the store's inventory result in the editor, reporting every identifier from
    /// PurchaseDataManager.
    /// </summary>
    public void QueryInventorySucceededEventForEditor()
    {
        if (OnCompletedQueryInventory != null)
        {
            OnCompletedQueryInventory(PurchaseDataManager.Instance.GetPaymentIdentifies());
        }
    }

    #endregion

    /// <summary>
    /// Any purchase still owned comes back through queryInventorySucceededEvent and is sent to the
    /// server again.
    /// </summary>
    public void CheckIfThereIsAnyUnconsumedProduct()
    {
        Debug.Log("GoogleIAPEventListener : CheckIfThereIsAnyUnconsumedProduct");
        /**
         * Query inventory
         */                            
        GoogleIAB.queryInventory(PurchaseDataManager.Instance.GetPaymentIdentifies());
    }

    //検証用
    public static bool IsSupported()
    {
        return GoogleIAB.areSubscriptionsSupported();
    }
}
