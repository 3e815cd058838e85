/*
 * Builds requests to the server's present controller and turns the JSON replies into entity
 * objects for the caller. Each public method fills a dictionary with the controller key, the
 * function key and positional param entries, then passes it with a reply parser and the caller's
 * callback to the inherited Request. The user-list requests are parsed by ReceiveUserListPresent
 * into a ResponsePresentEntity, and the get and get_list requests by GetPresent into a
 * ReceivedAllPresentEntity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
namespace FENVELIX.WelleVik.API
{
	public sealed class PresentAPI : AbstractAPI
	{
		public PresentAPI() : base()
		{
			
		}
		public void GetUserListPresents(int status, int page, Dictionary<string, object> postData, DelegateHttpCallback callback)
		{
			Dictionary<string, object> http_request_data = new Dictionary<string, object> ();
			http_request_data.Add (KEY_CONTROLLER, "present");
			http_request_data.Add (KEY_FUNCTION, "index");
			// param1 names the filter field and param2 carries its value, so status 2 on page 1
			// sends status, 2, 1 in that order; postData is passed on unchanged.
			http_request_data.Add ("param1", "status");
			http_request_data.Add ("param2", status);
			http_request_data.Add ("param3", page);
			Request (http_request_data, ReceiveUserListPresent, callback, postData);
		}
		
		public void GetAllPresent(DelegateHttpCallback callback)
		{
			Dictionary<string, object> http_request_data = new Dictionary<string, object> ();
			http_request_data.Add (KEY_CONTROLLER, "present");
			http_request_data.Add (KEY_FUNCTION, "get");
			base.Request (http_request_data, GetPresent, callback);
		}
		
		public void ReceiveListPresent(List<PresentEntity> listPresent, DelegateHttpCallback callback)
		{
			
			// A null or empty list returns at once: no request is sent and the callback is not
			// invoked, so a caller waiting on it gets no reply.
			if(listPresent == null || listPresent.Count == 0){
				return;
			}
			List<string> listID = new List<string>();
			foreach(PresentEntity entity in listPresent){
				if(entity != null){
					listID.Add(entity.id.ToString());
				}
			}
			
			// Ids are sent as a JSON array of strings encoded by Utils.EncodeSafeBase64, e.g. ids
			// 5 and 7 become ["5","7"] before encoding; null entries are skipped, so a list
			// holding only nulls still sends an empty array.
			string presentList = Utils.EncodeSafeBase64(MiniJSON.Json.Serialize(listID));
			
			Dictionary<string, object> http_request_data = new Dictionary<string, object> ();
			http_request_data.Add (KEY_CONTROLLER, "present");
			http_request_data.Add (KEY_FUNCTION, "get_list");
			
			Dictionary<string, object> http_post_data = new Dictionary<string, object>();
			http_post_data.Add("present_list", presentList);

			Request(http_request_data, GetPresent, callback, http_post_data);
		}
		
		public void GetOnePresent(int presentID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> http_request_data = new Dictionary<string, object> ();
			http_request_data.Add (KEY_CONTROLLER, "present");
			http_request_data.Add (KEY_FUNCTION, "get");
			http_request_data.Add("param1", presentID);
			base.Request (http_request_data, GetPresent, callback);
		}
		
		public void GetUserListPresentByType(int type, DelegateHttpCallback callback)
		{
			Dictionary<string, object> http_request_data = new Dictionary<string, object> ();
			http_request_data.Add (KEY_CONTROLLER, "present");
			http_request_data.Add (KEY_FUNCTION, "get");
			http_request_data.Add("param1", "type");
			http_request_data.Add("param2", type);
			base.Request (http_request_data, ReceiveUserListPresent, callback);
		}
		
		/// <summary>
		/// Top-level fields map onto ResponsePresentEntity and every element of presents becomes a
		/// PresentEntity; the callback fires only when GetDictData yields a dictionary.
		/// </summary>
		private void ReceiveUserListPresent(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary dict = GetDictData(json, callback);
			ResponsePresentEntity responsePresentEntity = new ResponsePresentEntity();
			if(dict != null){
				responsePresentEntity = Utils.GetObject<ResponsePresentEntity>(dict);
				IList list_present = (IList)dict["presents"];
				List<PresentEntity> listPresents = new List<PresentEntity>();
				if(list_present != null && list_present.Count > 0){
					foreach(IDictionary present in list_present){
						PresentEntity presentEntity =  Utils.GetObject<PresentEntity>(present);
						// A nested entity is attached only when item is non-null; type is then
						// parsed with int.Parse, which throws on a non-numeric value. Type 2
						// attaches an ItemEntity, 3 a CardEntity and 4 a ProductEntity, while 1 or
						// any other value attaches nothing.
						if(present["item"] != null){
							if(int.Parse(present["type"].ToString())== 1){//point
							}
							else if(int.Parse(present["type"].ToString()) == 2){//item
								IDictionary dictItem = (IDictionary)present["item"];
								presentEntity.itemEntity = Utils.GetObject<ItemEntity>(dictItem);
							}
							else if(int.Parse(present["type"].ToString()) == 3){//card
								IDictionary dictCard = (IDictionary)present["item"];
								presentEntity.cardEntity = Utils.GetObject<CardEntity>(dictCard);
							}
							else if(int.Parse(present["type"].ToString()) == 4){//product
								IDictionary dictProduct = (IDictionary)present["item"];
								presentEntity.productEntity = Utils.GetObject<ProductEntity>(dictProduct);
							}
						}
						
						listPresents.Add(presentEntity);
					}
				}
				// A null or empty presents array still leaves an empty list here rather than null.
				responsePresentEntity.presents = listPresents;
				if(callback != null){
					callback(null, null, responsePresentEntity);
				}
			}
		}
		/// <summary>
		/// The card_combination and present_retrive_list arrays are rebuilt into typed lists only
		/// when their key is present; an absent key leaves that field as Utils.GetObject set it.
		/// </summary>
		private void GetPresent(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary dict = GetDictData(json, callback);
			if(dict != null){
				ReceivedAllPresentEntity presentEntity = Utils.GetObject<ReceivedAllPresentEntity>(dict);
				
				if(dict.Contains("card_combination")){
					IList listCard = (IList)dict["card_combination"];
					
					List<HorseEntity> listCardEntity = new List<HorseEntity>();
					if(listCard != null && listCard.Count> 0){
						foreach(IDictionary card in listCard){
							HorseEntity cardEntity =  Utils.GetObject<HorseEntity>(card);
							if(card.Contains("horse_after_combination")){
								cardEntity.horse_after_combination = Utils.GetObject<HorseEntity>((IDictionary)card["horse_after_combination"]);
							}
							listCardEntity.Add(cardEntity);
						}
					}
					presentEntity.card_combination_list = listCardEntity;
				}
				if(dict.Contains("present_retrive_list")){
					IList present_retrive_list = (IList)dict["present_retrive_list"];
					List<PresentEntity> listPresents = new List<PresentEntity>();
					if(present_retrive_list != null && present_retrive_list.Count > 0){
						foreach(IDictionary present in present_retrive_list){
							PresentEntity presentEntityTemp =  Utils.GetObject<PresentEntity>(present);
							// Same type dispatch as in ReceiveUserListPresent: 2 item, 3 card, 4
							// product, and type 1 or an unknown type gets no nested entity.
							if(present["item"] != null){
								if(int.Parse(present["type"].ToString())== 1){//point
									
								}
								else if(int.Parse(present["type"].ToString()) == 2){//item
									IDictionary dictItem = (IDictionary)present["item"];
									presentEntityTemp.itemEntity = Utils.GetObject<ItemEntity>(dictItem);
								}
								else if(int.Parse(present["type"].ToString()) == 3){//card
									IDictionary dictCard = (IDictionary)present["item"];
									presentEntityTemp.cardEntity = Utils.GetObject<CardEntity>(dictCard);
								}
								else if(int.Parse(present["type"].ToString()) == 4){//product
									IDictionary dictProduct = (IDictionary)present["item"];
									presentEntityTemp.productEntity = Utils.GetObject<ProductEntity>(dictProduct);
								}
							}
							
							listPresents.Add(presentEntityTemp);
						}
					}
					presentEntity.retrived_list = listPresents;
				}
				// Cleared first so it stays null unless message holds a dictionary; the as cast
				// also gives null for a message of any other shape.
				presentEntity.message_error_dict = null;
				if(dict.Contains("message")){
					presentEntity.message_error_dict = (dict["message"] as IDictionary) ;
				}
				callback(null, null, presentEntity);
			}
		}
		private void GetOnePresent(IDictionary json, DelegateHttpCallback callback)
		{
			DispatchToDataRow<ProductEntity> (json, callback);
		}
	}
}
