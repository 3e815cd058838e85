/*
 * Supplies device details when running inside the Unity editor. The address comes from the host's
 * network adapters, the name comes from SystemInfo, and the IMEI-style value is a string built
 * from that name.
 */
using System.Net.NetworkInformation;
using UnityEngine;

namespace FENVELIX.WelleVik.DeviceInfo
{
    /// <summary>
    /// Implement for Editor
    /// </summary>
    sealed class DeviceInfoEditor : IDeviceInfo
    {
        public string AddressMac
        {
            get 
            {
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                string address = string.Empty;

                foreach (NetworkInterface adapter in interfaces)
                {
                    // Only adapters reached while address is still empty are read, so the result
                    // is the first non-empty physical address in the order GetAllNetworkInterfaces
                    // lists them. With no adapters, or only empty addresses, the empty string is
                    // returned.
                    if (address == string.Empty)
                    {
                        IPInterfaceProperties properties = adapter.GetIPProperties();
                        address = adapter.GetPhysicalAddress().ToString();
                    }
                }
                return address;
            }
        }

        public string DeviceName
        {
            get { return SystemInfo.deviceName; }
        }

        public string ImeiNumber
        {
            // For example, a DeviceName of PC1 gives Editor_PC1_ImeiNumber.
            get { return string.Format("Editor_{0}_ImeiNumber", DeviceName); }
        }
    }
}
