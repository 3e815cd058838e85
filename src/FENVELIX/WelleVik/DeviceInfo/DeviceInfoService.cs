namespace FENVELIX.WelleVik.DeviceInfo
{
    class DeviceInfoService : IDeviceInfo
    {
        private IDeviceInfo device;

        public DeviceInfoService()
        {            
            // Always wraps the Android implementation, whatever the platform.
            device = new DeviceInfoAndroid();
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
