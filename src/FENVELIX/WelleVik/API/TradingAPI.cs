/*
 * Covers item, gacha and selling requests. Most methods only fill controller, function and param
 * entries and hand the caller's DelegateHttpCallbackDictionary straight to Request, so the caller
 * receives the raw response dictionary. The full gacha list goes through a typed request whose
 * handler extracts the list_gacha entries. Both sell methods share one handler, which reports
 * success with a HorseEntity holding only the confirm_key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENVELIX.WelleVik.API{
	//トレードAPIクラス
	public sealed class TradingAPI:AbstractAPI{
		//コンストラクター
		public TradingAPI(){}

		//ショップアイテムの取得
		public void GetShopItemList(DelegateHttpCallbackDictionary callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","shop");//controller
			param.Add ("function","list_items");//function	
			base.Request(param,callback);
		}
		//ガチャデータの取得
		public void GetGachaItemList(DelegateHttpCallbackDictionary callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","gacha");//controller
			param.Add ("function","cardbox");//function
			// The gacha/cardbox requests pick their operation through param1: list_gacha, lineup
			// or draw_got.
			param.Add ("param1", "list_gacha");
			//ガチャ一覧の取得
			base.Request(param,callback);
		}
		//ガチャ商品の取得
		public void GetGachaRewardList(string itemID, DelegateHttpCallbackDictionary callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","gacha");//controller
			param.Add ("function","cardbox");//function
			param.Add ("param1", "lineup");
			param.Add ("param2", itemID);
			//ラインナップの取得
			base.Request(param,callback);
		}
		//CPでガチャを購入
		public void PurchaseGachaWithCP(string itemID, DelegateHttpCallbackDictionary callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","gacha");//controller
			param.Add ("function","cardbox");//function
			param.Add ("param1", "draw_got");
			param.Add ("param2", itemID);
			// param3 marks the payment type: "1" here for CP, and "2" in the ticket variant, which
			// also targets card/box instead of gacha/cardbox.
			param.Add ("param3", "1");
			//アイテム購入
			base.Request(param,callback);
		}
		//ガチャチケットでガチャを購入
		public void PurchaseGachaWithTicket(string itemID, DelegateHttpCallbackDictionary callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","card");//controller
			param.Add ("function","box");//function
			param.Add ("param1", "draw_got");
			param.Add ("param2", itemID);
			param.Add ("param3", "2");
			//アイテム購入
			base.Request(param,callback);
		}
		//CPでアイテムを購入
		public void PurchaseItemWithCP(string itemID, string  number, DelegateHttpCallbackDictionary callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","shop");//controller
			param.Add ("function","buy_item");//function
			param.Add ("param1", itemID);
			// number is sent as the string it arrives in, with no conversion.
			param.Add ("param2", number);
			//アイテム購入
			base.Request(param,callback);
		}
		public void GetListGachaAll(DelegateHttpCallback<GachaItemEntity> callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","gacha");//controller
			param.Add ("function","list_gacha_all");//function	

			base.Request<GachaItemEntity>(param, new DelegateHttpReceive<GachaItemEntity>(OnGetGachaData),callback);
		}

		//馬を売る
		public void SellHorse(List<int> listCardID, DelegateHttpCallback callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","horse");//controller
			param.Add ("function","sell_horse");//function
			// Joins the ids with commas, so [3, 7, 9] becomes "3,7,9". A single id is sent alone
			// and an empty list sends an empty string. The key actually sent is "param".
			string param3 = string.Empty;
			if (listCardID.Count == 1) {
				param3 = listCardID [0].ToString ();
			} else if (listCardID.Count > 1) {
				param3 = listCardID [0].ToString ();
				for (int i = 1; i < listCardID.Count; i++) {
					param3 = param3 + "," + listCardID [i];
				}
			}
			param.Add ("param", param3);
			Request(param, new DelegateHttpReceive (OnSellHorseReceiveData), callback);
		}
		//カードを売る
		public void SellCard(List<int> listCardID, DelegateHttpCallback callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","card");//controller
			param.Add ("function","sell_card");//function
			string param3 = string.Empty;
			if (listCardID.Count == 1) {
				param3 = listCardID [0].ToString ();
			} else if (listCardID.Count > 1) {
				param3 = listCardID [0].ToString ();
				for (int i = 1; i < listCardID.Count; i++) {
					param3 = param3 + "," + listCardID [i];
				}
			}
			param.Add ("param", param3);
			// Card sales reuse the horse-sale handler, so they also return a HorseEntity carrying
			// the confirm_key.
			Request(param, new DelegateHttpReceive (OnSellHorseReceiveData), callback);
		}

		private void OnGetGachaData(System.Collections.IDictionary json, DelegateHttpCallback<GachaItemEntity> callback){
			// Only the array under list_gacha in the response is turned into GachaItemEntity
			// objects.
			DispatchToListFromKey<GachaItemEntity> (json, "list_gacha", callback);
		}

		private void OnSellHorseReceiveData(System.Collections.IDictionary json,DelegateHttpCallback callback){
			// Compares against the literal "success" and reads the "status" and "error" keys
			// directly, not through the TextDefine constants used in the shop handler.
			if (json ["status"].ToString() == "success") {
				HorseEntity horse = new HorseEntity ();
				// Only confirm_key is set; no other field of the returned HorseEntity is filled
				// from the response.
				horse.confirm_key = json ["confirm_key"].ToString ();
				if (callback != null) {
					callback (null, null, horse);
				}
			} else {
				if(callback!=null){
					// On failure, the error and status strings go to the callback with a null
					// result.
					callback(json ["error"].ToString(),json ["status"].ToString(), null);
				}
			}
		}
	}
}
