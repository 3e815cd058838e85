// Loads AppConfig from the settings file (GAME_SERVER_URL overrides ServerUrl) and sets the server addresses.
using System;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// A plain class rather than a MonoBehaviour; Instance creates it on first read and reuses it.
/// </summary>
public class LoadAppConfig
{
    public const string SERVER_URL_VARIABLE = "GAME_SERVER_URL";

    private static LoadAppConfig instance;

    public static LoadAppConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LoadAppConfig();
            }
            return instance;
        }
    }

    /// <summary>
    /// Raised at the end of every LoadConfig call, including when the settings file is missing.
    /// </summary>
    public event Action onLoadConfigCompleted;

    public void LoadConfig()
    {
        TextAsset asset = Resources.Load<TextAsset>("AppConfig");
        if (asset == null || string.IsNullOrEmpty(asset.text))
        {
            // A missing file is only logged. AppConfig keeps its earlier values, while the
            // override and the Define updates below still run.
            Debug.LogError("AppConfig settings file is missing");
        }
        else
        {
            // Malformed JSON makes Parse throw out of LoadConfig; in that case neither Define nor
            // onLoadConfigCompleted is updated or raised.
            using (JsonDocument document = JsonDocument.Parse(asset.text))
            {
                JsonElement root = document.RootElement;
                AppConfig.ServerUrl = ReadString(root, "ServerUrl");
                AppConfig.RomVersion = ReadString(root, "RomVersion");
                AppConfig.AppVersion = ReadString(root, "AppVersion");
                AppConfig.SubVersion = ReadString(root, "SubVersion");
                AppConfig.BundleIdentifier = ReadString(root, "BundleIdentifier");
                AppConfig.EnvironmentName = ReadString(root, "EnvironmentName");
                AppConfig.IsUseAssetbundle = ReadBool(root, "IsUseAssetbundle");
                AppConfig.IsEnvProduct = ReadBool(root, "IsEnvProduct");
                AppConfig.TargetReleaseVersion = ReadString(root, "TargetReleaseVersion");
                AppConfig.TimeTrigger = ReadString(root, "TimeTrigger");
            }
        }

        // A non-empty environment value replaces the ServerUrl read from the file.
        string serverUrl = Environment.GetEnvironmentVariable(SERVER_URL_VARIABLE);
        if (!string.IsNullOrEmpty(serverUrl))
        {
            AppConfig.ServerUrl = serverUrl;
        }
        // Trailing slashes are trimmed so the path appended below never doubles them: host/api/
        // becomes host/api, and the bundle URL becomes host/api/resource/assetbundles. A null URL
        // becomes empty.
        AppConfig.ServerUrl = (AppConfig.ServerUrl ?? string.Empty).TrimEnd('/');

        Define.SERVER_URL = AppConfig.ServerUrl;
        Define.ASSET_BUNDLE_BASE_URL = AppConfig.ServerUrl + "/resource/assetbundles";

        if (onLoadConfigCompleted != null)
        {
            onLoadConfigCompleted();
        }
    }

    private static string ReadString(JsonElement root, string name)
    {
        JsonElement value;
        if (!root.TryGetProperty(name, out value) || value.ValueKind == JsonValueKind.Null)
        {
            return string.Empty;
        }
        // Non-string values come back as raw JSON text, so 3 gives "3" and true gives "true". A
        // missing key or a null gives an empty string.
        return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
    }

    private static bool ReadBool(JsonElement root, string name)
    {
        JsonElement value;
        // Only a JSON true counts. The string "true", the number 1 or a missing key all give
        // false.
        return root.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.True;
    }
}
