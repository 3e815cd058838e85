/*
 * Builds request dictionaries for the gacha and gacha_base server controllers and sends each one
 * through Request, paired with a private handler that turns the response into entity objects.
 * Every request carries "controller" and "function" keys, plus positional "param1" to "param3"
 * values. Each handler first extracts the payload with GetDictData or GetListData, and when a
 * payload comes back it builds the entity and invokes the caller's callback with two nulls and the
 * result. The gacha list and remaining-time handlers also write refresh timing into shared
 * DataManager fields. The play and draw handlers copy confirm_key from the top-level response, not
 * from the payload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FENVELIX.WelleVik.API
{
    public sealed class GachaAPI : AbstractAPI
    {
        public GachaAPI()
        {
        }

        /// <summary>
        /// Asks the horsebox function for "horse_box_detail". OnGetListHorseInGacha turns the reply
        /// into one GachaItemEntity holding the horse list and three gacha kinds.
        /// </summary>
        public void GetListHorseInGacha(DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha");
            data.Add("function", "horsebox");
            data.Add("param1", "horse_box_detail");

            Request(data, OnGetListHorseInGacha, callback);
        }

        /// <summary>
        /// Sends kind as param2 of "draw_gacha". OnGetDrawGacha parses the reply into a single
        /// HorseGachaEntity carrying the confirm_key.
        /// </summary>
        public void OnDrawGachaByID(int kind, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha");
            data.Add("function", "horsebox");
            data.Add("param1", "draw_gacha");
            data.Add("param2", kind);

            Request(data, OnGetDrawGacha, callback);
        }

        /// <summary>
        /// Uses the typed callback because OnGetGachaRecommend hands back a list of
        /// GachaRecommendEntity rather than one object.
        /// </summary>
        public void GetRecommendHorseInGacha(DelegateHttpCallback<GachaRecommendEntity> callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha");
            data.Add("function", "horsebox");
            data.Add("param1", "list_light_up");

            Request(data, OnGetGachaRecommend, callback);
        }


        #region GACHA_BASE

        /// <summary>
        /// Fetches the full gacha_base listing. OnGetAllGachaBase both builds the AllGachaEntity
        /// and refreshes the DataManager timers.
        /// </summary>
        public void GetAllGachaBase(DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha_base");
            data.Add("function", "all_gachas");

            Request(data, OnGetAllGachaBase, callback);
        }

        /// <summary>
        /// The callback may be null. OnGetRemainTimeGachaBase updates DataManager timing before it
        /// checks the callback, so this call still has that effect without one.
        /// </summary>
        public void GetAllGachaBaseTimer(DelegateHttpCallback<GachaEntity> callback = null)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha_base");
            data.Add("function", "check_remain_time");

            Request(data, OnGetRemainTimeGachaBase, callback);
        }

        /// <summary>
        /// The two-param play form. Its result goes through the shared OnGetPlayGachaBase parser,
        /// as do the pending, retry and tutorial requests.
        /// </summary>
        public void GetPlayGachaBase(int gachaID, string paymentMethod, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha_base");
            data.Add("function", "play_gacha");
            data.Add("param1", gachaID);
            data.Add("param2", paymentMethod);

            Request(data, OnGetPlayGachaBase, callback);
        }

        /// <summary>
        /// Takes the same three params as the retry and confirm requests (gachaID, paymentMethod,
        /// buy_times), sends them to "view_result_pendding_retry", and parses the reply like a
        /// normal play result.
        /// </summary>
        public void GetPlayGachaBasePending(int gachaID, string paymentMethod, int buy_times, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha_base");
            data.Add("function", "view_result_pendding_retry");
            data.Add("param1", gachaID);
            data.Add("param2", paymentMethod);
            data.Add("param3", buy_times);

            Request(data, OnGetPlayGachaBase, callback);
        }

        /// <summary>
        /// This is the only request routed to OnConfrirmGachaRetry, which returns nothing but the
        /// confirm_key.
        /// </summary>
        public void GetPlayGachaBaseConfirm(int gachaID, string paymentMethod, int buy_times, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha_base");
            data.Add("function", "confirmed_result_retry");
            data.Add("param1", gachaID);
            data.Add("param2", paymentMethod);
            data.Add("param3", buy_times);

            Request(data, OnConfrirmGachaRetry, callback);
        }

        /// <summary>
        /// Overload of GetPlayGachaBase that adds buy_times as param3 and selects
        /// "play_gacha_retry" instead of "play_gacha".
        /// </summary>
        public void GetPlayGachaBase(int gachaID, string paymentMethod,int buy_times,DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha_base");
            data.Add("function", "play_gacha_retry");
            data.Add("param1", gachaID);
            data.Add("param2", paymentMethod);
            data.Add("param3", buy_times);

            Request(data, OnGetPlayGachaBase, callback);
        }

        /// <summary>
        /// Sends no params. The reply is parsed with the same OnGetPlayGachaBase parser as a paid
        /// play.
        /// </summary>
        public void GetPlayGachaTutorial(DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha_base");
            data.Add("function", "gacha_tutorial");

            Request(data, OnGetPlayGachaBase, callback);
        }

        /// <summary>
        /// gachaID goes in param1, and the response is passed to DispatchToList, which does all
        /// parsing for this call.
        /// </summary>
        public void GetListHorseInGachaByID(int gachaID, DelegateHttpCallback<HorseGachaEntity> callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "gacha_base");
            data.Add("function", "in_gacha_horses");
            data.Add("param1", gachaID);

            Request(data, OnGetListHorseInGachaByID, callback);
        }

        #endregion

        #region ASSIGN COMPLETE HANDLER

        /// <summary>
        /// This handler invokes no callback when GetDictData yields null. On success the payload is
        /// expected to hold "horses", "gacha_breed", "gacha_stallion", "gacha_all" and
        /// "charge_point", and the casts assume those shapes.
        /// </summary>
        private void OnGetListHorseInGacha(System.Collections.IDictionary json, DelegateHttpCallback callback)
        {
            System.Collections.IDictionary data = GetDictData(json, callback);

            if (data != null)
            {
                System.Collections.IList horses = (System.Collections.IList)data["horses"];
                GachaItemEntity gachaEntity = Utils.GetObject<GachaItemEntity>(data);
                gachaEntity.listHorseInGacha = Utils.GetList<HorseGachaEntity>(horses);

                // The three kinds are appended to listGachaKind in a fixed order: breed, then
                // stallion, then all.
                System.Collections.IDictionary gachaBreed = (System.Collections.IDictionary)data["gacha_breed"];
                System.Collections.IDictionary gachaStallion = (System.Collections.IDictionary)data["gacha_stallion"];
                System.Collections.IDictionary gachaAll = (System.Collections.IDictionary)data["gacha_all"];

                GachaKindEntity gachaKindEntity = Utils.GetObject<GachaKindEntity>(gachaBreed);
                gachaEntity.listGachaKind.Add(gachaKindEntity);

                gachaKindEntity = Utils.GetObject<GachaKindEntity>(gachaStallion);
                gachaEntity.listGachaKind.Add(gachaKindEntity);

                gachaKindEntity = Utils.GetObject<GachaKindEntity>(gachaAll);
                gachaEntity.listGachaKind.Add(gachaKindEntity);

                // When present, charge_point overwrites the value held on
                // DataManager.loginUserInfo.userStatus. int.Parse throws if the value is not an
                // integer string.
                if (data["charge_point"] != null)
                {
                    DataManager.loginUserInfo.userStatus.charge_point = int.Parse(data["charge_point"].ToString());
                }

                if (callback != null)
                {
                    callback(null, null, gachaEntity);
                }
            }
        }

        private void OnGetDrawGacha(System.Collections.IDictionary json, DelegateHttpCallback callback)
        {
            System.Collections.IDictionary data = GetDictData(json, callback);

            if (data != null)
            {
                HorseGachaEntity horseGachaEntity = Utils.GetObject<HorseGachaEntity>(data);
                // confirm_key sits at the top level of json, beside the payload, so it is read
                // from json and not from data. This line expects the key to be present.
                horseGachaEntity.confirm_key = json["confirm_key"].ToString();

                if (callback != null)
                {
                    callback(null, null, horseGachaEntity);
                }
            }
        }

        /// <summary>
        /// GetListData gives the payload as a list, and each element is mapped independently. An
        /// empty list still invokes the callback, with an empty List.
        /// </summary>
        private void OnGetGachaRecommend(System.Collections.IDictionary json, DelegateHttpCallback<GachaRecommendEntity> callback)
        {
            System.Collections.IList data = GetListData<GachaRecommendEntity>(json, callback);

            if (data != null)
            {
                List<GachaRecommendEntity> listRecommendHorse = new List<GachaRecommendEntity>();
                foreach (System.Collections.IDictionary item in data)
                {
                    GachaRecommendEntity entity = Utils.GetObject<GachaRecommendEntity>(item);
                    listRecommendHorse.Add(entity);
                }

                if (callback != null)
                {
                    callback(null, null, listRecommendHorse);
                }
            }
        }

        #region GACHA_BASE HANDLER

        /// <summary>
        /// Each entry in "gachas" gets its omake rewards, gacha sets, highlighted horses with
        /// skills, lunch flag and message attached. The distinct refresh times are then collected
        /// to set DataManager's next update timing.
        /// </summary>
        private void OnGetAllGachaBase(System.Collections.IDictionary json, DelegateHttpCallback callback)
        {
            AllGachaEntity allGachaEntity = null;

            // When this returns null, allGachaEntity stays null, and that null is still passed to
            // the callback at the end.
            IDictionary data = GetDictData(json, callback);

            if (data != null)
            {
                allGachaEntity = Utils.GetObject<AllGachaEntity>(data);
                allGachaEntity.best_card_owner = Utils.GetList<BestCardOwnerEntity>(data["best_card_owner"] as IList);
                allGachaEntity.gachas = new List<GachaEntity>();

                // Stamps the time of this refresh and clears the minimum before it is recomputed
                // below. A response with no timed gachas therefore leaves lastGachaListUpdateMin
                // at 0.
                DataManager.lastMenuLayoutUpdate = Time.realtimeSinceStartup;
                DataManager.lastGachaListUpdateMin = 0;

                List<float> updateTime = new List<float>();

                // If "gachas" is missing or not a list, the gachas list stays empty instead of the
                // parse failing.
                if (data["gachas"] is IList)
                {
                    foreach (var item in (data["gachas"] as IList))
                    {
                        IDictionary gachaItem = item as IDictionary;
                        GachaEntity entity = Utils.GetObject<GachaEntity>(gachaItem);

                        IList gachaset = (System.Collections.IList)gachaItem["gacha_set"];
                        IList highlight_horses = (System.Collections.IList)gachaItem["highlight_horses"];

                        // omake is optional. Each omake entry's "list_data" becomes its item list.
                        if (gachaItem["omake"] != null)
                        {
                            IList itemOmake = (System.Collections.IList)gachaItem["omake"];
                            foreach (IDictionary item1 in itemOmake)
                            {
                                OmakeGacha omake = Utils.GetObject<OmakeGacha>(item1);

                                IList item_omake = (System.Collections.IList)item1["list_data"];
                                omake.item = Utils.GetList<OmakeItem>(item_omake);

                                entity.listOmake.Add(omake);
                            }
                        }

                        foreach (System.Collections.IDictionary itema in gachaset)
                        {
                            GachaSetEntity gachaSetEntity = Utils.GetObject<GachaSetEntity>(itema);
                            entity.gachaSet.Add(gachaSetEntity);
                        }

                        foreach (System.Collections.IDictionary itemb in highlight_horses)
                        {
                            HorseEntity horseEntity = Utils.GetObject<HorseEntity>(itemb);

                            System.Collections.IList skillList = (System.Collections.IList)itemb["skill"];

                            // skill is optional for each highlighted horse. Without it,
                            // horseSkills keeps whatever GetObject produced.
                            if (skillList != null)
                            {
                                horseEntity.horseSkills = Utils.GetList<HorseSkillEnity>(skillList);
                            }

                            entity.listHorseHighLight.Add(horseEntity);
                        }

                        // Walks status_condition, then gacha_lunch, then is_lunch, stopping
                        // quietly at any missing level. An unparsable value leaves is_lunch false,
                        // because bool.TryParse writes false on failure.
                        if (gachaItem["status_condition"] is System.Collections.IDictionary)
                        {
                            var statusCondition = gachaItem["status_condition"] as System.Collections.IDictionary;
                            if (statusCondition["gacha_lunch"] is System.Collections.IDictionary)
                            {
                                var gachaLunch = statusCondition["gacha_lunch"] as System.Collections.IDictionary;
                                if (gachaLunch.Contains("is_lunch"))
                                {
                                    bool.TryParse(gachaLunch["is_lunch"].ToString(), out entity.is_lunch);
                                }
                            }
                        }

                        if (gachaItem["message"] is System.Collections.IDictionary)
                        {
                            var messageEntryDic = (IDictionary)gachaItem["message"];
                            entity.message = Utils.GetObject<Message>(messageEntryDic);
                        }

                        allGachaEntity.gachas.Add(entity);

                        // Collects distinct positive remain_time_global values. Example: entries
                        // of 300, 120 and 300 give updateTime [300, 120].
                        if (entity.remain_time_global > 0 && !updateTime.Contains(entity.remain_time_global))
                        {
                            updateTime.Add(entity.remain_time_global);
                        }
                    }
                }

                // The lunch check uses remain_time, not remain_time_global. If several LUNCH
                // gachas are timed, the last one in list order sets luchRemainTime. This loop only
                // ever sets isLuchGacha to true.
                var luchRemainTime = 0f;
                for (int i = 0; i < allGachaEntity.gachas.Count; i++)
                {
                    if (allGachaEntity.gachas[i].SuperGacha == SuperGacha.LUNCH && allGachaEntity.gachas[i].remain_time > 0)
                    {
                        DataManager.isLuchGacha = true;
                        luchRemainTime = allGachaEntity.gachas[i].remain_time;
                    }
                }

                // Continuing the example, [300, 120] sets lastGachaListUpdateMin to 120 and
                // moreGachaToUpdate to true. If isLuchGacha is true, luchRemainTime is used
                // instead of the minimum. A single value sets moreGachaToUpdate to false.
                if (updateTime.Count > 0)
                {
                    DataManager.lastGachaListUpdateMin = DataManager.isLuchGacha ? luchRemainTime : Mathf.Min(updateTime.ToArray());

                    if (updateTime.Count > 1)
                    {
                        DataManager.moreGachaToUpdate = true;
                    }
                    else
                    {
                        DataManager.moreGachaToUpdate = false;
                    }
                }
                else
                {

                    // With no global timers, the next request time comes from the TextDefine
                    // threshold. Example: a threshold of 60 and remain_time values of 30, 200 and
                    // 500 leave 200 and 500, so timeRequestUpdateGacha becomes 200 − 60 = 140. If
                    // the threshold string does not parse, or no gacha exceeds it, the field is
                    // left unchanged.
                    float GLOBAL_TIME = 0;
                    if (float.TryParse(TextDefine.TIMER_THRESHHOLD_IN_SECOND_AS_STRING, out GLOBAL_TIME))
                    {
                        var remainTimeList = allGachaEntity.gachas.Where(g => g.remain_time > GLOBAL_TIME).Select(g => g.remain_time).ToList();

                        if (remainTimeList.Count > 0)
                        {
                            DataManager.timeRequestUpdateGacha = (remainTimeList.Min()) - GLOBAL_TIME;
                        }
                    }
                }

                // img_animation and its "normal", "rare" and "line" lists are expected to be
                // present. Each element is stored in string form in the matching list of the image
                // entity.
                IDictionary imagesAnimationDic = data["img_animation"] as IDictionary;

                allGachaEntity.img_animation = Utils.GetObject<GachaHorseImageURLEntity>(imagesAnimationDic);

                foreach (var item in imagesAnimationDic["normal"] as IList)
                {
                    allGachaEntity.img_animation.normalImg.Add(item.ToString());
                }

                foreach (var item in imagesAnimationDic["rare"] as IList)
                {
                    allGachaEntity.img_animation.rareImg.Add(item.ToString());
                }

                foreach (var item in imagesAnimationDic["line"] as IList)
                {
                    allGachaEntity.img_animation.lineImg.Add(item.ToString());
                }
            }

            // This check sits outside the data check, so callers must handle a null entity.
            if (callback != null)
            {
                callback(null, null, allGachaEntity);
            }
        }

        /// <summary>
        /// A lighter timer refresh. It maps each list element to a GachaEntity and recomputes the
        /// same DataManager fields as OnGetAllGachaBase, but from remain_time and each entity's own
        /// is_lunch flag.
        /// </summary>
        private void OnGetRemainTimeGachaBase(System.Collections.IDictionary json, DelegateHttpCallback<GachaEntity> callback)
        {
            System.Collections.IList data = GetListData<GachaEntity>(json, callback);

            if (data != null)
            {
                DataManager.lastMenuLayoutUpdate = Time.realtimeSinceStartup;
                DataManager.lastGachaListUpdateMin = 0;

                List<float> updateTime = new List<float>();
                var isLunch = false;
                var lunchRemainTime = 0f;
                var listGacha = new List<GachaEntity>();
                foreach (IDictionary item in data)
                {
                    GachaEntity entity = Utils.GetObject<GachaEntity>(item);
                    listGacha.Add(entity);

                    // is_lunch is checked only for entries whose remain_time is positive and not
                    // already collected. Example: a time of 100 followed by a lunch entry also at
                    // 100 skips the lunch entry, so isLunch stays false.
                    if (entity.remain_time > 0 && !updateTime.Contains(entity.remain_time))
                    {
                        updateTime.Add(entity.remain_time);

                        if (entity.is_lunch)
                        {
                            isLunch = entity.is_lunch;
                            lunchRemainTime = entity.remain_time;
                            DataManager.isLuchGacha = isLunch;
                        }
                    }
                }

                // When no entry has a positive time, lastGachaListUpdateMin stays 0 and
                // moreGachaToUpdate keeps its previous value. This handler also only sets
                // isLuchGacha; it never clears it.
                if (updateTime.Count > 0)
                {
                    DataManager.lastGachaListUpdateMin = isLunch ? lunchRemainTime : Mathf.Min(updateTime.ToArray());

                    DataManager.moreGachaToUpdate = updateTime.Count > 1;
                }

                if (callback != null)
                {
                    callback(null, null, listGacha);
                }
            }
        }


        #endregion

        #region GACHA_TUTORIAL HANDLER

        /// <summary>
        /// Maps tutorial gacha entries with their gacha sets and highlighted horses. Unlike
        /// OnGetAllGachaBase, horses are mapped with GetList directly, without the separate skill,
        /// omake, lunch or timer handling.
        /// </summary>
        private void OnGetTutorialGacha(System.Collections.IDictionary json, DelegateHttpCallback<GachaEntity> callback)
        {
            System.Collections.IDictionary data = GetDictData<GachaEntity>(json, callback);

            if (data != null)
            {
                List<GachaEntity> allGachaEntity = new List<GachaEntity>();

                foreach (System.Collections.IDictionary item in data)
                {
                    GachaEntity entity = Utils.GetObject<GachaEntity>(item);

                    System.Collections.IList gachaset = (System.Collections.IList)item["gacha_set"];
                    System.Collections.IList highlight_horses = (System.Collections.IList)item["highlight_horses"];

                    foreach (System.Collections.IDictionary itema in gachaset)
                    {
                        GachaSetEntity gachaSetEntity = Utils.GetObject<GachaSetEntity>(itema);
                        entity.gachaSet.Add(gachaSetEntity);
                    }

                    entity.listHorseHighLight = Utils.GetList<HorseEntity>(highlight_horses);

                    allGachaEntity.Add(entity);
                }

                if (callback != null)
                {
                    callback(null, null, allGachaEntity);
                }
            }
        }
        #endregion

        /// <summary>
        /// Shared parser for play, pending-retry, retry and tutorial results. The payload must hold
        /// "horse", "next_price", "retry" and "buy_times", and the top-level json must hold
        /// "confirm_key". Parse failures on any of these throw rather than reaching the callback.
        /// </summary>
        public void OnGetPlayGachaBase(System.Collections.IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);

            if (data != null)
            {
                System.Collections.IList horse = (System.Collections.IList)data["horse"];

                GachaResultEntity gacharesultEntity = new GachaResultEntity();

                // Each drawn horse gets its skills, combination details and newly added skill IDs
                // attached, then joins listHorseResult in response order.
                if (horse.Count > 0)
                {
                    foreach (System.Collections.IDictionary item in horse)
                    {
                        HorseEntity horseEntity = Utils.GetObject<HorseEntity>(item);
                        System.Collections.IList skillList = (System.Collections.IList)item["skill"];
                        if (skillList != null)
                        {
                            horseEntity.horseSkills = Utils.GetList<HorseSkillEnity>(skillList);
                        }

                        // horse_after_combination takes precedence over horse_before_combination,
                        // so at most one of the two is filled per horse.
                        if (item["horse_after_combination"] != null)
                        {
                            System.Collections.IDictionary subItem = (System.Collections.IDictionary)item["horse_after_combination"];
                            horseEntity.horse_after_combination = Utils.GetObject<HorseEntity>((System.Collections.IDictionary)item["horse_after_combination"]);
                            System.Collections.IList skillListAfterCombin = (System.Collections.IList)subItem["skill"];

                            if (skillListAfterCombin != null)
                            {
                                horseEntity.horse_after_combination.horseSkills = Utils.GetList<HorseSkillEnity>(skillListAfterCombin);
                            }

                            if (subItem["list_skill_add_new"] != null)
                            {
                                var skillList_AfterCombin = (System.Collections.IList)subItem["list_skill_add_new"];
                                for (int i = 0; i < skillList_AfterCombin.Count; i++)
                                {
                                    string arg = skillList_AfterCombin[i].ToString();
                                    horseEntity.horse_after_combination.horseNewSkillIDs.Add(int.Parse(arg));
                                }
                            }

                            // The outer horse copies origin_combination and rarity_before from the
                            // combined horse, so these values are also available without going
                            // through horse_after_combination.
                            horseEntity.origin_combination = horseEntity.horse_after_combination.origin_combination;
                            horseEntity.rarity_before = horseEntity.horse_after_combination.rarity_before;
                        }
                        else if (item["horse_before_combination"] != null)
                        {
                            horseEntity.horse_before_combination = Utils.GetObject<HorseEntity>((System.Collections.IDictionary)item["horse_before_combination"]);
                        }

                        // Each ID may be any value whose ToString is an integer, for example 12 or
                        // "12". Anything else makes int.Parse throw.
                        if (item["list_skill_add_new"] != null)
                        {
                            var skillList_New = (System.Collections.IList)item["list_skill_add_new"];
                            for (int i = 0; i < skillList_New.Count; i++)
                            {
                                string arg = skillList_New[i].ToString();
                                horseEntity.horseNewSkillIDs.Add(int.Parse(arg));
                            }
                        }

                        gacharesultEntity.listHorseResult.Add(horseEntity);
                    }
                }

                // omakeResult is assigned only when the list is non-empty; otherwise it keeps
                // GachaResultEntity's default.
                System.Collections.IList omakes = (System.Collections.IList)data["list_omake"];
                if (omakes != null && omakes.Count > 0)
                {
                    gacharesultEntity.omakeResult = Utils.GetList<OmakeEntity>(omakes);
                }

                gacharesultEntity.next_price = int.Parse(data["next_price"].ToString());
                gacharesultEntity.retry = bool.Parse(data["retry"].ToString());
                gacharesultEntity.buy_times = int.Parse(data["buy_times"].ToString());
                // remain_buy_times is optional, and when it is absent the field keeps its default.
                if (data["remain_buy_times"] != null)
                {
                    gacharesultEntity.remain_buy_times = int.Parse(data["remain_buy_times"].ToString());
                }

                gacharesultEntity.confirm_key = json["confirm_key"].ToString();
                if (callback != null)
                {
                    callback(null, null, gacharesultEntity);
                }
            }
        }

        /// <summary>
        /// The result object carries only confirm_key. Nothing from data is mapped; the payload
        /// check only decides whether the callback runs.
        /// </summary>
        private void OnConfrirmGachaRetry(System.Collections.IDictionary json, DelegateHttpCallback callback)
        {
            var gacharesultEntity = new GachaResultEntity();
            System.Collections.IDictionary data = GetDictData(json, callback);
            if (data == null)
            {
                return;
            }
            gacharesultEntity.confirm_key = json["confirm_key"].ToString();
            if (callback != null)
            {
                callback(null, null, gacharesultEntity);
            }
        }

        /// <summary>
        /// No extra mapping or DataManager updates happen for this request.
        /// </summary>
        private void OnGetListHorseInGachaByID(System.Collections.IDictionary json, DelegateHttpCallback<HorseGachaEntity> callback)
        {
            DispatchToList<HorseGachaEntity>(json, callback);
        }

        #endregion
    }
}
