/*
 * Training endpoints. Most methods build a training or facility URL descriptor and pass the
 * caller's dictionary callback straight to Request. RequestAutoTraining sends a Base64 comma list
 * of horse ids and parses the reply into DoTrainingEntity objects. GetAfterTrainingDataPreload
 * runs do_training in advance and stores the result in DataManager.genericDictionary, clearing it
 * first so it stays null until a successful reply arrives.
 */
using System.Collections;
using System.Collections.Generic;

using MiniJSON;


using UnityEngine;

namespace FENVELIX.WelleVik.API
{
    public sealed class SelectTrainingAPI : AbstractAPI
    {
        #region -- Request API
        public void GetTrainingEffectInfo(int horseID, DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> _url = new Dictionary<string, object>();
            _url.Add("controller", "training");
            _url.Add("function", "effect");
            _url.Add("param1", horseID);

            Request(_url, callback);
        }

        public void UseItemOusen(int horseID, DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> _url = new Dictionary<string, object>();
            _url.Add("controller", "training");
            _url.Add("function", "item_ousen");
            _url.Add("param1", horseID);

            Request(_url, callback);
        }

        public void GetUserTrainingFacilitiesInfo(DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> _url = new Dictionary<string, object>();
            _url.Add("controller", "facility");
            _url.Add("function", "index");
            _url.Add("param1", "group");
            _url.Add("param2", "2");

            Request(_url, callback);
        }

        public void GetRecommendedTrainingHorse(DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> _url = new Dictionary<string, object>();
            _url.Add("controller", "training");
            _url.Add("function", "select_horse");

            Request(_url, callback);
        }

        public void GetUserCardList(DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> _url = new Dictionary<string, object>();
            _url.Add("controller", "training");
            _url.Add("function", "card_list");

            Request(_url, callback);
        }

        /// <summary>
        /// param5 carries the turn_key from DataManager.loginUserInfo, which must already be set
        /// before this call.
        /// </summary>
        public void GetAfterTrainingData ( int HorseID, int track, int difficulty, DelegateHttpCallbackDictionary callback )
        {
            Dictionary<string, object> _url = new Dictionary<string, object>();
            _url.Add( "controller", "training" );
            _url.Add( "function", "do_training" );
            _url.Add( "param1", HorseID );
            _url.Add( "param2", track );
            _url.Add( "param3", difficulty );
            _url.Add( "param5", DataManager.loginUserInfo.turn_key );

            Request( _url, callback );
        }

        /// <summary>
        /// Ids are joined with commas and no trailing separator, so horses 3, 7 and 12 give
        /// "3,7,12" before safe Base64 encoding. An empty list sends an encoded empty string.
        /// </summary>
        public void RequestAutoTraining ( List<HorseEntity> horses, DelegateHttpCallback callback)
        {
            Dictionary<string, object> _url = new Dictionary<string, object>();
            _url.Add("controller", "training");
            _url.Add("function", "do_training_auto");
            
            string horseIds = string.Empty;

            for (int i = 0; i < horses.Count; ++i)
            {
                horseIds += horses[i].horse_id;
                if (horses.Count > i+1)
                {
                    horseIds += ",";
                }
            }

            Debug.Log("Need auto training: " + horseIds);

            _url.Add("param1", Utils.EncodeSafeBase64(horseIds));

            Request(_url, OnRequestAutoTraining, callback);
        }

        public void GetAfterTrainingDataPreload ( int HorseID, int track, int difficulty )
        {
            DataManager.genericDictionary = null;

            GetAfterTrainingData( HorseID, track, difficulty, PreloadCallback );
        }

        /// <summary>
        /// Only a null or empty first argument stores the data; on an error, genericDictionary
        /// stays null from the reset in GetAfterTrainingDataPreload.
        /// </summary>
        void PreloadCallback ( string errorCode, string errorMessage, IDictionary data )
        {
            if ( string.IsNullOrEmpty( errorCode ) )
            {
                DataManager.genericDictionary = data;
            }
        }

		/// <summary>
		/// param3 carries turn_key here, in the place param5 takes in GetAfterTrainingData.
		/// </summary>
		public void GetTrainingWithCardData(int HorseID, int cardID, DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> _url = new Dictionary<string, object> ();		
		
			Debug.Log ("HorseID" + HorseID + "  Card ID" + cardID);
			_url.Add ("controller", "training");
			_url.Add ("function", "card");
			_url.Add ("param1", HorseID);
			_url.Add ("param2", cardID);
			_url.Add ("param3", DataManager.loginUserInfo.turn_key);

			Request (_url, callback);
		}


        #endregion
        #region -- HANDLER RESPONSE
        /// <summary>
        /// When horses is not an array, entity.horses keeps its default. Each array element is
        /// passed to the DoTrainingEntity constructor as an IDictionary, which is null for
        /// non-object elements.
        /// </summary>
        void OnRequestAutoTraining(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary data = GetDictData(json, callback);
            if (data != null)
            {
                AutoTrainingEnity entity = new AutoTrainingEnity();

                if (data["horses"] is IList)
                {
                    entity.horses = new List<DoTrainingEntity>();
                    foreach (var horse in (IList)data["horses"])
                    {
                        entity.horses.Add(new DoTrainingEntity(horse as IDictionary));
                    }
                }

                if (callback != null)
                {
                    callback(null, null, entity);
                }
            }
        }
        #endregion
    }
}
