namespace FENVELIX.WelleVik.DeviceInfo
{
    /// <summary>
    /// Implement for Device info on Android 
    /// </summary>
    sealed class DeviceInfoAndroid : AbstractAndroidAPI, IDeviceInfo
    {   
        /// <summary>
        /// Java class name for AbstractAndroidAPI. Each Call below names a method on this class, so
        /// renames must match on both sides.
        /// </summary>
        protected override string ClassAndroidAPI
        {
            get { return "jp.co.velrovia.dorrolin.api.KeibaDeviceInfo"; }
        }
        
        /// <summary>
        /// Get Address Mac
        /// </summary>
        public string AddressMac
        {
            get
            {
                return Call<string>("getAddressMac");
            }
        }

        /// <summary>
        /// Get Imei Number
        /// </summary>
        public string ImeiNumber
        {
            get
            {
                return Call<string>("getImeiNumber");
            }
        }

        /// <summary>
        /// Get device name
        /// </summary>
        public string DeviceName
        {
            get
            {
                // The property is DeviceName, but the Java method is getPhoneName.
                return Call<string>("getPhoneName");
            }
        }
    }
}
