// Application settings read from Resources/AppConfig.json by LoadAppConfig.
public static class AppConfig
{
    /// <summary>
    /// Each string setting starts as an empty string rather than null, so code that reads it before
    /// the config is loaded gets "" and not null.
    /// </summary>
    public static string ServerUrl { get; set; } = string.Empty;

    public static string RomVersion { get; set; } = string.Empty;

    public static string AppVersion { get; set; } = string.Empty;

    public static string SubVersion { get; set; } = string.Empty;

    public static string BundleIdentifier { get; set; } = string.Empty;

    public static string EnvironmentName { get; set; } = string.Empty;

    /// <summary>
    /// Both flags stay false until they are loaded.
    /// </summary>
    public static bool IsUseAssetbundle { get; set; }

    public static bool IsEnvProduct { get; set; }

    public static string TargetReleaseVersion { get; set; } = string.Empty;

    public static string TimeTrigger { get; set; } = string.Empty;
}
