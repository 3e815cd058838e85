/*
 * Reports itself initialized at once and builds the identifier from the platform name and
 * SystemInfo.deviceUniqueIdentifier, joined as UDID_platform_identifier.
 */
using UnityEngine;

namespace FENVELIX.WelleVik.UDID
{
    /// <summary>
    /// Implement for Editor
    /// </summary>
    sealed class UDIDEditor : IDeviceUDID
    {
        public bool IsInitialized
        {
            get { return true; }
        }

        public string UDIDValue
        {
            get { return string.Format("UDID_{0}_{1}", Application.platform, SystemInfo.deviceUniqueIdentifier); }
        }
    }
}
