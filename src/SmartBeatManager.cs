using System;
using SmartBeat;

public class SmartBeatManager : FENVELIX.Singleton<SmartBeatManager>
{
    private const string API_KEY_PRODUCTION_ANDROID = "YOUR_SMARTBEAT_API_KEY_PRODUCTION_ANDROID";
    private const string API_KEY_PRODUCTION_IOS = "YOUR_SMARTBEAT_API_KEY_PRODUCTION_IOS";
    private const string API_KEY_DEVELOPMENT_ANDROID = "YOUR_SMARTBEAT_API_KEY_DEVELOPMENT_ANDROID";
    private const string API_KEY_DEVELOPMENT_IOS = "YOUR_SMARTBEAT_API_KEY_DEVELOPMENT_IOS";

    private string API_KEY
    {
        get
        {
#if UNITY_ANDROID
            return AppConfig.IsEnvProduct ? API_KEY_PRODUCTION_ANDROID : API_KEY_DEVELOPMENT_ANDROID;
#elif UNITY_IOS
            return AppConfig.IsEnvProduct ? API_KEY_PRODUCTION_IOS : API_KEY_DEVELOPMENT_IOS;  
#endif
            return string.Empty;
        }
    }

    protected override void Init()
    {
        if (!string.IsNullOrEmpty(API_KEY))
        {
            SmartBeat.SmartBeat.init(API_KEY);
            init();
        }
    }

    private void init()
    {
        if (UnityEngine.Debug.isDebugBuild)
            SmartBeat.SmartBeat.enableScreenshot();
        else
            SmartBeat.SmartBeat.disableScreenshot();

        SmartBeat.SmartBeat.enableLog();

        SmartBeat.SmartBeat.addExtraData("RomVersion", AppConfig.RomVersion);
        SmartBeat.SmartBeat.addExtraData("Environment", AppConfig.EnvironmentName);
        SmartBeat.SmartBeat.addExtraData("TargetRelease", AppConfig.TargetReleaseVersion);
        SmartBeat.SmartBeat.addExtraData("BuildTime", AppConfig.TimeTrigger);
        SmartBeat.SmartBeat.addExtraData("IsUseAssetbundle", AppConfig.IsUseAssetbundle.ToString());
        SmartBeat.SmartBeat.addExtraData("ServerUrl", AppConfig.ServerUrl);
    }

    public void SetExtraInfoDevice()
    {
        SmartBeat.SmartBeat.addExtraData("DeviceId", Define.DEVICE_ID);
        SmartBeat.SmartBeat.addExtraData("UDID", Define.DEVICE_UDID);
        SmartBeat.SmartBeat.addExtraData("ResourceVersion", Define.RESOURCE_VERSION);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!string.IsNullOrEmpty(API_KEY))
        {
            SmartBeat.SmartBeat.onPause(pauseStatus);
        }
    }

    public void SetUserId(string userId)
    {
        SmartBeat.SmartBeat.setUserId(userId);
    }

    public void Track(string content)
    {
        SmartBeat.SmartBeat.leaveBreadcrumb(content);
    }

    public void EnableScreenShot(bool active)
    {
        if (active)
            SmartBeat.SmartBeat.enableScreenshot();
        else
            SmartBeat.SmartBeat.disableScreenshot();
    }
}
