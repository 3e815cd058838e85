/*
 * Answers device queries on iOS with the device name from SystemInfo, while AddressMac and
 * ImeiNumber return the empty string.
 */
namespace FENVELIX.WelleVik.DeviceInfo
{
    /// <summary>
    /// Implement for DeviceInfo on IOS
    /// </summary>
    sealed class DeviceInfoIOS : IDeviceInfo
    {   
        public string AddressMac
        {
            get { return string.Empty; }
        }

        public string DeviceName
        {
            get { return UnityEngine.SystemInfo.deviceName; }
        }

        public string ImeiNumber
        {
            get { return string.Empty; }
        }
    }
}
