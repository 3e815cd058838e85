/*
 * Sends item requests to the server, covering feeding, item lists for a horse, item use and the
 * onsen (hot spring) items. Methods with a DelegateHttpCallbackDictionary use the two-argument
 * Request overload and have no parser here. The others route the reply through a private parser
 * that first calls GetDictData and stops silently when it returns null. GetFeedList and FeedHorse
 * read the shared DataManager state, so the selected horse or the logged-in user must be set
 * before they are called.
 */
using System.Collections;
using System.Collections.Generic;

namespace FENVELIX.WelleVik.API
{
    public sealed class ItemAPI : AbstractAPI
    {
        public ItemAPI()
        {

        }

        /// <summary>
        /// The horse id comes from DataManager.selectedHorse rather than from a parameter, so
        /// selectedHorse must already be set. The reply is passed to DispatchToList as ItemEntity
        /// items.
        /// </summary>
        public void GetFeedList(DelegateHttpCallback<ItemEntity> callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "item");
            post.Add("function", "feedlist");
            post.Add("param1", DataManager.selectedHorse.horse_id);

            Request<ItemEntity>(post, OnReceiveFeedList, callback);
        }

        /// <summary>
        /// param1 is the fixed string "food", and param4 carries the logged-in user's turn_key from
        /// DataManager.loginUserInfo.
        /// </summary>
        public void FeedHorse(int horseId, int itemId, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "item");
            post.Add("function", "feeding_effect");
            post.Add("param1", "food");
            post.Add("param2", horseId);
            post.Add("param3", itemId);
            post.Add("param4", DataManager.loginUserInfo.turn_key);
            Request(post, OnReceiveFeedEffect, callback);
        }

        /// <summary>
        /// Shares the "use_useful_item" function with RequestUseOnsen but adds a type and a
        /// special-race flag as param3 and param4.
        /// </summary>
        public void RequestRacePoint(int horseID, int itemId, int type, int isSpecialRace, DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "item");
            post.Add("function", "use_useful_item");
            post.Add("param1", horseID);
            post.Add("param2", itemId);
            post.Add("param3", type);
            post.Add("param4", isSpecialRace);
            Request(post, callback);
        }

        public void GetListItemForHorseType(int itemType, int horseID, int horseType, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "item");
            post.Add("function", "get_item_by_type");
            post.Add("param1", itemType);
            post.Add("param2", horseID);
            post.Add("param3", horseType);

            Request(post, OnGetListItemForHorseType, callback);
        }

        /// <summary>
        /// Same "get_item_by_type" call as GetListItemForHorseType with an extra param4 effect
        /// type; both replies are parsed by OnGetListItemForHorseType.
        /// </summary>
        public void GetListItemByEffectTypeForHorseType(int itemType, int horseID, int horseType, int effectType, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "item");
            post.Add("function", "get_item_by_type");
            post.Add("param1", itemType);
            post.Add("param2", horseID);
            post.Add("param3", horseType);
            post.Add("param4", effectType);

            Request(post, OnGetListItemForHorseType, callback);
        }

        /// <summary>
        /// Goes through RequestWithConfirmkey rather than Request, and is parsed by
        /// OnUseItemForHorseType.
        /// </summary>
        public void UseItemForHorseType(int itemID, int horseID, int horseType, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "item");
            post.Add("function", "use_item");
            post.Add("param1", itemID);
            post.Add("param2", horseID);
            post.Add("param3", horseType);

            RequestWithConfirmkey(post, OnUseItemForHorseType, callback);
        }

        #region private methods
        void OnReceiveFeedList(IDictionary json, DelegateHttpCallback<ItemEntity> callback)
        {
            DispatchToList<ItemEntity>(json, callback);
        }

        void OnReceiveFeedEffect(IDictionary json, DelegateHttpCallback callback)
        {
            // When GetDictData returns null, this method makes no callback itself.
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                FeedEffectEntity effectEntity = Utils.GetObject<FeedEffectEntity>(data);

                // horse_info is optional; it is mapped only when the key exists and holds an
                // object.
                if (data.Contains("horse_info") && data["horse_info"] is IDictionary)
                {
                    effectEntity.horseInfo = Utils.GetObject<HorseEntity>(data["horse_info"] as IDictionary);
                }

                // confirm_key is read from the top level of the reply, not from "data".
                effectEntity.confirm_key = json["confirm_key"].ToString();

                if (callback != null)
                    callback(null, null, effectEntity);
            }
        }
        #endregion



        public void RequestCountOnsen(DelegateHttpCallbackDictionary callback)
        {
          
            // The item id sent as param1 is fixed in this method rather than passed in.
            int id = 126;
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "item");
            post.Add("function", "get_useful_item");
            post.Add("param1", id);
            Request(post, callback);
        }
        public void RequestUseOnsen(int horseID, int itemId, DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "item");
            post.Add("function", "use_useful_item");
            post.Add("param1", horseID);
            post.Add("param2", itemId);
            Request(post, callback);
        }
        /// <summary>
        /// Uses the "user" controller with no parameters.
        /// </summary>
        public void RequestBuyOnsen(DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "user");
            post.Add("function", "recuperate_onsen");
            Request(post, callback);
        }

        #region private methods
        /// <summary>
        /// Maps "data" into a ListItemForHorseEntity, then appends one ItemForHorseEntity per entry
        /// of data["result"]. A null or empty result appends nothing, but the callback is still
        /// made.
        /// </summary>
        void OnGetListItemForHorseType(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                IList listItem = (IList)data["result"];

                ListItemForHorseEntity listItemForHorse = Utils.GetObject<ListItemForHorseEntity>(data);
                if (listItem != null && listItem.Count > 0)
                {
                    foreach (IDictionary item in listItem)
                    {
                        ItemForHorseEntity itemEntity = Utils.GetObject<ItemForHorseEntity>(item);

                        // Effect values are parsed with int.Parse on their string form, so a value
                        // that is not an integer throws. For example, effect {"experience_point":
                        // 120} sets experience_point to 120.
                        if (item.Contains("effect") && item["effect"] != null)
                        {
                            IDictionary effect = (IDictionary)item["effect"];
                            if (effect.Contains("experience_point"))
                            {
                                int exp = int.Parse(effect["experience_point"].ToString());
                                itemEntity.experience_point = exp;
                            }
                            // When rarity is present, the horse state after the effect is read
                            // from the item's sibling "effect_after" object and stored as
                            // horseData.
                            if (effect.Contains("rarity"))
                            {
                                int rarity = int.Parse(effect["rarity"].ToString());
                                itemEntity.rarity = rarity;
                                IDictionary effect_after = (IDictionary)item["effect_after"];
                                itemEntity.horseData = Utils.GetObject<HorseEntity>(effect_after);
                            }
                        }

                        listItemForHorse.listItemData.Add(itemEntity);
                    }
                }


                if (callback != null)
                {
                    callback(null, null, listItemForHorse);
                }
            }
        }

        /// <summary>
        /// A successful use carries no payload: the callback gets three nulls, and only its arrival
        /// signals success.
        /// </summary>
        void OnUseItemForHorseType(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                if (callback != null)
                    callback(null, null, null);
            }
        }

        #endregion
    }
}
