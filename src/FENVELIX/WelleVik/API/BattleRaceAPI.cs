/*
 * Wraps the client's battle-race, official-race, tournament and horse-save server calls, and turns
 * each JSON reply into entity objects for the caller. Each public method builds a dictionary with
 * "controller" and "function" keys plus positional "paramN" values. It passes that dictionary to
 * the inherited Request together with one of the private handlers below and the caller's callback.
 * A few methods also send a body dictionary (postData or race_name) or pass the callback through
 * with no handler. Handlers take the payload through GetDictData, map it with Utils.GetObject and
 * Utils.GetList, attach nested lists by hand, and call back with (null, null, entity). Some
 * handlers also write to shared state such as DataManager, CacheUserData, BattleRaceManager and
 * BattleRaceTopView.
 */
using FENVELIX;
using FENVELIX.WelleVik.API;
using UnityEngine;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

namespace FENVELIX.WelleVik.API {
/// <summary>
/// Declares no fields of its own, so calls on one instance do not affect each other through this
/// class. The only state the handlers change lives in static or singleton objects.
/// </summary>
public sealed class BattleRaceAPI : AbstractAPI
{
	public BattleRaceAPI ()
	{
	}

	/// <summary>
	/// Sends only the controller and function keys, with no parameters. OnRankUp turns the reply
	/// into a RankUpEntity.
	/// </summary>
	public void OfficialRaceRankUp(DelegateHttpCallback callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race/official_race");
		parameters.Add ("function", "rank_up");
		base.Request (parameters, this.OnRankUp, callback);
	}

	/// <summary>
	/// Sends rank as param1 and level as param2. OnGetOfficialRankingList builds the reply into an
	/// OfficialRaceRankingListEntity with my_rank and rank_list filled.
	/// </summary>
	public void GetOfficialRaceRankingList(int rank, int level, DelegateHttpCallback callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race/official_race");
		parameters.Add ("function", "top_list");
		parameters.Add ("param1", rank);
		parameters.Add ("param2", level);
		base.Request (parameters, this.OnGetOfficialRankingList, callback);
	}

	/// <summary>
	/// Sends postData as a separate body argument to Request, apart from the paramN keys. The flow,
	/// view and recommend lists use the same reply handler, so all of them yield a
	/// BattleRaceListEntity.
	/// </summary>
	public void GetBattleRaceEntryRaceList (int page,int requestTime,Dictionary<string , object> postData, DelegateHttpCallback callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "entry_race_list");
		parameters.Add ("param1",page);
		parameters.Add ("param2",requestTime);
		Request(parameters, this.OnGetBattleRaceEntryRaceList, callback,postData);
	}

	/// <summary>
	/// Calls the same endpoint as GetBattleRaceEntryRaceList. In the request the only difference is
	/// param3 = 1, and the reply is parsed into OfficialRaceListEntity instead.
	/// </summary>
	public void GetOfficialRaceEntryRaceList (int page, int requestTime, Dictionary<string, object> postData, DelegateHttpCallback callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "entry_race_list");
		parameters.Add ("param1",page);
		parameters.Add ("param2",requestTime);
		parameters.Add ("param3",1);
		Request(parameters, this.OnGetOfficialRaceEntryRaceList, callback,postData);
	}

	/// <summary>
	/// Uses the generic Request overload, so the handler receives a typed callback and hands back a
	/// List&lt;TournamentResultListEntity&gt; rather than one object.
	/// </summary>
	public void GetTournamentSchedule (int tournamentID, int tournamentLevel,DelegateHttpCallback<TournamentResultListEntity> callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "tournament");
		parameters.Add ("function", "time_schedule");
		parameters.Add ("param1",tournamentID);
		parameters.Add ("param2",tournamentLevel);
		base.Request<TournamentResultListEntity> (parameters, this.OnGetTournamentSchedule, callback);
	}

	/// <summary>
	/// Uses the generic overload like GetTournamentSchedule. The callback receives a
	/// List&lt;HorseResultData&gt;, or null when the reply has no data.
	/// </summary>
	public void GetTournamentFinalRoundHorseList (int tournamentID, int tournamentLevel,DelegateHttpCallback<HorseResultData> callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "tournament");
		parameters.Add ("function", "horse_final_list");
		parameters.Add ("param1",tournamentID);
		parameters.Add ("param2",tournamentLevel);
		base.Request<HorseResultData> (parameters, this.OnGetTournamentFinalRoundList, callback);
	}

	/// <summary>
	/// Maps raceID to param1, tournamentID to param2, horse_id to param3 and tournamentLevel to
	/// param5. The reply goes through OnGetTournamentInfo, the same handler as GetTournamentInfo,
	/// so a successful entry yields the full tournament state.
	/// </summary>
	public void RequestEntryTournament (int raceID, int tournamentID, int horse_id, int tournamentLevel,DelegateHttpCallback callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "tournament");
		parameters.Add ("function", "entry");
		parameters.Add ("param1", raceID);
		parameters.Add ("param3", horse_id);
		parameters.Add ("param2", tournamentID);
		// Adds param4 only when DataManager.horseSaveToChange is non-zero. With 0 the key is left
		// out rather than sent as 0.
		if (DataManager.horseSaveToChange != 0) {
			parameters.Add ("param4", DataManager.horseSaveToChange);
		}
		parameters.Add ("param5", tournamentLevel);
		base.Request (parameters, this.OnGetTournamentInfo,callback);
	}

	/// <summary>
	/// Fetches the same tournament state that RequestEntryTournament returns, without registering a
	/// horse.
	/// </summary>
	public void GetTournamentInfo (int tournamentID,int tournamentLevel,DelegateHttpCallback callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "tournament");
		parameters.Add ("function", "info");
		parameters.Add ("param1",tournamentID);
		parameters.Add ("param2",tournamentLevel);
		base.Request (parameters, this.OnGetTournamentInfo,callback);
	}

	/// <summary>
	/// Calls the flow_race_list endpoint but reuses the entry-list handler, because both replies
	/// carry their races in a "data" array.
	/// </summary>
	public void GetBattleRaceFlowRaceList (int page,int requestTime,Dictionary<string , object> postData, DelegateHttpCallback callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "flow_race_list");
		parameters.Add ("param1",page);
		parameters.Add ("param2",requestTime);
		Request(parameters, this.OnGetBattleRaceEntryRaceList, callback,postData);
	}

	/// <summary>
	/// Is the official counterpart of GetBattleRaceFlowRaceList: it adds param3 = 1 and parses into
	/// OfficialRaceListEntity.
	/// </summary>
	public void GetOfficialRaceFlowRaceList (int page, int requestTime, Dictionary<string, object> postData, DelegateHttpCallback callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "flow_race_list");
		parameters.Add ("param1",page);
		parameters.Add ("param2",requestTime);
		parameters.Add ("param3",1);
		Request(parameters, this.OnGetOfficialRaceEntryRaceList, callback,postData);
	}

	/// <summary>
	/// Passes the caller's dictionary callback straight to Request. No handler in this class
	/// reshapes the reply.
	/// </summary>
	public void GetBattleRaceStatus(DelegateHttpCallbackDictionary callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "status");
		base.Request (parameters, callback);
	}

	/// <summary>
	/// Sends race_name in the body dictionary and every numeric option as param1 to param11. The
	/// horse save IDs are packed into a single comma-separated string.
	/// </summary>
	public void CreateBattleRace(string raceName,int raceDistance,int raceGround,int raceAgeLimit,int startTimeType,int publicBattleRace,List<int> listHorseSaveID,int trackID,int sexLimitID,int multiType,int raceMode,int rankLimit,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "create_race");
		Dictionary<string,object> bodyRequest = new Dictionary<string, object>();
		bodyRequest.Add("race_name",raceName);
		parameters.Add ("param1",raceDistance);
		parameters.Add ("param2",raceGround);
		parameters.Add ("param3",raceAgeLimit);
		parameters.Add ("param4",startTimeType);
		parameters.Add ("param5",publicBattleRace);
		// Joins the IDs by hand: the loop appends every ID but the last with a trailing comma,
		// then adds the last one bare. For example, [12, 7, 30] becomes "12,7,30". An empty list
		// leaves param6 as the empty string.
		string horseIDs = string.Empty;
		if (listHorseSaveID.Count > 0) {
			for(int i = 0;i<listHorseSaveID.Count -1;i++){
				horseIDs += listHorseSaveID[i]+",";
			}
			horseIDs +=listHorseSaveID[listHorseSaveID.Count-1];
		}
		parameters.Add ("param6",horseIDs);
		parameters.Add ("param7",trackID);
		parameters.Add ("param8",sexLimitID);
		parameters.Add ("param9",multiType);
		parameters.Add ("param10",raceMode);
		// param11 carries the rankLimit argument.
		parameters.Add ("param11",rankLimit);
		// GetDataCreate takes only the refresh flag from the reply and always calls back with an
		// empty OfficialRaceEntity.
		Request (parameters, this.GetDataCreate, callback,bodyRequest);
	}

	/// <summary>
	/// Hits the same create_race_options function as GetOptionCreateRace. Here modeRace is param1
	/// and the raw dictionary goes back to the caller without parsing.
	/// </summary>
	public void GetBattleRaceCreateOptions(int modeRace,DelegateHttpCallbackDictionary callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "create_race_options");
		parameters.Add ("param1", modeRace);
		base.Request (parameters, callback);
	}


	/// <summary>
	/// Sends only the page number. The reply shape matches the entry list, so it shares that
	/// handler.
	/// </summary>
	public void GetBattleRaceViewRaceList(int page,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "view_race_list");
		parameters.Add ("param1", page);
		base.Request (parameters, this.OnGetBattleRaceEntryRaceList, callback);
	}

	/// <summary>
	/// Builds the horse IDs string the same way as CreateBattleRace; for example, [5] becomes "5"
	/// and [5, 9] becomes "5,9". OnRegisterHorseWithBattle reads the reply's status directly
	/// instead of going through GetDictData.
	/// </summary>
	public void RegisterHorseWithBattle(int raceID,List<int> listHorseID,int tactic,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "entry");
		parameters.Add ("param1",raceID);
		string horseIDs = string.Empty;
		if (listHorseID.Count > 0) {
			for(int i = 0;i<listHorseID.Count -1;i++){
				horseIDs += listHorseID[i]+",";
			}
			horseIDs +=listHorseID[listHorseID.Count-1];
		}
		parameters.Add ("param2",horseIDs);
		parameters.Add("param3",tactic);
		base.Request (parameters, this.OnRegisterHorseWithBattle,callback);
	}

	/// <summary>
	/// Is identical to RegisterHorseWithBattle apart from the function path "official_race/entry"
	/// under the battle_race controller. It shares the same handler.
	/// </summary>
	public void RegisterHorseWithOfficial(int raceID,List<int> listHorseID,int tactic,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "official_race/entry");
		parameters.Add ("param1",raceID);
		string horseIDs = string.Empty;
		if (listHorseID.Count > 0) {
			for(int i = 0;i<listHorseID.Count -1;i++){
				horseIDs += listHorseID[i]+",";
			}
			horseIDs +=listHorseID[listHorseID.Count-1];
		}
		parameters.Add ("param2",horseIDs);
		parameters.Add("param3",tactic);
		base.Request (parameters, this.OnRegisterHorseWithBattle,callback);
	}

	/// <summary>
	/// Asks for the race and its horses before the race runs. OnGetBeforeBattleRace builds a
	/// BeforeRaceEntity with one HorseEntity per entry in horse_coms.
	/// </summary>
	public void GetBeforeBattleRace(int raceID,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "before_race");
		parameters.Add("param1",raceID);
		base.Request (parameters, this.OnGetBeforeBattleRace,callback);
	}

	/// <summary>
	/// Lists the user's horse saves without a race filter. The reply handler is the same as in
	/// GetListHorseSaveForRace.
	/// </summary>
	public void GetListUserHorseSave(DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "horse_save");
		parameters.Add ("function", "horse_list");
		base.Request (parameters, this.OnGetListHorseSaveForRace,callback);
	}

	public void GetListHorseSaveForRace(int raceID,Dictionary<string,object> postData,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "horse_save");
		parameters.Add ("function", "horse_list");
		// Sends param1 as the literal key name "race_id" and param2 as its value. The two form a
		// name/value pair rather than two separate options.
		parameters.Add("param1","race_id");
		parameters.Add("param2",raceID);
 		Request (parameters, this.OnGetListHorseSaveForRace,callback,postData);
	}

	/// <summary>
	/// Puts page in param1 and horseID in param2, the reverse of the argument order in the
	/// signature.
	/// </summary>
	public void GetListBattleRaceByHorseID (int horseID,int page,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "entry_race_recommend");
		parameters.Add ("param1",page);
		parameters.Add("param2",horseID);
		base.Request (parameters, this.OnGetBattleRaceEntryRaceList,callback);
	}

	/// <summary>
	/// Takes the callback as the first argument, unlike the other methods. Sends requestTime as
	/// param1 and modeRace as param2, and the reply is fully parsed by OnGetOptionCreateRace.
	/// </summary>
	public void GetOptionCreateRace(DelegateHttpCallback callback,int requestTime,int modeRace){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "create_race_options");
		parameters.Add ("param1",requestTime);
		parameters.Add ("param2",modeRace);
		base.Request (parameters, this.OnGetOptionCreateRace,callback);
	}

	/// <summary>
	/// Sends the search ID and mode as strings. On a failed payload the handler still calls back,
	/// with a null entity.
	/// </summary>
	public void SearchBattleRaceByRaceSearchID(string raceSearchID,string modeSearch,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "search_race_by_id");
		parameters.Add("param1",raceSearchID);
		parameters.Add("param2",modeSearch);
		base.Request (parameters, this.OnGetBattleRaceSearchInfo,callback);
	}

	/// <summary>
	/// Is the official variant of the ID search: param3 = 1 and the result is an
	/// OfficialRaceEntity.
	/// </summary>
	public void SearchOfficialRaceByRaceSearchID(string raceSearchID,string modeSearch,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "search_race_by_id");
		parameters.Add ("param1",raceSearchID);
		parameters.Add ("param2",modeSearch);
		parameters.Add ("param3",1);
		base.Request (parameters, this.OnGetOfficialRaceSearchInfo,callback);
	}

	/// <summary>
	/// OnGetBattleRaceDetailInfo returns a BattleRaceEntity whose listHorse holds the horses
	/// entered in the race.
	/// </summary>
	public void GetBattleRaceInfo(int battleRaceID,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "view_horses_in_race");
		parameters.Add("param1",battleRaceID);
		base.Request (parameters, this.OnGetBattleRaceDetailInfo,callback);
	}

	/// <summary>
	/// Sends the new public type as param2. On success the handler calls back with no entity at
	/// all.
	/// </summary>
	public void UpdateBattleRaceWithPublicType(int battleRaceID,int publicType,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "update_race");
		parameters.Add ("param1",battleRaceID);
		parameters.Add ("param2",publicType);
		base.Request (parameters, this.OnGetBattleRaceUpdateInfo,callback);
	}

	/// <summary>
	/// Shares the update handler, so a successful cancel reaches the callback as three nulls.
	/// </summary>
	public void CancelBattleRace(int battleRaceID,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "cancel_race");
		parameters.Add ("param1",battleRaceID);
		base.Request (parameters, this.OnGetBattleRaceUpdateInfo,callback);
	}


	public void GetBattleBadgeNotificationIcon(string lastTime,int requestTime,string onModeMenu,DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "flow_race_badge");
		parameters.Add ("param1",lastTime);
		parameters.Add ("param2",requestTime);
		parameters.Add ("param3",onModeMenu);
		// Picks the handler that also plays rank-change animations only on an exact match with
		// "official_home". Any other value, null included, takes the plain badge handler.
		if(onModeMenu == "official_home"){
			base.Request (parameters, this.ReceiveBadgeNotificationOnOfficial,callback);
		}else{
			base.Request (parameters, this.ReceiveBadgeNotification,callback);
		}
	}

	/// <summary>
	/// Fetches the full detail of one horse save. The handler attaches the horse's age and jockey
	/// but no horse skill list.
	/// </summary>
	public void GetHorseSaveDetailByHorseSaveID(int horseSaveID, DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "horse_save");
		parameters.Add ("function", "view_full");
		parameters.Add ("param1",horseSaveID);
		base.Request (parameters, this.OnGetHorseSaveDetailByHorseSaveID,callback);
	}

	/// <summary>
	/// Casts null to DelegateHttpCallbackDictionary to select the dictionary-callback overload of
	/// Request. The request is therefore sent with no callback to receive its reply.
	/// </summary>
	public void GetTipsCharacterTalkBattleRaceTop(){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "tips");
		base.Request (parameters, (DelegateHttpCallbackDictionary)null);
	}

	public void GetTournamentTopInformation(DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "tournament");
		parameters.Add ("function", "top");
		// Sends param1 = 0 while SaveGameSetting.IsFirstTimeTournamentTop is true and 1 otherwise.
		parameters.Add("param1",(SaveGameSetting.IsFirstTimeTournamentTop)? 0 : 1);
		base.Request (parameters, this.OnGetTournamentTopInfo,callback);
	}

	public void GetListMoreTournament(DelegateHttpCallback callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "tournament");
		parameters.Add ("function", "list_meeting");
		// Reuses the tournament-top handler, so the meeting list also comes back as an
		// AllTournamentEntity.
		base.Request (parameters, this.OnGetTournamentTopInfo,callback);
	}

	/// <summary>
	/// Sends the candidate race name in the body dictionary, the same as CreateBattleRace. The
	/// caller gets the raw reply dictionary.
	/// </summary>
	public void CheckValidBattleRaceCreateName(string raceName,DelegateHttpCallbackDictionary callback){
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("controller", "battle_race");
		parameters.Add ("function", "check_input");
		Dictionary<string,object> bodyRequest = new Dictionary<string, object>();
		bodyRequest.Add("race_name",raceName);
		Request (parameters, callback,bodyRequest);
	}
	
	/// <summary>
	/// Raises the rank up event.
	/// </summary>
	/// <param name="json">Json.</param>
	/// <param name="callback">Callback.</param>
	private void OnRankUp(IDictionary json, DelegateHttpCallback callback)
	{
		// Requires a non-null callback, because the handler invokes it without the null check the
		// other handlers use. When GetDictData yields null, nothing is called here.
		IDictionary dctData = GetDictData (json,callback);
		if (dctData != null) {
			RankUpEntity rankUpEntity = Utils.GetObject<RankUpEntity>(dctData);
			callback(null,null,rankUpEntity);
		}
	}

	/// <summary>
	/// Raises the get ranking list event.
	/// </summary>
	/// <param name="json">json data.</param>
	/// <param name="callback">Callback function.</param>
	private void OnGetOfficialRankingList(IDictionary json,DelegateHttpCallback callback){
		// Maps the payload into the top-level entity first. It then sets my_rank and rank_list
		// explicitly from the nested dictionary and list.
		if (json != null) {
			IDictionary returnData = GetDictData(json,callback);
			if(returnData != null){
				OfficialRaceRankingListEntity data = Utils.GetObject<OfficialRaceRankingListEntity> (returnData);
				// Requires a my_rank dictionary in the payload, because proDic is indexed right
				// after the cast.
				IDictionary proDic = (IDictionary)returnData["my_rank"];
				data.my_rank = Utils.GetObject<MyOfficialRaceRankingEntity>(proDic);
				// Treats list_bonus as optional: when it is null, my_rank.list_bonus keeps
				// whatever GetObject gave it.
				if(proDic["list_bonus"] != null){
					IList listDicERData = (IList)proDic["list_bonus"];
					data.my_rank.list_bonus = Utils.GetList<RankUpBonusItem>(listDicERData);
				}
				IList queueDicERData = (IList)returnData["rank_list"];
				data.rank_list = Utils.GetList<OfficialRaceRankingEntity>(queueDicERData);
				if(callback != null){
					callback(null,null,data);
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the ER list dict received event.
	/// </summary>
	/// <param name="json">received json data.</param>
	/// <param name="callback">callback object.</param>
	private void OnGetBattleRaceEntryRaceList(IDictionary json, DelegateHttpCallback callback)
	{
		// Serves the entry, flow, view and recommend lists. The race items sit in the payload's
		// "data" array and are attached to listBattleRaceEntity.
		IDictionary returnData = GetDictData (json, callback);
		if (returnData != null) {
			BattleRaceListEntity data = Utils.GetObject<BattleRaceListEntity>(returnData);
			IList queueDicERData = (IList)returnData["data"];
			data.listBattleRaceEntity = Utils.GetList<BattleRaceEntity>(queueDicERData);
			if(callback != null){
				callback(null,null,data);
			}
		}
	}

	/// <summary>
	/// Is the official mirror of the entry-list handler, used for both entry and flow lists. Its
	/// items also come from "data".
	/// </summary>
	private void OnGetOfficialRaceEntryRaceList(IDictionary json, DelegateHttpCallback callback){
		IDictionary returnData = GetDictData (json, callback);
		if (returnData != null) {
			OfficialRaceListEntity data = Utils.GetObject<OfficialRaceListEntity>(returnData);
			IList queueDicData = (IList)returnData["data"];
			data.listOfficialRaceEntity = Utils.GetList<OfficialRaceEntity>(queueDicData);
			if(callback != null){
				callback(null,null,data);
			}
		}
	}

	/// <summary>
	/// Reads "data" straight from the top-level json rather than through GetDictData. Round i of
	/// listResultData is paired with element i of data, so GetList must keep one entity per
	/// element, in the same order.
	/// </summary>
	private void OnGetTournamentSchedule (IDictionary json, DelegateHttpCallback<TournamentResultListEntity> callback)
	{
		if (json != null) {
			IList data = (IList)json ["data"];
			List<TournamentResultListEntity> listResultData = Utils.GetList<TournamentResultListEntity> (data);
			for (int i = 0; i < data.Count; i++) {
				List<TournamentResultItemEntity> listRaceResult = null;
				IDictionary resultItem = (IDictionary)data [i];
				// Treats list_race as optional; when it is missing, that round's ListRace is set
				// to null.
				if (resultItem.Contains ("list_race")) {
					listRaceResult = Utils.GetList<TournamentResultItemEntity> ((IList)resultItem ["list_race"]);
				}
				listResultData [i].ListRace = listRaceResult;
				if(listRaceResult != null){
					// Copies each round's round_type and layer_index onto every race in it, so
					// each race item carries its round's type and layer index.
					foreach(TournamentResultItemEntity itemResult in listResultData[i].ListRace){
						itemResult.round_type = listResultData[i].round_type;
						itemResult.layer_index = listResultData[i].layer_index;
					}
				}
			}
			if (callback != null) {
				callback (null, null, listResultData);
			}
		}
	}

	/// <summary>
	/// Hands the callback null, not an empty list, when "data" is missing or null. Callers must
	/// handle both null and an empty list.
	/// </summary>
	private void OnGetTournamentFinalRoundList (IDictionary json, DelegateHttpCallback<HorseResultData> callback)
	{
		if (json != null) {
			List<HorseResultData> finalResultList = null;
			if (json.Contains ("data") && json ["data"] != null) {
				finalResultList = Utils.GetList<HorseResultData> ((IList)json ["data"]);
			}

			if (callback != null) {
				callback (null, null, finalResultList);
			}

		}
	}

	/// <summary>
	/// Handles both the info and entry replies. It builds a TournamentTimeEntity from
	/// tournament_info, then fills optional sections in order: registered horses, the current layer
	/// with its result, race info, per-round results, and register and recover points. Each section
	/// is read only when its key is present.
	/// </summary>
	private void OnGetTournamentInfo(IDictionary json, DelegateHttpCallback callback)
	{
		IDictionary returnData = GetDictData (json, callback);
		if (returnData != null) {
			TournamentTimeEntity tournamentData = Utils.GetObject<TournamentTimeEntity>((IDictionary)returnData["tournament_info"]);
			// Records Unity's realtime clock (seconds since startup, not affected by timeScale) on
			// the entity at parse time.
			tournamentData.updateMilestone = Time.realtimeSinceStartup;
			if(returnData.Contains("horse_info")){
				IList queueDicERData = (IList)returnData["horse_info"];
				// Builds each registered horse from its dictionary, then attaches age, the jockey
				// with its skill list, and horse skills when present. The horse is added to
				// registeredHorses even if those sub-keys are missing.
				foreach(IDictionary item in queueDicERData){
					HorseEntity itemData = Utils.GetObject<HorseEntity>(item);
					// Checks only that "age" is present, not that it is non-null, before casting
					// it to a dictionary.
					if(item.Contains("age")){
						itemData.ageEntities = Utils.GetObject<AgeEntity>((IDictionary)item["age"]);
					}
					if (item.Contains ("jockey_info") && item["jockey_info"] != null) {
						IDictionary jockeyInfomation = (IDictionary)item ["jockey_info"];
						JockeyEntity jockeyInfo = Utils.GetObject<JockeyEntity> (jockeyInfomation);
						IList jockeySkillDic = (IList)jockeyInfomation ["skill"];
						jockeyInfo.jockeySkill = Utils.GetList<JockeySkillEntity> (jockeySkillDic);
						itemData.jockeyEntity = jockeyInfo;
					}
					if(item.Contains("skill") && item["skill"] != null){
						List<HorseSkillEnity> horseSkillList = Utils.GetList<HorseSkillEnity>((IList)item["skill"]);
						itemData.horseSkills = horseSkillList;
					}
					tournamentData.registeredHorses.Add(itemData);
				}
			}

			if(returnData.Contains("layer_info") && returnData["layer_info"] != null){
				IDictionary infoLayer = (IDictionary)returnData["layer_info"];
				// Maps the layer dictionary itself into the round entity. Its "result"
				// sub-dictionary is mapped separately into TournamentResultEntity, and that entity
				// receives the detailed horse list.
				TournamentRoundEntity roundEntity = Utils.GetObject<TournamentRoundEntity>((IDictionary)infoLayer);
				tournamentData.roundEntity = roundEntity;
				if(infoLayer.Contains("result")){
					IDictionary resultEntity = (IDictionary)infoLayer["result"];
					TournamentResultEntity newResultEntity = Utils.GetObject<TournamentResultEntity>((IDictionary)infoLayer["result"]);
					if(resultEntity.Contains("horse_list")){
						List<HorseEntity> horseListDetail= new List<HorseEntity>();
						IList queueDicERData = (IList)resultEntity["horse_list"];
						// Leaves listBattleHorse as an empty list, not null, when horse_list is
						// empty.
						if(queueDicERData.Count != 0){
							foreach(IDictionary horseItem in queueDicERData){
								HorseEntity item = Utils.GetObject<HorseEntity>(horseItem);
								// Skips enrichment for a horse that maps to null but still adds
								// it. listBattleHorse can therefore hold null entries and always
								// has the same count as horse_list.
								if(item != null){
									IDictionary ageDictionary = (IDictionary)horseItem["age"];
									item.ageEntities = Utils.GetObject<AgeEntity>(ageDictionary);
									if (horseItem.Contains ("jockey_info") && horseItem ["jockey_info"] != null) {
										IDictionary jockeyInfomation = (IDictionary)horseItem ["jockey_info"];
										JockeyEntity jockeyInfo = Utils.GetObject<JockeyEntity> (jockeyInfomation);
										IList jockeySkillDic = (IList)jockeyInfomation ["skill"];
										jockeyInfo.jockeySkill = Utils.GetList<JockeySkillEntity> (jockeySkillDic);
										item.jockeyEntity = jockeyInfo;
									}
									if (horseItem.Contains ("skill") && horseItem ["skill"] != null) {
										List<HorseSkillEnity> horseSkillList = Utils.GetList<HorseSkillEnity> ((IList)horseItem ["skill"]);
										item.horseSkills = horseSkillList;
									}
								}
								horseListDetail.Add(item);
							}
						}
						newResultEntity.listBattleHorse = horseListDetail;
					}
					roundEntity.result = newResultEntity;
				}
			}

			if(returnData.Contains("race_info")){
				IDictionary infoRace = (IDictionary)returnData["race_info"];
				tournamentData.raceInfo = Utils.GetObject<BattleRaceEntity>(infoRace);
			}
			// Uses the same index pairing as OnGetTournamentSchedule: listResultData[i]
			// corresponds to data[i].
			if(returnData.Contains("race_list_result")){
				IList data = (IList)returnData["race_list_result"];
				// Logs the whole raw round list, re-serialized with MiniJSON, on every parse that
				// includes race_list_result.
				Debug.Log(Json.Serialize(data));
				List<TournamentResultListEntity> listResultData = Utils.GetList<TournamentResultListEntity>(data);
				for(int i = 0; i < data.Count ; i++){
					List<TournamentResultItemEntity> listRaceResult = null;
					IDictionary resultItem = (IDictionary)data[i];
					// Maps resultData from the same dictionary as listResultData[i]. It supplies
					// layer_index and round_type to the inner race loop.
					TournamentResultListEntity resultData = Utils.GetObject<TournamentResultListEntity>(resultItem);
					if(resultItem.Contains("list_race")){
						IList listResultItem = (IList)resultItem["list_race"];
						listRaceResult = Utils.GetList<TournamentResultItemEntity>(listResultItem);
						if(listResultItem != null && listResultItem.Count > 0){
							for(int j = 0;j < listRaceResult.Count ; j++){
								IDictionary raceItem = (IDictionary)listResultItem[j];
								// Attaches owner_horse_save_list to a race only when it is
								// non-empty.
								IList listOwnerHorseSaveJoin = (IList)raceItem["owner_horse_save_list"];
								if(listOwnerHorseSaveJoin != null && listOwnerHorseSaveJoin.Count > 0){
									listRaceResult[j].listOwnerHorseSaveJoin = Utils.GetList<HorseEntity>(listOwnerHorseSaveJoin);
								}
								// Needs tournamentData.roundEntity to be set, which happens only
								// in the layer_info block above when that key is present.
								listRaceResult[j].total_layer = tournamentData.roundEntity.total_layer;
								listRaceResult[j].layer_index = resultData.layer_index;
								listRaceResult[j].round_type = resultData.round_type;
							}
						}
					}
					// Marks a round as joined when any of its races has owner_joined true,
					// stopping at the first hit. For example, races flagged false, true, false
					// give true after two checks.
					bool isJoinResultItemRace = false;
					if(listRaceResult != null && listRaceResult.Count > 0){
						for(int l = 0 ; l < listRaceResult.Count ; l++ ){
							if(listRaceResult[l].owner_joined){
								isJoinResultItemRace = listRaceResult[l].owner_joined;
								break;
							}
						}
					}
					listResultData[i].owner_joined = isJoinResultItemRace;
					listResultData[i].ListRace = listRaceResult;
					if(listRaceResult != null){
						// Writes round_type and layer_index onto each race again from
						// listResultData[i], replacing the values set from resultData above.
						foreach(TournamentResultItemEntity resultItemRace in listResultData[i].ListRace){
							resultItemRace.round_type = listResultData[i].round_type;
							resultItemRace.layer_index = listResultData[i].layer_index;
						}
					}
				}
				tournamentData.resultList = listResultData;
			}

			if(returnData.Contains("register_point")){
				// Expects an integer stored as a boxed long, as MiniJSON yields for integers. The
				// value must be unboxed to long before narrowing to int, because a direct (int)
				// cast of a boxed long throws.
				tournamentData.register_point = (int)((long)returnData["register_point"]);
			}

			if(returnData.Contains("recover_point_need")){
				tournamentData.recover_point_need = (int)((long)returnData["recover_point_need"]);
			}
			
			if(callback != null){
				callback(null,null,tournamentData);
			}
		}
	}

	/// <summary>
	/// Calls back even when the payload is null, passing null in every slot. A failed search still
	/// reaches the caller, just with no entity.
	/// </summary>
	private void OnGetBattleRaceSearchInfo(IDictionary json, DelegateHttpCallback callback)
	{
		IDictionary returnData = GetDictData (json, callback);
		if (returnData != null) {
			IDictionary newRaceData = (IDictionary)returnData["race"];
			BattleRaceEntity battleRaceData = Utils.GetObject<BattleRaceEntity>(newRaceData);
			if(callback !=null)
			{callback(null,null,battleRaceData);}
		}else{
			if(callback != null){
				callback(null,null,null);
			}
		}
	}

	/// <summary>
	/// Follows the same rule as the battle-race search: a null payload still calls back with three
	/// nulls. Otherwise it maps the "race" dictionary into an OfficialRaceEntity.
	/// </summary>
	private void OnGetOfficialRaceSearchInfo(IDictionary json, DelegateHttpCallback callback ){
		IDictionary returnData = GetDictData (json, callback);
		if (returnData != null) {
			OfficialRaceEntity raceData = Utils.GetObject<OfficialRaceEntity>((IDictionary)returnData["race"]);
			if(callback != null){
				callback(null,null,raceData);
			}
		}else{
			if(callback != null){
				callback(null,null,null);
			}
		}
	}

	/// <summary>
	/// Delivers no entity on success: the update and cancel callbacks both receive three nulls.
	/// </summary>
	private void OnGetBattleRaceUpdateInfo(IDictionary json , DelegateHttpCallback callback)
	{
		IDictionary returnData = GetDictData (json, callback);
		if(returnData != null){
			if(callback != null){
				callback(null,null,null);
			}
		}
	}

	private void OnGetBattleRaceDetailInfo(IDictionary json , DelegateHttpCallback callback)
	{
		IDictionary returnData = GetDictData (json, callback);
		if(returnData != null){
			// Starts from a fresh entity, so a missing or non-dictionary race_data still yields a
			// non-null BattleRaceEntity. The "is" checks also skip null values.
			BattleRaceEntity battleRaceData = new BattleRaceEntity();
			if(returnData["race_data"] is IDictionary){
				IDictionary newRaceData = (IDictionary)returnData["race_data"];
				battleRaceData = Utils.GetObject<BattleRaceEntity>(newRaceData);
			}
			if(returnData["horse_list"] is IList){
				IList horseList = (IList)returnData["horse_list"];
				battleRaceData.listHorse = Utils.GetList<HorseEntity>(horseList);
			}
			if(callback != null){
				callback(null,null,battleRaceData);
			}
		}
	}

	private void OnGetListHorseSaveForRace(IDictionary json, DelegateHttpCallback callback)
	{
		IDictionary returnData = GetDictData (json, callback);
		if(returnData != null)
		{
			BattleRaceHorseSaveEntity battleRaceData = Utils.GetObject<BattleRaceHorseSaveEntity>(returnData);
			// Requires a "horses" array in the payload, because its Count is read directly, first
			// in the debug log.
			IList horseSaveDetailList = (IList)returnData["horses"];
			Debug.Log("Check count in list: " + horseSaveDetailList.Count.ToString());
			if(horseSaveDetailList.Count != 0){
				foreach(IDictionary item in horseSaveDetailList){
					HorseEntity itemData = Utils.GetObject<HorseEntity>(item);
					// Skips enrichment for a horse that maps to null but still adds the null to
					// listHorseSaveForBattleRace.
					if(itemData != null){
						IDictionary ageDictionary = (IDictionary)item["age"];
						itemData.ageEntities = Utils.GetObject<AgeEntity>(ageDictionary);
						// Attaches the jockey and its skill list only when jockey_info is present
						// and non-null. The horse still needs an "age" entry, which is cast
						// without a check.
						if (item.Contains ("jockey_info") && item["jockey_info"] != null) {
							IDictionary jockeyInfomation = (IDictionary)item ["jockey_info"];
							JockeyEntity jockeyInfo = Utils.GetObject<JockeyEntity> (jockeyInfomation);
							IList jockeySkillDic = (IList)jockeyInfomation ["skill"];
							jockeyInfo.jockeySkill = Utils.GetList<JockeySkillEntity> (jockeySkillDic);
							itemData.jockeyEntity = jockeyInfo;
						}
						if(item.Contains("skill") && item["skill"] != null){
							IList horseSkillDic = (IList)item["skill"];
							List<HorseSkillEnity> horseSkillList = Utils.GetList<HorseSkillEnity>(horseSkillDic);
							itemData.horseSkills = horseSkillList;
						}
					}
					battleRaceData.listHorseSaveForBattleRace.Add(itemData);
				}
			}
			if(callback != null){
				callback(null,null,battleRaceData);
			}
		}
	}

	private void OnRegisterHorseWithBattle(IDictionary json,DelegateHttpCallback callback)
	{
		// Checks status on the raw json instead of using GetDictData. Any status other than
		// "success" passes the error and status strings as the first two callback arguments with a
		// null entity, so json must hold status and, on failure, error.
		if(json["status"].ToString() == "success")
		{
			BattleRaceHorseSaveEntity BattleRaceData = new BattleRaceHorseSaveEntity();
			// Treats confirm_key as optional; when it is null, the returned entity's confirm_key
			// stays unset.
			if(json["confirm_key"] != null){
				BattleRaceData.confirm_key = json["confirm_key"].ToString();
			}
			if(callback != null)
			{
				callback(null,null,BattleRaceData);
			}
		}else{
			if(callback!=null)
			{
				callback(json["error"].ToString(),json["status"].ToString(),null);
			}
		}
	}

	private void OnGetBeforeBattleRace(IDictionary json,DelegateHttpCallback callback)
	{
		IDictionary returnData = GetDictData (json, callback);
		if (returnData != null) {
			BeforeRaceEntity beforeRaceData = new BeforeRaceEntity();
			// Requires race_array in the payload; it becomes the race. Every entry in horse_coms
			// must carry a yosou list.
			IDictionary raceArrayData = (IDictionary)returnData["race_array"];
			beforeRaceData.race = Utils.GetObject<RaceEntity>(raceArrayData);
			IList horseDicData = (IList)returnData["horse_coms"];
			if(horseDicData != null && horseDicData.Count > 0){
				foreach(IDictionary horseItem in horseDicData){
					HorseEntity horseData = Utils.GetObject<HorseEntity>(horseItem);
					IList yosouList = (IList)horseItem["yosou"];
					// Appends each yosou value as a string via ToString, whatever its JSON type;
					// for example, a numeric 3 becomes "3".
					for(int i = 0; i < yosouList.Count;i++){
						horseData.listYosou.Add(yosouList[i].ToString());
					}
					// Attaches age only when it is a dictionary. A missing or null age leaves
					// ageEntities as mapped.
					if(horseItem["age"] is IDictionary){
						IDictionary ageDictionary = (IDictionary)horseItem["age"];
						horseData.ageEntities = Utils.GetObject<AgeEntity>(ageDictionary);
					}
					beforeRaceData.listHorses.Add(horseData);
				}
			}
			
			if(callback !=null)
			{callback(null,null,beforeRaceData);}
		}
	}

	/// <summary>
	/// Relies on the tail convention for every option list in this reply: the last element is a
	/// {"default": n} dictionary, not an option. For example, [1200, 1600, 2000, {"default": 1}]
	/// gives three distances and a default index of 1.
	/// </summary>
	private void OnGetOptionCreateRace(IDictionary json, DelegateHttpCallback callback){
		IDictionary returnData = GetDictData(json,callback);
		if (returnData != null) {
			BattleRaceOptionEntity data = Utils.GetObject<BattleRaceOptionEntity>(returnData);
			if(returnData["distance_list"] is IDictionary){
				IDictionary distanceRace = (IDictionary) returnData["distance_list"];
				// Treats the "1" and "2" entries under distance_list as the grass and dirt
				// distance lists. Each must exist and follow the tail convention.
				IList distanceGrassRace = (IList)distanceRace["1"];
				IList distanceDirtRace = (IList)distanceRace["2"];
				// Stops at Count - 1 so the default dictionary is not parsed as a distance. Each
				// distance is converted with ToString and int.Parse, so it must be an integer
				// value.
				for(int i = 0;i < distanceGrassRace.Count - 1;i++){
					string itemDistance = distanceGrassRace[i].ToString();
					data.listDistanceGrassOption.Add(int.Parse(itemDistance));
				}
				IDictionary defaultDistanceInfo = (IDictionary) distanceGrassRace[distanceGrassRace.Count - 1];
				data.defaultDistanceGrassIndex = int.Parse(defaultDistanceInfo["default"].ToString());
				for(int i = 0;i < distanceDirtRace.Count - 1;i++){
					string itemDistance = distanceDirtRace[i].ToString();
					data.listDistanceDirtOption.Add(int.Parse(itemDistance));
				}
				IDictionary defaultDistanceDirt = (IDictionary) distanceDirtRace[distanceDirtRace.Count - 1];
				data.defaultDistanceDirtIndex = int.Parse(defaultDistanceDirt["default"].ToString());
			}
			if(returnData["track_list"] is IList){
				IList trackDistanceList = (IList)returnData["track_list"];
				data.listTrackOption = Utils.GetList<BattleRaceTrackOptionEntity>(trackDistanceList);
				// Relies on GetList mapping every element, including the trailing default entry.
				// The loop therefore fills per-track distances only for the first Count - 1
				// tracks, and the extra entity is removed afterwards. For example, four elements
				// give three tracks plus the default.
				if(trackDistanceList.Count > 0){
					for(int i = 0; i < trackDistanceList.Count - 1;i++){
						IDictionary trackDictionary = (IDictionary)trackDistanceList[i];
						IDictionary distance = (IDictionary)trackDictionary["distance"];

						IList listGrassTrackItem =null;
						IList listDirtTrackItem = null;
						// Allows either surface to be null. In that case the track's distance list
						// for that surface stays as mapped and its default is not set.
						if(distance["1"] != null){
							listGrassTrackItem = (IList)distance["1"];
						}
						if(distance["2"] != null){
							listDirtTrackItem = (IList)distance["2"];
						}

						if(listGrassTrackItem != null && listGrassTrackItem.Count > 0){
							for(int j = 0; j < listGrassTrackItem.Count - 1;j++){
								string itemDistance = listGrassTrackItem[j].ToString();
								data.listTrackOption[i].listDistanceGrassOption.Add(int.Parse(itemDistance));
							}
							IDictionary defaultItem = (IDictionary) listGrassTrackItem[listGrassTrackItem.Count - 1];
							data.listTrackOption[i].defaultDistanceGrass = int.Parse(defaultItem["default"].ToString());
						}
						
						if(listDirtTrackItem != null && listDirtTrackItem.Count > 0){
							for(int j = 0; j < listDirtTrackItem.Count - 1;j++){
								string itemDistance = listDirtTrackItem[j].ToString();
								data.listTrackOption[i].listDistanceDirtOption.Add(int.Parse(itemDistance));
							}
							IDictionary defaultItem = (IDictionary) listDirtTrackItem[listDirtTrackItem.Count - 1];
							data.listTrackOption[i].defaultDistanceDirt = int.Parse(defaultItem["default"].ToString());
						}
					}
					IDictionary defaultTrackDictionary = (IDictionary)trackDistanceList[trackDistanceList.Count - 1];
					data.defaultTrackIndex = int.Parse(defaultTrackDictionary["default"].ToString());
					// Drops the entity mapped from the trailing default dictionary with RemoveAt.
					// listTrackOption[i] still matches trackDistanceList[i] for every remaining
					// track.
					data.listTrackOption.RemoveAt(data.listTrackOption.Count - 1);
				}
			}
			// Applies the same tail convention to ground: the mapped list loses its last item,
			// while the raw list still supplies the default index. Each of these lists needs at
			// least the default entry.
			if(returnData["ground"] is IList){
				IList groundList = (IList)returnData["ground"];
				data.listGroundOption = Utils.GetList<BattleRaceConditionOptionEntity>(groundList);
				data.listGroundOption.RemoveAt(data.listGroundOption.Count - 1);
				IDictionary defaultDictionary = (IDictionary) groundList[groundList.Count - 1];
				data.defaultGroundIndex = int.Parse(defaultDictionary["default"].ToString());
			}
			
			// Applies the same tail convention to age limits; the default becomes defaultAgeIndex.
			if(returnData["age_limit"] is IList){
				IList ageLimitList = (IList)returnData["age_limit"];
				data.listAgeLimitOption = Utils.GetList<BattleRaceConditionOptionEntity>(ageLimitList);
				data.listAgeLimitOption.RemoveAt(data.listAgeLimitOption.Count - 1);
				IDictionary defaultDictionary = (IDictionary) ageLimitList[ageLimitList.Count - 1];
				data.defaultAgeIndex = int.Parse(defaultDictionary["default"].ToString());
			}
			
			// Applies the same tail convention to run start times; the default becomes
			// defaultTimeIndex.
			if(returnData["run_start_time"] is IList){
				IList runStartTimeList = (IList)returnData["run_start_time"];
				data.listRunStartTimeOption = Utils.GetList<BattleRaceConditionOptionEntity>(runStartTimeList);
				data.listRunStartTimeOption.RemoveAt(data.listRunStartTimeOption.Count - 1);
				IDictionary defaultDictionary = (IDictionary) runStartTimeList[runStartTimeList.Count - 1];
				data.defaultTimeIndex = int.Parse(defaultDictionary["default"].ToString());
			}
			// Applies the same tail convention to the sex limit options.
			if(returnData["sex"] is IList){
				IList sexLimitList = (IList)returnData["sex"];
				data.listSexLimitOption = Utils.GetList<BattleRaceConditionOptionEntity>(sexLimitList);
				data.listSexLimitOption.RemoveAt(data.listSexLimitOption.Count - 1);
				IDictionary defaultDictionary = (IDictionary) sexLimitList[sexLimitList.Count - 1];
				data.defaultSexLimitIndex = int.Parse(defaultDictionary["default"].ToString());
			}
			// Fills the rank limit options and defaultRankLimitIndex from option_rank, using the
			// same tail convention.
			if(returnData["option_rank"] is IList){
				IList sexLimitList = (IList)returnData["option_rank"];
				data.listRankLimitOption = Utils.GetList<BattleRaceConditionOptionEntity>(sexLimitList);
				data.listRankLimitOption.RemoveAt(data.listRankLimitOption.Count - 1);
				IDictionary defaultDictionary = (IDictionary) sexLimitList[sexLimitList.Count - 1];
				data.defaultRankLimitIndex = int.Parse(defaultDictionary["default"].ToString());
			}
			// Reads cost and current_race together, so current_race must be present whenever cost
			// is non-null.
			if(returnData["cost"] != null){
				data.cost = int.Parse(returnData["cost"].ToString());
				data.current_race = int.Parse(returnData["current_race"].ToString());
			}
			if(callback !=null){
				callback(null,null,data);
			}
		}
	}

	private void ReceiveBadgeNotificationOnOfficial(IDictionary json, DelegateHttpCallback callback){
		// Runs the whole plain badge handling first, then parses the payload again with
		// GetDictData to decide on a rank animation. Only Already_RankDown and Already_RankUp
		// trigger one.
		ReceiveBadgeNotification(json,callback);
		IDictionary returnData = GetDictData(json, callback);
		if(returnData == null){
			return;
		}
		// Uses "as", so a missing or non-dictionary rank_status becomes null before mapping. A
		// null mapped status skips both animations.
		IDictionary rankStatus = returnData["rank_status"] as IDictionary;
		RankingStatusEntity rankingStatus = Utils.GetObject<RankingStatusEntity>(rankStatus);
		if(rankingStatus != null){
			if(rankingStatus.rankingStatus == OfficialRankingStatusEnum.Already_RankDown){
				// Uses BattleRaceTopView.Instance here without the null check that
				// ReceiveBadgeNotification applies.
				BattleRaceTopView.Instance.ShowRankDownAnim(rankingStatus);
			}else if(rankingStatus.rankingStatus == OfficialRankingStatusEnum.Already_RankUp){
				BattleRaceTopView.Instance.ShowTournamentRankUpAnim(rankingStatus);
			}
		}
	}

	private void ReceiveBadgeNotification(IDictionary json, DelegateHttpCallback callback)
	{
		IDictionary returnData = GetDictData(json, callback);
		// Acts only when have_new is present. After that, the counts, the official flags and
		// remain_create_free_battle_race are parsed without checks, so each must be present and
		// parseable.
		if (returnData != null && returnData["have_new"] != null) {
			int newCount1 = int.Parse(returnData["count_horses_entry_list"].ToString());
			int newCount2 = int.Parse(returnData["count_horses_flow_list"].ToString());
			int newCount3 = int.Parse(returnData["count_not_view"].ToString());

			// Accepts JSON booleans because bool.Parse reads ToString's "True" or "False" without
			// regard to case.
			bool haveNewOfficialRace = bool.Parse(returnData["have_new_official_race"].ToString());
			int officialRaceCountNotView = int.Parse(returnData["count_not_view_official_race"].ToString());

			int remainCreate = int.Parse(returnData["remain_create_free_battle_race"].ToString());
			bool releaseOfficialRace = bool.Parse(returnData["release_official_race"].ToString());
			// Updates the badge icons through the BattleRaceManager singleton whether or not the
			// top view exists. newCount1 feeds both the free and the official badge.
			Singleton<BattleRaceManager>.Instance.ShowBadgeIcon(releaseOfficialRace,bool.Parse (returnData ["have_new"].ToString ()), newCount1, newCount3,remainCreate);
			Singleton<BattleRaceManager>.Instance.ShowOfficialBadgeIcon(haveNewOfficialRace,newCount1,officialRaceCountNotView);
			// Runs everything below only when the top view singleton exists, since it drives that
			// view and its menu state.
			if(null != BattleRaceTopView.Instance){
				// Defaults both features to enabled when their flags are missing or null.
				bool hasOpenTournamentFunction = true;
				bool hasOpenFreeBattleFunction = true;
				if(returnData["enable_tournament"] != null){
					hasOpenTournamentFunction = bool.Parse(returnData["enable_tournament"].ToString());
				}
				if(returnData["enable_free_battle"] != null){
					hasOpenFreeBattleFunction = bool.Parse(returnData["enable_free_battle"].ToString());
				}
				// Expects both menu messages in the payload, because ToString is called on them
				// without a null check.
				string messageTournament = returnData["message_tournament"].ToString();
				string messageFreeBattle = returnData["message_freebattle"].ToString();
				BattleRaceTopView.Instance.SetStateButtonsInMainMenu(hasOpenTournamentFunction,hasOpenFreeBattleFunction,messageTournament,messageFreeBattle);

				bool showTip = false;
				// Defaults to no tip and an empty URL when is_tip_webview or tip_url is missing or
				// empty. tip_official_race_url, however, must be present.
				if(returnData["is_tip_webview"] != null){
					showTip = bool.Parse(returnData["is_tip_webview"].ToString());
				}
				string tipUrl = string.Empty;
				if(returnData["tip_url"] != null && !string.IsNullOrEmpty(returnData["tip_url"].ToString())){
					tipUrl = returnData["tip_url"].ToString();
				}
				BattleRaceTopView.Instance.SetFunctionTipInTopMenu(showTip,tipUrl,returnData["tip_official_race_url"].ToString());

				string autoOpenWebView = string.Empty;
				// Hands each first-show webview value to BattleRaceManager only when it is present
				// and non-empty. A missing or empty key leaves the manager untouched.
				if(returnData["first_show_webview"] != null && !string.IsNullOrEmpty(returnData["first_show_webview"].ToString()) )
				{
					autoOpenWebView = returnData["first_show_webview"].ToString();
					Singleton<BattleRaceManager>.Instance.SetNotCallBattleRaceTopFirstTime(autoOpenWebView);
				}

				string autoOpenWebViewFreeBattle = string.Empty;
				if(returnData["battle_free_top"] != null && !string.IsNullOrEmpty(returnData["battle_free_top"].ToString())){
					autoOpenWebViewFreeBattle = returnData["battle_free_top"].ToString();
					Singleton<BattleRaceManager>.Instance.SetNotCallFreeBattleRaceFirstTime(autoOpenWebViewFreeBattle);
				}
				string autoOpenOfficialBattle = string.Empty;
				if(returnData["first_show_webview_official_race"] != null && !string.IsNullOrEmpty(returnData["first_show_webview_official_race"].ToString())){
					autoOpenOfficialBattle = returnData["first_show_webview_official_race"].ToString();
					Singleton<BattleRaceManager>.Instance.SetNotCallOfficialRaceTopFirstTime(autoOpenOfficialBattle);
				}

				// Reads rank_status with "as", so a missing or non-dictionary value is null before
				// mapping. The result goes to both rank displays, along with the day's remaining
				// official-race creations.
				IDictionary dicRankStatus = returnData["rank_status"] as IDictionary;
				RankingStatusEntity rankingStatusEntity = Utils.GetObject<RankingStatusEntity>(dicRankStatus);
				Singleton<BattleRaceManager>.Instance.ShowRankCurrentUser(rankingStatusEntity);

				Singleton<BattleRaceManager>.Instance.ShowInfoRankStatusUser(rankingStatusEntity,int.Parse(returnData["remain_create_on_day_official_race"].ToString()));
			}
		}
	}

	private void OnGetHorseSaveDetailByHorseSaveID(IDictionary json, DelegateHttpCallback callback){
		IDictionary returnData = GetDictData (json, callback);
		if(returnData != null){
			// Maps the payload itself into the horse. age must be present, because it is cast
			// without a check.
			HorseEntity horseSave = Utils.GetObject<HorseEntity>(returnData);
			IDictionary ageDictionary = (IDictionary)returnData["age"];
			horseSave.ageEntities = Utils.GetObject<AgeEntity>(ageDictionary);
			// Attaches the jockey and its skill list only when jockey_info is present and
			// non-null. Horse skills are not read in this handler.
			if (returnData.Contains ("jockey_info") && returnData ["jockey_info"] != null) {
				IDictionary jockeyInfomation = (IDictionary)returnData ["jockey_info"];
				JockeyEntity jockeyInfo = Utils.GetObject<JockeyEntity> (jockeyInfomation);
				IList jockeySkillDic = (IList)jockeyInfomation ["skill"];
				jockeyInfo.jockeySkill = Utils.GetList<JockeySkillEntity> (jockeySkillDic);
				horseSave.jockeyEntity = jockeyInfo;
			}
			if (callback != null) {
				callback (null, null, horseSave);
			}
		}
	}

	/// <summary>
	/// Serves both the tournament-top and list_meeting replies. Each list item becomes a
	/// TournamentTimeEntity, built from tournament_info when present and a default one otherwise,
	/// and is collected into AllTournamentEntity.
	/// </summary>
	private void OnGetTournamentTopInfo(IDictionary json, DelegateHttpCallback callback){
		IDictionary returnData = GetDictData (json, callback);
		if (returnData != null) {
			AllTournamentEntity allTournament = new AllTournamentEntity();
			IList listTournament = (IList)returnData["list_tournament"];
			if (listTournament != null && listTournament.Count > 0) {
				foreach (IDictionary item in listTournament) {
					IDictionary newRaceInfo = (IDictionary)item ["tournament_info"];
					TournamentTimeEntity tournamentData = new TournamentTimeEntity();
					if (newRaceInfo != null) {
						tournamentData = Utils.GetObject<TournamentTimeEntity>(newRaceInfo);
						// Requires layer_info to be a dictionary; a present but non-dictionary
						// value is skipped rather than cast.
						if(item.Contains("layer_info") && item["layer_info"] != null && item["layer_info"] is IDictionary){
							IDictionary infoLayer = (IDictionary)item["layer_info"];
							TournamentRoundEntity roundEntity = Utils.GetObject<TournamentRoundEntity>((IDictionary)infoLayer);
							tournamentData.roundEntity = roundEntity;
							if(infoLayer.Contains("result")){
								IDictionary resultEntity = (IDictionary)infoLayer["result"];
								TournamentResultEntity newResultEntity = Utils.GetObject<TournamentResultEntity>((IDictionary)infoLayer["result"]);
								if(resultEntity.Contains("horse_list")){
									List<HorseEntity> horseListDetail= new List<HorseEntity>();
									IList queueData = (IList)resultEntity["horse_list"];
									if(queueData.Count != 0){
										foreach(IDictionary horseItem in queueData){
											HorseEntity horseData = Utils.GetObject<HorseEntity>(horseItem);
											// Skips enrichment for a horse that maps to null but
											// still adds it, so listBattleHorse keeps the same
											// count as horse_list.
											if(horseData != null){
												IDictionary ageDictionary = (IDictionary)horseItem["age"];
												horseData.ageEntities = Utils.GetObject<AgeEntity>(ageDictionary);
												if (horseItem.Contains ("jockey_info") && horseItem["jockey_info"] != null) {
													IDictionary jockeyInfomation = (IDictionary)horseItem ["jockey_info"];
													JockeyEntity jockeyInfo = Utils.GetObject<JockeyEntity> (jockeyInfomation);
													IList jockeySkillDic = (IList)jockeyInfomation ["skill"];
													jockeyInfo.jockeySkill = Utils.GetList<JockeySkillEntity> (jockeySkillDic);
													horseData.jockeyEntity = jockeyInfo;
												}
												if(horseItem.Contains("skill") && horseItem["skill"] != null){
													List<HorseSkillEnity> horseSkillList = Utils.GetList<HorseSkillEnity>((IList)horseItem["skill"]);
													horseData.horseSkills = horseSkillList;
												}
											}
											horseListDetail.Add(horseData);
										}
									}
									newResultEntity.listBattleHorse = horseListDetail;
								}
								tournamentData.roundEntity.result = newResultEntity;
							}
						}
						if(item["race_viewed_list"] is IList){
							IList listIdRaceViewed = item["race_viewed_list"] as IList;
							// Adds each viewed race ID to the entity and also records it in the
							// shared CacheUserData cache as a side effect of parsing.
							// Convert.ToInt32 accepts a boxed long as well as a numeric string.
							foreach(object idRaceViewed in listIdRaceViewed){
								tournamentData.race_viewed_list.Add(Convert.ToInt32(idRaceViewed));
								CacheUserData.Instance.SetBattleRaceViewed(Convert.ToInt32(idRaceViewed));
							}
						}

					}
					// Sets the owner horse list whenever the key is present, even when it is null
					// or empty, whether or not tournament_info was.
					if(item.Contains("owner_horse_save_list")){						
						List<HorseEntity> horseItemEntries =  new List<HorseEntity>();
						IList listHorseEntries = (IList)item["owner_horse_save_list"];
						if(listHorseEntries != null && listHorseEntries.Count != 0){
							foreach(IDictionary horseEntryItem in listHorseEntries){
								HorseEntity horseEntryEntity =Utils.GetObject<HorseEntity>(horseEntryItem);
								horseItemEntries.Add(horseEntryEntity);
							}
						}
						tournamentData.listOwnerHorseJoin = horseItemEntries;
					}
					// Keeps a tournament whose mapped tournament_info came back null out of the
					// result list.
					if(tournamentData != null){
						allTournament.listTournamentData.Add(tournamentData);
					}
				}
			}

			// Treats message as optional; when it is absent, allTournament.message keeps its
			// default.
			if (returnData.Contains ("message")) {
				allTournament.message = returnData ["message"].ToString ();
			}

			if (callback != null) {
				callback (null, null, allTournament);
			}
		}
	}

	/// <summary>
	/// Raises the hourse race create event.
	/// </summary>
	/// <param name="json">json data.</param>
	/// <param name="callback">Callback function.</param>
	private void GetDataCreate(IDictionary json, DelegateHttpCallback callback)
	{
		// Always calls back with a new, empty OfficialRaceEntity, even when the payload is null.
		// The only value taken from the reply is the refresh flag.
		IDictionary returnData = GetDictData (json, callback);
		OfficialRaceEntity raceData = new OfficialRaceEntity ();
		
		if (returnData != null) {
			// Stores the parsed refresh flag in the static DataManager.isRefresh. A JSON true
			// becomes "True" through ToString, which bool.Parse accepts.
			DataManager.isRefresh = bool.Parse(returnData["refresh"].ToString());
		}
		if (callback != null) {
			callback (null,null,raceData);
		}
	}
}
}
