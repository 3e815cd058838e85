/*
 * Requests horse breeding data from the server: recommended pairings, a paged list of partner
 * candidates, and previews of pairing a horse with another horse or with a card. Each public
 * method fills controller, function and param entries and passes them to the base Request with a
 * private handler. The two pairing previews send the logged-in user's turn_key and copy the
 * response's confirm_key into the returned entity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENVELIX.WelleVik.API{
	public sealed class StallionAPI:AbstractAPI{
		public StallionAPI(){}

		public void GetRecommendStallion(DelegateHttpCallback callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","horse");//controller
			param.Add ("function","recommend_combination");//function	
			
			base.Request(param,new DelegateHttpReceive(OnGetRecommendStallion),callback);
		}

		public void GetListStallion(int horseID, int page, DelegateHttpCallback callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","horse");//controller
			param.Add ("function","target_list");//function	
			param.Add ("param1", horseID);	
			param.Add ("param2", page);	
			
			base.Request(param,new DelegateHttpReceive(OnGetListStallion),callback);
		}

		public void GetHorseCombinationHorseInfo(int horseId1, int horseId2, int userMoney, int point, DelegateHttpCallback callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","breeding/breed");//controller
			param.Add ("function","horse_to_horse");//function	
			// param1 and param3 are always 1. The two horse ids go in param2 and param4, and the
			// user's turn_key in param5.
			param.Add ("param1", 1);	
			param.Add ("param2", horseId1);
			param.Add ("param3", 1);	
			param.Add ("param4", horseId2);
			// DataManager.loginUserInfo must already be set, since turn_key is read from it when
			// the request is built.
			param.Add ("param5", DataManager.loginUserInfo.turn_key);	

			base.Request(param,new DelegateHttpReceive(OnGetHorseCombinationHorse),callback);
		}

		public void GetHorseCombinationCardInfo(int horseId, int cardId, int cardCount, DelegateHttpCallback callback){
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("controller","breeding/breed");//controller
			param.Add ("function","horse_to_card");//function	
			param.Add ("param1", horseId);	
			param.Add ("param2", cardId);
			// Same turn_key requirement as the horse-to-horse request.
			param.Add ("param3", DataManager.loginUserInfo.turn_key);	
			
			base.Request(param,new DelegateHttpReceive(OnGetHorseCombinationCard),callback);
		}

		private void OnGetHorseCombinationHorse(System.Collections.IDictionary json,DelegateHttpCallback callback){
			System.Collections.IDictionary objectdata = GetDictData (json, callback);
			if (objectdata != null) {
				StallionEntity stallion = new StallionEntity ();
				
				// The same data dictionary is mapped twice, into the StallionEntity and into its
				// nested HorseEntity. The StallionEntity constructed just above is replaced by
				// this result.
				stallion = Utils.GetObject<StallionEntity> (objectdata);
				stallion.horseData = Utils.GetObject<HorseEntity> (objectdata);
				// confirm_key is read from the top-level response, not from the data section.
				stallion.confirm_key = json["confirm_key"].ToString();

				if (callback != null) {
					callback (null, null, stallion);
				}
			}
		}

		private void OnGetHorseCombinationCard(System.Collections.IDictionary json,DelegateHttpCallback callback){
			System.Collections.IDictionary objectdata = GetDictData (json, callback);
			if (objectdata != null) {
				StallionEntity stallion = new StallionEntity ();
				
				stallion = Utils.GetObject<StallionEntity> (objectdata);
				stallion.confirm_key = json["confirm_key"].ToString();
				if (callback != null) {
					callback (null, null, stallion);
				}
			}
		}

		private void OnGetListStallion(System.Collections.IDictionary json,DelegateHttpCallback callback){
			System.Collections.IDictionary objectdata = GetDictData (json, callback);
			if (objectdata != null) {
				System.Collections.IList ListData = (System.Collections.IList)objectdata["records"];
				// The callback runs once per record. Each entity carries the list's page,
				// total_page and total_records as strings, and an empty records list means the
				// callback is never called.
				foreach (System.Collections.IDictionary dictObj in ListData) {
					StallionEntity stallion = new StallionEntity ();
					stallion = Utils.GetObject<StallionEntity> (dictObj);
					stallion.page = objectdata["page"].ToString();
					stallion.total_page = objectdata["total_page"].ToString();
					stallion.total_records = objectdata["total_records"].ToString();
					if (callback != null) {
						callback (null, null, stallion);
					}
				}
			}
		}
		private void OnGetRecommendStallion(System.Collections.IDictionary json,DelegateHttpCallback callback){
			// Mapping the data section into StallionEntity rows is left to the base
			// DispatchToDataRow.
			DispatchToDataRow<StallionEntity> (json, callback);
		}		
	}
}
