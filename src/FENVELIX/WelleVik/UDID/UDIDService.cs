using UnityEngine;

namespace FENVELIX.WelleVik.UDID
{
    /// <summary>
    /// Picks the editor, iOS or Android IDeviceUDID once, in the constructor, and forwards
    /// IsInitialized and UDIDValue to it unchanged.
    /// </summary>
    class UDIDService
    {
        /// <summary>
        /// Assigned only in the constructor, so later reads always reach the same implementation.
        /// </summary>
        private IDeviceUDID device;

        public UDIDService()
        {            
            // Wraps the implementation for the running platform: editor, iOS, else Android.
            if (Application.isEditor)
            {
                device = new UDIDEditor();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                device = new UDID_IOS();
            }
            else
            {
                device = new UDIDAndroid();
            }
        }

        public bool IsInitialized
        {
            get { return device.IsInitialized; }
        }

        public string UDIDValue
        {
            get { return device.UDIDValue; }
        }
    }
}
