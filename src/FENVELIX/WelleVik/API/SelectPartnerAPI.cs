/*
 * Requests for choosing training partners. GetListTrainingPartner and GetBestOwnerPartner both
 * post the user_card_ids of the chosen owner partners and the chosen friend's partner_id and
 * user_card_id from DataManager.partnerFriendOnChoose, each as a JSON array wrapped in safe
 * Base64. RequestSelectedPartner sends the final choice as a Base64 JSON list inside the URL. The
 * handlers turn the replies into a SelectPartnerEntity holding four horse lists, a list of
 * HorseEntity, or a NextTurn flag.
 */
using System.Collections;
using System.Collections.Generic;


using MiniJSON;


using UnityEngine;

namespace FENVELIX.WelleVik.API
{
    public sealed class SelectPartnerAPI : AbstractAPI
    {
        /// <summary>
        /// postData belongs to the caller and is changed here: owner_partners and friend_partners
        /// are added to it, so a dictionary that already holds either key makes Dictionary.Add
        /// throw. isFirst true sends 0 as param3, and false sends 1.
        /// </summary>
        public void GetListTrainingPartner(int horseID, int mode, bool isFirst, List<HorseEntity> listSelectingPartnerEntity,Dictionary<string, object> postData, DelegateHttpCallback callback)
        {
            #region Get owner and friend list
            Dictionary<string, object> url = new Dictionary<string, object>();
            url.Add("controller", "training");
            url.Add("function", "list_partner");
            url.Add("param1", horseID);
            url.Add("param2", mode);
            url.Add("param3", isFirst ? 0 : 1);

			IList<int> selectedOwner = new List<int>();
			// Null slots are skipped, so [A(card 5), null, B(card 9)] encodes as [5,9].
			foreach (HorseEntity entity in listSelectingPartnerEntity) 
			{
				if (entity != null) {
					selectedOwner.Add(entity.user_card_id);
				}
			}

			string selectedOwnerData = Utils.EncodeSafeBase64(Json.Serialize(selectedOwner));

			IList<int> selectedFriend = new List<int>();

			// With no friend chosen, the friend array is empty and serialises as [].
			if (DataManager.partnerFriendOnChoose != null)
			{
				selectedFriend.Add(DataManager.partnerFriendOnChoose.partner_id);
				selectedFriend.Add(DataManager.partnerFriendOnChoose.user_card_id);
			}

			string selectedFriendData = Utils.EncodeSafeBase64(Json.Serialize(selectedFriend));

			postData.Add("owner_partners", selectedOwnerData);
			postData.Add("friend_partners", selectedFriendData);
            Request(url, OnGetListTrainingPartner, callback, postData);
            #endregion
        }

		/// <summary>
		/// Same owner and friend encoding as GetListTrainingPartner, but with a new post dictionary
		/// and a generic callback that receives a list of HorseEntity.
		/// </summary>
		public void GetBestOwnerPartner(int horseID, List<HorseEntity> listSelectingPartnerEntity,  DelegateHttpCallback<HorseEntity> callback)
		{
			Dictionary<string, object> url = new Dictionary<string, object>();
			url.Add("controller", "training");
			url.Add("function", "best_owner_partner");
			url.Add ("param1", horseID);

			Dictionary<string, object> postData = new Dictionary<string, object>();

			IList<int> selectedOwner = new List<int>();
			foreach (HorseEntity entity in listSelectingPartnerEntity) 
			{
				if (entity != null) {
					selectedOwner.Add(entity.user_card_id);
				}
			}

			string selectedOwnerData = Utils.EncodeSafeBase64(Json.Serialize(selectedOwner));

			IList<int> selectedFriend = new List<int>();

			if (DataManager.partnerFriendOnChoose != null)
			{
				selectedFriend.Add(DataManager.partnerFriendOnChoose.partner_id);
				selectedFriend.Add(DataManager.partnerFriendOnChoose.user_card_id);
			}

			string selectedFriendData = Utils.EncodeSafeBase64(Json.Serialize(selectedFriend));

			postData.Add("owner_partners", selectedOwnerData);
			postData.Add("friend_partners", selectedFriendData);

			Request<HorseEntity>(url, OnGetBestOwnerPartner, callback, postData);
		}

        /// <summary>
        /// Only non-null entries are sent, and the first of them is flagged is_special; for [null,
        /// A, B], A is the special one. The list is JSON-encoded, then safe-Base64-encoded, and
        /// passed as param2 of the URL rather than as post data.
        /// </summary>
        public void RequestSelectedPartner(int horseID1, List<HorseEntity> listEntity, DelegateHttpCallback callback)
        {
            IList<IDictionary> dataWasSelected = new List<IDictionary>();
            foreach (HorseEntity entity in listEntity)
            {
                if (entity != null)
                {
                    IDictionary item = new Dictionary<string, object>();
                    item.Add("partner_id", entity.partner_id);
                    item.Add("horse_partner_id", entity.id);
                    item.Add("user_card_id", entity.user_card_id);
                    item.Add("favourite_training_id", entity.favourite_training_id);
                    item.Add("is_special", false);
                    dataWasSelected.Add(item);
                }
            }

            if (dataWasSelected.Count > 0)
            {
                dataWasSelected[0]["is_special"] = true;
            }

            string data = Json.Serialize(dataWasSelected);
            data = Utils.EncodeSafeBase64(data);

            Dictionary<string, object> url = new Dictionary<string, object>();
            url.Add("controller", "horse");
            url.Add("function", "foal_horse_enter_stable");
            url.Add("param1", horseID1);
            url.Add("param2", data);
            Request(url, OnGetSelectPartnerByType, callback);
        }

        #region -- HANDLER RESPONSE
        /// <summary>
        /// Utils.GetObject fills the entity, then the owner, friend, active_user and other arrays
        /// are each cast to IList and converted by HorseAPI.GetListHorseFromData.
        /// </summary>
        private void OnGetListTrainingPartner(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                SelectPartnerEntity entity = new SelectPartnerEntity();
                entity = Utils.GetObject<SelectPartnerEntity>(data);
                entity.listOwnerHorses = HorseAPI.GetListHorseFromData((IList)data["owner"]);
                entity.listFriendHorses = HorseAPI.GetListHorseFromData((IList)data["friend"]);
                entity.listActiveUserHorses = HorseAPI.GetListHorseFromData((IList)data["active_user"]);
                entity.listOtherHorses = HorseAPI.GetListHorseFromData((IList)data["other"]);
                if (callback != null)
                {
                    callback(null, null, entity);
                }
            }
        }

		/// <summary>
		/// Reads the top-level data array directly instead of going through GetDictData. A success
		/// with null data still calls back, with an empty list.
		/// </summary>
		private void OnGetBestOwnerPartner (IDictionary json, DelegateHttpCallback<HorseEntity> callback)
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				IList data = (IList)json[TextDefine.HTTP.DATA];
				List<HorseEntity> entities = new List<HorseEntity>();

				if (data != null)
				{
					entities = HorseAPI.GetListHorseFromData(data);
				}

				if (callback != null)
				{
					callback(null, null, entities);
				}
			} 
			else {
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}	
			}
		}
        /// <summary>
        /// next_turn_before_enter_stable is parsed from its string form, so it must read True or
        /// False in any letter case.
        /// </summary>
        void OnGetSelectPartnerByType(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                NextTurn entity = new NextTurn();

                entity.next_turn_before_enter_stable = bool.Parse(data["next_turn_before_enter_stable"].ToString());

                if (callback != null)
                {
                    callback(null, null, entity);
                }
            }
        }
        #endregion
    }
}
