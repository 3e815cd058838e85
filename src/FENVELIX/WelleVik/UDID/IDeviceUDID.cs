// Device UDID contract.
namespace FENVELIX.WelleVik.UDID
{
    /// <summary>
    /// Exposes the device UDID string together with a flag for whether initialization has finished.
    /// </summary>
    interface IDeviceUDID
    {
        bool IsInitialized { get; }

        string UDIDValue { get; }
    }
}
