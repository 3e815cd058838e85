/*
 * Saves Google Play purchases, keyed by product and order id, and tracks each one through
 * AwaitConfirm, Verifying and Finished. The setters look up the cached record that matches a
 * purchase (or build a new one), change its result and save the list through the base class's
 * Serializable(). GetCachePurchases rebuilds GooglePurchase objects from every record not yet
 * Finished, and GetTransactionUnfinish searches that list by product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using AnimationOrTween;

using FENVELIX.WelleVik;

[Serializable]
public class CacheTransactionData :
    AbstractDataSerializable<CacheTransactionData>
{
    public enum TransactionResult
    {
        AwaitConfirm,
        Verifying,
        Finished
    }

    [Serializable]
    public class CacheData
    {
        public string productIdentifier;
        public string transactionIdentifier;
        public string base64EncodedTransactionReceipt;
        public string transactionState;
        public TransactionResult transactionResult;

        public CacheData(GooglePurchase transaction)
        {
            this.productIdentifier = transaction.productId;
            this.base64EncodedTransactionReceipt = transaction.ResponseJson;
            this.transactionIdentifier = transaction.orderId;
            this.transactionState = transaction.purchaseState.ToString();
            // A new record starts as AwaitConfirm and becomes Verifying or Finished only through
            // the setters below.
            this.transactionResult = TransactionResult.AwaitConfirm;
        }

        public override string ToString()
        {
            return string.Join("\n", new[]
            {
                productIdentifier,
                transactionIdentifier,
                base64EncodedTransactionReceipt,
                transactionState,
                transactionResult.ToString(),
            });
        }
    }

    private List<CacheData> _cacheInfo = new List<CacheData>();

    protected override string FileName
    {
        get { return "CacheTransactionData"; }
    }

    public CacheTransactionData()
        : base()
    { }

    public CacheTransactionData(SerializationInfo info, StreamingContext ctxt)
        : base(info, ctxt)
    { }

    /// <summary>
    /// Returns the stored record whose product and order id both match, so changes to it alter the
    /// cached list directly; otherwise it returns a new record that is not yet stored.
    /// </summary>
    private CacheData GetTransaction(GooglePurchase transaction)
    {
        CacheData data = new CacheData(transaction);
        CacheData dataUnique = GetUniqueTransaction(data);

        return dataUnique ?? data;
    }

    private List<CacheData> GetListTransaction(CacheData data)
    {
        return _cacheInfo.FindAll(p => p.productIdentifier == data.productIdentifier);
    }

    private CacheData GetUniqueTransaction(CacheData data)
    {
        var lst = GetListTransaction(data);
        return lst != null ? lst.Find(tran => tran.transactionIdentifier == data.transactionIdentifier) : null;
    }

    private void AddOrSetTransaction(CacheData data)
    {
        // A new record is appended to the list; a record already in the list is the stored
        // instance the caller already changed, so in both cases the save below writes the current
        // state.
        CacheData dataUnique = GetUniqueTransaction(data);

        if (dataUnique == null)
        {
            _cacheInfo.Add(data);
        }
        else
        {
            dataUnique = data;
        }

        Serializable();
    }

    public void SetTransactionsUnfinish(GooglePurchase transaction)
    {
        CacheData data = GetTransaction(transaction);
        data.transactionResult = TransactionResult.Verifying;
        AddOrSetTransaction(data);
    }

    public void SetTransactionsFinished(GooglePurchase transaction)
    {
        CacheData data = GetTransaction(transaction);
        data.transactionResult = TransactionResult.Finished;
        AddOrSetTransaction(data);
    }

    public bool IsTransactionUnfinish(GooglePurchase transaction)
    {
        // A purchase that is not in the cache yields a fresh AwaitConfirm record, so the answer is
        // false.
        CacheData data = GetTransaction(transaction);

        return data == null
            ? false
            : data.transactionResult == TransactionResult.Verifying
        ;
    }

    public bool IsTransactionUnfinish(string productIdentifier)
    {
        // Matches on product only: true if any cached record of that product is still Verifying.
        return _cacheInfo != null
            && _cacheInfo.Find(p => p.productIdentifier == productIdentifier
                && p.transactionResult == TransactionResult.Verifying) != null;
    }

    public GooglePurchase GetTransactionUnfinish(string productIdentifier)
    {
        // Returns the first non-Finished cached purchase of the product, including ones still
        // AwaitConfirm, or null when there is none.
        return GetCachePurchases().Find(p => p.productId == productIdentifier);
    }

    public List<GooglePurchase> GetCachePurchases()
    {
        List<GooglePurchase> lst = new List<GooglePurchase>();

        foreach (var data in _cacheInfo)
        {
            if (data.transactionResult == TransactionResult.Finished)
            {
                continue;
            }

            GooglePurchase.GooglePurchaseState state;

            // The state was stored as the enum's ToString text; text that is not a defined name
            // falls back to the enum's zero value instead of letting Enum.Parse throw.
            if (Enum.IsDefined(typeof(GooglePurchase.GooglePurchaseState), data.transactionState))
            {
                state = (GooglePurchase.GooglePurchaseState)Enum.Parse(typeof(GooglePurchase.GooglePurchaseState), data.transactionState);
            }
            else
            {
                state = (GooglePurchase.GooglePurchaseState)0;
            }
            
            GooglePurchase transaction = new GooglePurchase(
                data.transactionIdentifier,
                data.productIdentifier,
                state,
                data.base64EncodedTransactionReceipt
            );

            lst.Add(transaction);
        }

        return lst;
    }
}
