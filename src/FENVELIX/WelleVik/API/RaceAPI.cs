/*
 * Sends race, campaign and jockey requests to the server and turns the JSON replies into race,
 * horse and jockey entities. Each request method fills a dictionary whose "controller" and
 * "function" keys pick the server action and whose numbered "param" keys carry arguments. Except
 * for GetRaceInfo, each passes that dictionary to a base request method together with a receive
 * handler. The handler unpacks the reply and invokes the caller's callback with the built entity
 * as its third argument. GetListCampaign caches its result in DataManager, and SetListJockey,
 * SetJockeyDataByID and SetRaceRegister read DataManager values, so those must be set before they
 * are called.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using FENVELIX.WelleVik.API;

namespace FENVELIX.WelleVik.API
{
	public sealed class RaceAPI : AbstractAPI
	{
		public RaceAPI()
            : base()
        {
        }

		/// <summary>
		/// The callback is optional; OnGetListCampaign checks it for null and caches the fetched
		/// list in DataManager whether or not a callback is given.
		/// </summary>
		public void GetListCampaign(DelegateHttpCallback<RaceCampaignEntity> callback = null)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();

			param.Add("controller", "campaign");
			param.Add("function", "list_race_campaign");

			this.Request<RaceCampaignEntity>(param, new DelegateHttpReceive<RaceCampaignEntity>(OnGetListCampaign), callback);
		}
		

		public void SetRaceRecommend(int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "race_recommend");
			param.Add("param1", horseID);

			this.Request(param, 
				new DelegateHttpReceive(this.OnGetRaceRecommend), 
				callback);
		}

		/// <summary>
		/// OnGetRaceCanJoinInMonth reads the result as a RaceEntity list from the reply's "races"
		/// key.
		/// </summary>
		public void SetRaceCanJoinInMonth(int horseID, DelegateHttpCallback<RaceEntity> callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "month");
			param.Add("param1", horseID);

			this.Request<RaceEntity>(param, 
				new DelegateHttpReceive<RaceEntity>(this.OnGetRaceCanJoinInMonth), 
				callback);
		}

		public void SetSuperRaceRecommend(int horseID, int page, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "super_recommend");
			param.Add("param1", horseID);
			param.Add("param2", page);

			this.Request(param, new DelegateHttpReceive(this.OnGetListSuperRaceRecommend), callback);
		}

		/// <summary>
		/// Differs from SetSuperRaceRecommend only in the function name and shares its parser, so
		/// the good_recommend reply must use the same super_recommend_race and races layout.
		/// </summary>
		public void SetGoodRaceRecommend(int horseID, int page, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "good_recommend");
			param.Add("param1", horseID);
			param.Add("param2", page);

			this.Request(param, new DelegateHttpReceive(this.OnGetListSuperRaceRecommend), callback);
		}
		
		/// <summary>
		/// Calls the entry function with the race alone; OnGetRace builds a RaceEntity carrying its
		/// entered horses and prize list.
		/// </summary>
		public void SetRaceInfo(int raceID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "entry");
			param.Add("param1", raceID);

			this.Request(param, new DelegateHttpReceive(this.OnGetRace), callback);
		}

		/// <summary>
		/// Uses the same entry function as SetRaceInfo and adds the horse in param2, but supplies
		/// no receive handler. No parsing happens in this class, and what the callback receives is
		/// up to that base Request overload.
		/// </summary>
		public void GetRaceInfo(int raceID, int horseID, DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "entry");
			param.Add("param1", raceID);
			param.Add("param2", horseID);

			this.Request(param, callback);
		}

		/// <summary>
		/// Sends param1 as the string "1", where SetJockeyDataByID sends the race ID in the same
		/// slot; both replies are read from the "result" key by OnGetPreviousJockey.
		/// </summary>
		public void SetLastJockeyInfo(int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "jockey");
			param.Add("function", "jockey_detail");
			param.Add("param1", "1");
			param.Add("param2", horseID);

			this.Request(param, new DelegateHttpReceive(this.OnGetPreviousJockey), callback);
		}

		/// <summary>
		/// The race comes from DataManager.raceID rather than from an argument, so the current race
		/// must be stored there before calling.
		/// </summary>
		public void SetListJockey(int horseID, DelegateHttpCallback<JockeyEntity> callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "jockey");
			param.Add("function", "list_jockey");
			param.Add("param2", DataManager.raceID);
			param.Add("param1", horseID);

			this.Request<JockeyEntity>(param, new DelegateHttpReceive<JockeyEntity>(this.OnGetListJockey), callback);
		}

		/// <summary>
		/// param4 is left out. param5 carries the login turn_key, so DataManager.loginUserInfo must
		/// be non-null or this throws before any request is made.
		/// </summary>
		public void SetRaceRegister(int raceID, int horseID, int jockeyID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "register");
			param.Add("param1", raceID);
			param.Add("param2", horseID);
			param.Add("param3", jockeyID);
			param.Add("param5", DataManager.loginUserInfo.turn_key);

			this.Request(param, new DelegateHttpReceive(this.OnRegisterRace), callback);
		}
		
		public void SetJockeyDataByID(int horseID, int jockeyID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "jockey");
			param.Add("function", "jockey_detail");
			param.Add("param1", DataManager.raceID);
			param.Add("param2", horseID);
			param.Add("param3", "0");
			param.Add("param4", jockeyID);

			this.Request(param, new DelegateHttpReceive(this.OnGetPreviousJockey), callback);
		}

		/// <summary>
		/// Goes through RequestWithConfirmkey instead of Request. GetRaceInformation calls the same
		/// function with an extra param3 of 1, and both share OnGetBeforeRaceInformation.
		/// </summary>
		public void GetBeforeRaceInformation(int raceID, int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "before_race");
			param.Add("param1", raceID); //raceID
			param.Add("param2", horseID); //horseID
			
			RequestWithConfirmkey(param,
				new DelegateHttpReceive(this.OnGetBeforeRaceInformation), callback);
		}

		public void GetRaceInformation(int raceID, int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "before_race");
			param.Add("param1", raceID); //raceID
			param.Add("param2", horseID); //horseID
			param.Add("param3", 1);

			RequestWithConfirmkey(param,
				new DelegateHttpReceive(this.OnGetBeforeRaceInformation), callback);
		}


		/// <summary>
		/// Sends the horse in param1 and the race in param2, the reverse of the argument order.
		/// OnGetRaceDetailByID sends the same request but parses the reply as a HorseEntity list
		/// instead of a BeforeRaceEntity.
		/// </summary>
		public void GetRaceDetail(int raceID, int horseID, DelegateHttpCallback callback)
		{	
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "recommend_race_detail");
			param.Add("param1", horseID);
			param.Add("param2", raceID);

			this.Request(param, new DelegateHttpReceive(this.OnGetRaceDetail), callback);
		}

		/// <summary>
		/// Sends a request rather than handling one; isSpecial goes through as an int in param1.
		/// The handler attaches the reply's confirm_key to the returned RaceEntity.
		/// </summary>
		public void OnRegenerateRacePoint(int isSpecial, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "recuperate_race_point");
			param.Add("param1", isSpecial);

			this.Request(param, new DelegateHttpReceive(this.OnGetRegenerateRacePoint), callback);
		}

		public void OnGetRaceDetailByID(int horseID, int raceID, DelegateHttpCallback<HorseEntity> callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "race");
			param.Add("function", "recommend_race_detail");
			param.Add("param1", horseID);
			param.Add("param2", raceID);

			this.Request<HorseEntity>(param, new DelegateHttpReceive<HorseEntity>(this.OnGetRaceDetailInfoByID), callback);
		}
		
		/// <summary>
		/// Falls back to an empty list when GetListData returns null, so this handler never stores
		/// null in DataManager.listRaceCampaign. timeRequestRaceCampaign records the time of every
		/// reply that reaches here.
		/// </summary>
		void OnGetListCampaign(IDictionary json, DelegateHttpCallback<RaceCampaignEntity> callback)
		{
			IList lsCampaign = this.GetListData<RaceCampaignEntity>(json, callback);
			List<RaceCampaignEntity> lsData = new List<RaceCampaignEntity>();
			if(lsCampaign != null){
				lsData = Utils.GetList<RaceCampaignEntity>(lsCampaign);
			}
			DataManager.listRaceCampaign = lsData;
			DataManager.timeRequestRaceCampaign = DateTime.Now;
			// In the handlers written in this class, the first two callback arguments are null and
			// the parsed data is the third.
			if(callback != null) callback.Invoke(null, null, lsData);
		}

		void OnGetRaceRecommend(IDictionary json, DelegateHttpCallback callback)
		{
			this.DispatchToDataRow<RaceEntity>(json, callback);
		}

		void OnGetRaceCanJoinInMonth(IDictionary json, DelegateHttpCallback<RaceEntity> callback)
		{
			this.DispatchToListFromKey<RaceEntity>(json, "races", callback);
		}
		
		/// <summary>
		/// Expects data to hold race_info, list_horse and list_prize. When GetDictData returns
		/// null, nothing here invokes the callback, which was already handed to GetDictData.
		/// </summary>
		void OnGetRace(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary data = GetDictData(json, callback);
			if(data != null)
			{
				IDictionary raceInfo = (IDictionary)data["race_info"];
				RaceEntity info = new RaceEntity();
				info = Utils.GetObject<RaceEntity>(raceInfo);

				IList listHorse = (IList)data["list_horse"];
				info.listHorseJoinRace = Utils.GetList<ListHorse>(listHorse);

				IList listPrize = (IList)data["list_prize"];
				for(int i = 0; i < listPrize.Count; i++)
				{
					// Each prize must be boxed as a long, because an unboxing cast needs the exact
					// type; an int or double element would throw InvalidCastException.
					info.listPrizeInt.Add((long)listPrize[i]);
				}
				
				if(callback != null) callback.Invoke(null, null, info);
			}
		}

		/// <summary>
		/// Builds one JockeyEntity per entry of jockey_list. A missing or empty list still calls
		/// back, with an empty list.
		/// </summary>
		void OnGetListJockey(IDictionary json, DelegateHttpCallback<JockeyEntity> callback)
		{
			IDictionary data =	this.GetDictData<JockeyEntity>(json, callback);
			
			if(data != null)
			{
				IList lsJockey = (IList)data["jockey_list"];
				List<JockeyEntity> list = new List<JockeyEntity>();
				
				if(lsJockey != null && lsJockey.Count > 0)
				{
					foreach(IDictionary dd in lsJockey)
					{
						JockeyEntity jockey = Utils.GetObject<JockeyEntity>(dd);

						//if user not have yet jockey,room return null data...
						if(dd["skill"] != null)
						{
							IList lsSkill = (IList)dd["skill"];
							jockey.jockeySkill = Utils.GetList<JockeySkillEntity>(lsSkill);
						}
						list.Add(jockey);
					}
				}
				if(callback != null) callback.Invoke(null, null, list);
			}
		}
		
		void OnGetPreviousJockey(IDictionary json, DelegateHttpCallback callback)
		{
			this.DispatchToDataRowFromKey<JockeyEntity>(json, "result", callback);
		}

		/// <summary>
		/// confirm_key is read from the top level of the reply, not from the data dictionary, and
		/// ToString throws if it is absent.
		/// </summary>
		void OnRegisterRace(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary info = GetDictData(json, callback);
			if(info != null)
			{
				RaceRegisterEntity entity = new RaceRegisterEntity();
				entity = Utils.GetObject<RaceRegisterEntity>(info);
				entity.confirm_key = json["confirm_key"].ToString();
				
				if(callback != null) callback.Invoke(null, null, entity);
			}
		}

		/// <summary>
		/// Serves both the super and the good recommendation requests. The super_recommend_race
		/// block is used only when it is a dictionary, so null or any other JSON type skips it.
		/// </summary>
		void OnGetListSuperRaceRecommend(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary data = GetDictData(json, callback);
			if(data != null)
			{
				
				RaceRecommendEntity info = Utils.GetObject<RaceRecommendEntity>(data);
				
				if(data["super_recommend_race"] is IDictionary)
				{
					IDictionary superRecommendRace = (IDictionary)data["super_recommend_race"];
					info.superRaceRecommend = Utils.GetObject<RaceInMonthEntity>(superRecommendRace);
					IList lsSuperRecommemndRace = (IList)superRecommendRace["race_list"];
					
					if(lsSuperRecommemndRace != null && lsSuperRecommemndRace.Count > 0)
					{
						foreach(IDictionary raceInfo in lsSuperRecommemndRace)
						{
							RaceEntity race = new RaceEntity();
							race = Utils.GetObject<RaceEntity>(raceInfo);
							
							IList lsPrize = (IList)raceInfo["list_prize"];
							for(int i = 0; i < lsPrize.Count; i++)
							{
								race.listPrizeInt.Add((long)lsPrize[i]);
							}
							// Each race copies month, week, weather and change_week from its
							// group, so every RaceEntity carries its group's timing on its own.
							race.month = info.superRaceRecommend.month;
							race.week = info.superRaceRecommend.week;
							race.weather = info.superRaceRecommend.weather;
							race.change_week = info.superRaceRecommend.change_week;
							
							info.superRaceRecommend.races.Add(race);
						}
					}
				}
				
				IList lsRaceInMonth = (IList)data["races"];
				if(lsRaceInMonth != null && lsRaceInMonth.Count > 0)
				{
					IList<RaceInMonthEntity> list = new List<RaceInMonthEntity>();
					
					foreach(IDictionary dt in lsRaceInMonth)
					{
						RaceInMonthEntity r = new RaceInMonthEntity();
						r = Utils.GetObject<RaceInMonthEntity>(dt);
						
						// Every month group must carry a race_list, because a null one makes the
						// foreach throw.
						IList lsRace = (IList)dt["race_list"];
						
						foreach(IDictionary raceInfo in lsRace)
						{
							RaceEntity race = new RaceEntity();
							race = Utils.GetObject<RaceEntity>(raceInfo);
							
							IList lsPrize = (IList)raceInfo["list_prize"];
							foreach(object p in lsPrize)
							{
								race.listPrizeInt.Add((long)p);
							}
							race.month = r.month;
							race.week = r.week;
							race.weather = r.weather;
							race.change_week = r.change_week;
							
							r.races.Add(race);
						}
						
						list.Add(r);
					}
					
					// OrderBy is stable, so groups come out in ascending change_week and ties keep
					// reply order; for example, change_week values 3, 1, 2 become 1, 2, 3.
					IEnumerable<RaceInMonthEntity> sortedEnum = list.OrderBy(f=> f.change_week);
					
					List<RaceInMonthEntity> sortedList = sortedEnum.ToList();
					
					info.racesInMonth = sortedList;
					
					if(callback != null) callback.Invoke(null, null, info);
				}
				else {
					// The callback still fires here, so callers get the super block even when no
					// monthly races came back, with racesInMonth as Utils.GetObject left it.
					Debug.Log ("list race: null");
					if(callback != null) callback.Invoke(null, null, info);
				}
			}
		}

		/// <summary>
		/// Public, unlike the other handlers, and shared by GetBeforeRaceInformation and
		/// GetRaceInformation. It requires horse_array with age, jockey_array, race_array with
		/// list_prize, and a yosou list in each horse_coms entry. The keys event_bonus,
		/// use_skill_ids and horse_after_skill_array are optional.
		/// </summary>
		public void OnGetBeforeRaceInformation(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary data = GetDictData(json, callback);
			if(data != null)
			{
				IDictionary horseArray = (IDictionary)data["horse_array"];
				
				
				BeforeRaceEntity info = new BeforeRaceEntity();
				info = Utils.GetObject<BeforeRaceEntity>(data);

				info.horse = Utils.GetObject<HorseEntity>(horseArray);


				info.horse.ageEntities = Utils.GetObject<AgeEntity>((IDictionary)horseArray["age"]);

				// The as cast turns a horse_skills value that is not a list into null before
				// Utils.GetList sees it.
				info.horse.horseSkills = Utils.GetList<HorseSkillEnity>( horseArray["horse_skills"] as IList);

				IDictionary jockeyArray = (IDictionary)data["jockey_array"];
				info.jockey = Utils.GetObject<JockeyEntity>(jockeyArray);
				
				//if user not have yet jocke,room return null data...
				if(jockeyArray["skill"] != null)
				{
					IList lsSkill = (IList)jockeyArray["skill"];
					info.jockey.jockeySkill = Utils.GetList<JockeySkillEntity>(lsSkill);
				}
				
				IDictionary raceArray = (IDictionary)data["race_array"];
				info.race = Utils.GetObject<RaceEntity>(raceArray);

				if(data["event_bonus"] != null)
				{
					IDictionary eventBonus = (IDictionary)data["event_bonus"];
					info.eventRaceBonus = Utils.GetObject<EventRaceBonus>(eventBonus);
				}

				// A missing or empty horse_coms adds no horses to info.listHorses; each present
				// entry has its yosou values stored through ToString, whatever their JSON type.
				IList listHorse = (IList)data["horse_coms"];
				if(listHorse != null && listHorse.Count > 0)
				{
					foreach(IDictionary dt in listHorse)
					{
						HorseEntity h = Utils.GetObject<HorseEntity>(dt);
						
						IList listYosou = (IList)dt["yosou"];

						for(int i = 0; i < listYosou.Count; i++)
						{
							h.listYosou.Add(listYosou[i].ToString());
						}

						info.listHorses.Add(h);
					}
				}
				
				IList listPrize = (IList)raceArray["list_prize"];
				for(int i = 0; i < listPrize.Count; i++)
				{
					info.race.listPrizeInt.Add((long)listPrize[i]);
				}


				// Always replaced with a new list, so callers get an empty list rather than null
				// when use_skill_ids is absent.
				info.listHorseSkillActive = new List<int>();

				if (data["use_skill_ids"] != null) {
					IList ids =  data["use_skill_ids"] as IList;
					foreach (object id in ids){
						// Convert.ToInt32 accepts any boxed numeric type, so a long 5 and a double
						// 5.0 both become 5, unlike the exact (long) casts used for prizes.
						info.listHorseSkillActive.Add(Convert.ToInt32(id));
					}
				}
				if (data["horse_after_skill_array"] != null){
					info.horseDataAfterSkillActive = Utils.GetObject<HorseEntity>(data["horse_after_skill_array"] as IDictionary);
				}



				if(callback != null) callback.Invoke(null, null, info);
			}
		}
		
		/// <summary>
		/// Fills the same BeforeRaceEntity as the before-race reply, but from race_data and
		/// com_list, and without horse, jockey or skill data.
		/// </summary>
		void OnGetRaceDetail(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary data = GetDictData(json, callback);
			if(data != null)
			{
				BeforeRaceEntity info = new BeforeRaceEntity();
				info = Utils.GetObject<BeforeRaceEntity>(data);
				
				IDictionary raceArray = (IDictionary)data["race_data"];
				info.race = Utils.GetObject<RaceEntity>(raceArray);
				
				IList listHorse = (IList)data["com_list"];
				if(listHorse != null && listHorse.Count > 0)
				{
					foreach(IDictionary dt in listHorse)
					{
						HorseEntity h = Utils.GetObject<HorseEntity>(dt);
						
						IList listYosou = (IList)dt["yosou"];
						
						for(int i = 0; i < listYosou.Count; i++)
						{
							h.listYosou.Add(listYosou[i].ToString());
						}
						
						info.listHorses.Add(h);
					}
				}
				
				IList listPrize = (IList)raceArray["list_prize"];
				for(int i = 0; i < listPrize.Count; i++)
				{
					info.race.listPrizeInt.Add((long)listPrize[i]);
				}
				
				if(callback != null) callback.Invoke(null, null, info);
			}
		}

		/// <summary>
		/// As in OnRegisterRace, confirm_key comes from the top level of the reply and is stored on
		/// the returned entity.
		/// </summary>
		void OnGetRegenerateRacePoint(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary data = GetDictData(json, callback);
			if(data != null)
			{
				RaceEntity entity = Utils.GetObject<RaceEntity>(data);
				entity.confirm_key = json["confirm_key"].ToString();
				
				if(callback != null) callback.Invoke(null, null, entity);
			}
		}

		void OnGetRaceDetailInfoByID(IDictionary json, DelegateHttpCallback<HorseEntity> callback)
		{
			this.DispatchToList<HorseEntity>(json, callback);
		}
	}
}
