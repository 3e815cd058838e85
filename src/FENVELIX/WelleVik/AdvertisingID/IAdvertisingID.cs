// Advertising id contract.
namespace FENVELIX.WelleVik.AdvertisingID
{
    interface IAdvertisingID
    {
        string AdvertisingID { get; }

        bool IsTrackingEnable { get; }

        /// <summary>
        /// Takes a GameObject name plus one method name for success and one for error.
        /// </summary>
        void Init(string gameObjectName, string methodSuccess, string methodError);
    }
}
