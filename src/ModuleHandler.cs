// Entry point to the shared modules: API handlers, HTTP, image cache and native calls.
using FENVELIX;
using FENVELIX.WelleVik.API;
using FENVELIX.WelleVik.Modules.CacheImage;
using FENVELIX.WelleVik.Network.Http;
using UnityEngine;

public static class ModuleHandler
{
    private static APIHandler api;
    private static CacheImageHandler cacheImage;

    public static APIHandler API
    {
        get
        {
            if (api == null)
            {
                api = new APIHandler();
            }
            return api;
        }
    }

    public static HttpHandler Http
    {
        get { return Singleton<HttpHandler>.Instance; }
    }

    public static CacheImageHandler CacheImage
    {
        get
        {
            if (cacheImage == null)
            {
                cacheImage = new CacheImageHandler();
            }
            return cacheImage;
        }
    }

    /// <summary>
    /// Native phone calls. Off the device push settings cannot be read and no settings screen exists.
    /// </summary>
    public static class NativeAPI
    {
        public static bool IsSupportGetPushSetting()
        {
            return false;
        }

        public static bool IsEnablePushNotification()
        {
            return false;
        }

        public static void ShowInstalledAppDetails(string bundleIdentifier)
        {
            Debug.Log("ShowInstalledAppDetails: " + bundleIdentifier);
        }
    }
}
