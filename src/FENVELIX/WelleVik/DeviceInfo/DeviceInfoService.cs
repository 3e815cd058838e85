using UnityEngine;

namespace FENVELIX.WelleVik.DeviceInfo
{
    /// <summary>
    /// Chooses one IDeviceInfo implementation when constructed and forwards every property read to
    /// it, so callers get platform-specific answers through a single type.
    /// </summary>
    class DeviceInfoService : IDeviceInfo
    {
        /// <summary>
        /// Set only in the constructor and never reassigned, so the platform choice is fixed for
        /// the object's lifetime.
        /// </summary>
        private IDeviceInfo device;

        public DeviceInfoService()
        {            
            // Wraps the implementation for the running platform: editor, iOS, else Android.
            if (Application.isEditor)
            {
                device = new DeviceInfoEditor();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                device = new DeviceInfoIOS();
            }
            else
            {
                // Every runtime that is neither the editor nor an iPhone player lands here, not
                // only Android devices.
                device = new DeviceInfoAndroid();
            }
        }

        public string AddressMac
        {
            get { return device.AddressMac; }
        }

        public string DeviceName
        {
            get { return device.DeviceName; }
        }

        public string ImeiNumber
        {
            get { return device.ImeiNumber; }
        }
    }
}
