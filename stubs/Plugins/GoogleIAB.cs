// Replaces prime31 Google in-app billing (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo, Prime31.Utils): billing answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public enum GooglePurchaseState
    {
        Purchased,
        Canceled,
        Refunded
    }

    public string orderId;
    public string productId;
    public long purchaseTime;
    public GooglePurchaseState purchaseState;

    public string ResponseJson { get; private set; }

    public string TransactionCode
    {
        get { return orderId; }
    }

    public GooglePurchase(string orderId, string productId, GooglePurchaseState purchaseState, string responseJson)
    {
        this.orderId = orderId;
        this.productId = productId;
        this.purchaseState = purchaseState;
        ResponseJson = responseJson;
    }

    public override string ToString()
    {
        return string.Format("<GooglePurchase> orderId: {0}, productId: {1}, purchaseState: {2}", orderId, productId, purchaseState);
    }
}

public class GoogleSkuInfo
{
    public string productId;
    public string title;
    public string price;

    public override string ToString()
    {
        return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, price: {2}", productId, title, price);
    }
}

public static class GoogleIAB
{
    private static bool nextPurchaseSucceeds;
    private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

    // For tests only: the next purchaseProduct succeeds (one purchase).
    public static void SetNextPurchaseSucceeds()
    {
        nextPurchaseSucceeds = true;
    }

    public static void init(string publicKey)
    {
        // Billing is reported as supported on the next frame, whatever the key. prime31 raises
        // billingNotSupportedEvent instead when the device or store lacks billing.
        Engine.Post(GoogleIABManager.RaiseBillingSupported);
    }

    /// <summary>
    /// shouldVerify is ignored. No signature is checked here, and none is ever produced.
    /// </summary>
    public static void setAutoVerifySignatures(bool shouldVerify)
    {
    }

    // billing is there (init reports it supported); purchases still fail unless a test allows one
    public static bool areSubscriptionsSupported()
    {
        return true;
    }

    public static void queryInventory(string[] skus)
    {
        List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
        List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
        foreach (string sku in skus ?? new string[0])
        {
            // Every requested SKU comes back with its own id as title and the same fixed price,
            // whether or not such a product exists. Google Play returns details only for SKUs it
            // knows.
            infos.Add(new GoogleSkuInfo { productId = sku, title = sku, price = "¥0" });
        }
        Engine.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, infos));
    }

    public static void purchaseProduct(string sku)
    {
        if (!nextPurchaseSucceeds)
        {
            Engine.Post(() => GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 3:Billing Unavailable)", 3));
            return;
        }
        nextPurchaseSucceeds = false;
        string orderId = "GPA.0000-" + Guid.NewGuid().ToString("N").Substring(0, 12);
        long time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        Dictionary<string, object> receipt = new Dictionary<string, object>
        {
            { "orderId", orderId },
            { "productId", sku },
            { "purchaseTime", time },
            { "purchaseState", 0 },
            { "purchaseToken", Guid.NewGuid().ToString("N") }
        };
        GooglePurchase purchase = new GooglePurchase(orderId, sku, GooglePurchase.GooglePurchaseState.Purchased, MiniJSON.Json.Serialize(receipt));
        purchase.purchaseTime = time;
        owned.Add(purchase);
        Engine.Post(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = owned.Find(p => p.productId == sku);
        if (purchase == null)
        {
            Engine.Post(() => GoogleIABManager.RaiseConsumeFailed("Item not owned: " + sku));
            return;
        }
        owned.Remove(purchase);
        Engine.Post(() => GoogleIABManager.RaiseConsumeSucceeded(purchase));
    }
}

public class GoogleIABManager : MonoBehaviour
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void RaiseBillingSupported()
    {
        if (billingSupportedEvent != null)
        {
            billingSupportedEvent();
        }
    }

    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null)
        {
            queryInventorySucceededEvent(purchases, skus);
        }
    }

    internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
    {
        if (purchaseCompleteAwaitingVerificationEvent != null)
        {
            // The signature argument is always empty. prime31 passes the signature Google signed
            // the purchase data with.
            purchaseCompleteAwaitingVerificationEvent(purchase.ResponseJson, string.Empty);
        }
        if (purchaseSucceededEvent != null)
        {
            purchaseSucceededEvent(purchase);
        }
    }

    internal static void RaisePurchaseFailed(string error, int response)
    {
        if (purchaseFailedEvent != null)
        {
            purchaseFailedEvent(error, response);
        }
    }

    internal static void RaiseConsumeSucceeded(GooglePurchase purchase)
    {
        if (consumePurchaseSucceededEvent != null)
        {
            consumePurchaseSucceededEvent(purchase);
        }
    }

    internal static void RaiseConsumeFailed(string error)
    {
        if (consumePurchaseFailedEvent != null)
        {
            consumePurchaseFailedEvent(error);
        }
    }
}

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            if (obj is IEnumerable && !(obj is string))
            {
                foreach (object item in (IEnumerable)obj)
                {
                    Debug.Log(item);
                }
            }
            else
            {
                Debug.Log(obj);
            }
        }
    }
}
