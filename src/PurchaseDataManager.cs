/*
 * Holds the server's shop list and campaign data and looks items up by their store product id.
 * LoadProductListFromGameserver requests the list, and OnReceivedProductList stores copies of it
 * and then loads the payment event listener. The lookups scan roughPaymentItems in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurchaseDataManager : SingletonMonoBehaviour<PurchaseDataManager> {

	List<ItemShopEntity> roughPaymentItems = new List<ItemShopEntity>();
	List<ItemShopEntity> refinePaymentItems = new List<ItemShopEntity>();
	List<CampaignShopEntity> campaignData = new List<CampaignShopEntity>();

	public List<ItemShopEntity> RoughPaymentItems {
		set {
			roughPaymentItems = value;
		}
		get{ return roughPaymentItems; }
	}

	public List<CampaignShopEntity> CampaignData {
		set {
			campaignData = value;
		}
		get{ return campaignData; }
	}

	public List<ItemShopEntity> RefinePaymentItems {
		get{ return refinePaymentItems; }
	}

	public void OnReceivedProductList(string errCode, string errMessage, DataRow data)
	{
		// An error reply leaves the previous lists in place.
		if (string.IsNullOrEmpty(errCode))
		{
			Debug.Log("PurchaseDataManager : RoughPaymentItems Infomation");

			ItemShopListEntity enity = (ItemShopListEntity)data;

			campaignData = new List<CampaignShopEntity>(enity.campaigns);
			roughPaymentItems = new List<ItemShopEntity>(enity.items);

			// load event listener
			ItemShopManager.LoadPaymentEventListener ();
		}
	}

	/// <summary>
	/// Matching is an exact, case-sensitive string comparison against each given id.
	/// </summary>
	bool IsValidItem(string[] productIDs, ItemShopEntity item)
	{
		foreach (string productID in productIDs)
		{
			if (item.platform_product_id.Equals(productID))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps the order of the stored items, not of productIDs: ids b, a against items a, b, c
	/// return a then b.
	/// </summary>
	public List<ItemShopEntity> GetShopItems(string[] productIDs)
	{
		var items = new List<ItemShopEntity>();

		for (int i = 0; i < roughPaymentItems.Count; ++i)
		{
			ItemShopEntity item = roughPaymentItems[i];

			if (IsValidItem(productIDs, item))
			{
				items.Add(item);
			}
		}
		return items;
	}

	/// <summary>
	/// Returns the first item with the given product id, or null when none matches.
	/// </summary>
	public ItemShopEntity GetShopItem(string productID)
	{
		
		for (int i = 0; i < roughPaymentItems.Count; ++i)
		{
			if (roughPaymentItems[i].platform_product_id.Equals(productID))
			{
				return roughPaymentItems[i];
			}
		}
		return null;
	}

	//---------------------
	// google play用
	public string[] GetPaymentIdentifies()
	{
		// One identifier per stored item, in list order, duplicates included.
		List<string> itemList = new List<string>();
		
		for (int i = 0; i < roughPaymentItems.Count; ++i)
		{
			Debug.Log(roughPaymentItems[i].name+" "+roughPaymentItems[i].platform_product_id);
			itemList.Add(roughPaymentItems[i].platform_product_id);
		}
		return itemList.ToArray();
	}

	public void LoadProductListFromGameserver()
	{
		ModuleHandler.API.Shop.GetShopList(OnReceivedProductList);
	}
}
