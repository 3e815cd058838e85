/*
 * Builds request dictionaries for a horse, stable, breeding and race server and turns the JSON
 * replies into entities. Each public method fills a Dictionary with "controller", "function" and
 * numbered "paramN" keys and passes it to the base class's Request or RequestWithConfirmkey. Most
 * calls also pass a private receive handler, which unwraps the reply with GetDictData, maps flat
 * fields with Utils.GetObject, fills nested objects key by key, and finally calls the caller's
 * callback as (null, null, result). Several requests send DataManager.loginUserInfo.turn_key, and
 * some handlers write a new turn key, turn entity or auto-turn flags back into DataManager, so
 * later calls depend on earlier replies. Some overloads send a second caller-built postData
 * dictionary next to the getData dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENVELIX.WelleVik.API
{
	public sealed class HorseAPI : AbstractAPI
	{
		public HorseAPI()
		{
		}
		#region Get All Horse
		/// <summary>
		/// Sends horse_list with fixed parameters. The reply goes through OnGetAllHorse, which also
		/// overwrites the three DataManager auto-next-turn flags, so calling this refreshes those
		/// flags as a side effect.
		/// </summary>
		public void GetAllHorse(DelegateHttpCallback<HorseEntity> callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "horse_list"},
				{"param1",3},
				{"param2",0},
				{"param3","stable"},
			};
			// The generic Request pairs this handler with a list callback, so the caller receives
			// a List<HorseEntity> and not a single entity.
			Request<HorseEntity>(postData, new DelegateHttpReceive<HorseEntity>(OnGetAllHorse), callback);
		}
		#endregion
		#region Scenario Option
		/// <summary>
		/// No custom handler is passed, so this uses the Request overload that takes a
		/// DelegateHttpCallbackDictionary and leaves reply handling to the base class.
		/// </summary>
		public void ScenarioOption(long storyID, string scenarioID, int horseID, DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "training"},
				{"function", "scenario_option"},
				{"param1",storyID},
				{"param2",scenarioID},
				{"param3",horseID}
			};
			Request(postData, callback);
		}
		#endregion

        /// <summary>
        /// Lưu marked horse
        /// </summary>
        /// <param name="horseID"></param>
        /// <param name="callback"></param>
        public void SaveHorseBattle(int horseID, DelegateHttpCallbackDictionary callback)
        {
            // Uses the same controller and function as SaveHorseRace, but sends through plain
            // Request with a dictionary callback, not through RequestWithConfirmkey and
            // OnSaveHorseReceiveData.
            Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse_save"},
				{"function", "save"},
				{"param1",horseID}
			};
            Request(postData, callback);
        }
        #region Get Fetus horse
        /// <summary>
        /// Reuses OnGetAllHorse, so this reply must also carry the three auto-next-turn keys,
        /// because that handler parses them with Boolean.Parse without checking for them.
        /// </summary>
        public void GetFetusHorse(DelegateHttpCallback<HorseEntity> callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "horse_list"},
				{"param1", 2}
			};
			Request<HorseEntity>(postData, new DelegateHttpReceive<HorseEntity>(OnGetAllHorse), callback);
		}
		#endregion
		#region Get Breed Horse
		/// <summary>
		/// The breed list reply goes through OnGetAllBreedHorse, which maps flat fields and the
		/// racebook object only, and no status, skill or age sub-objects.
		/// </summary>
		public void GetBreedHorse(int kind, DelegateHttpCallback<HorseEntity> callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "breed"},
				{"function", "breed_list"},
				{"param1", kind}
			};
			Request<HorseEntity>(postData, new DelegateHttpReceive<HorseEntity>(OnGetAllBreedHorse), callback);
		}
		#endregion

		#region Horse Advance
		/// <summary>
		/// Shares the horsedetail function with GetHorseBasic (param2 1) and GetHorseDetail (no
		/// param2). Each uses its own handler, and this one reads only flat fields plus racebook.
		/// </summary>
		public void GetHorseAdvance(int ID, DelegateHttpCallback callback){
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "horsedetail"},
				{"param1", ID},
				{"param2", 2}
			};
			Request(postData, new DelegateHttpReceive(OnGetHorseAdvance), callback);
		}
		#endregion
		#region Get Horse Race History
		/// <summary>
		/// The reply is handed to DispatchToList&lt;RaceEntity&gt;, so the callback receives a list
		/// of races.
		/// </summary>
		public void GetHorseRaceHistory(int ID, DelegateHttpCallback<RaceEntity> callback){
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "race"},
				{"function", "list_history"},
				{"param1", ID}
			};
			Request<RaceEntity>(postData, new DelegateHttpReceive<RaceEntity>(OnGetHorseRaceHistory), callback);
		}
		#endregion
		#region Get Stable Facilities  GetStableFacilities
		/// <summary>
		/// Takes a raw dictionary callback, so the facility data reaches the caller unparsed by
		/// this class.
		/// </summary>
		public void GetStableFacilities(DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "facility"},
				{"function", "index"},
				{"param1", "stable"}
			};
			Request(postData, callback);
		}
		#endregion
		#region Get Horse Status
		/// <summary>
		/// OnGetHorseBasic reads the class and age keys without checking them, so this request
		/// relies on the server sending both for the given ID.
		/// </summary>
		public void GetHorseBasic(int ID, DelegateHttpCallback callback){
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "horsedetail"},
				{"param1", ID},
				{"param2", 1}
			};
			Request(postData, new DelegateHttpReceive(OnGetHorseBasic), callback);
		}
		#endregion
		#region SetHorseRetire
		/// <summary>
		/// Sends the current turn key. OnSetHorseRetire replaces DataManager.loginUserInfo.turn_key
		/// when the reply holds a new one, so any turn-key request issued afterwards carries the
		/// updated key.
		/// </summary>
		public void SetHorseRetire(int horseID, string kind, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "care"},
				{"function", "retire"},
				{"param1", horseID},
				{"param2", kind},
				{"param3", DataManager.loginUserInfo.turn_key}
			};
			Request(postData, new DelegateHttpReceive(OnSetHorseRetire), callback);
		}
		#endregion
		#region SetHorseRetireInBreedList
		/// <summary>
		/// Goes to the farm controller rather than care. Its handler reads the outer status itself
		/// and returns an entity with only confirm_key set.
		/// </summary>
		public void SetHorseRetireInBreedList(int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "farm"},
				{"function", "retire"},
				{"param1", horseID},
				{"param2", DataManager.loginUserInfo.turn_key}
			};

			Request(postData, new DelegateHttpReceive(OnSetHorseRetireInBreedList), callback);
		}
		#endregion
		#region Set Mating Effect To Breed
		/// <summary>
		/// The ids are sent in param3 and param5, each preceded by a fixed value in param2 and
		/// param4. The reply is parsed into a MatingEntity, not a HorseEntity.
		/// </summary>
		public void SetMatingEffectHorseToHorse(int horseId1, int horseId2, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "breeding"},
				{"function", "index"},
				{"param1", "horse_horse_effect"},
				{"param2", 1},
				{"param3", horseId1},
				{"param4", 1},
				{"param5", horseId2},
				{"param6", DataManager.loginUserInfo.turn_key}
			};
			Request(postData, new DelegateHttpReceive(OnSetMatingEffectHorseToHorse), callback);
		}
		/// <summary>
		/// Mating effect against a gacha card. Its handler parses the same pattern, theory and
		/// score fields as the horse-to-horse case, plus a card_gacha_info object.
		/// </summary>
		public void SetMatingEffectBreedingSimulation(int cardID, int userHorseID, string currentRarity, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "gacha_base"},
				{"function", "horse_horse_effect"},
				{"param1", cardID},
				{"param2", userHorseID},
				{"param3", currentRarity}
			};
			Request(postData, new DelegateHttpReceive(OnSetMatingEffectBreedingSimulation), callback);
		}
		#endregion
		#region Confirm
		/// <summary>
		/// Sends a confirm key, typically one taken from an earlier reply's confirm_key field.
		/// </summary>
		public void ConfirmAction(string confirm_key, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "confirmation"},
				{"function", "confirm"},
				{"param1", confirm_key}
			};
			// When the debug flag is set, no request is sent and the callback is never called, so
			// a caller waiting on it does not continue.
			if (IntroManager.checkConfirmDebug)
			{
				Debug.Log("Check confirm debug: " + IntroManager.checkConfirmDebug);
			}
			else
			{
				Request(postData, new DelegateHttpReceive(ConfirmActionRequest), callback);
			}
		}
		#endregion
		#region Enter Cage
		/// <summary>
		/// The handler maps the reply's data object directly into a HorseEntity, including its
		/// racebook.
		/// </summary>
		public void EnterCage(int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "horse"},
				{ "function", "foal_horse_enter_stable"},
				{ "param1", horseID}
			};
			Request(postData, new DelegateHttpReceive(OnSetEnterCage), callback);
		}
		#endregion
		#region Debug
		#region Create New Horse

		/// <summary>
		/// The tutorial reply nests the horse under a horse key, and OnGetNewHorse reads that
		/// object and its age without checking for them.
		/// </summary>
		public void CreateNewHorse(string horseName, int horseIndex, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "tutorial"},
				{ "function", "new_horse"},
				{ "param1", horseName},
				{ "param2", horseIndex},
			};
			Request(postData, new DelegateHttpReceive(OnGetNewHorse), callback);
		}
		#endregion

		#region Debug Recover All Horse
		/// <summary>
		/// The server function name comes from the caller, so one method reaches any debug function
		/// that takes a horse id and a float value.
		/// </summary>
		public void DebugRecoverHorse(string functionName, int horseId, float value, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "debug"},
				{ "function", functionName},
				{ "param1", horseId},
				{ "param2", value}
			};
			// OnGetDebugData calls back only on success; on any other status the callback is never
			// invoked.
			Request(postData, new DelegateHttpReceive(OnGetDebugData), callback);
		}
		#endregion
		#region debug add horse
		/// <summary>
		/// Creates a debug horse from a type and sex code; the reply handling is the same
		/// success-only OnGetDebugData.
		/// </summary>
		public void DebugAddHorse(int type, int sex, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "debug"},
				{ "function", "horse_new"},
				{ "param1", type},
				{ "param2", sex}
			};
			Request(postData, new DelegateHttpReceive(OnGetDebugData), callback);
		}
		#endregion

		#region debug item full
		/// <summary>
		/// Takes no parameters, and the callback gets three nulls on success.
		/// </summary>
		public void DebugItemFull(DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "debug"},
				{ "function", "item_full"}
			};
			Request(postData, new DelegateHttpReceive(OnGetDebugData), callback);
		}
		#endregion
		#region debug update turn
		/// <summary>
		/// The handler stores the returned turn entity and turn key in DataManager.loginUserInfo
		/// before the callback fires, so the callback already sees the new turn.
		/// </summary>
		public void DebugUpdateTurn(int turn, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "debug"},
				{ "function", "update_turn"},
				{ "param1", turn}
			};
			Request(postData, new DelegateHttpReceive(OnGetDebugTurn), callback);
		}
		#endregion
		#endregion
		#region Horse Detail
		/// <summary>
		/// Sends horsedetail without param2. OnGetHorseDetail guards the class key but still reads
		/// age without a check.
		/// </summary>
		public void GetHorseDetail(int ID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "horse"},
				{ "function", "horsedetail"},
				{ "param1", ID}
			};
			Request(postData, new DelegateHttpReceive(OnGetHorseDetail), callback);
		}
		#endregion
		#region get random horse name
		/// <summary>
		/// Raw dictionary callback; the generated name is left in the reply for the caller to
		/// extract.
		/// </summary>
		public void GetRandomHorseName(DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "horse"},
				{ "function", "auto_name"}
			};
			Request(postData, callback);
		}
		#endregion
		#region Update feed (option of stable)
		/// <summary>
		/// The field name and integer value are forwarded as they are. OnGetUpdate reports only
		/// success or the server's error and status, never any data.
		/// </summary>
		public void UpdateHorse(int ID, string field, int value, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "horse"},
				{ "function", "horse_set_param"},
				{ "param1", ID},
				{ "param2", field},
				{ "param3", value}
			};
			Request(postData, new DelegateHttpReceive(OnGetUpdate), callback);
		}
		#endregion
		#region Get Before Horses (3 horse in starter page)
		/// <summary>
		/// The reply lists the starter horses under a "horse_name" key, not under the horses key
		/// the other list handlers use.
		/// </summary>
		public void GetBeforeHorses(DelegateHttpCallback<HorseEntity> callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "tutorial"},
				{ "function", "before_horse"}
			};
			Request<HorseEntity>(postData, new DelegateHttpReceive<HorseEntity>(OnGetBeforeHorses), callback);
		}
		#endregion

		/// <summary>
		/// Sent through RequestWithConfirmkey. The reply is dispatched as a DataRow, not as a
		/// HorseEntity.
		/// </summary>
		public void SetHorseName(int horseID, string horseName, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "horse"},
				{ "function", "horse_name"},
				{ "param1", horseID},
				{ "param2", horseName}
			};
			this.RequestWithConfirmkey(postData, new DelegateHttpReceive(OnSetHorseName), callback);
		}

		#region horse list (Choosing race/learning skill)
		/// <summary>
		/// Builds one of two query shapes, and postData goes as a separate fourth argument to
		/// Request.
		/// </summary>
		public void HorsesListSave(bool checkByBattleRaceID, int key, int keySex ,int type, Dictionary<string, object> postData, DelegateHttpCallback callback)
		{
			Dictionary<string, object> getData = new Dictionary<string, object>
			{
				{ "controller", "horse_save"},
				{ "function", "horse_list"}
			};
            // Example: true with key 12 sends param1 "race_id" and param2 12, and keySex and type
            // are ignored. False with key 5, keySex 2 and type 1 sends param1 "option", then 5, 2
            // and 1 in param2 to param4.
            if (checkByBattleRaceID)
            {
                getData.Add("param1", "race_id");
                getData.Add("param2", key);
            }
            else
            {
			    getData.Add("param1", "option");
                getData.Add("param2", key);
                getData.Add("param3", keySex);
                getData.Add("param4", type);
            }
            Request(getData, new DelegateHttpReceive(OnGetListSaveHorse), callback, postData);
		}

		/// <summary>
		/// Sends the horse_list query without any param keys, so only the caller's postData shapes
		/// the request.
		/// </summary>
		public void HorsesListSave(Dictionary<string, object> postData, DelegateHttpCallback callback)
		{
			Dictionary<string, object> getData = new Dictionary<string, object>
			{
				{ "controller", "horse_save"},
				{ "function", "horse_list"}
			};
			Request(getData, new DelegateHttpReceive(OnGetListSaveHorse), callback, postData);
		}

		#endregion


		#region save horse -> save_list
		/// <summary>
		/// Sent with a confirm key. The handler returns a blank HorseEntity on success, so the
		/// caller learns only that the save worked.
		/// </summary>
		public void SaveHorseRace(int horseId, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "horse_save"},
				{ "function", "save"},
				{ "param1", horseId}
			};
			this.RequestWithConfirmkey(postData, new DelegateHttpReceive(OnSaveHorseReceiveData), callback);
		}

        /// <summary>
        /// Same as SaveHorseRace except for the extra param2 "best_save", and it uses the same
        /// handler.
        /// </summary>
        public void BestSaveHorseRace(int horseId, DelegateHttpCallback callback)
        {
            Dictionary<string, object> postData = new Dictionary<string, object>
            {
                { "controller", "horse_save"},
                { "function", "save"},
                { "param1", horseId},
                { "param2", "best_save"},
            };
            this.RequestWithConfirmkey(postData, new DelegateHttpReceive(OnSaveHorseReceiveData), callback);
        }
        #endregion


        /// <summary>
        /// EnumSortFilterScene.NONE sends an empty string. Any other member sends its name in lower
        /// case, so renaming an enum member changes the value the server receives.
        /// </summary>
        public void GetOptionSortFilter(DelegateHttpCallback callback, EnumSortFilterScene filterType)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "startup"},
				{ "function", "sort_filter_options"},
				{ "param1", filterType == EnumSortFilterScene.NONE ? string.Empty:filterType.ToString().ToLower()}
			};
			Request(postData, new DelegateHttpReceive(OnReceiveHorseSortFilter), callback);
		}

		#region remove horse -> remove list
		/// <summary>
		/// Joins the ids with commas into a single string parameter.
		/// </summary>
		public void RemoveSaveHorseRace(List<int> horseIds, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>();
			postData.Add("controller", "horse_save");
			postData.Add("function", "remove");
			string param = string.Empty;
			// A separator is added only when another id follows, so [4, 7, 9] gives "4,7,9", [4]
			// gives "4", and an empty list sends an empty string.
			for (int i=0; i<horseIds.Count; i++)
			{
				param += horseIds[i].ToString();
				if (i+1 < horseIds.Count)
				{
					param += ",";
				}
			}
			postData.Add("param1", param);
			this.RequestWithConfirmkey(postData, new DelegateHttpReceive(OnRemoveHorseReceiveData), callback);
		}
		/// <summary>
		/// Single-id overload. It sends the id as an int, not as a string, to the same remove
		/// function.
		/// </summary>
		public void RemoveSaveHorseRace(int horseId,DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "horse_save"},
				{ "function", "remove"},
				{ "param1", horseId}
			};
			this.RequestWithConfirmkey(postData, new DelegateHttpReceive(OnRemoveHorseReceiveData), callback);
		}
		#endregion 

		#region lock_horse_temp
		/// <summary>
		/// Converts the flag to 1 or 0 for param2, so true sends 1.
		/// </summary>
		public void LockHorseTemp(bool lock_temp, int horseId, DelegateHttpCallback callback)
		{
			int value = lock_temp == true ? 1 : 0;
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "card"},
				{ "function", "lock_card"},
				{ "param1", horseId},
				{ "param2", value}
			};
			this.Request(postData, new DelegateHttpReceive(OnLockHorseData), callback);
		}
		#endregion
	
		/// <summary>
		/// The whole reply is handed to DispatchToDataRow typed as HorseEntity.
		/// </summary>
		private void OnLockHorseData(IDictionary json, DelegateHttpCallback callback)
		{
			this.DispatchToDataRow<HorseEntity>(json, callback);
		}

		#region OnReceiveHorseData
		/// <summary>
		/// Checks the outer status directly instead of using GetDictData. On success it returns a
		/// new, empty HorseEntity and copies nothing from the reply.
		/// </summary>
		private void OnRemoveHorseReceiveData(IDictionary json, DelegateHttpCallback callback)
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				HorseEntity entity = new HorseEntity();

				if (callback != null)
				{
					callback(null, null, entity);
				}
			}
			else
			{
				// On failure the reply must carry both error and status keys, because each is
				// converted with ToString.
				if (callback != null)
				{
					callback(json["error"].ToString(), json["status"].ToString(), null);
				}
			}
		}
		/// <summary>
		/// Same logic as OnRemoveHorseReceiveData: an empty entity on success, and the server's
		/// error and status otherwise.
		/// </summary>
		private void OnSaveHorseReceiveData(IDictionary json, DelegateHttpCallback callback)
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				HorseEntity entity = new HorseEntity();

				if (callback != null)
				{
					callback(null, null, entity);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(json["error"].ToString(), json["status"].ToString(), null);
				}
			}
		}
		#endregion 

		#region GetListCarryHorse
		/// <summary>
		/// When GetDictData yields null, this handler calls nothing itself.
		/// </summary>
		void OnGetBeforeHorses(System.Collections.IDictionary json, DelegateHttpCallback<HorseEntity> callback)
		{
			System.Collections.IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null)
			{
				// Each item under horse_name is mapped to a HorseEntity, and each optional
				// sub-object is attached only when present with the expected shape.
				IList arrHorse = (IList)jsonData["horse_name"];
				List<HorseEntity> responseData = new List<HorseEntity>();
				foreach (IDictionary item in arrHorse)
				{
					HorseEntity entity = Utils.GetObject<HorseEntity>(item);
					// Class is copied by hand from its own key. Status, lastrace, skill, grass and
					// dirt entries are type-checked with "is" before casting.
					if (item[TextDefine.HTTP.CLASS] != null )
					{
						entity.class_name = item[TextDefine.HTTP.CLASS].ToString();
					}
					if (item[TextDefine.HTTP.HORSE_STATUS] is IDictionary)
					{
						IDictionary horseStatus = (IDictionary)item[TextDefine.HTTP.HORSE_STATUS];
						entity.horseStatus = Utils.GetObject<HorseStatusEntity>(horseStatus);
					}
					if (item["lastrace"] is IDictionary)
					{
						IDictionary lastRaceEntity = (IDictionary)item["lastrace"];
						entity.last_race = Utils.GetObject<LastRaceEntity>(lastRaceEntity);
					}
					if (item[TextDefine.HTTP.SKILL] is IList)
					{
						IList skillEntity = (IList)item[TextDefine.HTTP.SKILL];
						entity.horseSkills = Utils.GetList<HorseSkillEnity>(skillEntity);
					}
					// Racebook is checked only against null and then cast, so when present it must
					// be a dictionary.
					if (item[TextDefine.HTTP.RACEBOOK] != null)
					{
						IDictionary racebook = (IDictionary )item[TextDefine.HTTP.RACEBOOK];
						entity.raceRegistered = Utils.GetObject<RaceEntity>(racebook);
					}

					if (item[TextDefine.HTTP.GRASS] is IDictionary)
					{
						entity.grass_prize = Utils.GetObject<PrizeEntity>((IDictionary )item[TextDefine.HTTP.GRASS]);
					}
					if (item[TextDefine.HTTP.DART] is IDictionary)
					{
						entity.dirt_prize = Utils.GetObject<PrizeEntity>((IDictionary )item[TextDefine.HTTP.DART]);
					}
					responseData.Add(entity);
				}
				if (callback != null)
				{
					callback(null, null, responseData);
				}
			}

		}

		#endregion

		/// <summary>
		/// Reads the horses list and attaches racebook where present. A missing horses key makes
		/// the foreach fail.
		/// </summary>
		private void OnGetAllBreedHorse(IDictionary json, DelegateHttpCallback<HorseEntity> callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null)
			{
				IList arrHorse = (IList)jsonData[TextDefine.HTTP.HORSES];
				List<HorseEntity> responseData = new List<HorseEntity>();
				foreach (IDictionary item in arrHorse)
				{
					HorseEntity entity = Utils.GetObject<HorseEntity>(item);
					if (item[TextDefine.HTTP.RACEBOOK] != null)
					{
						IDictionary racebook = (IDictionary )item[TextDefine.HTTP.RACEBOOK];
						entity.raceRegistered = Utils.GetObject<RaceEntity>(racebook);
					}

					responseData.Add(entity);
				}
				if (callback != null)
				{
					callback(null, null, responseData);
				}
			}
		}

		/// <summary>
		/// The entity built with new is replaced at once by the mapped one.
		/// </summary>
		private void OnSetEnterCage(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null)
			{
				HorseEntity entity = new HorseEntity();
				entity = Utils.GetObject<HorseEntity>(jsonData);

				if (jsonData[TextDefine.HTTP.RACEBOOK] != null)
				{
					IDictionary racebook = (IDictionary)jsonData[TextDefine.HTTP.RACEBOOK];
					entity.raceRegistered = Utils.GetObject<RaceEntity>(racebook);
				}
				if (callback != null)
				{
					callback(null, null, entity);
				}
			}
		}

		private void ConfirmActionRequest(IDictionary json, DelegateHttpCallback callback)
		{
			// A success reply reaches the callback as three nulls; an error reply passes the
			// error and status from the outer reply.
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				if (callback != null)
				{
					callback(null, null, null);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(json["error"].ToString(), json["status"].ToString(), null);
				}
			}
		}

		#region  OnGetAllHorse
		/// <summary>
		/// Unlike the other list handlers, this one also stores three auto-next-turn flags in
		/// DataManager before building the horse list.
		/// </summary>
		private void OnGetAllHorse( IDictionary json, DelegateHttpCallback<HorseEntity> callback)
		{
			IDictionary jsonData = GetDictData(json, callback);

			if (jsonData != null){
	            // Check if has auto training
	            DataManager.auto_next_turn_to_may = Boolean.Parse(jsonData[TextDefine.HTTP.AUTO_NEXT_TURN_TO_MAY].ToString());
	            // Boolean.Parse accepts "True" or "False" in any case, so each flag must arrive as
	            // a bool or as that text; anything else throws a FormatException.
	            DataManager.autoNextTurnRaced = Boolean.Parse(jsonData[TextDefine.HTTP.AUTO_NEXT_TURN_RACED].ToString());
	            DataManager.autoNextTurnTrained = Boolean.Parse(jsonData[TextDefine.HTTP.AUTO_NEXT_TURN_TRAINED].ToString());

				List<HorseEntity> responseData = new List<HorseEntity>();

				// A missing or empty horses list leaves responseData empty, and the callback still
				// receives that empty list.
				IList horses = (IList)jsonData[TextDefine.HTTP.HORSES];
				if (horses != null && horses.Count > 0){
					foreach (IDictionary horse in horses){
						HorseEntity horseEntity = Utils.GetObject<HorseEntity>(horse);
						// Age is cast without a type check, so every horse entry is expected to
						// carry an age object.
						IDictionary ageEntites = (IDictionary)horse[TextDefine.HTTP.AGE];
						horseEntity.ageEntities = Utils.GetObject<AgeEntity>(ageEntites);
						if (horse[TextDefine.HTTP.HORSE_STATUS] is IDictionary)
						{
							IDictionary horseStatus = (IDictionary)horse[TextDefine.HTTP.HORSE_STATUS];
							horseEntity.horseStatus = Utils.GetObject<HorseStatusEntity>(horseStatus);


						}
						if (horse["lastrace"] is IDictionary)
						{
							IDictionary lastRaceEntity = (IDictionary)horse["lastrace"];
							horseEntity.last_race = Utils.GetObject<LastRaceEntity>(lastRaceEntity);
						}

						if (horse[TextDefine.HTTP.RACEBOOK] != null)
						{
							IDictionary racebook = (IDictionary)horse[TextDefine.HTTP.RACEBOOK];
							horseEntity.raceRegistered = Utils.GetObject<RaceEntity>(racebook);

							// The prize list is appended to raceRegistered.listPrizeInt, not
							// assigned. The foreach unboxes each element as long, so every element
							// must be a boxed long.
							IList lisT_PRIZE = racebook[TextDefine.HTTP.LIST_PRIZE] as IList;
							foreach (long item in lisT_PRIZE)
							{
								horseEntity.raceRegistered.listPrizeInt.Add(item);
							}
						}
						// Skills are checked only against null before the cast to IList.
						if (horse[TextDefine.HTTP.SKILL] != null)
						{
							IList skillEntity = (IList)horse[TextDefine.HTTP.SKILL];
							horseEntity.horseSkills = Utils.GetList<HorseSkillEnity>(skillEntity);
						}
						if (horse[TextDefine.HTTP.CHARACTER_SERIF] != null)
						{
							// The character serif dictionary is stored as it is, without mapping
							// it to an entity.
							horseEntity.character_serif = (IDictionary)horse[TextDefine.HTTP.CHARACTER_SERIF];
						}
						responseData.Add(horseEntity);
					}
				}

				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion
		#region  OnGetHorseBasic
		/// <summary>
		/// Unlike OnGetHorseDetail, class is read without a null check, and skills come from the
		/// skill info key rather than the skill key.
		/// </summary>
		private void OnGetHorseBasic(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				HorseEntity responseData = new HorseEntity();
				responseData = Utils.GetObject<HorseEntity>(jsonData);
				
				// Set class, k dc parse JSON nguyen`
				responseData.class_name = jsonData[TextDefine.HTTP.CLASS].ToString();

				// Age is cast and mapped without a check, so the basic detail reply must include
				// it.
				IDictionary ageEnities = (IDictionary)jsonData[TextDefine.HTTP.AGE];
				responseData.ageEntities = Utils.GetObject<AgeEntity>(ageEnities);
				if (jsonData[TextDefine.HTTP.HORSE_STATUS] is IDictionary)
				{
					IDictionary horseStatus = (IDictionary)jsonData[TextDefine.HTTP.HORSE_STATUS];
					responseData.horseStatus = Utils.GetObject<HorseStatusEntity>(horseStatus);
				}
				if (jsonData["lastrace"] is IDictionary)
				{
					IDictionary lastRaceEntity = (IDictionary)jsonData["lastrace"];
					responseData.last_race = Utils.GetObject<LastRaceEntity>(lastRaceEntity);
				}
				if (jsonData[TextDefine.HTTP.SKILL_INFO] is IList)
				{
					IList skillEntity = (IList)jsonData[TextDefine.HTTP.SKILL_INFO];
					responseData.horseSkills = Utils.GetList<HorseSkillEnity>(skillEntity);
				}
				if (jsonData[TextDefine.HTTP.RACEBOOK] != null)
				{
					IDictionary racebook = (IDictionary)jsonData[TextDefine.HTTP.RACEBOOK];
					responseData.raceRegistered = Utils.GetObject<RaceEntity>(racebook);
				}



				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion
		#region  OnGetHorseAdvance
		/// <summary>
		/// The advance detail maps only flat fields and racebook, with no age, status or skill
		/// parsing.
		/// </summary>
		private void OnGetHorseAdvance(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				HorseEntity responseData = new HorseEntity();
				responseData = Utils.GetObject<HorseEntity>(jsonData);
				if (jsonData[TextDefine.HTTP.RACEBOOK] != null)
				{
					IDictionary racebook = (IDictionary)jsonData[TextDefine.HTTP.RACEBOOK];
					responseData.raceRegistered = Utils.GetObject<RaceEntity>(racebook);
				}
				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion
		#region  OnGetHorseRaceHistory
		/// <summary>
		/// The whole reply is turned into a list of RaceEntity by DispatchToList.
		/// </summary>
		private void OnGetHorseRaceHistory(IDictionary json, DelegateHttpCallback<RaceEntity> callback)
		{
			this.DispatchToList<RaceEntity>(json, callback);
		}
		#endregion
		#region  OnSetMatingEffectHorseToHorse
		/// <summary>
		/// Raises the set mating effect horse to horse event.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="callback">Callback.</param>
		private void OnSetMatingEffectHorseToHorse(IDictionary json, DelegateHttpCallback callback)
		{
			// Builds a MatingEntity from msg, the pattern and theory lists, three evaluation
			// fields and a horse object; each is read without a presence check.
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				MatingEntity responseData = new MatingEntity();
				responseData.msg = jsonData[TextDefine.HTTP.MSG].ToString();
				IList patterns = (IList)jsonData[TextDefine.HTTP.PATTERN];
				IList theories = (IList)jsonData[TextDefine.HTTP.THEORY];
				responseData.patternEntities = Utils.GetList<EvalutionMating>(patterns);
				responseData.theoryEntity = Utils.GetList<TheoryEntity>(theories);
				// spceialMating is written field by field, so it must already exist on a new
				// MatingEntity.
				responseData.spceialMating.mating_evaluation = jsonData[TextDefine.HTTP.MATING_EVALUATION].ToString();
				// The score text goes through Int32.Parse, so "85" becomes 85, while text such as
				// "85.0" throws a FormatException.
				responseData.spceialMating.mating_score = Int32.Parse(jsonData[TextDefine.HTTP.MATING_SCORE].ToString());
				responseData.spceialMating.short_distance = jsonData[TextDefine.HTTP.SHORT_DISTANCE].ToString();
				IDictionary horse = (IDictionary)jsonData[TextDefine.HTTP.HORSE];
				responseData.horseEntity = Utils.GetObject<HorseEntity>(horse);
				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion

		#region  OnSetMatingEffectBreedingSimulation
		/// <summary>
		/// Same mapping as OnSetMatingEffectHorseToHorse, plus card_gacha_info mapped into a
		/// CardGachaInfo.
		/// </summary>
		private void OnSetMatingEffectBreedingSimulation(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				SimulationMatingEntity responseData = new SimulationMatingEntity();
				responseData.msg = jsonData[TextDefine.HTTP.MSG].ToString();
				IList patterns = (IList)jsonData[TextDefine.HTTP.PATTERN];
				IList theories = (IList)jsonData[TextDefine.HTTP.THEORY];
				responseData.patternEntities = Utils.GetList<EvalutionMating>(patterns);
				responseData.theoryEntity = Utils.GetList<TheoryEntity>(theories);

				responseData.spceialMating.mating_evaluation = jsonData[TextDefine.HTTP.MATING_EVALUATION].ToString();
				responseData.spceialMating.mating_score = Int32.Parse(jsonData[TextDefine.HTTP.MATING_SCORE].ToString());
				responseData.spceialMating.short_distance = jsonData[TextDefine.HTTP.SHORT_DISTANCE].ToString();
				IDictionary horse = (IDictionary)jsonData[TextDefine.HTTP.HORSE];
				responseData.horseEntity = Utils.GetObject<HorseEntity>(horse);
				IDictionary cardGachaInfo = (IDictionary)jsonData["card_gacha_info"];
				responseData.cardGachaInfo = Utils.GetObject<CardGachaInfo>(cardGachaInfo);
				// Rarities are appended after GetObject. Each element goes through ToString and
				// int.Parse, so both 3 and "3" become 3.
				IList list_rarities = cardGachaInfo["list_rarities"] as IList;
				foreach (var item in list_rarities)
				{
					responseData.cardGachaInfo.list_rarities.Add(int.Parse(item.ToString()));
				}

				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion
		#region  OnSetHorseRetireInBreedList
		/// <summary>
		/// Reads the outer status itself. Success returns an entity with only confirm_key taken
		/// from the outer reply.
		/// </summary>
		private void OnSetHorseRetireInBreedList(IDictionary json, DelegateHttpCallback callback)
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				Debug.Log("retire successful");
				HorseEntity responseData = new HorseEntity();
				responseData.confirm_key = json[TextDefine.HTTP.CONFIRM_KEY].ToString();
				if (callback != null)
				{
					callback(null, null, responseData);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(json["error"].ToString(), json["status"].ToString(), null);
				}
			}
		}
		#endregion
		#region  OnSetHorseRetire
		/// <summary>
		/// Builds the retirement result, including a HorseHistory assembled from the nested history
		/// object and a few top-level fields.
		/// </summary>
		private void OnSetHorseRetire(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				// The turn key is replaced only when the reply contains one; otherwise the key
				// already held is kept.
				if(jsonData.Contains(TextDefine.HTTP.TURN_KEY))
				{
					DataManager.loginUserInfo.turn_key = jsonData[TextDefine.HTTP.TURN_KEY].ToString();
				}
				HorseEntity responseData = Utils.GetObject<HorseEntity>(jsonData);
				// Flow is parsed as an integer and must be present.
				responseData.flow = Int32.Parse(jsonData[TextDefine.HTTP.FLOW].ToString());
                // Rarity is copied from DataManager.selectedHorse and not from the reply, so that
                // selection must still be set when the reply arrives.
                responseData.rarity = DataManager.selectedHorse.rarity;

				IDictionary info = jsonData[TextDefine.HTTP.HISTORY] as IDictionary;
				responseData.history = new HorseHistory();
				// The winning money comes from the top level of data, while name, blood, debut and
				// review come from the history object.
				responseData.history.print_winning_money = jsonData[TextDefine.HTTP.PRINT_WINNING_MONEY].ToString();
				responseData.history.name = info[TextDefine.HTTP.NAME].ToString();
				responseData.history.blood = info[TextDefine.HTTP.BLOOD].ToString();
				responseData.history.debut = info[TextDefine.HTTP.DEBUT].ToString();
				responseData.history.review = info[TextDefine.HTTP.REVIEW].ToString();
				// Both race fields go through ConvertDicToClass, which returns an empty RaceRetire
				// when the key is missing or is not a dictionary.
				responseData.history.representive_race = ConvertDicToClass(info[TextDefine.HTTP.REPRESENTIVE_RACE] as IDictionary);
				responseData.history.retired_race = ConvertDicToClass(info[TextDefine.HTTP.RETIRED_RACE] as IDictionary);

				responseData.history.lstGrade = Utils.GetList<RaceGrade>(info[TextDefine.HTTP.WON_STAKE_RACES] as IList);

                // The trophy is mapped only when present and its text form is non-empty, so an
                // empty string from the server leaves tropy unset.
                if (jsonData[TextDefine.HTTP.TROPHY] != null && !string.IsNullOrEmpty(jsonData[TextDefine.HTTP.TROPHY].ToString()))
                {
                    responseData.history.tropy = Utils.GetObject<Trophy>((IDictionary)jsonData[TextDefine.HTTP.TROPHY]);
                }

                // The partner list is set only when the friend request list is present.
                if (jsonData[TextDefine.HTTP.LIST_FRIEND_REQUEST] != null)
				{
					responseData.history.lstPartner =  Utils.GetListTuple(jsonData[TextDefine.HTTP.LIST_FRIEND_REQUEST] as IList);
				}

				// The confirm key is read from the outer reply, not from the data object.
				responseData.confirm_key = json[TextDefine.HTTP.CONFIRM_KEY].ToString();
				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}

		/// <summary>
		/// Null input gives a RaceRetire with default values. Otherwise race is parsed as an int,
		/// and content falls back to an empty string when its key is absent.
		/// </summary>
		private RaceRetire ConvertDicToClass(IDictionary from)
		{
			RaceRetire to = new RaceRetire();

			if( from != null)
			{
				to.race_id = int.Parse(from[TextDefine.HTTP.RACE].ToString());
				to.content = from.Contains(TextDefine.HTTP.CONTENT) ? from[TextDefine.HTTP.CONTENT].ToString() : string.Empty;
			}
			return to;
		}

		#endregion
		#region Request Release Horse
		/// <summary>
		/// Raw dictionary callback; the option value is forwarded as it is to the graze function.
		/// </summary>
		public void RequestReleaseHorse(int HorseID, int option, DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "training"},
				{ "function", "graze"},
				{ "param1", HorseID},
				{ "param2", option}
			};
			Request(postData, callback);
		}
		#endregion
		#region Request Cancel Race
		/// <summary>
		/// Sends the current turn key with the horse id. The reply is not parsed here, so the
		/// stored turn key is not refreshed by this call.
		/// </summary>
		public void RequestCancelRace(int HorseID, DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "race"},
				{ "function", "cancel"},
				{ "param1", HorseID},
				{ "param2", DataManager.loginUserInfo.turn_key}
			};
			Request(postData, callback);
		}
		#endregion
		#region Get Horse Half Year Report
		/// <summary>
		/// The caller-chosen debug mode and the current turn key are sent along with the horse id;
		/// the raw reply goes to the dictionary callback.
		/// </summary>
		public void GetHorseHalfYearReport(int HorseID, int modeDebug, DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{ "controller", "horse"},
				{ "function", "report"},
				{ "param1", HorseID},
				{ "param2", modeDebug},
				{ "param3", DataManager.loginUserInfo.turn_key}
			};
			Request(postData, callback);
		}
		#endregion
		#region  OnGetHorseDetail
		/// <summary>
		/// Full detail mapping: age is required, while class, status, lastrace, skills, racebook
		/// and the grass and dirt prizes are each set only when present.
		/// </summary>
		private void OnGetHorseDetail(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				HorseEntity responseData = new HorseEntity();
				responseData = Utils.GetObject<HorseEntity>(jsonData);
				IDictionary ageEnities = (IDictionary)jsonData[TextDefine.HTTP.AGE];
				responseData.ageEntities = Utils.GetObject<AgeEntity>(ageEnities);
				if (jsonData[TextDefine.HTTP.CLASS] != null)
				{
					responseData.class_name = jsonData[TextDefine.HTTP.CLASS].ToString();
				}
				if (jsonData[TextDefine.HTTP.HORSE_STATUS] is IDictionary)
				{
					IDictionary horseStatus = (IDictionary)jsonData[TextDefine.HTTP.HORSE_STATUS];
					responseData.horseStatus = Utils.GetObject<HorseStatusEntity>(horseStatus);
				}
				if (jsonData["lastrace"] is IDictionary)
				{
					IDictionary lastRaceEntity = (IDictionary)jsonData["lastrace"];
					responseData.last_race = Utils.GetObject<LastRaceEntity>(lastRaceEntity);
				}
				if (jsonData[TextDefine.HTTP.SKILL] is IList)
				{
					IList skillEntity = (IList)jsonData[TextDefine.HTTP.SKILL];
					responseData.horseSkills = Utils.GetList<HorseSkillEnity>(skillEntity);
				}
				if (jsonData[TextDefine.HTTP.RACEBOOK] != null)
				{
					IDictionary racebook = (IDictionary)jsonData[TextDefine.HTTP.RACEBOOK];
					responseData.raceRegistered = Utils.GetObject<RaceEntity>(racebook);
				}
				if (jsonData[TextDefine.HTTP.GRASS] is IDictionary)
				{
					responseData.grass_prize = Utils.GetObject<PrizeEntity>((IDictionary )jsonData[TextDefine.HTTP.GRASS]);

				}
				if (jsonData[TextDefine.HTTP.DART] is IDictionary)
				{
					responseData.dirt_prize = Utils.GetObject<PrizeEntity>((IDictionary )jsonData[TextDefine.HTTP.DART]);
				}
				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion
		#region  OnGetCardDetail
		/// <summary>
		/// Applies the same steps, in the same order, as OnGetHorseDetail to the reply's data
		/// object.
		/// </summary>
		private void OnGetCardDetail(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				HorseEntity responseData = new HorseEntity();
				responseData = Utils.GetObject<HorseEntity>(jsonData);


				IDictionary ageEnities = (IDictionary)jsonData[TextDefine.HTTP.AGE];
				responseData.ageEntities = Utils.GetObject<AgeEntity>(ageEnities);

				if (jsonData[TextDefine.HTTP.CLASS] != null)
				{
					responseData.class_name = jsonData[TextDefine.HTTP.CLASS].ToString();
				}
				if (jsonData[TextDefine.HTTP.HORSE_STATUS] is IDictionary)
				{
					IDictionary horseStatus = (IDictionary)jsonData[TextDefine.HTTP.HORSE_STATUS];
					responseData.horseStatus = Utils.GetObject<HorseStatusEntity>(horseStatus);
				}
				if (jsonData["lastrace"] is IDictionary)
				{
					IDictionary lastRaceEntity = (IDictionary)jsonData["lastrace"];
					responseData.last_race = Utils.GetObject<LastRaceEntity>(lastRaceEntity);
				}
				if (jsonData[TextDefine.HTTP.SKILL] is IList)
				{
					IList skillEntity = (IList)jsonData[TextDefine.HTTP.SKILL];
					responseData.horseSkills = Utils.GetList<HorseSkillEnity>(skillEntity);
				}
				if (jsonData[TextDefine.HTTP.RACEBOOK] != null)
				{
					IDictionary racebook = (IDictionary)jsonData[TextDefine.HTTP.RACEBOOK];
					responseData.raceRegistered = Utils.GetObject<RaceEntity>(racebook);
				}
				if (jsonData[TextDefine.HTTP.GRASS] is IDictionary)
				{
					responseData.grass_prize = Utils.GetObject<PrizeEntity>((IDictionary )jsonData[TextDefine.HTTP.GRASS]);

				}
				if (jsonData[TextDefine.HTTP.DART] is IDictionary)
				{
					responseData.dirt_prize = Utils.GetObject<PrizeEntity>((IDictionary )jsonData[TextDefine.HTTP.DART]);
				}
				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion
		#region  OnGetNewHorse
		/// <summary>
		/// The horse sits under a horse key inside data, and racebook is attached only when
		/// present.
		/// </summary>
		public void OnGetNewHorse(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				IDictionary horse = (IDictionary)jsonData[TextDefine.HTTP.HORSE];
				HorseEntity responseData = Utils.GetObject<HorseEntity>(horse);

				IDictionary ageEnities = (IDictionary)horse[TextDefine.HTTP.AGE];
				responseData.ageEntities = Utils.GetObject<AgeEntity>(ageEnities);
				if (horse[TextDefine.HTTP.RACEBOOK] != null)
				{
					IDictionary racebook = (IDictionary)horse[TextDefine.HTTP.RACEBOOK];
					responseData.raceRegistered = Utils.GetObject<RaceEntity>(racebook);
				}
				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion
		#region  OnGetDebugData
		/// <summary>
		/// Only a success status triggers the callback, always with three nulls; failures are
		/// silent.
		/// </summary>
		public void OnGetDebugData(IDictionary json, DelegateHttpCallback callback)
		{
			if ((json[TextDefine.HTTP.STATUS]).ToString() == TextDefine.HTTP.SUCCESS) {
				if (callback != null){
					callback(null, null, null);
				}
			}
		}
		#endregion
		#region  OnGetDebugTurn
		/// <summary>
		/// The turn object is stored as the user's turnEntity and the turn key is replaced before
		/// the callback, which receives three nulls.
		/// </summary>
		public void OnGetDebugTurn(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				IDictionary horse = (IDictionary)jsonData[TextDefine.HTTP.TURN];
				TurnEntity responseData = Utils.GetObject<TurnEntity>(horse);
				DataManager.loginUserInfo.turnEntity = responseData;
				DataManager.loginUserInfo.turn_key = jsonData[TextDefine.HTTP.TURN_KEY].ToString();
				if (callback != null){
					callback(null, null, null);
				}
			}
		}
		#endregion
		#region  OnGetUpdate
		public void OnGetUpdate(IDictionary json, DelegateHttpCallback callback)
		{
			// On a non-success status the callback gets the error and status from the reply.
			if ((json[TextDefine.HTTP.STATUS]).ToString() == TextDefine.HTTP.SUCCESS) {
				if (callback != null){
					callback(null, null, null);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(json["error"].ToString(), json["status"].ToString(), null);
				}
			}
		}
		#endregion
		#region GetCustomHorseList
		/// <summary>
		/// Gets the custom horse list.
		/// </summary>
		/// <returns> the custom horse list.</returns>
		/// <param name="mode">Horse type </param>
		/// <param name="postData">Post data.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="horse_sex">Horse sex (1/2) -- optional (default get all)</param>
		public void GetHorseCustomList(int mode, Dictionary<string, object> postData, DelegateHttpCallback callback, int horse_sex = 0)
		{
			// param0 is added only for modes 1 to 4, and param1 only when horse_sex is above zero.
			// Example: mode 2 with the default sex 0 sends param0 2 only, and mode 0 with sex 1
			// sends param1 1 only.
			Dictionary<string, object> getData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "custom_list"},
			};
			if (mode >= 1 && mode <= 4)
			{
				getData.Add("param0", mode);
			}
			if (horse_sex > 0)
			{
				getData.Add("param1", horse_sex);
			}
			Request(getData, new DelegateHttpReceive(OnGetListCarryHorse), callback, postData);
		}

		/// <summary>
		/// Sends only the turn key as param2, with no mode, and takes a raw dictionary callback.
		/// </summary>
		public void GetCustomHorseList(DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "custom_list"},
				{"param2", DataManager.loginUserInfo.turn_key}
			};
			Request(postData, callback);
		}

		#endregion
		#region GetListCarryHorse
		/// <summary>
		/// Fixed mode 1 in param0, parsed by OnGetListCarryHorse into a CarryHorseEntity.
		/// </summary>
		public void GetListCarryHorse(DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "custom_list"},
				{"param0", 1}
			};
			Request(postData, new DelegateHttpReceive(OnGetListCarryHorse), callback);
		}
		#endregion

		#region Get Fetus horse
		/// <summary>
		/// Fixed mode 4 in param0, through the same carry-horse handler.
		/// </summary>
		public void GetListFoalHorse(DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "custom_list"},
				{"param0", 4}
			};
			Request(postData, new DelegateHttpReceive(OnGetListCarryHorse), callback);
		}
		#endregion

		#region Get Same Horse User Card List
		/// <summary>
		/// Get the same horse list of selected card horse
		/// </summary>
		/// <param name="userCardId">userCardId to get ID Card</param>
		/// <param name="callback"></param>
		public void GetSameHorseUserCardList(int userCardId, Dictionary<string, object> postData, DelegateHttpCallback callback)
		{
			// Sends the card id as param1 and the caller's postData as the fourth argument; the
			// reply is parsed as a carry-horse list.
			Dictionary<string, object> getData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "same_horse_user_cards_list"},
				{"param1", userCardId },
			};
			
            Request(getData, new DelegateHttpReceive(OnGetListCarryHorse), callback, postData);
		}

		/// <summary>
		/// The simple card view is also parsed as a carry-horse list, so the reply must hold a
		/// horses list.
		/// </summary>
		public void GetCardSimpleViewGacha(int horseId, int userCardId, int userId, DelegateHttpCallback callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "card"},
				{"function", "card_simple_view"},
				{"param1", horseId },
                {"param2", userCardId },
                {"param3", userId }
			};
			Request(postData, new DelegateHttpReceive(OnGetListCarryHorse), callback);
		}

        #endregion

        #region Get SortByMatingEvaluation
        /// <summary>
        /// Set sort by mating evaluation value for breeding scene and farm scene
        /// </summary>
        /// <param name="userCardId">userCardId to get ID Card</param>
        /// <param name="postData">ResponseModel to create body</param>
        /// <param name="callback"></param>
        public void HorsesSortByMatingEvaluation(int userCardId, Dictionary<string, object> postData, DelegateHttpCallback callback)
        {
            // The sort request name goes in param1 and the card id in param2 of the breeding index
            // function.
            Dictionary<string, object> getData = new Dictionary<string, object>
            {
                {"controller", "breeding"},
                {"function", "index"},
                {"param1", "horses_sort_by_mating_evaluation"},
                {"param2", userCardId },
            };

            Request(getData, new DelegateHttpReceive(OnGetListCarryHorse), callback, postData);
        }

        public void HorsesSortByMatingEvaluationWithHighlightHorse(int highlighCardID, Dictionary<string, object> postData, DelegateHttpCallback callback)
        {
            // Uses param0 for the highlighted card id, and the gacha_base controller holds the
            // sort function name.
            Dictionary<string, object> getData = new Dictionary<string, object>
            {
                {"controller", "gacha_base"},
                {"function", "horses_sort_by_mating_evaluation"},
                {"param0", highlighCardID }
            };

            Request(getData, new DelegateHttpReceive(OnGetListCarryHorse), callback, postData);
        }

        public void ListCardPredictBreedPoint(int userCardId, Dictionary<string, object> postData, DelegateHttpCallback callback)
        {
            // Parsed by OnGetListCardPredictBreedPoint, which returns the horse list together with
            // predicted breeding points.
            Dictionary<string, object> getData = new Dictionary<string, object>
            {
                {"controller", "horse"},
                {"function", "list_card_predict_breed_point"},
                {"param1", userCardId}
            };

            Request(getData, new DelegateHttpReceive(OnGetListCardPredictBreedPoint), callback, postData);
        }

        public void BaseCardSameHorsesList(Dictionary<string, object> postData, DelegateHttpCallback callback)
        {
            // Sends no param keys, so only postData shapes the query; the reply uses the
            // carry-horse handler.
            Dictionary<string, object> getData = new Dictionary<string, object>
            {
                {"controller", "horse"},
                {"function", "base_cards_same_horses_list"}
            };

            Request(getData, new DelegateHttpReceive(OnGetListCarryHorse), callback, postData);
        }

        #endregion


        #region OnGetListCarryHorse

        /// <summary>
        /// Maps the top-level fields and the horses list, then turns each
        /// predict_breeding_point_list entry into a PredictExpMating with its own predict_skill
        /// list.
        /// </summary>
        private void OnGetListCardPredictBreedPoint(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary jsonData = GetDictData(json, callback) as IDictionary;
            if (jsonData != null)
            {
                HorsePredictBreedEntity responseData = Utils.GetObject<HorsePredictBreedEntity>(jsonData);
                IList listHorseData = jsonData[TextDefine.HTTP.HORSES] as IList;
                List<HorseEntity> listHorse = GetListHorseFromData(listHorseData);
                responseData.listHorse = listHorse;

                IList listPredictExpData = jsonData["predict_breeding_point_list"] as IList;
                List<PredictExpMating> listPredictExp = new List<PredictExpMating>();
                // The predict list is iterated without a null check, so the reply must include it.
                foreach (var item in listPredictExpData)
                {
                    IDictionary itemDataDict = item as IDictionary;
                    PredictExpMating itemData = Utils.GetObject<PredictExpMating>(itemDataDict);
                    itemData.predict_skill = Utils.GetList<PredictSkillMating>(itemDataDict["predict_skill"] as IList);
                    listPredictExp.Add(itemData);
                }
                responseData.listPredictExp = listPredictExp;
                if (callback != null)
                {
                    callback(null, null, responseData);
                }
            }
        }

        /// <summary>
        /// Shared handler for the custom, same-horse, simple-view and sort lists. Top-level fields
        /// go to CarryHorseEntity, and horses go through GetListHorseFromData.
        /// </summary>
        private void OnGetListCarryHorse(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary jsonData = (IDictionary)GetDictData(json, callback);
            if (jsonData != null)
            {
                CarryHorseEntity responseData = Utils.GetObject<CarryHorseEntity>(jsonData);
                IList listHorseData = jsonData[TextDefine.HTTP.HORSES] as IList;
                responseData.listHorse = GetListHorseFromData(listHorseData);

                if (callback != null)
                {
                    callback(null, null, responseData);
                }
            }
        }

        /// <summary>
        /// Static so other code can reuse it. The input list must not be null, and each element
        /// must be a dictionary.
        /// </summary>
        public static List<HorseEntity> GetListHorseFromData(IList data)
        {
            List<HorseEntity> listHorse = new List<HorseEntity>();
            foreach (IDictionary item in data)
            {
                HorseEntity responseData = Utils.GetObject<HorseEntity>(item);
                if (item[TextDefine.HTTP.AGE] is IDictionary)
                {
                    responseData.ageEntities = Utils.GetObject<AgeEntity>((IDictionary)item[TextDefine.HTTP.AGE]);
                }
                if (item[TextDefine.HTTP.SKILL] is IList)
                {
                    IList skillEntity = (IList)item[TextDefine.HTTP.SKILL];
                    // A null skill entry still adds a default HorseSkillEnity, so the skill count
                    // matches the reply. Skills are appended to the entity's existing list.
                    foreach (IDictionary skillItem in skillEntity)
                    {
                        HorseSkillEnity skillResponse = new HorseSkillEnity();
                        if (skillItem != null) {
                            skillResponse = Utils.GetObject<HorseSkillEnity>(skillItem);
                        }
                        responseData.horseSkills.Add(skillResponse);
                    }
                }
                if (item[TextDefine.HTTP.HORSE_STATUS] is IDictionary)
                {
                    responseData.horseStatus = Utils.GetObject<HorseStatusEntity>((IDictionary)item[TextDefine.HTTP.HORSE_STATUS]);
                }
                
                // Theories are appended one by one; when the key is missing or is not a list,
                // nothing is added.
                IList theoriesList = item[TextDefine.HTTP.THEORIES] as IList;
                if (theoriesList != null)
                {
                    foreach (IDictionary theoItem in theoriesList)
                    {
                        TheoryEntity theoResponse = Utils.GetObject<TheoryEntity>(theoItem);
                        responseData.theoryEntity.Add(theoResponse);
                    }
                }
                

                listHorse.Add(responseData);
            }
            return listHorse;
        }
        #endregion

        #region OnGetListSaveHorse
        /// <summary>
        /// Like GetListHorseFromData, but it also resets rankup_star and rarity and attaches jockey
        /// info for each saved horse.
        /// </summary>
        void OnGetListSaveHorse(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary jsonData = (IDictionary)GetDictData(json, callback);
			if (jsonData != null)
			{
                CarryHorseEntity responsedata = new CarryHorseEntity();
                responsedata = Utils.GetObject<CarryHorseEntity>(jsonData);

                IList listHorseData = jsonData[TextDefine.HTTP.HORSES] as IList;
                foreach (IDictionary item in listHorseData)
                {
                    HorseEntity responseData = new HorseEntity();
                    responseData = Utils.GetObject<HorseEntity>(item);


                    if (item[TextDefine.HTTP.AGE] is IDictionary)
                    {
                        IDictionary ageEnities = (IDictionary)item[TextDefine.HTTP.AGE];
                        responseData.ageEntities = Utils.GetObject<AgeEntity>(ageEnities);
                    }
                    if (item[TextDefine.HTTP.SKILL] is IList)
                    {
                        IList skillEntity = (IList)item[TextDefine.HTTP.SKILL];
                        foreach (IDictionary skilItem in skillEntity)
                        {
                            HorseSkillEnity skillResponse = new HorseSkillEnity();
                            if (skilItem != null) {
                                skillResponse = Utils.GetObject<HorseSkillEnity>(skilItem);
                            }
                            
                            responseData.horseSkills.Add(skillResponse);
                        }
                    }
                    
                    
                    if (item[TextDefine.HTTP.HORSE_STATUS] is IDictionary)
                    {
                        IDictionary horseStatus = (IDictionary)item[TextDefine.HTTP.HORSE_STATUS];
                        responseData.horseStatus = Utils.GetObject<HorseStatusEntity>(horseStatus);
                    }
                    
                    
                    IList theoriesList = item[TextDefine.HTTP.THEORIES] as IList;
                    if (theoriesList != null)
                    {
                        foreach (IDictionary theoItem in theoriesList)
                        {
                            TheoryEntity theoResponse = Utils.GetObject<TheoryEntity>(theoItem);
                            responseData.theoryEntity.Add(theoResponse);
                        }
                    }

					// Every saved horse gets rankup_star and rarity of 0, whatever the server
					// sent.
					responseData.rankup_star = 0;
					responseData.rarity = 0;

					// Jockey info is cast directly, so when present it must be a dictionary; its
					// skill list is mapped with Utils.GetList.
					IDictionary jockeyInfo = (IDictionary)item[TextDefine.HTTP.JOCKEY_INFO];
					if(jockeyInfo != null)
					{		
						JockeyEntity info = Utils.GetObject<JockeyEntity>(jockeyInfo);
						IList skillListEntity = (IList)jockeyInfo[TextDefine.HTTP.SKILL];
						info.jockeySkill = Utils.GetList<JockeySkillEntity>(skillListEntity);
						responseData.jockeyEntity = info;
					}


                    responsedata.listHorse.Add(responseData);
                }

                if (callback != null)
                {
                    callback(null, null, responsedata);
                }
            }
        }
        #endregion

        #region GetCustomHorseListById
        /// <summary>
        /// Gets the custom horse list by identifier.
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="callback">Callback.</param>
        public void GetCustomHorseListById(int userId, DelegateHttpCallbackDictionary callback)
		{
			// Lists another user's horses by id; the raw reply goes to the dictionary callback.
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "horse"},
				{"function", "horse_list_friend"},
				{"param1", userId}
			};
			Request(postData, callback);
		}
		#endregion

		#region GetBloodHorse
		/// <summary>
		/// The same breeding blood request as GetBloodHorseData, but parsed into HorseEntity family
		/// trees instead of HorseBloodEntity.
		/// </summary>
		public void GetBloodHorse(int MaleId, int FemaleId, DelegateHttpCallback<HorseEntity> callback)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "breeding"},
				{"function", "blood"},
				{"param1", MaleId},
				{"param2", FemaleId}
			};
			Request<HorseEntity>(postData, new DelegateHttpReceive<HorseEntity>(OnGetBloodHorse), callback);
		}
		#endregion
		#region OnGetBloodHorse
		/// <summary>
		/// The result holds horse1 then horse2, skipping any that is missing, so it can have 0, 1
		/// or 2 entries.
		/// </summary>
		public void OnGetBloodHorse(IDictionary json, DelegateHttpCallback<HorseEntity> callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				List<HorseEntity> responseData = new List<HorseEntity>();
				IDictionary horse1 = (IDictionary)jsonData[TextDefine.HTTP.HORSE_1];
				IDictionary horse2 = (IDictionary)jsonData[TextDefine.HTTP.HORSE_2];
			if (horse1 != null)
			{
				HorseEntity horse1Entity = GetFamilyTree(horse1);
				responseData.Add(horse1Entity);
			}
			if (horse2 != null)
			{
				HorseEntity horse2Entity = GetFamilyTree(horse2);	
				responseData.Add(horse2Entity);
			}
			if (callback != null){
				callback(null, null, responseData);
			}
			}
		}
		#endregion

		/// <summary>
		/// Recursive: the titi and haha keys each map to another node in the same form, and
		/// recursion stops where a key is null. Example: a horse whose titi has its own titi gives
		/// a three-level chain on that side.
		/// </summary>
		private HorseEntity GetFamilyTree(IDictionary currentData)
		{
			HorseEntity responseData = Utils.GetObject<HorseEntity>(currentData);
			if (currentData[HorseFamilyTreeTextDefine.TITI] != null)
			{
				IDictionary titi = (IDictionary)currentData[HorseFamilyTreeTextDefine.TITI];
				responseData.titiEntity = GetFamilyTree(titi);
			}
			if (currentData[HorseFamilyTreeTextDefine.HAHA] != null)
			{
				IDictionary haha = (IDictionary)currentData[HorseFamilyTreeTextDefine.HAHA];
				responseData.hahaEntity = GetFamilyTree(haha);
			}
			return responseData;
		}


        public void OnGetEvalutoion()
		{
		}
		/// <summary>
		/// The name reply is dispatched as a DataRow.
		/// </summary>
		private void OnSetHorseName(IDictionary json, DelegateHttpCallback callback)
		{
			this.DispatchToDataRow<DataRow>(json, callback);
		}

		#region GetBloodHorseData
		/// <summary>
		/// parameter MaleId and FemaleId (id of horse)
		/// </summary>
		/// <param name="MaleId">Male identifier.</param>
		/// <param name="FemaleId">Female identifier.</param>
		/// <param name="callback">Callback.</param>
		public void GetBloodHorseData(int MaleId, int FemaleId, DelegateHttpCallback<HorseBloodEntity> callback)
		{
			// The request is identical to GetBloodHorse; only the handler and the callback's
			// entity type differ.
			Dictionary<string, object> postData = new Dictionary<string, object>
			{
				{"controller", "breeding"},
				{"function", "blood"},
				{"param1", MaleId},
				{"param2", FemaleId}
			};
			Request<HorseBloodEntity>(postData, new DelegateHttpReceive<HorseBloodEntity>(OnGetBloodHorseData), callback);
		}
		#endregion
		#region OnGetBloodHorseData
		/// <summary>
		/// Each present parent must carry the print_name, print_stock, stock_type and text_color
		/// objects, while card_info is optional.
		/// </summary>
		public void OnGetBloodHorseData(IDictionary json, DelegateHttpCallback<HorseBloodEntity> callback)
		{
			IDictionary jsonData = GetDictData(json, callback);
			if (jsonData != null){
				IDictionary horse1 = (IDictionary)jsonData[TextDefine.HTTP.HORSE_1];
				IDictionary horse2 = (IDictionary)jsonData[TextDefine.HTTP.HORSE_2];
				List<HorseBloodEntity> responseData = new List<HorseBloodEntity>();
				if (horse1 != null)
				{
					HorseBloodEntity horse1Entity = Utils.GetObject<HorseBloodEntity>(horse1);
					IDictionary printName = (IDictionary)horse1[TextDefine.HTTP.PRINT_NAME];
					horse1Entity.familyTreeName = Utils.GetObject<HorseFamilyTreeNameEntity>(printName);
					IDictionary printStock = (IDictionary)horse1[TextDefine.HTTP.PRINT_STOCK];
					horse1Entity.familyTreeStock = Utils.GetObject<HorseFamilyTreeStockEntity>(printStock);
					IDictionary stockType = (IDictionary)horse1[TextDefine.HTTP.STOCK_TYPE];
					horse1Entity.stockType = Utils.GetObject<HorseFamilyStockType>(stockType);
					IDictionary textColor = (IDictionary)horse1[TextDefine.HTTP.TEXT_COLOR];
					horse1Entity.textColor = Utils.GetObject<HorseFamilyTextColor>(textColor);
					IList cardInfo = (IList)horse1[TextDefine.HTTP.CARD_INFO];
					if (cardInfo != null)
					{
						horse1Entity.listCardInfo =  Utils.GetList<CardHorseBloodInfo>(cardInfo);
					}
					responseData.Add(horse1Entity);
				}
				if (horse2 != null)
				{
					HorseBloodEntity horse2Entity = Utils.GetObject<HorseBloodEntity>(horse2);
					IDictionary printName = (IDictionary)horse2[TextDefine.HTTP.PRINT_NAME];
					horse2Entity.familyTreeName = Utils.GetObject<HorseFamilyTreeNameEntity>(printName);
					IDictionary printStock = (IDictionary)horse2[TextDefine.HTTP.PRINT_STOCK];
					horse2Entity.familyTreeStock = Utils.GetObject<HorseFamilyTreeStockEntity>(printStock);
					IDictionary stockType = (IDictionary)horse2[TextDefine.HTTP.STOCK_TYPE];
					horse2Entity.stockType = Utils.GetObject<HorseFamilyStockType>(stockType);
					IDictionary textColor = (IDictionary)horse2[TextDefine.HTTP.TEXT_COLOR];
					horse2Entity.textColor = Utils.GetObject<HorseFamilyTextColor>(textColor);
					IList cardInfo = (IList)horse2[TextDefine.HTTP.CARD_INFO];
					if (cardInfo != null)
					{
						horse2Entity.listCardInfo =  Utils.GetList<CardHorseBloodInfo>(cardInfo);
					}
					responseData.Add(horse2Entity);
				}
				if (callback != null){
					callback(null, null, responseData);
				}
			}
		}
		#endregion

        /// <summary>
        /// On success with no data dictionary, the callback still gets an empty SortFilterEntity.
        /// </summary>
        private void OnReceiveHorseSortFilter(IDictionary json, DelegateHttpCallback callback)
        {
            if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
            {
                SortFilterEntity responseData = new SortFilterEntity();
                IDictionary jsonData = json["data"] as IDictionary;
                if (jsonData != null)
                {
                    responseData = Utils.GetObject<SortFilterEntity>(jsonData);

					//Sort
					List <FilterOptionEntity> listSortOption = new List<FilterOptionEntity>();
					// Sort options are built from a single group dictionary, which is used without
					// a null check, and the one whose key equals default_key is marked isDefault.
					IDictionary sortData = jsonData["sort_option"] as IDictionary;
					listSortOption = GetFilterFromDictionary(sortData);
					responseData.sort_option = listSortOption;
					responseData.sort_default_key = sortData["default_key"] != null ? sortData["default_key"].ToString() : string.Empty;
					FilterOptionEntity foundItem = listSortOption.Find(p => p.keyName == responseData.sort_default_key);
					if(foundItem != null)
					{
						foundItem.isDefault = true;
					}
					//Filter
					List <FilterOptionEntity> listFilterOption = new List<FilterOptionEntity>();
					// Each filter group dictionary is flattened into one list, and each option
					// keeps its group name.
					IList ListFilterData = jsonData["filter_option"] as IList;
					foreach (IDictionary item in ListFilterData)
					{
						listFilterOption.AddRange(GetFilterFromDictionary(item));
					}
					responseData.filter_option = listFilterOption;

					//Block option
					List<BlockOptionEntity> listBlockOption = new List<BlockOptionEntity>();
					// Block options are optional; when absent, block_option is an empty list.
					if (jsonData.Contains("block_option"))
					{
						ListFilterData = jsonData["block_option"] as IList;
						foreach (IDictionary item in ListFilterData)
						{
							listBlockOption.AddRange(GetBlockOptionFromDictionary(item));
						}
					}
					responseData.block_option = listBlockOption;
					// Must run after both option lists are filled, because it searches them to
					// mark locks.
					SetBlockToEntity(responseData);
                }
                if (callback != null)
                {
                    callback(null, null, responseData);
                }
            }
            else
            {
                if (callback != null)
                {
                    // Uses the TextDefine constants for the error and status keys, where other
                    // handlers use the literal strings.
                    callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
                }
            }
        }

		/// <summary>
		/// Pairs key[j] with display[j], so the display list must be at least as long as the key
		/// list. Example: name "rank", keys ["a","b"] and displays ["A","B"] give two options in
		/// group "rank", both with isDefault false.
		/// </summary>
		private List<FilterOptionEntity> GetFilterFromDictionary(IDictionary data)
		{
			List <FilterOptionEntity> ret = new List<FilterOptionEntity>();
			string nameGroup = data["name"] != null ? data["name"].ToString() : string.Empty;
			IList listKeyOption = data["key"] as IList;
			IList listDisplayOption = data["display"] as IList;
			for(int j = 0; j< listKeyOption.Count; j++)
			{
				FilterOptionEntity newSortOption = new FilterOptionEntity();
				newSortOption.group = nameGroup;
				newSortOption.keyName = listKeyOption[j].ToString();
				newSortOption.displayName = listDisplayOption[j].ToString();
				newSortOption.isDefault = newSortOption.isUncheckAll = nameGroup == "all"; 	//Default for Sort, Default for Uncheck all for Filter
				ret.Add(newSortOption);
			}
			return ret;
		}

		/// <summary>
		/// Each entry under keys becomes one block, and all blocks from the same dictionary share
		/// the same filter and sort list instances. The foreach requires every filter and sort
		/// element to be a string.
		/// </summary>
		private List<BlockOptionEntity> GetBlockOptionFromDictionary(IDictionary data)
		{
			List<string> listFilters = new List<string>();
			IList listData = data["filter"] as IList;
			foreach(string item in listData)
			{
				listFilters.Add(item.ToString());
			}

			List<string> listSorts = new List<string>();
			listData = data["sort"] as IList;
			foreach(string item in listData)
			{
				listSorts.Add(item.ToString());
			}

			List<BlockOptionEntity> response = new List<BlockOptionEntity>();
			listData = data["keys"] as IList;
			foreach(var item in listData)
			{
				BlockOptionEntity block = new BlockOptionEntity();
				block.listFilters = listFilters;
				block.listSorts = listSorts;
				block.keyName = item.ToString();
				response.Add(block);
			}
			return response;
		}

		/// <summary>
		/// For every block, each listed sort and filter key that matches an option's FullKey gets
		/// the block's key name added to optionLockedBy. Keys that match nothing are ignored, and a
		/// block listed twice adds its name twice.
		/// </summary>
		private void SetBlockToEntity(SortFilterEntity entity)
		{
			foreach(BlockOptionEntity item in entity.block_option)
			{
				List<string> listData = item.listSorts;
				foreach(string key in listData)
				{
					FilterOptionEntity foundItem = entity.sort_option.Find(p => p.FullKey == key);
					if(foundItem != null)
					{
						foundItem.optionLockedBy.Add(item.keyName);
					}
				}

				listData = item.listFilters;
				foreach(string key in listData)
				{
					FilterOptionEntity foundItem = entity.filter_option.Find(p => p.FullKey == key);
					if(foundItem != null)
					{
						foundItem.optionLockedBy.Add(item.keyName);
					}
				}
			}
		}
	}
}
