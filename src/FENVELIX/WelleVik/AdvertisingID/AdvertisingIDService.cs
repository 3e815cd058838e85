/*
 * Fetches the device advertising identifier and the ad-tracking state through a native Android
 * class, and reports when they are ready through a static event. The service singleton's Init
 * creates the Android variant. It passes its own GameObject name and the names of its two receiver
 * methods, so the native side can call back by Unity message. Those receivers raise
 * onReceiveAdvertisingID with true or false. The static properties read through Instance and so
 * rely on Init having run. The Editor and iOS variants implement the same interface with fixed
 * values, but Init only ever constructs the Android one.
 */
using System;
using UnityEngine;
using FENVELIX;

namespace FENVELIX.WelleVik.AdvertisingID
{
    internal class AdvertisingIDService : Singleton<AdvertisingIDService>
    {
        IAdvertisingID adver;

        public static event Action<bool> onReceiveAdvertisingID;

        protected override void Init()
        {
            adver = new AdvertisingID_Android();
            // These method names must match OnReceiveSuccess and OnReceiveError below; renaming
            // either one stops the callback from arriving, with no compile error.
            adver.Init(gameObject.name, "OnReceiveSuccess", "OnReceiveError");
        }

        void OnReceiveSuccess()
        {
            if (onReceiveAdvertisingID != null)
                onReceiveAdvertisingID (true);
        }

        /// <summary>
        /// The error text in param is dropped; subscribers only receive false.
        /// </summary>
        void OnReceiveError(string param)
        {
            if (onReceiveAdvertisingID != null)
                onReceiveAdvertisingID (false);
        }

        public static bool IsTrackingEnable
        {
            get
            {
                return Instance.adver.IsTrackingEnable;
            }
        }
        
        public static string AdvertisingID
        {
            get
            {
                return Instance.adver.AdvertisingID;
            }
        }
    }

    internal sealed class AdvertisingID_Android : AbstractAndroidAPI, IAdvertisingID
    {
        #region IAdvertisingID implementation
        protected override string ClassAndroidAPI
        {
            get
            {
                // Java class name handed to the base class through this override.
                return "jp.co.velrovia.dorrolin.api.KeibaGAID";
            }
        }

        /// <summary>
        /// Returns the negation of the native isLimitAdTrackingEnabled result.
        /// </summary>
        public bool IsTrackingEnable
        {
            get
            {
                return !Call<bool> ("isLimitAdTrackingEnabled");
            }
        }

        public string AdvertisingID
        {
            get
            {
                return Call<string> ("getId");
            }
        }

        public void Init(string gameObjectName, string methodSuccess, string methodError)
        {
            // Sends the receiver object name and both method names as one string array, so the
            // native side can report back by message.
            Call("initGAID", new string[] {gameObjectName, methodSuccess, methodError});
        }
        #endregion
    }

    internal sealed class AdvertisingID_Editor :  IAdvertisingID
    {
        #region IAdvertisingID implementation
        public string AdvertisingID
        {
            get
            {
                return "Editor";
            }
        }

        public bool IsTrackingEnable
        {
            get
            {
                return true;
            }
        }

        public void Init(string gameObjectName, string methodSuccess, string methodError)
        {
            GameObject obj = GameObject.Find(gameObjectName);
            // Always sends the success method, because IsTrackingEnable is fixed to true here;
            // Find returns null when no object has that name.
            obj.SendMessage(IsTrackingEnable ? methodSuccess : methodError);
        }
        #endregion
    }

    internal sealed class AdvertisingID_IOS : IAdvertisingID
    {
        #region IAdvertisingID implementation
        /// <summary>
        /// Does nothing, so with this variant no callback arrives and onReceiveAdvertisingID is
        /// never raised.
        /// </summary>
        public void Init (string gameObjectName, string methodSuccess, string methodError)
        {

        }
         
        public string AdvertisingID
        {
            get
            {
                return string.Empty;
            }
        }

        public bool IsTrackingEnable
        {
            get
            {
                return true;
            }
        }
        #endregion
    }
}
