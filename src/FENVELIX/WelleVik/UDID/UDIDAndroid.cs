namespace FENVELIX.WelleVik.UDID
{
    /// <summary>
    /// Implement for device UDID on Android 
    /// </summary>
    sealed class UDIDAndroid : AbstractAndroidAPI, IDeviceUDID
    {
        /// <summary>
        /// Get class name
        /// </summary>        
        protected override string ClassAndroidAPI
        {
            // Java class name for AbstractAndroidAPI. The strings isInitialized and valueUDID must
            // name methods on this class.
            get { return "jp.co.velrovia.dorrolin.api.KeibaUDID"; }
        }

        /// <summary>
        /// Check status api
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                // Asks the Java side whether its UDID is ready.
                return Call<bool>("isInitialized");
            }            
        }

        /// <summary>
        /// Get valua UDID value
        /// </summary>
        public string UDIDValue
        {
            get
            {
                return Call<string>("valueUDID");
            }            
        }               
    }
}
