using System;

/// <summary>
/// Serializable class to save information about bundle version
/// </summary>
[Serializable]
public class BundleVersionInfo
{
    [UnityEngine.SerializeField]
    public string bundleVersion;
    [UnityEngine.SerializeField]
    public string bundleId;

    public BundleVersionInfo()
    {
    }

    /// <summary>
    /// Publishes this instance as the global bundle info read through DataManager.
    /// </summary>
    public void Init()
    {
        DataManager.bundleVersionInfo = this;
    }
}
