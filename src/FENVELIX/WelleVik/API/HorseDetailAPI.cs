/*
 * Requests horse detail data from the server and turns each JSON reply into entity objects for the
 * caller. Each public method fills a post dictionary with "controller", "function" and positional
 * "param1", "param2" values, then passes it to Request together with one of the private parsers
 * below and the caller's callback. Every parser follows the same shape. If "status" is "success"
 * it builds an entity and calls callback(null, null, entity). Otherwise it calls callback(error,
 * status, null). Several requests share a parser, so the same reply layout is read for horse,
 * horse_save, foal, retired and real-horse details.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENVELIX.WelleVik.API
{
    /// <summary>
    /// Holds no state of its own; each call builds a fresh post dictionary, so calls do not depend
    /// on one another.
    /// </summary>
    public sealed class HorseDetailAPI : AbstractAPI
    {
        public HorseDetailAPI()
        {
        }

        /// <summary>
        /// Asks the "horse" controller for a race horse's detail, with the horse id as param1 and
        /// the user id as param2; the reply is parsed by GetHorseBasicDetailInfo.
        /// </summary>
        public void GetHorseBasicInfo(int horseID, int userId, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse");

            post.Add("function", "race_horse_detail");

            post.Add("param1", horseID);
            post.Add("param2", userId);

            Request(post, GetHorseBasicDetailInfo, callback);
        }

        /// <summary>
        /// Sends the same kind of detail request to the "horse_save" controller, keyed only by the
        /// saved-horse id. It shares the parser with the live-horse detail request, so the reply
        /// must use the same section layout.
        /// </summary>
        public void GetHorseBasicInfoHorseSave(int horseSaveId, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse_save");

            post.Add("function", "detail");

            post.Add("param1", horseSaveId);

            Request(post, GetHorseBasicDetailInfo, callback);
        }

        /// <summary>
        /// Foal detail takes no user id, so only param1 is sent.
        /// </summary>
        public void GetFoalBasicInfo(int horseID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse");

            post.Add("function", "foal_horse_detail");

            post.Add("param1", horseID);

            Request(post, GetHorseBasicDetailInfo, callback);
        }

        /// <summary>
        /// Retired-horse detail sends both the horse id and the user id, like GetHorseBasicInfo.
        /// </summary>
        public void GetHorseRetiredCardBasicInfo(int horseID, int userId, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse");

            post.Add("function", "retired_horse_detail");

            post.Add("param1", horseID);
            post.Add("param2", userId);

            Request(post, GetHorseBasicDetailInfo, callback);
        }

        /// <summary>
        /// Real-horse card detail; the partner id is optional.
        /// </summary>
        public void GetRealHorseCardBasicInfo(int horseID, int partnerID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse");

            post.Add("function", "real_horse_detail");

            post.Add("param1", horseID);
            // A partner id of 0 means none, and param2 is then left out. For example, (horseID 5,
            // partnerID 0) posts only param1 = 5, while (5, 9) also posts param2 = 9.
            if (partnerID != 0)
            {
                post.Add("param2", partnerID);
            }

            Request(post, GetHorseBasicDetailInfo, callback);
        }

        /// <summary>
        /// Uses the typed callback, so the reply arrives as a list of HorsePartnerEntity through
        /// GetListPartnerHorseInfo rather than as a single object.
        /// </summary>
        public void GetPartnerHorseInfo(int horseID, DelegateHttpCallback<HorsePartnerEntity> callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse");

            post.Add("function", "partner_info");

            post.Add("param1", horseID);

            Request<HorsePartnerEntity>(post, GetListPartnerHorseInfo, callback);
        }

        /// <summary>
        /// The live-horse and horse_save race histories both use the "race_history" function and
        /// the same parser; only the controller and the parameters differ.
        /// </summary>
        public void GetHorseRaceHistoryInfo(int horseID, int userID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse");

            post.Add("function", "race_history");

            post.Add("param1", horseID);
            post.Add("param2", userID);

            Request(post, GetRaceHistoryInfo, callback);
        }

        public void GetHorseSaveRaceHistoryInfo(int horseSaveID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse_save");

            post.Add("function", "race_history");

            post.Add("param1", horseSaveID);

            Request(post, GetRaceHistoryInfo, callback);
        }

        /// <summary>
        /// Fetches only the bloodline section, parsed by OnGetHorseRaceBloodInfo into a bare
        /// HorseBloodEntity.
        /// </summary>
        public void GetHorseRaceBloodInfo(int horseID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse");
            post.Add("function", "blood_info");

            post.Add("param1", horseID);

            Request(post, OnGetHorseRaceBloodInfo, callback);
        }

        /// <summary>
        /// Fetches only the real-horse history, parsed by OnGetRealHorseHistoryInfo.
        /// </summary>
        public void GetRealHorseHistoryInfo(int horseID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "horse");
            post.Add("function", "real_horse_history");

            post.Add("param1", horseID);

            Request(post, OnGetRealHorseHistoryInfo, callback);
        }

        /// <summary>
        /// Parses the combined detail reply. The "data" object may carry any mix of basic_info,
        /// partner_info, race_history, blood_info, real_horse_history and trophy_url. Each section
        /// is type-checked with "is", so a section that is null or of another type is skipped and
        /// that part of HorseDetailEntity is left as constructed.
        /// </summary>
        void GetHorseBasicDetailInfo(IDictionary json, DelegateHttpCallback callback)
        {
            // Any status other than "success" takes the error branch below, which reads "error"
            // from the reply.
            if (json["status"].ToString() == "success")
            {
                IDictionary data = (IDictionary) json["data"];
                HorseDetailEntity horseDetailData = new HorseDetailEntity();

                // Age and skill are nested inside basic_info and are attached to horseData after
                // it has been mapped. A null value is skipped, but a value that is not a
                // dictionary or a list makes the cast throw.
                if (data["basic_info"] is IDictionary)
                {
                    IDictionary dataBasicInfor = (IDictionary)data["basic_info"];

                    //parse Basic infor
                    horseDetailData.horseData = Utils.GetObject<HorseEntity>(dataBasicInfor);


                    //get Age
                    IDictionary dataAgeEntity = (IDictionary)dataBasicInfor["age"];
                    if (dataAgeEntity != null)
                    {
                        horseDetailData.horseData.ageEntities = Utils.GetObject<AgeEntity>(dataAgeEntity);
                    }

                    //get skill
                    IList listDataSkill = (IList)dataBasicInfor["skill"];
                    if (listDataSkill != null)
                    {
                        horseDetailData.horseData.horseSkills = Utils.GetList<HorseSkillEnity>(listDataSkill);
                    }

                }

                // Each partner entry is mapped, then its own "skill" list is attached, and the
                // entry is appended to horsePartnerData in reply order.
                if (data["partner_info"] is IList)
                {
                    IList dataPartnerInfor = (IList)data["partner_info"];

                    //parse Partner infor
                    foreach (IDictionary item in dataPartnerInfor)
                    {
                        HorsePartnerEntity partnerHorseData = Utils.GetObject<HorsePartnerEntity>(item);
                        IList listDataSkill = (IList)item["skill"];
                        if (listDataSkill != null)
                        {
                            partnerHorseData.listSkill = Utils.GetList<HorseSkillEnity>(listDataSkill);
                        }

                        horseDetailData.horsePartnerData.Add(partnerHorseData);
                    }
                }

                // analyst_results supplies the summary object, and race_histories is then attached
                // to it as listRace. The summary must therefore be mapped first.
                if (data["race_history"] is IDictionary)
                {
                    IDictionary dataRaceHistory = (IDictionary)data["race_history"];

                    //parse Race history
                    IDictionary dataAnalyst = (IDictionary)dataRaceHistory["analyst_results"];
                    horseDetailData.horseRaceHistoryData = Utils.GetObject<HorseRaceHistoryEntity>(dataAnalyst);

                    IList listDataRaceHistory = (IList)dataRaceHistory["race_histories"];
                    horseDetailData.horseRaceHistoryData.listRace = Utils.GetList<RaceEntity>(listDataRaceHistory);
                }

                // Mirrors OnGetHorseRaceBloodInfo, except that card_info goes into
                // listCardSimpleInfo here and into listCardInfo there.
                if (data["blood_info"] is IDictionary)
                {
                    IDictionary dataBloodInfo = (IDictionary)data["blood_info"];

                    horseDetailData.horseBloodData = Utils.GetObject<HorseBloodEntity>(dataBloodInfo);

                    // print_name, print_stock, stock_type and text_color are each mapped into
                    // their own sub-entity of horseBloodData.
                    IDictionary dataFamilyTreeName = (IDictionary)dataBloodInfo["print_name"];
                    horseDetailData.horseBloodData.familyTreeName = Utils.GetObject<HorseFamilyTreeNameEntity>(dataFamilyTreeName);

                    IDictionary datanFamilyTreeStock = (IDictionary)dataBloodInfo["print_stock"];
                    horseDetailData.horseBloodData.familyTreeStock = Utils.GetObject<HorseFamilyTreeStockEntity>(datanFamilyTreeStock);

                    IDictionary datanStockType = (IDictionary)dataBloodInfo["stock_type"];
                    horseDetailData.horseBloodData.stockType = Utils.GetObject<HorseFamilyStockType>(datanStockType);

                    IDictionary datanTextColor = (IDictionary)dataBloodInfo["text_color"];
                    horseDetailData.horseBloodData.textColor = Utils.GetObject<HorseFamilyTextColor>(datanTextColor);

                    IList listDataInbreedData = (IList)dataBloodInfo["inbreed_data"];
                    if (listDataInbreedData != null)
                    {
                        horseDetailData.horseBloodData.inBreedData = Utils.GetList<BreedInfoEntity>(listDataInbreedData);
                    }

                    //parse Card Info
                    IList listCardInfo = (IList)dataBloodInfo["card_info"];
                    if (listCardInfo != null)
                    {
                        horseDetailData.horseBloodData.listCardSimpleInfo = Utils.GetList<CardHorseBloodInfo>(listCardInfo);
                    }

                    //parse theory
                    IList listDataTheory = (IList)dataBloodInfo["theory_list"];
                    if (listDataTheory != null)
                    {
                        // Each theory entry is kept as its string form and appended to listTheory,
                        // so numbers and strings alike become text.
                        for (int index = 0; index < listDataTheory.Count; index++)
                        {
                            horseDetailData.horseBloodData.listTheory.Add(listDataTheory[index].ToString());
                        }
                    }
                }

                // The real-horse history is only mapped when the value is present and is an
                // object; any other value leaves realHorseHistoryData untouched.
                if (data["real_horse_history"] != null)
                {
                    if (data["real_horse_history"] is IDictionary)
                    {
                        IDictionary dataRealHorse = (IDictionary)data["real_horse_history"];

                        horseDetailData.realHorseHistoryData = Utils.GetObject<RealHorseHistoryEntity>(dataRealHorse);
                    }

                }

                // trophy_url sits beside the sections rather than inside basic_info, yet it is
                // stored on horseData, which the basic_info branch fills.
                if (data["trophy_url"] != null)
                {
                    horseDetailData.horseData.trophy_url = data["trophy_url"].ToString();
                }

                // The success callback passes null for both the error and the status.
                if (callback != null)
                {
                    callback(null, null, horseDetailData);
                }
            }
            else
            {
                // On failure the callback gets the server's error text and status, and a null
                // entity.
                if (callback != null)
                {
                    callback(json["error"].ToString(), json["status"].ToString(), null);
                }
            }
        }

        /// <summary>
        /// Maps the reply's "data" array into a partner list. Only the flat fields of each entry
        /// are mapped here; no nested skill list is read.
        /// </summary>
        void GetListPartnerHorseInfo(IDictionary json, DelegateHttpCallback<HorsePartnerEntity> callback)
        {
            if (json["status"].ToString() == "success")
            {
                IList horseData = (IList)json["data"];
                // A null or empty array sends callback(null, null, null). A caller therefore sees
                // no partners as a null list rather than an empty one.
                if (horseData != null && horseData.Count > 0)
                {
                    List<HorsePartnerEntity> listPartnerHorse = new List<HorsePartnerEntity>();

                    foreach (IDictionary item in horseData)
                    {
                        HorsePartnerEntity partnerHorseData = Utils.GetObject<HorsePartnerEntity>(item);
                        listPartnerHorse.Add(partnerHorseData);
                    }

                    if (callback != null)
                    {
                        callback(null, null, listPartnerHorse);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(null, null, null);
                    }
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

        /// <summary>
        /// Expects "data" to hold analyst_results and race_histories. It builds the summary entity
        /// first and then attaches the race list to it.
        /// </summary>
        void GetRaceHistoryInfo(IDictionary json, DelegateHttpCallback callback)
        {
            if (json["status"].ToString() == "success")
            {
                IDictionary data = (IDictionary)json["data"];

                IDictionary dataAnalystResults = (IDictionary)data["analyst_results"];
                HorseRaceHistoryEntity raceHistory = Utils.GetObject<HorseRaceHistoryEntity>(dataAnalystResults);

                IList dataRaceHistories = (IList)data["race_histories"];
                raceHistory.listRace = Utils.GetList<RaceEntity>(dataRaceHistories);

                if (callback != null)
                {
                    callback(null, null, raceHistory);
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

        /// <summary>
        /// Maps the bloodline object directly from "data", then fills in its nested name, stock,
        /// type and colour objects and its optional lists. The same field layout is read inside
        /// GetHorseBasicDetailInfo.
        /// </summary>
        void OnGetHorseRaceBloodInfo(IDictionary json, DelegateHttpCallback callback)
        {
            if (json["status"].ToString() == "success")
            {
                IDictionary dataBloodInfo = (IDictionary)json["data"];

                HorseBloodEntity bloodInfo = Utils.GetObject<HorseBloodEntity>(dataBloodInfo);

                IDictionary dataFamilyTreeName = (IDictionary)dataBloodInfo["print_name"];
                bloodInfo.familyTreeName = Utils.GetObject<HorseFamilyTreeNameEntity>(dataFamilyTreeName);

                IDictionary datanFamilyTreeStock = (IDictionary)dataBloodInfo["print_stock"];
                bloodInfo.familyTreeStock = Utils.GetObject<HorseFamilyTreeStockEntity>(datanFamilyTreeStock);

                IDictionary datanStockType = (IDictionary)dataBloodInfo["stock_type"];
                bloodInfo.stockType = Utils.GetObject<HorseFamilyStockType>(datanStockType);

                IDictionary datanTextColor = (IDictionary)dataBloodInfo["text_color"];
                bloodInfo.textColor = Utils.GetObject<HorseFamilyTextColor>(datanTextColor);

                IList listDataInbreedData = (IList)dataBloodInfo["inbreed_data"];
                if (listDataInbreedData != null)
                {
                    bloodInfo.inBreedData = Utils.GetList<BreedInfoEntity>(listDataInbreedData);
                }

                //parse Card Info
                IList listCardInfo = (IList)dataBloodInfo["card_info"];
                if (listCardInfo != null)
                {
                    bloodInfo.listCardInfo = Utils.GetList<CardHorseBloodInfo>(listCardInfo);
                }

                //parse theory
                IList listDataTheory = (IList)dataBloodInfo["theory_list"];
                if (listDataTheory != null)
                {
                    // Theory entries are converted to strings one by one, in reply order.
                    for (int index = 0; index < listDataTheory.Count; index++)
                    {
                        bloodInfo.listTheory.Add(listDataTheory[index].ToString());
                    }
                }

                if (callback != null)
                {
                    callback(null, null, bloodInfo);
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

        /// <summary>
        /// The whole "data" object maps straight onto RealHorseHistoryEntity, with no nested parts
        /// read.
        /// </summary>
        void OnGetRealHorseHistoryInfo(IDictionary json, DelegateHttpCallback callback)
        {
            if (json["status"].ToString() == "success")
            {
                IDictionary dataRealHorse = (IDictionary)json["data"];

                RealHorseHistoryEntity realHorseHistory = Utils.GetObject<RealHorseHistoryEntity>(dataRealHorse);

                if (callback != null)
                {
                    callback(null, null, realHorseHistory);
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
    }
}
