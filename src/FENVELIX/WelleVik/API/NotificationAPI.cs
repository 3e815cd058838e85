/*
 * Reads the unread notifications a page at a time and confirms single notifications by id. The
 * list reply maps onto a NotificationEntity whose listNotification gets one NotificationDataEntity
 * per entry. Each entry also has its nested "message" object mapped into messageData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENVELIX.WelleVik.API
{
    public sealed class NotificationAPI : AbstractAPI
    {
        public NotificationAPI()
        {
        }

        /// <summary>
        /// param1 is the fixed filter "unread", followed by limit as param2 and page as param3.
        /// </summary>
        public void GetNotificationByLimitAndPage(int limit, int page, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "notification");

            post.Add("function", "get");

            post.Add("param1", "unread");
            post.Add("param2", limit);
            post.Add("param3", page);

            Request(post, ReceiveListNotification, callback);
        }

        public void SetConfirmNotificationByID(int notificationID, DelegateHttpCallback callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();
            post.Add("controller", "notification");

            post.Add("function", "confirm");

            post.Add("param1", notificationID);

            Request(post, ConfirmNotificationByID, callback);
        }

        #region private methods

        /// <summary>
        /// The top-level fields of "data" map onto NotificationEntity, and the entries of its inner
        /// "data" array are appended in reply order.
        /// </summary>
        void ReceiveListNotification(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                NotificationEntity notificationEntity = new NotificationEntity();
                notificationEntity = Utils.GetObject<NotificationEntity>(data);

                IList arrData = (IList)data["data"];
                // Every entry is cast to IDictionary and must carry a "message" object.
                for (int index = 0; index < arrData.Count; index++)
                {
                    IDictionary item = (IDictionary)arrData[index];
                    NotificationDataEntity notificationData = Utils.GetObject<NotificationDataEntity>(item);
                    IDictionary dataMessage = (IDictionary)item["message"];
                    notificationData.messageData = Utils.GetObject<NotificationMessage>(dataMessage);

                    notificationEntity.listNotification.Add(notificationData);
                }

                if (callback != null)
                    callback(null, null, notificationEntity);
            }
        }

        /// <summary>
        /// The confirm reply has no parser of its own here; it is passed to DispatchToDataRow as a
        /// DataRow.
        /// </summary>
        void ConfirmNotificationByID(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRow<DataRow>(json, callback);
        }

        #endregion
    }
}
