/*
 * Sends requests to the server's quest controller and parses their replies for the caller. Public
 * methods build a parameter dictionary and pass it with a private parser to the inherited Request;
 * listing, reward and detail replies are mapped to ListQuestEntity, DataRow and QuestEntity. The
 * remaining-time check also writes timing fields on DataManager that are shared with other code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENVELIX.WelleVik.API {
    public sealed class QuestAPI : AbstractAPI {
        public QuestAPI() : base() {
        }

        /// <summary>
        /// クエスト取得
        /// </summary>
        public void GetListQuest(int type, DelegateHttpCallback callback) {
            var http_request_data = new Dictionary <string, object>();

            http_request_data.Add(AbstractAPI.KEY_CONTROLLER, "quest");
            http_request_data.Add(AbstractAPI.KEY_FUNCTION, "index");
            http_request_data.Add("param1", type);//0:ミッション、1:期間限定

            base.Request(http_request_data, OnGetListQuest, callback);
        }


        /// <summary>
        /// クエスト報酬獲得
        /// </summary>
        public void ReceiveQuestByID(int questID, DelegateHttpCallback callback) {
            var http_request_data = new Dictionary <string, object>();
            http_request_data.Add(AbstractAPI.KEY_CONTROLLER, "quest");
            http_request_data.Add(AbstractAPI.KEY_FUNCTION, "gift");
            http_request_data.Add("param1", questID);
            // The reward request carries the logged-in user's turn_key, so
            // DataManager.loginUserInfo must be set before this is called.
            http_request_data.Add("param2", DataManager.loginUserInfo.turn_key);

            base.Request(http_request_data, OnReceiveQuest, callback);
        }

        /// <summary>
        /// クエスト詳細
        /// </summary>
        public void ReceiveQuestDetailByID(int questID, DelegateHttpCallback callback) {
            var http_request_data = new Dictionary <string, object>();

            http_request_data.Add(AbstractAPI.KEY_CONTROLLER, "quest");
            http_request_data.Add(AbstractAPI.KEY_FUNCTION, "detail");
            http_request_data.Add("param1", questID);

            base.Request(http_request_data, OnReceiveQuestDetailByID, callback);
        }

        /// <summary>
        /// Uses the generic callback form; when the callback is omitted, the reply only updates the
        /// DataManager timing fields.
        /// </summary>
        public void GetAllQuestBaseTimer(DelegateHttpCallback <QuestEntity> callback = null) {
            var http_request_data = new Dictionary <string, object>();

            http_request_data.Add(AbstractAPI.KEY_CONTROLLER, "quest");
            http_request_data.Add(AbstractAPI.KEY_FUNCTION, "check_remain_time");

            this.Request(http_request_data, this.OnGetRemainTimeQuest, callback);
        }

        private void OnGetRemainTimeQuest(IDictionary json, DelegateHttpCallback <QuestEntity> callback) {
            var listQuest = this.GetListData <QuestEntity>(json, callback);

            if (listQuest != null) {
                // The timestamp is recorded and the minimum reset to 0 before scanning, so a reply
                // with no positive remain_time leaves lastQuestListUpdateMin at 0 and
                // moreQuestToUpdate unchanged.
                DataManager.lastQuestLayoutUpdate = Time.realtimeSinceStartup;
                DataManager.lastQuestListUpdateMin = 0f;

                var minTimes = new List <float>();
                var listData = new List <QuestEntity>();
                foreach (IDictionary questDict in listQuest) {
                    var quest = Utils.GetObject <QuestEntity>(questDict);

                    // Only distinct positive remaining times are collected: for remain_time values
                    // 30, 30, 120 and 0 the list is [30, 120], the minimum becomes 30, and
                    // moreQuestToUpdate is true because two distinct times remain.
                    if (quest.remain_time > 0 && !minTimes.Contains(quest.remain_time)) {
                        minTimes.Add(quest.remain_time);
                    }
                }

                if (minTimes.Count > 0) {
                    DataManager.lastQuestListUpdateMin = Mathf.Min(minTimes.ToArray());
                    if (minTimes.Count > 1) {
                        DataManager.moreQuestToUpdate = true;
                    } else {
                        DataManager.moreQuestToUpdate = false;
                    }
                }

                if (callback != null) {
                    callback(null, null, listData);
                }
            }
        }


        /// <summary>
        /// クエスト取得
        /// </summary>
        private void OnGetListQuest(IDictionary json, DelegateHttpCallback callback) {
            IDictionary dict = GetDictData(json, callback);

            if (dict != null) {
                ListQuestEntity questList = Utils.GetObject <ListQuestEntity>(dict);
                IList list = (IList)dict["quests"];

                if (list != null) {
                    // listQuests is assigned only for a non-empty quests array; for a null or
                    // empty array it keeps whatever Utils.GetObject produced and the case is only
                    // logged.
                    if (list.Count > 0)
                        questList.listQuests = Utils.GetList <QuestEntity>(list);
                    else {
                        Debug.Log("List Quest not null but count = 0");
                    }
                }else{
                    Debug.Log("List Quest : null");
                }
                if (callback != null) {
                    callback(null, null, questList);
                }
            }
        }

        /// <summary>
        /// クエスト報酬獲得
        /// </summary>
        private void OnReceiveQuest(IDictionary json, DelegateHttpCallback callback) {
            // Reward replies are passed back as a generic DataRow.
            this.DispatchToDataRow <DataRow>(json, callback);
        }

        /// <summary>
        /// クエスト詳細
        /// </summary>
        private void OnReceiveQuestDetailByID(IDictionary json, DelegateHttpCallback callback) {
            // Reads the quest object nested under the quest key rather than the top-level data.
            this.DispatchToDataRowFromKey <QuestEntity>(json, "quest", callback);
        }
    }
}
