// Device details contract.
namespace FENVELIX.WelleVik.DeviceInfo
{
    /// <summary>
    /// Read-only device details as strings: MAC address, IMEI and device name.
    /// </summary>
    interface IDeviceInfo
    {
        string AddressMac { get; }

        string ImeiNumber { get; }

        string DeviceName { get; }
    }
}
