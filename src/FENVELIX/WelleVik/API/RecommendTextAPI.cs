/*
 * Requests the character's speech lines for one game screen at a time and turns the first popup of
 * the reply into a RecommendTextEntity. Every public method posts to the recommend controller's
 * character_serif function. Each one names the screen in param1 (the gacha method uses "param")
 * and adds horse, race, breed or card IDs in later numbered keys. All of them share
 * OnGetRecommendText. It calls back with the entity, or with null when the reply has no header or
 * an empty popup list, and does not call back at all when the status is not "success".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENVELIX.WelleVik.API
{
	public sealed class RecommendTextAPI : AbstractAPI
	{
		public RecommendTextAPI()
			: base()
		{
		}

		public void GetRecommendTextHome(DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "home");

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// An ID of 0 leaves param2 out, so the stable context is sent with no horse.
		/// </summary>
		public void GetRecommendTextStable(int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "stable");
			if(horseID != 0) param.Add("param2", horseID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// Same rule as the stable text: a horseID of 0 omits param2.
		/// </summary>
		public void GetRecommendTextRetire(int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "retire");
			if(horseID != 0) param.Add("param2", horseID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// The context goes under "param" and the card IDs under param0 onward, so the keys never
		/// collide; three horses give param0, param1 and param2. An empty list sends only the
		/// context, and a null list throws on Count before any request is made.
		/// </summary>
		public void GetRecommendTextGacha(List<HorseEntity> listHorse, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param", "gacha_result");

			for(int i = 0; i < listHorse.Count; i++)
			{
				param.Add("param" + i, listHorse[i].user_card_id);
			}

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextRaceResult(int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "race_result");
			param.Add("param2", horseID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// param3 carries the battle race ID next to the horse in param2.
		/// </summary>
		public void GetRecommendTextbattleRaceResult(int horseID, int battle_race_id, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "battle_race_result");
			param.Add("param2", horseID);
			param.Add("param3", battle_race_id);
			
			this.Request(param, 
				new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// Several texts from here on use a two-level context: param1 picks the area, param2 the
		/// sub-screen, and any ID moves to param3.
		/// </summary>
		public void GetRecommendTextBreedAfter(int horseID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "breed");
			param.Add("param2", "breed_after");
			param.Add("param3", horseID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// The foal and breed views share the param1 value "horse" and differ only in param2 and
		/// the ID they send.
		/// </summary>
		public void GetRecommendTextFoalView(int foalID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "horse");
			param.Add("param2", "foal");
			param.Add("param3", foalID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextBreedView(int breedID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "horse");
			param.Add("param2", "breed");
			param.Add("param3", breedID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// The base and select variants differ by param2 and by the breed ID, which only select
		/// sends.
		/// </summary>
		public void GetRecommendTextBreedCountBase(DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "breed_count");
			param.Add("param2", "base");

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextBreedCountSelect(int breedID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "breed_count");
			param.Add("param2", "select");
			param.Add("param3", breedID);
			
			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextBreedListSell(DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "breed_list");
			param.Add("param2", "sell");

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextFoalListSell(DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "foal_list");
			param.Add("param2", "sell");

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextRarityUpBase(DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "rarity_up");
			param.Add("param2", "base");

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextRarityUpSelect(int breedID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "rarity_up");
			param.Add("param2", "select");
			param.Add("param3", breedID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// Unlike the two-level texts, param2 here is the horse and param3 the race.
		/// </summary>
		public void GetRecommendTextBeforeRaceTactics(int horseID, int raceID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "tactics");
			param.Add("param2", horseID);
			param.Add("param3", raceID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		/// <summary>
		/// The card ID, not a horse ID, goes in param2.
		/// </summary>
		public void GetRecommendTextComboTutorial(int userCardID, DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "combo");
			param.Add("param2", userCardID);

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextEventTutorial(DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "scenario");

			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}

		public void GetRecommendTextTurnOnPushNotification(DelegateHttpCallback callback)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("controller", "recommend");
			param.Add("function", "character_serif");
			param.Add("param1", "turn_on_push_notification");
			
			this.Request(param, new DelegateHttpReceive(OnGetRecommendText), callback);
		}
		
		/// <summary>
		/// status must be present, because ToString is called on it. Any value other than "success"
		/// leaves the callback uncalled, and callers waiting on it must allow for that.
		/// </summary>
		void OnGetRecommendText(IDictionary json, DelegateHttpCallback callback)
		{
			if(json["status"].ToString() == "success")
			{
				IDictionary data = (IDictionary)json["header"];
				if(data != null)
				{				
					// popup must be a list; only its first element is used and any further popups
					// are ignored.
					IList listData = (IList)data["popup"];
					if(listData.Count > 0)
					{
						IDictionary dataInfo = (IDictionary)listData[0];
						RecommendTextEntity info = Utils.GetObject<RecommendTextEntity>(dataInfo);
						if(callback != null) callback.Invoke(null, null, info);
					}
					else {
						// An empty popup list calls back with null as the data, so callers must
						// check the third argument.
						if(callback != null) callback.Invoke(null, null, null);
					}
				}
				else {
					// A missing header likewise calls back with null data.
					if(callback != null) callback.Invoke(null, null, null);
				}
			}
		}
	}
}
