// Downloads asset bundles by URL, keeps the loaded ones by name and hands out their assets.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AssetDownloader
{
    /// <summary>
    /// Keys are bundle names (AssetInfo.BundleName, e.g. "SceneTrack5"). An entry whose container
    /// has no assetBundle counts as not loaded.
    /// </summary>
    private static readonly Dictionary<string, AssetBundleContainer> bundles = new Dictionary<string, AssetBundleContainer>();

    public static bool IsLoaded(string bundleName)
    {
        AssetBundleContainer container;
        // A name that is stored but has a null assetBundle reports false. Containers stored by
        // Download are in this state.
        return bundles.TryGetValue(bundleName, out container) && container.assetBundle != null;
    }

    public static T GetAsset<T>(string bundleName, string path) where T : UnityEngine.Object
    {
        // Reading request.asset before the async load finishes makes Unity finish it at once. The
        // result is null when the bundle is not loaded, the path is missing, or the asset is not a
        // T.
        AssetBundleRequest request = GetAssetAsync(bundleName, path, typeof(T));
        return request != null ? request.asset as T : null;
    }

    public static AssetBundleRequest GetAssetAsync(string bundleName, string path)
    {
        return GetAssetAsync(bundleName, path, typeof(UnityEngine.Object));
    }

    /// <summary>
    /// Returns null instead of throwing when the bundle is not loaded or lacks the path, so callers
    /// must check for null.
    /// </summary>
    private static AssetBundleRequest GetAssetAsync(string bundleName, string path, Type type)
    {
        if (!IsLoaded(bundleName))
        {
            return null;
        }
        AssetBundle bundle = bundles[bundleName].assetBundle;
        return bundle.Contains(path) ? bundle.LoadAssetAsync(path, type) : null;
    }

    public static void UnloadAllBundles()
    {
        // Only containers that hold a bundle are unloaded; Clear then drops every entry, including
        // the empty ones.
        foreach (AssetBundleContainer container in bundles.Values)
        {
            if (container.assetBundle != null)
            {
                container.Unload();
            }
        }
        bundles.Clear();
    }

    /// <summary>
    /// onComplete gets a null error and the loaded bundle, or the error twice and null.
    /// </summary>
    public static void DownloadAssetBundle(AssetInfo assetInfo, ResourceVersion.DelegateDownloadStartCallback onStart,
        ProgressDownloadCallback onProgress, Action<string, string, AssetBundleContainer> onComplete, bool isLoadBundle)
    {
        // StartCoroutine runs Download up to its first yield right away. On a cache hit,
        // onComplete therefore fires before this method returns; otherwise it fires on a later
        // frame.
        ResourcesManager.Instance.StartCoroutine(Download(assetInfo, onStart, onProgress, onComplete, isLoadBundle));
    }

    private static IEnumerator Download(AssetInfo assetInfo, ResourceVersion.DelegateDownloadStartCallback onStart,
        ProgressDownloadCallback onProgress, Action<string, string, AssetBundleContainer> onComplete, bool isLoadBundle)
    {
        AssetBundleContainer container;
        // On a cache hit, onComplete is called without any start or progress callbacks.
        if (bundles.TryGetValue(assetInfo.BundleName, out container) && container.assetBundle != null)
        {
            onComplete(null, null, container);
            yield break;
        }
        if (onStart != null)
        {
            onStart(1);
        }

        WWW www = new WWW(assetInfo.url);
        while (!www.isDone)
        {
            if (onProgress != null)
            {
                onProgress(assetInfo, www.progress, www);
            }
            yield return null;
        }
        if (onProgress != null)
        {
            // A final progress of 1 is reported once the request is done, even if it failed.
            onProgress(assetInfo, 1f, www);
        }

        string error = www.error;
        // The bytes are read before Dispose, because the request cannot be read after it is
        // disposed.
        byte[] data = string.IsNullOrEmpty(error) ? www.bytes : null;
        www.Dispose();
        if (!string.IsNullOrEmpty(error))
        {
            onComplete(error, error, null);
            yield break;
        }

        // The bundle file is kept in the cache; no bundle reader exists here, so assetBundle stays unset.
        container = new AssetBundleContainer(assetInfo.BundleName);
        // An existing file at LocalPath is overwritten. If the write throws, nothing is stored and
        // onComplete is not called.
        System.IO.File.WriteAllBytes(assetInfo.LocalPath, data);
        // Any earlier entry for this name is replaced. Because the new container has no bundle,
        // IsLoaded stays false, and a later Download of the same name downloads it again.
        bundles[assetInfo.BundleName] = container;
        ResourcesManager.Instance.InsertOrUpdateAsset(assetInfo);
        onComplete(null, null, container);
    }
}
