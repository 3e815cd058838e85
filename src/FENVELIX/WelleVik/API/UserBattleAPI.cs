/*
 * Builds request dictionaries for race-battle and saved-horse server calls, and turns some of the
 * replies into entity objects. Each public method sets a "controller" key, a "function" key and
 * positional "paramN" values, then passes them to the inherited Request. Methods that take a
 * DelegateHttpCallbackDictionary hand the reply on without parsing it here. The others send it
 * through a private On... parser, which builds an entity and calls the callback with null in its
 * first two arguments. Several public methods share one parser, so their replies must have the
 * same shape.
 */
using FENVELIX.WelleVik.API;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace FENVELIX.WelleVik.API
{
    public sealed class UserBattleAPI : AbstractAPI
    {
        /// <summary>
        /// Requests one page of races open for entry. The same method parses this reply and the
        /// view and recommended lists.
        /// </summary>
        public void GetUserBattleEntryRaceList(int page, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "user_battle");
            data.Add("function", "entry_race_list");
            data.Add("param1", page);

            this.Request(data, new DelegateHttpReceive(this.OnGetUserBattleEntryRaceList), callback);
        }

        public void GetUserBattleStatus(DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "user_battle");
            data.Add("function", "status");

            // With no receive delegate, the reply goes straight to the dictionary callback, and
            // this class builds no entity.
            this.Request(data, callback);
        }

        public void CreateBattleRace(string raceName, int courseID, int groundType, int distance, int track, int accessType, int waitTime, int weather, int groundCondition, int age, int sex, int horseCap, DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            // Arguments are sent in signature order as param1 to param12, so reordering them
            // changes what the server receives in each slot.
            data.Add("controller", "user_battle");
            data.Add("function", "create_race");
            data.Add("param1", raceName);
            data.Add("param2", courseID);
            data.Add("param3", groundType);
            data.Add("param4", distance);
            data.Add("param5", track);
            data.Add("param6", accessType);
            data.Add("param7", waitTime);
            data.Add("param8", weather);
            data.Add("param9", groundCondition);            
            data.Add("param10", age);            
            data.Add("param11", sex);            
            data.Add("param12", horseCap);            

            this.Request(data, callback);
        }

        public void GetUserBattleCreateOptions(DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "user_battle");
            data.Add("function", "create_race_options");

            this.Request(data, callback);
        }

        public void GetListHorseSaveForRace(int raceID, int page, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "horse_save");
            data.Add("function", "horse_save_list_for_race");
            // param1 carries the race ID and param2 the page, unlike GetListBattleRaceByHorseID,
            // which puts the page first.
            data.Add("param1", raceID);
            data.Add("param2", page);

            this.Request(data, new DelegateHttpReceive(this.OnGetListHorseSaveForRace), callback);
        }

        public void GetUserBattleViewRaceList(int page, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "user_battle");
            data.Add("function", "view_race_list");
            data.Add("param1", page);

            // Reuses the entry-list parser, so the view-list reply must carry the same "data"
            // array of race dictionaries.
            this.Request(data, new DelegateHttpReceive(this.OnGetUserBattleEntryRaceList), callback);
        }


        public void RegisterHorseWithBattle(int raceID, int horseID, int tactic, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "user_battle");
            data.Add("function", "entry");
            data.Add("param1", raceID);
            data.Add("param2", horseID);
            data.Add("param3", tactic);

            // OnRegisterHorseWithBattle checks this reply by reading "status" itself instead of
            // calling GetDictData.
            this.Request(data, new DelegateHttpReceive(this.OnRegisterHorseWithBattle), callback);

        }

        public void GetBeforeBattleRace(int raceID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "user_battle");
            data.Add("function", "before_race");  
            data.Add("param1", raceID);

            this.Request(data, new DelegateHttpReceive(this.OnGetBeforeBattleRace), callback);
        }

        public void GetListUserHorseSave(int page, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("controller", "horse_save");
            data.Add("function", "horse_list");
            data.Add("param1", page);

            // Shares OnGetListHorseSaveForRace with the per-race list, so both produce a
            // UserBattleHorseSaveEntity.
            this.Request(data, new DelegateHttpReceive(this.OnGetListHorseSaveForRace), callback);
        }

        public void GetListBattleRaceByHorseID(int horseID, int page, DelegateHttpCallback callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("controller", "user_battle");
            data.Add("function", "entry_race_recommend");
            // The page goes in param1 and the horse ID in param2, the reverse of the argument
            // order.
            data.Add("param1", page);
            data.Add("param2", horseID);
            this.Request(data, new DelegateHttpReceive(this.OnGetUserBattleEntryRaceList), callback);
        }

        private void OnGetUserBattleEntryRaceList(IDictionary json, DelegateHttpCallback callback)
        {
            // When GetDictData returns null, nothing in this method calls the callback.
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                UserBattleRaceListEntity userBattleRaceListEntity = Utils.GetObject<UserBattleRaceListEntity>(data);
                // Casts the races under "data" to IList and converts them to RaceEntity objects.
                // The result replaces whatever list GetObject left in the entity.
                IList REC = (IList)data["data"];
                userBattleRaceListEntity.listUserBattleRaceEntity = Utils.GetList<RaceEntity>(REC);
                if (callback != null)
                {
                    callback(null, null, userBattleRaceListEntity);
                }
            }
        }

        private void OnGetListHorseSaveForRace(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                UserBattleHorseSaveEntity userBattleHorseSaveEntity = Utils.GetObject<UserBattleHorseSaveEntity>(data);
                IList HS = (IList)data["data"];
                Debug.Log("Check count in list: " + HS.Count);
                // An empty "data" array skips the loop, so the callback still receives an entity
                // with an empty horse list.
                if (HS.Count != 0)
                {
                    foreach (IDictionary item in HS)
                    {
                        HorseEntity horse = Utils.GetObject<HorseEntity>(item);
                        // Only horses flagged exist get their nested "age" dictionary converted to
                        // an AgeEntity. The others are still added, with ageEntities left as
                        // GetObject set it.
                        if (horse.exist)
                        {
                            IDictionary ageEntities = (IDictionary)item["age"];
                            horse.ageEntities = Utils.GetObject<AgeEntity>(ageEntities);
                        }
                        userBattleHorseSaveEntity.listHorseSaveForBattle.Add(horse);
                    }
                }

                if (callback != null)
                {
                    callback(null, null, userBattleHorseSaveEntity);
                }
            }
        }

        private void OnRegisterHorseWithBattle(IDictionary json, DelegateHttpCallback callback)
        {
            // Success means the "status" value equals the string "success"; any other value takes
            // the error branch.
            if (json["status"].ToString() == "success")
            {
                UserBattleHorseSaveEntity userBattleHorseSaveEntity = new UserBattleHorseSaveEntity();
                // confirm_key is copied only when the reply holds a non-null value. Otherwise the
                // entity keeps its default empty string.
                if (json["confirm_key"] != null)
                {
                    userBattleHorseSaveEntity.confirm_key = json["confirm_key"].ToString();
                }
                if (callback != null)
                {
                    callback(null, null, userBattleHorseSaveEntity);
                }
            }
            else
            {
                if (callback != null)
                {
                    // On failure, the error text and status go in the first two arguments with no
                    // entity, the reverse of the success call.
                    callback(json["error"].ToString(), json["status"].ToString(), null);
                }
            }
        }

        private void OnGetBeforeBattleRace(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                // Creates the entity directly instead of through GetObject and fills it from two
                // parts of the reply, "race_array" and "horse_coms".
                BeforeBattleRaceEntity beforeBattleRaceEntity = new BeforeBattleRaceEntity();
                IDictionary raceArray = (IDictionary)data["race_array"];
                beforeBattleRaceEntity.battleRaceEntity = Utils.GetObject<RaceEntity>(raceArray);

                IList horseComs = (IList)data["horse_coms"];

                // A null or empty "horse_coms" skips the horse loop, so the callback gets the race
                // with no horses.
                if (horseComs != null && horseComs.Count > 0)
                {
                    foreach (IDictionary item in horseComs)
                    {
                        HorseEntity horseEntity = Utils.GetObject<HorseEntity>(item);

                        IList listYosou = (IList)item["yosou"];

                        // Stores each entry of the horse's "yosou" list as its ToString text, so a
                        // list [3, "A"] becomes "3" and "A".
                        for (int i = 0; i < listYosou.Count; i++)
                        {
                            horseEntity.listYosou.Add(listYosou[i].ToString());
                        }


                        beforeBattleRaceEntity.listHorseEntities.Add(horseEntity);
                    }
                }

                if (callback != null)
                {
                    callback(null, null, beforeBattleRaceEntity);
                }
            }
        }

    }
}
