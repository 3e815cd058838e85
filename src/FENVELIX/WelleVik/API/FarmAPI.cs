/*
 * Wraps the game server's facility, farm and cooking endpoints as pairs of methods: a public
 * method that sends a request and a private handler that reads the reply. Each public method
 * builds a dictionary whose "controller" and "function" entries name the endpoint, adds positional
 * "param1"… or "type" values, and passes it with its handler and the caller's callback to Request
 * or RequestWithConfirmkey. The handler turns the reply dictionary into entity objects and on
 * success calls the callback as (null, null, result). Handlers built on GetListData or GetDictData
 * stop silently when those return null. Build, level-up, reserve, map update, builder expansion,
 * harvest, removal, cooking and the auto-finish actions use RequestWithConfirmkey; lookups, rotate
 * and move use Request. The class keeps no state between calls, so requests are independent and
 * can be made in any order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace FENVELIX.WelleVik.API
{
    /// <summary>
    /// Sealed and field-free; every behaviour comes from the request and dispatch helpers it
    /// inherits from AbstractAPI plus the per-endpoint handlers below.
    /// </summary>
    public sealed class FarmAPI : AbstractAPI
    {
		/// <summary>
		/// Only forwards to the base constructor; no endpoint-specific setup is done here.
		/// </summary>
		public FarmAPI() :
			base ()
		{

        }
		
      
        /// <summary>
        /// Delegate Httpレスポンスの割り当て
        /// FacilityGroupEntityのデータ型をもつリストデータに落とし込む作業。
        /// FacilityGroupEntity＆エフェクト情報・ハウス情報の整形
        /// </summary> 
        public void GetGroupList(DelegateHttpCallback<FacilityGroupEntity> callback)
        {
            // The group list needs no arguments beyond the controller/function pair that selects
            // the endpoint.
            var param = new Dictionary<string, object>();            
            param.Add("controller", "facility");
            param.Add("function", "group_list");
            this.Request(param, OnReceiveGroupList, callback);

        }

        /// <summary>
        /// FacilityGroupEntityのデータ型をもつリストデータに落とし込む作業。
        /// FacilityGroupEntity＆エフェクト情報・ハウス情報の整形
        /// </summary>
        /// <param name="json"></param>
        private void OnReceiveGroupList(IDictionary json, DelegateHttpCallback<FacilityGroupEntity> callback)
        {
            // The callback is passed along so GetListData can use it; a null list ends this
            // handler without invoking the callback from here.
            var jsonist = this.GetListData<FacilityGroupEntity>(json, callback);
            if (jsonist != null)
            {
                List<FacilityGroupEntity> list = new List<FacilityGroupEntity>();
                foreach (IDictionary data in jsonist)
                {
                    //facilty group entityへデータ化
                    FacilityGroupEntity received = Utils.GetObject<FacilityGroupEntity>(data);
                    // Group entries that have no group_info, or a null one, keep whatever
                    // facilities value GetObject produced.
                    if (data["group_info"] != null)
                    {
                        //同entityにgroup_infoの記載に対するデータがあるが、型違いがだため。オーバーライトしているだけ
                        IList groupInfo = (IList)data["group_info"];
                        // Each element of group_info becomes one FacilityEntity, appended in the
                        // order the server sent them.
                        received.facilities = new List<FacilityEntity>();
                        foreach (IDictionary d in groupInfo)
                        {
                            //FacilityEntityへデータ化
                            FacilityEntity item = Utils.GetObject<FacilityEntity>(d);
                            // Effects and extra_info are nested objects, so they are mapped
                            // separately after the flat fields; when absent or null, the fields
                            // stay as GetObject left them.
                            if (d["effect"] != null)
                            {
                                //効果情報
                                item.listEffects = Utils.GetList<FacilityEffect>((IList)d["effect"]);
                            }
                            if (d["extra_info"] != null)
                            {
                                item.extra_info = Utils.GetObject<BuildingRequireRemaining>((IDictionary)d["extra_info"]);
                            }
                            received.facilities.Add(item);
                        }
                    }
                    list.Add(received);
                }
                // Without a callback, the parsed list is built and then discarded.
                if (callback != null)
                {
                    // The first two arguments are null on success; OnUpdatedMap shows they carry
                    // the error text and status when a request fails.
                    callback(null, null, list);
                }
            }
        }

        /// <summary>
        /// Deleagte Httpレスポンスの割り当て
        /// 特定のグループに所属する全ファシリティの情報を取得
        /// </summary>
        public void GetShopFacillites(int group, DelegateHttpCallback<FacilityEntity> callback)
        {
            var param = new Dictionary<string, object>();            
            param.Add("controller", "facility");
            param.Add("function", "group_info");
            // The group number is sent as param1, so the server returns only facilities of that
            // group.
            param.Add("param1", group);
            this.Request(param, OnReceiveFacilities, callback);
        }

        /// <summary>
        /// 特定のグループに所属する全ファシリティの情報を取得
        /// </summary>
        /// <param name="json"></param>
        private void OnReceiveFacilities(IDictionary json, DelegateHttpCallback<FacilityEntity> callback)
        {
            // Unlike OnReceiveGroupList, each element is handed whole to
            // FacilityEntity.DataToModel, which does any nested parsing itself.
            var list = this.GetListData<FacilityEntity>(json, callback);
            if (list != null)
            {
                List<FacilityEntity> scrData = new List<FacilityEntity>();
                foreach (IDictionary data in list)
                {
                    scrData.Add(FacilityEntity.DataToModel(data));
                }
                if (callback != null)
                {
                    callback(null, null, scrData);
                }
            }
        }

        /// <summary>
        /// 所持ファシリティの情報を取得・整形
        /// </summary>
        /// <param name="user_id"></param>
        /// <param name="callback"></param>
        public void GetUserFacillites(int user_id, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();            
            param.Add("controller", "facility");
            param.Add("function", "user_facility_list");
            param.Add("param1", user_id);
            // The quality setting is read when the request is built, so a change to it after the
            // call does not affect this request.
            param.Add("param2", (int)SaveGameSetting.CurrentQuality);

            this.Request(param, OnReceiveUserFacilities, callback);
        }

        /// <summary>
        /// カレントユーザの所持ファシリティ情報を取得・整形
        /// </summary>
        /// <param name="json"></param>
        /// <param name="callback"></param>
        private void OnReceiveUserFacilities(IDictionary json, DelegateHttpCallback callback)
        {
            // The reply is one object holding up to four keys: data, map_status, direction and
            // trophy_url. Each is handled independently below.
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                UserFacilitiesEntity result = new UserFacilitiesEntity();
                // When data is missing or null, result.facilites keeps the default from the
                // UserFacilitiesEntity constructor.
                if (map["data"] != null)
                {
                    List<FacilityEntity> list = new List<FacilityEntity>();
                    IList data = (IList)map["data"];
                    // Logs the facility count on every successful fetch.
                    Debug.Log(data.Count);
                    foreach (IDictionary d in data)
                    {
                        FacilityEntity item = FacilityEntity.DataToModel(d);
                        list.Add(item);
                    }
                    result.facilites = list;
                }
                if (map["map_status"] != null)
                {
                    IDictionary mapDic = (IDictionary)map["map_status"];
                    MapStatus mapStatus = Utils.GetObject<MapStatus>(mapDic);
                    // open_list is cast to IList, so it must be a JSON array. It is mapped
                    // separately because GetObject fills only the flat MapStatus fields.
                    IList listData = (IList)mapDic["open_list"];
                    mapStatus.openList = Utils.GetList<OpenSquare>(listData);
                    result.mapStatus = mapStatus;
                }
                // int.Parse goes through ToString, so a direction of 3 sent as a number or as "3"
                // both give 3; a non-numeric value throws FormatException.
                if (map["direction"] != null)
                {
                    result.direction = int.Parse(map["direction"].ToString());
                }
                else
                {
                    // -1 marks a missing direction, the same value OnLevelUpFinish uses.
                    result.direction = -1;
                }
                if (map["trophy_url"] != null)
                {
                    result.trophy_url = map["trophy_url"].ToString();
                }
                else
                {
                    // A missing trophy_url becomes an empty string, so callers always receive a
                    // non-null string.
                    result.trophy_url = string.Empty;
                }
                if (callback != null)
                {
                    callback(null, null, result);
                }
            }
        }

        /// <summary>
        /// 次の効果情報を取得 
        /// </summary>
        public void GetHouseEffect(int facility_type, DelegateHttpCallback callback)
        {
            var param = new Dictionary<string, object>();            
            param.Add("controller", "facility");
            param.Add("function", "next_effect_info");
            // This endpoint takes the facility type under the key "type" rather than a positional
            // param1.
            param.Add("type", facility_type);
            this.Request(param, OnGetHouseEffectData, callback);
        }

        /// <summary>
        /// 次の効果情報を取得 後処理
        /// </summary>
        private void OnGetHouseEffectData(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                FacilityEffectInfo result = Utils.GetObject<FacilityEffectInfo>(map);
                // result.data is rebuilt as a map from facility id to that facility's list of
                // effect levels. For entries {facility_id: 5, data: [...]} and {facility_id: 7,
                // data: [...]}, the keys are 5 and 7.
                result.data = new Dictionary<int, List<EffectLevelInfo>>();
                // The loop below needs "data" to be present as a list.
                IList data = map["data"] as IList;
                foreach (var item in data)
                {
                    IDictionary d = item as IDictionary;
                    // Dictionary.Add throws ArgumentException if two entries share a facility_id,
                    // unlike OnGetHavestAllResult, which keeps the first.
                    result.data.Add(int.Parse(d["facility_id"].ToString()), Utils.GetList<EffectLevelInfo>(d["data"] as IList));
                }
                if (callback != null)
                {
                    callback(null, null, result);
                }
            }
        }

        /// <summary>
        /// ファシリティ購入
        /// FacilityEntityのデータ構造を保持した情報を送信
        /// </summary>
        public void BuildHouse(FacilityEntity facility, int x, int y, int rotate, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "build");
            // Grid position and rotation go positionally as param1–param3, and the facility is
            // identified only by its type, since no placed instance exists yet.
            param.Add("param1", x);
            param.Add("param2", y);
            param.Add("param3", rotate);            
            param.Add("type", facility.facility_type);
            
            // The server's reply describes the newly placed facility and is converted by
            // OnReceiveFacilityData.
            this.RequestWithConfirmkey(param, OnReceiveFacilityData, callback);
        }

        /// <summary>
        /// ハウス購入後処理
        /// </summary>
        /// <param name="json"></param>
        private void OnReceiveFacilityData(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                // The reply dictionary is the facility itself, not wrapped in another key.
                FacilityEntity result = FacilityEntity.DataToModel(data);
                if (callback != null)
                {
                    callback(null, null, result);
                }
            }
        }

        /// <summary>
        /// 建設を自動完了
        /// </summary>
        public void AutoFinishHouse(FacilityEntity facility, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();            
            param.Add("controller", "facility");
            param.Add("function", "auto_finish_build_by_cp");
            // This sends the placed facility's id rather than its facility_type as in BuildHouse,
            // because it targets an existing building.
            param.Add("param1", facility.id);

            this.RequestWithConfirmkey(param, OnReceiveAutoFinishData, callback);
        }

        /// <summary>
        /// 建設を自動完了後処理
        /// </summary>
        /// <param name="json"></param>
        private void OnReceiveAutoFinishData(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                FacilityEntity result = FacilityEntity.DataToModel(data);
                if (callback != null)
                {
                    callback(null, null, result);
                }
            }
        }

        /// <summary>
        /// ハウス回転
        /// </summary>
        public void RotateFacility(int facility_id, int facility_rotate, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "rotate");
            param.Add("param1", facility_id);
            param.Add("param2", facility_rotate);
            this.Request(param, OnRotateFinish, callback);
        }

        /// <summary>
        /// ハウス回転後処理
        /// </summary>
        private void OnRotateFinish(IDictionary json, DelegateHttpCallback callback)
        {
            // Rotation and move share this generic dispatch into DataRow, so neither callback
            // receives a FacilityEntity.
            DispatchToDataRowFromKey<DataRow>(json, null, callback);
        }

        /// <summary>
        /// ハウス移動
        /// </summary>
        public void MoveFacility(int facility_id, int x, int y, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "move");
            // The order here differs from RotateFacility: the position comes first and the
            // facility id is param3.
            param.Add("param1", x);
            param.Add("param2", y);
            param.Add("param3", facility_id);

            this.Request(param, OnMoveFinish, callback);
        }

        /// <summary>
        /// ハウス移動後処理
        /// </summary>
        private void OnMoveFinish(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRowFromKey<DataRow>(json, null, callback);
        }

        /// <summary>
        /// ファシリティのレベルアップ
        /// </summary>
        /// <param name="facility_id"></param>
        /// <param name="level_up_times"></param>
        /// <param name="callback"></param>
        public void LevelUpFacility(int facility_id, int level_up_times, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "level_up");
            param.Add("param1", facility_id);
            // param2 is sent only for a positive count. For 0 or a negative value, the request
            // carries only the facility id.
            if (level_up_times > 0)
            {
                param.Add("param2", level_up_times);
            }
            this.RequestWithConfirmkey(param, OnLevelUpFinish, callback);
        }

        /// <summary>
        /// ファシリティのレベル上昇後処理
        /// </summary>
        /// <param name="json"></param>
        private void OnLevelUpFinish(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                // The reply is mapped with GetObject rather than DataToModel, so effects and
                // direction are filled in by hand below.
                FacilityEntity entity = Utils.GetObject<FacilityEntity>(map);
                if (map != null && map["effect"] != null)
                {
                    entity.listEffects = Utils.GetList<FacilityEffect>((IList)map["effect"]);
                }
                // A missing or null direction is normalised to -1, matching
                // OnReceiveUserFacilities.
                if (map != null && map["direction"] == null)
                {
                    entity.direction = -1;
                }
                if (callback != null)
                {
                    callback(null, null, entity);
                }
            }
        }

        /// <summary>
        /// ハウスレベルアップ完了
        /// </summary>
        /// <param name="facility_id"></param>
        /// <param name="callback"></param>
        public void AutoFinishLevelUp(int facility_id, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "auto_finish_upgrade_by_cp");
            param.Add("param1", facility_id);
            this.RequestWithConfirmkey(param, OnAutoFinishLevelUp, callback);
        }

        /// <summary>
        /// ハウスレベルアップ完了後処理
        /// </summary>
        /// <param name="json"></param>
        private void OnAutoFinishLevelUp(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                // The reply bundles the upgraded facility under "data" and the refreshed map under
                // "map_status". Both are cast directly, so both are expected to be present.
                UpgradedFacilityEntity m = new UpgradedFacilityEntity();
                IDictionary fac = (IDictionary)map["data"];
                IDictionary statesMap = (IDictionary)map["map_status"];
                m.facility = FacilityEntity.DataToModel(fac);
                m.mapStatus = Utils.GetObject<MapStatus>(statesMap);
                IList openList = (IList)statesMap["open_list"];
                // open_list is mapped separately because GetObject fills only MapStatus's flat
                // fields, as in OnReceiveUserFacilities.
                m.mapStatus.openList = Utils.GetList<OpenSquare>(openList);
                if (callback != null)
                {
                    callback(null, null, m);
                }
            }
        }
        
        /// <summary>
        /// 引退ハウスが引退予約
        /// </summary>
        public void EnterReserving(int facility_id, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "enter_reserving");
            param.Add("param1", facility_id);
            this.RequestWithConfirmkey(param, OnAutoEnterReserving, callback);
        }

        /// <summary>
        /// 引退ハウスが引退予約後処理
        /// </summary>
        /// <param name="json"></param>
        private void OnAutoEnterReserving(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                // The reply is the facility after it enters the reserved state, converted as a
                // single object.
                FacilityEntity r = FacilityEntity.DataToModel(map);
                if (callback != null)
                {
                    callback(null, null, r);
                }
            }
        }

        /// <summary>
        /// マップの状態を更新
        /// </summary>
        /// <param name="json"></param>
        /// <param name="callback"></param>
        public void UpdateMap(string json, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "update_map");
            // The caller serialises the map state; the string is sent unchanged as param1.
            param.Add("param1", json);
            this.RequestWithConfirmkey(param, OnUpdatedMap, callback);
        }

        /// <summary>
        /// マップの状態を更新後処理
        /// </summary>
        /// <param name="json"></param>
        /// <param name="callback"></param>
        private void OnUpdatedMap(IDictionary json, DelegateHttpCallback callback)
        {
            // This handler reads status itself instead of using GetDictData, so it also calls the
            // callback on failure. A non-success reply calls callback(errorText, statusText,
            // null).
            if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
            {
                IDictionary map = (IDictionary)json[TextDefine.HTTP.DATA];
                FacilityEntity res = null;
                // On success with no data, the callback still fires, with a null facility.
                if (map != null)
                {
                    res = FacilityEntity.DataToModel(map);
                }
                if (callback != null)
                {
                    callback(null, null, res);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
                }
            }
        }

        /// <summary>
        /// 建築情報を取得
        /// </summary>
        /// <param name="callback"></param>
        public void GetBuilderInfo(DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "builder_info");

            this.Request(param, OnGetBuilderInfo, callback);
        }
        private void OnGetBuilderInfo(IDictionary json, DelegateHttpCallback callback)
        {
            // The builder info reply is converted by the shared DispatchToDataRow helper into a
            // BuilderInfoEntity.
            this.DispatchToDataRow<BuilderInfoEntity>(json, callback);
        }

        /// <summary>
        /// 自動完了価格を取得
        /// </summary>
        public void GetPriceInfo(int facilityId, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "auto_finish_info");
            param.Add("param1", facilityId);

            this.Request(param, OnGetPriceInfo, callback);
        }
        private void OnGetPriceInfo(IDictionary json, DelegateHttpCallback callback)
        {
            // The price information is read into a FacilityEntity rather than into a separate
            // price type.
            this.DispatchToDataRow<FacilityEntity>(json, callback);
        }

        /// <summary>
        /// 引退を解除
        /// </summary>
        /// <param name="facility"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="rotate"></param>
        /// <param name="callback"></param>
        public void UnReserve(FacilityEntity facility, int x, int y, int rotate, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "exit_reserving");
            // Sends the same position and rotation layout as BuildHouse, but the "type" key
            // carries the facility's id here.
            param.Add("param1", x);
            param.Add("param2", y);
            param.Add("param3", rotate);
            param.Add("type", facility.id);
            this.RequestWithConfirmkey(param, OnUnReserved, callback);
        }

        /// <summary>
        /// 引退を解除後処理
        /// </summary>
        /// <param name="json"></param>
        /// <param name="callback"></param>
        private void OnUnReserved(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                // The reply is the facility after leaving the reserved state.
                FacilityEntity facility = FacilityEntity.DataToModel(map);
                if (callback != null)
                {
                    callback(null, null, facility);
                }
            }
        }

        /// <summary>
        /// ハウスの再建を完了
        /// </summary>
        public void AutoFinishRestore(int facility_id, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "auto_finish_restore_by_cp");
            param.Add("param1", facility_id);
            this.RequestWithConfirmkey(param, OnAutoFinishRestore, callback);
        }

        /// <summary>
        /// ハウスの再建を完了後処理
        /// </summary>
        /// <param name="json"></param>
        private void OnAutoFinishRestore(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                // The reply is the restored facility as one object.
                FacilityEntity h = FacilityEntity.DataToModel(map);
                if (callback != null)
                {
                    callback(null, null, h);
                }
            }
        }

        /// <summary>
        /// 建設数上限を拡張
        /// </summary>
        public void AddBuilderNumber(DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "add_max_building_number");
            this.RequestWithConfirmkey(param, OnAddedBuilderNumber, callback);
        }
        private void OnAddedBuilderNumber(IDictionary json, DelegateHttpCallback callback)
        {
            // Returns the same entity type as GetBuilderInfo, so both callbacks receive a
            // BuilderInfoEntity.
            this.DispatchToDataRow<BuilderInfoEntity>(json, callback);
        }

        /// <summary>
        /// ファームの引退馬を取得
        /// </summary>
        public void GetFarmHorses(DelegateHttpCallback<HorseEntity> callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();            
            param.Add("controller", "farm");
            param.Add("function", "list_farm_horses");
            // As in GetUserFacillites, the current quality setting is sent as an integer with the
            // request.
            param.Add("param1", (int)SaveGameSetting.CurrentQuality);

            this.Request(param, OnGetFarmHorses, callback);
        }

        /// <summary>
        /// ファームの引退馬を取得後処理
        /// </summary>
        /// <param name="json"></param>
        private void OnGetFarmHorses(IDictionary json, DelegateHttpCallback<HorseEntity> callback)
        {
            // The horse list is converted by the shared DispatchToList helper into HorseEntity
            // items for the typed callback.
            this.DispatchToList<HorseEntity>(json, callback);
        }


        /// <summary>
        /// ハウス収穫
        /// </summary>
        public void Havest(int facility_id, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "havest");
            param.Add("param1", facility_id);
            this.RequestWithConfirmkey(param, OnGetHavestResult, callback);
        }
        private void OnGetHavestResult(IDictionary json, DelegateHttpCallback callback)
        {
            // A single harvest reply is read directly into a HavestResultEntity.
            this.DispatchToDataRow<HavestResultEntity>(json, callback);
        }

        /// <summary>
        /// ハウス収穫一括
        /// </summary>
        public void HavestAll(DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "harvest_all");
            this.RequestWithConfirmkey(param, OnGetHavestAllResult, callback);
        }
        private void OnGetHavestAllResult(IDictionary json, DelegateHttpCallback callback)
        {
            // The untyped GetListData is used here because the result is a single
            // dictionary-backed entity, not a typed list.
            IList list = GetListData(json, callback);
            if (list != null)
            {
                HavestAllResultEntity entity = new HavestAllResultEntity();
                foreach (IDictionary d in list)
                {
                    // Entries are keyed by their "id" value, parsed via ToString.
                    int key = int.Parse(d["id"].ToString());
                    HavestResultEntity value = Utils.GetObject<HavestResultEntity>(d);
                    // If two entries share an id, for example two with id 12, the first is kept
                    // and the second is skipped. This relies on a new HavestAllResultEntity
                    // already holding a non-null facilitiesStatusDict.
                    if (!entity.facilitiesStatusDict.ContainsKey(key))
                    {
                        entity.facilitiesStatusDict.Add(key, value);
                    }
                }
                if (callback != null)
                {
                    callback(null, null, entity);
                }
            }
        }


        /// <summary>
        /// ハウスを撤去
        /// </summary>
        public void RemoveFacility(int facility_id, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "facility");
            param.Add("function", "remove");
            param.Add("param1", facility_id);
            this.RequestWithConfirmkey(param, OnRemoveFacility, callback);
        }
        private void OnRemoveFacility(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                // The reply is the removed facility, converted as a single object.
                FacilityEntity entity = FacilityEntity.DataToModel(map);
                if (callback != null)
                {
                    callback(null, null, entity);
                }
            }
        }
        #region 調合
        /// <summary>
        /// Lists the cooking recipes available at one user-owned facility; the facility's id is
        /// sent as param1.
        /// </summary>
        public void GetItemComposeList(int userFacilityID, DelegateHttpCallback<ItemComposeRecipeEntity> callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "cooking");
            param.Add("function", "user_cook_list");
            param.Add("param1", userFacilityID);

            this.Request(param, OnGetItemComposeList, callback);
        }
        private void OnGetItemComposeList(IDictionary json, DelegateHttpCallback<ItemComposeRecipeEntity> callback)
        {
            IList list = this.GetListData<ItemComposeRecipeEntity>(json, callback);
            if (list != null)
            {
                List<ItemComposeRecipeEntity> scrData = new List<ItemComposeRecipeEntity>();
                foreach (IDictionary data in list)
                {
                    ItemComposeRecipeEntity entity = Utils.GetObject<ItemComposeRecipeEntity>(data);
                    // The recipe's materials come from source_item. When the key is missing or
                    // null, materialList stays as GetObject left it.
                    if (data.Contains("source_item") && data["source_item"] != null)
                    {
                        entity.materialList = Utils.GetList<ItemComposeMaterialEntity>((IList)data["source_item"]);
                    }
                    scrData.Add(entity);
                }
                if (callback != null)
                {
                    callback(null, null, scrData);
                }
            }
        }

        /// <summary>
        /// Starts cooking one item at the given user facility; param1 is the facility id and param2
        /// the item id.
        /// </summary>
        public void StartCookingItem(int userFacilityID, int itemId, DelegateHttpCallback callback)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("controller", "cooking");
            param.Add("function", "cooking");
            param.Add("param1", userFacilityID);
            param.Add("param2", itemId);

            this.RequestWithConfirmkey(param, OnStartCookingItem, callback);
        }

        private void OnStartCookingItem(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary map = GetDictData(json, callback);
            if (map != null)
            {
                // The reply is read flatly into an ItemComposeCookingEntity, with no nested lists
                // handled here.
                ItemComposeCookingEntity entity = Utils.GetObject<ItemComposeCookingEntity>(map);
                if (callback != null)
                {
                    callback(null, null, entity);
                }
            }
        }
        #endregion
    }
}
