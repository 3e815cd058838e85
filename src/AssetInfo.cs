// One cached download (an image file or an asset bundle) and when it was last used.
using System;
using System.IO;

public class AssetInfo
{
    public enum AssetType
    {
        AssetImage,
        AssetBundle
    }

    public string url;
    public string name;
    public AssetType type;
    public DateTime lastUse = DateTime.Now;

    public AssetInfo()
    {
    }

    public AssetInfo(string url, AssetType type)
        : this(url, Utils.EncodeSafeBase64(url), type)
    {
    }

    public AssetInfo(string url, string name, AssetType type)
    {
        this.url = url;
        this.name = name;
        this.type = type;
    }

    /// <summary>
    /// The file name without its extension: "SceneTrack5.unity3d" gives "SceneTrack5".
    /// </summary>
    public string BundleName
    {
        get { return Path.GetFileNameWithoutExtension(name); }
    }

    public string LocalPath
    {
        get { return Path.Combine(Utils.CachePath, name); }
    }
}
