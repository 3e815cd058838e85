/*
 * Wraps the server's shop actions. Each public method puts a controller and function name into a
 * parameter dictionary. It passes that dictionary to the base Request, or to RequestWithConfirmkey
 * for purchases, along with a private handler. The handler turns the JSON response into entities
 * for the caller's callback. The product-list and sale-timer handlers also write timing values
 * into DataManager, so anything reading those fields depends on these requests having completed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FENVELIX.WelleVik.API{
	public sealed class ShopAPI:AbstractAPI{
		//コンストラクター
		public ShopAPI(){}
		//商品リストの取得
		public void GetShopList(DelegateHttpCallback callback){
			// The controller/function pair selects the server action; every request in this class
			// builds its parameters the same way.
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","shop");
			param.Add ("function","list_products");
			
			base.Request(param,new DelegateHttpReceive(OnGetShopList),callback);
		}//商品リストを取得
		private void OnGetShopList(System.Collections.IDictionary json,DelegateHttpCallback callback){
			System.Collections.IDictionary objectdata = GetDictData (json, callback);
			if (objectdata != null) {
				DataManager.lastUpdateShopList = Time.realtimeSinceStartup;
				var itemshoplist = new ItemShopListEntity();
				// Each campaign's products are converted twice, once into that campaign's own
				// shopitems and once into the flat items list. As a result, items holds campaign
				// products as well as the plain product_list entries.
				if (objectdata ["campaign_list"] != null) {
					var dataTotalCampain = objectdata ["campaign_list"] as System.Collections.IList;
					itemshoplist.campaigns = Utils.GetList<CampaignShopEntity> (dataTotalCampain);
					
					for (int i = 0; i < dataTotalCampain.Count; i++) {
						var dictCampaign = dataTotalCampain [i] as System.Collections.IDictionary;
						var listProducts = dictCampaign ["product_list"] as System.Collections.IList;
						itemshoplist.campaigns [i].shopitems.AddRange (Utils.GetList<ItemShopEntity> (listProducts));
						itemshoplist.items.AddRange(Utils.GetList<ItemShopEntity> (listProducts));
					}
				}

				if (objectdata ["product_list"] != null) {
					var dataTotalProduct = objectdata ["product_list"] as System.Collections.IList;
					itemshoplist.items.AddRange(Utils.GetList<ItemShopEntity> (dataTotalProduct));
				}

				// Finds the shortest positive remain_time across all items; zero or negative
				// values are skipped. Example: remain times 0, 120 and 45 give 45. If none is
				// positive, the MaxValue sentinel is turned into 0.
				float remainTime = float.MaxValue;
				foreach (var item in itemshoplist.items) {
					if(item.remain_time > 0 && item.remain_time < remainTime ){
						remainTime = item.remain_time;
					}
				}
				if(remainTime == float.MaxValue){
					remainTime = 0;
				}
				DataManager.campaignTimer = remainTime;
				if (callback != null) {
					callback (null, null, itemshoplist);
				}
			}
		}
		//商品履歴を取得
		public void GetShopHistory(int page, DelegateHttpCallback callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","shop");
			param.Add ("function","payment_log");
			param.Add ("page", page);
			
			base.Request(param,new DelegateHttpReceive(OnGetShopHistory),callback);
		}
		private void OnGetShopHistory(System.Collections.IDictionary json, DelegateHttpCallback callback){
			System.Collections.IDictionary objectdata = GetDictData (json, callback);
			if (objectdata != null) {
				var paymentHistory = Utils.GetObject<PaymentHistoryEntity>(objectdata);
				// payments is filled only when payment_list is present; otherwise it keeps
				// whatever GetObject produced.
				if(objectdata.Contains("payment_list")){
					paymentHistory.payments = Utils.GetList<ItemHistoryEntity> (objectdata ["payment_list"] as System.Collections.IList);
				}
				
				if (callback != null) {
					callback(null, null, paymentHistory);
				}
			}
		}
		//商品購入
		public void BuyProduct (string productId, string recept, DelegateHttpCallback callback){
			Dictionary<string, object> dataParams = new Dictionary<string, object> ();
			dataParams.Add("controller", "shop");
			dataParams.Add("function", "buy_product");
			dataParams.Add("param1", productId);
			
			Dictionary<string, object> data = new Dictionary<string, object> ();
			// The receipt is encoded with Utils.EncodeSafeBase64 and sent in a separate data
			// dictionary, not among the controller parameters.
			data.Add ("receipt", Utils.EncodeSafeBase64(recept));
			
			RequestWithConfirmkey (dataParams, new DelegateHttpReceive (OnBuyProduct), callback, data);
		}
		private void OnBuyProduct(System.Collections.IDictionary json,DelegateHttpCallback callback){
			DispatchToDataRow<PurchaseResultEntity> (json, callback);
		}
		//結果取得
		public void PaymentStatus(DelegateHttpCallback callback){
			Dictionary<string, object> dataParams = new Dictionary<string, object> ();
			dataParams.Add("controller", "shop");
			dataParams.Add("function", "payment_status");
			
			base.Request(dataParams,new DelegateHttpReceive(OnPaymentStatus),callback);
		}
		private void OnPaymentStatus(System.Collections.IDictionary json,DelegateHttpCallback callback){
			DispatchToDataRow<PaymentStatusEntity> (json, callback);
		}
		//特売用タイマーの取得
		public void GetSaleTimeShopItem(DelegateHttpCallback callback = null){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","shop_item");
			param.Add ("function","get_sale_time");
			
			base.Request(param,new DelegateHttpReceive(OnGetSaleTimeShopItem),callback);
		}
		//OnGetSaleTimeCallback
		private void OnGetSaleTimeShopItem(System.Collections.IDictionary json, DelegateHttpCallback callback){
			// This handler reads the status directly instead of calling GetDictData. On success it
			// never invokes the callback, so its only output is the DataManager fields.
			if (json [TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS) {
				DataManager.lastShopItemLayoutUpdate= Time.realtimeSinceStartup;
				// Both timers are reset first, so a response without sale_status, or with
				// sale_status false, leaves them at 0.
				DataManager.lastShopItemListUpdateMin = 0;
				DataManager.saleShopItemTimer = 0;
				var tmpData = (System.Collections.IDictionary) json [TextDefine.HTTP.DATA];
				if(tmpData.Contains("sale_status")){
					bool isSale = bool.Parse(tmpData["sale_status"].ToString());
					if(isSale){
						DataManager.saleShopItemTimer = long.Parse(tmpData["sale_time"].ToString());
						List<long> listTime = new List<long>();
						// sale_time becomes a candidate only when positive, whereas every item
						// count_down is added as it is.
						if(DataManager.saleShopItemTimer > 0){
							listTime.Add(DataManager.saleShopItemTimer);
						}
						if(tmpData["sale_items"] is System.Collections.IList){
							var listSaleItem = tmpData["sale_items"] as System.Collections.IList;
							foreach (var item in listSaleItem) {
								var saleItem = item as System.Collections.IDictionary;
								listTime.Add(long.Parse(saleItem["count_down"].ToString()));
							}
						}
						// The smallest candidate wins. Example: sale_time 300 with count_downs 120
						// and 600 gives 120, while sale_time 0 with no sale_items gives 0.
						DataManager.lastShopItemListUpdateMin = listTime.Count > 0 ? listTime.Min() : 0;
					}
				}
			} else {
				if(callback!=null){
					// On failure, the error text and status string go to the callback with a null
					// result.
					callback(json [TextDefine.HTTP.ERROR].ToString(),json [TextDefine.HTTP.STATUS].ToString(), null);
				}
			}
		}
	}
}
