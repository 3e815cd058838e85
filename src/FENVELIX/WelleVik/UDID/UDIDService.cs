namespace FENVELIX.WelleVik.UDID
{
    class UDIDService
    {
        private IDeviceUDID device;

        public UDIDService()
        {            
            // Always wraps the Android implementation.
            device = new UDIDAndroid();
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
