/*
 * Reports itself initialized at once and returns the empty string as its UDID value.
 */
namespace FENVELIX.WelleVik.UDID
{
    /// <summary>
    /// Implement for IOS
    /// </summary>
    sealed class UDID_IOS : IDeviceUDID
    {
        public bool IsInitialized
        {
            get { return true; }
        }

        public string UDIDValue
        {
            get { return string.Empty; }
        }
    }
}
