/*
 * Builds card-related server requests and turns their replies into entities for callers. Each
 * public method fills a dictionary with the "card" controller, a function name and positional
 * param values. It then passes that dictionary to a base-class Request or RequestWithConfirmkey,
 * together with a private handler and the caller's callback. The handler receives the reply and
 * that callback, pulls out a data row or list, and invokes it. Skill and material lists are
 * serialized with MiniJSON and passed through Utils.EncodeSafeBase64 before they are sent.
 * CheckAtiveUpgradeRarity is the one request sent without a private handler.
 */
using System.Collections.Generic;
using System.Collections;

namespace FENVELIX.WelleVik.API
{
    public sealed class CardAPI: AbstractAPI
    {
        public CardAPI()
            : base()
        {
        }

        /// <summary>
        /// カード取得
        /// </summary>
        /// <param name="callback"></param>
        public void GetUserCard(DelegateHttpCallback<CardEntity> callback)
        {
            Dictionary<string, object> paramRequestUserCard = new Dictionary<string, object>();

            paramRequestUserCard.Add("controller", "card");
            paramRequestUserCard.Add("function", "user_card");
            paramRequestUserCard.Add("param1", "1");

            // The generic overload carries the typed callback, so OnReceiveUserCard must accept
            // DelegateHttpCallback<CardEntity> rather than the untyped delegate.
            Request<CardEntity>(paramRequestUserCard, OnReceiveUserCard, callback);
        }

        public void GetCardDetailByID(int cardID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> paramRequestUserCard = new Dictionary<string, object>();

            paramRequestUserCard.Add("controller", "card");
            paramRequestUserCard.Add("function", "detail");
            paramRequestUserCard.Add("param1", cardID);
            paramRequestUserCard.Add("param2", "1");

            Request(paramRequestUserCard, OnReceiveCardDetail, callback);
        }
        
        private void OnReceiveUserCard(IDictionary json, DelegateHttpCallback<CardEntity> callback)
        {
            // Maps the list under "user_cards" to CardEntity items, whereas the detail handler
            // below maps a single row under "card".
            DispatchToListFromKey<CardEntity>(json, "user_cards", callback);
        }

        private void OnReceiveCardDetail(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRowFromKey<CardEntity>(json, "card", callback);
        }

        /// <summary>
        /// 合成による取得
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="data"></param>
        /// <param name="callback"></param>
        public void GetUpgradeCard(int cardId, string data, DelegateHttpCallback callback)
        {
            // Uses the same "card_combination" function as CardCombinationRariry, but adds param3
            // = 1 and goes through RequestWithConfirmkey. OnUpgradeCard then parses the larger
            // reply.
            Dictionary<string, object> paramUpgradeSkill = new Dictionary<string, object>();

            paramUpgradeSkill.Add("controller", "card");
            paramUpgradeSkill.Add("function", "card_combination");
            paramUpgradeSkill.Add("param1", cardId);
            paramUpgradeSkill.Add("param2", data);
            paramUpgradeSkill.Add("param3", 1);

            RequestWithConfirmkey(paramUpgradeSkill, OnUpgradeCard, callback);
        }

        public void GetUpgradeSkill(string data, DelegateHttpCallback callback)
        {
            Dictionary<string, object> paramUpgradeSkill = new Dictionary<string, object>();

            paramUpgradeSkill.Add("controller", "card");
            paramUpgradeSkill.Add("function", "card_submit");
            paramUpgradeSkill.Add("param1", data);

            // The data string goes out unchanged as param1, and OnUpgradeSkill maps the reply row
            // to SkillUpgrade.
            Request(paramUpgradeSkill, OnUpgradeSkill, callback);
        }


        /// <summary>
        /// 重複合成
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="data"></param>
        /// <param name="callback"></param>
        public void CardCombinationRariry(int cardId,string data, DelegateHttpCallback callback)
        {
            // Unlike GetUpgradeCard, this sends no param3 and uses a plain Request; the reply's
            // "card_after_update" row becomes a HorseEntity.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "card");
            param.Add("function", "card_combination");
            param.Add("param1", cardId);
            param.Add("param2", data);
            Request(param, OnCombinationRariry, callback);
        }

        /// <summary>
        /// 進化カード変更
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="callback"></param>
        public void CardPredictRarityUp(int cardId, string data, DelegateHttpCallback callback)
        {
            // OnChangeEvalutionCard maps the reply's "params_up" row to a HorseEntity, so the
            // caller gets the predicted stat changes rather than the card itself.
            Dictionary<string, object> param = new Dictionary<string, object>();

            param.Add("controller", "card");
            param.Add("function", "card_predict_rarity_up");
            param.Add("param1", cardId);
            param.Add("param2", data);
            Request(param, OnChangeEvalutionCard, callback);
        }

        /// <summary>
        /// 進化の確認
        /// </summary>
        /// <param name="userCardId"></param>
        /// <param name="callback"></param>
        public void CheckAtiveUpgradeRarity(int userCardId,DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> paramCheckAtiveEvalutionCard = new Dictionary<string, object>();

            paramCheckAtiveEvalutionCard.Add("controller", "card");
            paramCheckAtiveEvalutionCard.Add("function", "check_card_rarity_up_possibility");
            paramCheckAtiveEvalutionCard.Add("param1", userCardId);
            // This overload takes no private handler, only the dictionary-typed callback, so no
            // entity mapping happens in this class.
            Request(paramCheckAtiveEvalutionCard,callback);
        }

        /// <summary>
        /// 教配による経験値を推測をする
        /// </summary>
        /// <param name="mainID"></param>
        /// <param name="listMaterials"></param>
        /// <param name="callback"></param>
        public void GuessMatingExpByListTarget(int mainID, List<HorseEntity> listMaterials, DelegateHttpCallback<PredictExpMating> callback)
        {
            // Null materials are skipped. For two horses with user_card_id 5 and 9, the list
            // serializes to [{"user_card_id":5},{"user_card_id":9}] before Base64 encoding.
            IList listCard = new List<IDictionary>();
            foreach(HorseEntity horse in listMaterials)
            {
                if(horse != null)
                {
                    IDictionary mData = new Dictionary<string, object>();
                    mData.Add("user_card_id", horse.user_card_id);
                    listCard.Add(mData);
                }
            }

            string json = Utils.EncodeSafeBase64(MiniJSON.Json.Serialize(listCard));
            Dictionary<string, object> reqestParam = new Dictionary<string, object>();
            reqestParam.Add("controller", "card");
            reqestParam.Add("function", "card_predict_breed_point");
            reqestParam.Add("param1", mainID);
            // The encoded material list travels in a separate POST dictionary under "pos", passed
            // as Request's extra argument, while the main card id stays in param1.
            Dictionary<string, object> paramPost = new Dictionary<string, object>();
            paramPost.Add("pos", json);
            Request<PredictExpMating>(reqestParam, ReceiveGuessExpMatingInfo, callback, paramPost);
        }

        /// <summary>
        /// カードスキル変更
        /// </summary>
        /// <param name="cardID"></param>
        /// <param name="listSkills">独立なインスタンス</param>
        /// <param name="callback"></param>
        public void CommitCardSkill(int cardID,string messageConfirm, List<HorseSkillEnity> listSkills, DelegateHttpCallback callback)
        {
            // Only the id and level of each non-null skill are sent. An empty or all-null list
            // still serializes to [] and the request is still made.
            IList<IDictionary> swap = new List<IDictionary>();
            foreach (HorseSkillEnity mSkill in listSkills)
            {
                if (mSkill != null)
                {
                    IDictionary map = new Dictionary<string, object>();
                    map.Add("id", mSkill.id);
                    map.Add("level", mSkill.level);
                    swap.Add(map);
                }
            }
            string json = Utils.EncodeSafeBase64(MiniJSON.Json.Serialize(swap));

            Dictionary<string, object> paramUserCard = new Dictionary<string, object>();

            paramUserCard.Add("controller", "card");
            paramUserCard.Add("function", "card_change_skills");        

            // The server reads these positionally: card id, confirmation message, then the encoded
            // skill list.
            paramUserCard.Add("param1", cardID);
            paramUserCard.Add("param2", messageConfirm);          
            paramUserCard.Add("param3", json);

            Request(paramUserCard, OnChangeCardSkillInfo, callback);
        }

        private void ReceiveGuessExpMatingInfo(IDictionary json, DelegateHttpCallback<PredictExpMating> callback)
        {
            DispatchToList<PredictExpMating>(json, callback);
        }

        private void OnChangeCardSkillInfo(IDictionary json, DelegateHttpCallback callback)
        {
            // When GetDictData returns null, the callback is not invoked here.
            IDictionary dataRow = GetDictData(json, callback);

            if (dataRow != null)
            {
                SkillUpgrade ret = new SkillUpgrade();

                //Work around of not able to cast array to List<HorseSkillEnity>
                //So build manually
                IList currentSkills = (IList)dataRow["current_skill"];       
                // The cast requires "current_skill" to be a list; a present value of another type
                // throws InvalidCastException before the callback runs.
                ret.currentSkill = Utils.GetList<HorseSkillEnity>(currentSkills);
                // confirm_key is read from the top-level reply, not from dataRow; if it is absent
                // or null, ToString throws.
                ret.confirm_key = json["confirm_key"].ToString();
                IList skillsInfo = (IList)dataRow["current_skill"];
                // The same "current_skill" list is mapped again only when it holds at least one
                // entry, replacing the value set above.
                if (skillsInfo.Count > 0)
                { 
                    ret.currentSkill = Utils.GetList<HorseSkillEnity>(skillsInfo);
                }

                if (callback != null)
                {
                    callback(null, null, ret);
                }
            }
        }

        private void OnUpgradeCard(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary dataRow = GetDictData(json, callback);

            if (dataRow != null)
            {
                SkillUpgrade ret = new SkillUpgrade();
                // message_confirm is optional, but the numeric fields are parsed unconditionally.
                // A missing or non-numeric value makes ToString or int.Parse throw, and the
                // callback is never reached.
                if (dataRow["message_confirm"] != null)
                {
                    ret.message_confirm = dataRow["message_confirm"].ToString();
                }
                ret.get_number_skill = int.Parse(dataRow["get_number_skill"].ToString());
                ret.status = int.Parse(dataRow["status"].ToString());

                // Skills are collected only when status is zero or negative and both lists are
                // present. For example, with status 1 the newSkill and currentSkill lists are left
                // untouched.
                if (int.Parse(dataRow["status"].ToString()) <= 0)
                {
                    if (dataRow["get_skill"] != null && dataRow["current_skill"]!=null)
                    {                    
                        IList newSkills = (IList)dataRow["get_skill"];                 
                        IList currentSkills = (IList)dataRow["current_skill"];

                        //Work around of not able to cast array to List<HorseSkillEnity>
                        //So build manually
                        ret.newSkill.AddRange(Utils.GetList<HorseSkillEnity>(newSkills));
                        // AddRange appends to the lists the SkillUpgrade already holds instead of
                        // replacing them.
                        ret.currentSkill.AddRange(Utils.GetList<HorseSkillEnity>(currentSkills));
                    }
                }
                // As in OnChangeCardSkillInfo, confirm_key is taken from the top-level reply
                // rather than from dataRow.
                ret.confirm_key = json["confirm_key"].ToString();
                ret.breeding_point_extra_type = int.Parse(dataRow["breeding_point_extra_type"].ToString());
                ret.experience_point = int.Parse(dataRow["experience_point"].ToString());
                ret.breeding_count = int.Parse(dataRow["breeding_count"].ToString());
                ret.total_experience_point = int.Parse(dataRow["total_experience_point"].ToString());

                if (callback != null)
                {
                    callback.Invoke(null, null, ret);
                }
            }
        }

        private void OnUpgradeSkill(IDictionary json, DelegateHttpCallback callback)
        {
            // Passes null as the key, whereas every other DispatchToDataRowFromKey call in this
            // class names one.
            DispatchToDataRowFromKey<SkillUpgrade>(json, null, callback);
        }

        private void OnChangeEvalutionCard(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRowFromKey<HorseEntity>(json, "params_up", callback);
        }

        private void OnCombinationRariry(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRowFromKey<HorseEntity>(json, "card_after_update", callback);
        }

     
    }
}
