// The list of cached downloads, kept in Define.CACHED_INFO_FILE_NAME, and the resource check at start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The constructor reads the saved list at once. Callers change it through InsertOrUpdateAsset and
/// write it back through SaveToCache.
/// </summary>
public class ResourceVersion
{
    public delegate void DelegateDownloadStartCallback(int totalFile);

    /// <summary>
    /// Replaced as a whole on every load, so references taken from Cached earlier can go stale.
    /// </summary>
    private List<AssetInfo> cached = new List<AssetInfo>();

    public List<AssetInfo> Cached
    {
        get { return cached; }
    }

    private static string CacheInfoPath
    {
        get { return Path.Combine(Utils.CachePath, Define.CACHED_INFO_FILE_NAME); }
    }

    public ResourceVersion()
    {
        LoadFromCache();
    }

    private void LoadFromCache()
    {
        // The list is reset first, so a missing or unreadable file leaves it empty.
        cached = new List<AssetInfo>();
        if (!File.Exists(CacheInfoPath))
        {
            return;
        }
        try
        {
            cached = (List<AssetInfo>)Utils.ConvertValue(Json.Deserialize(File.ReadAllText(CacheInfoPath, Encoding.UTF8)), typeof(List<AssetInfo>), true);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Resource cache list unreadable: " + e.Message);
        }
    }

    public void SaveToCache()
    {
        // There is no try here, so IO errors reach the caller, unlike in LoadFromCache.
        File.WriteAllText(CacheInfoPath, Json.Serialize(Utils.ToPlainValue(cached)), Encoding.UTF8);
    }

    public void ResetVersion()
    {
        Define.RESOURCE_VERSION = "0";
    }

    public void InsertOrUpdateAsset(AssetInfo assetInfo, bool isSave)
    {
        // url is the key, and the list holds at most one entry per url.
        int index = cached.FindIndex(p => p.url == assetInfo.url);
        // lastUse is stamped with local time on each insert or update.
        assetInfo.lastUse = DateTime.Now;
        if (index >= 0)
        {
            // The stored entry is replaced outright, not merged.
            cached[index] = assetInfo;
        }
        else
        {
            cached.Add(assetInfo);
        }
        // Passing false lets several updates be grouped before a single SaveToCache.
        if (isSave)
        {
            SaveToCache();
        }
    }

    /// <summary>
    /// Drops entries whose files are gone, then fetches the listed bundles that are not loaded yet
    /// (only when bundles are in use). onCheckFinish gets the status, an error and the number fetched.
    /// </summary>
    public void CheckResourceVersion(DelegateDownloadStartCallback onLoadwithoutUI, ProgressDownloadCallback onProgressWithoutUI,
        DelegateDownloadStartCallback onStartDownload, ProgressDownloadCallback onProgressDownload, Action onFinish,
        Action<bool, string, int> onCheckFinish)
    {
        if (onLoadwithoutUI != null)
        {
            // This count is taken before pruning, so it can exceed the entries that remain.
            onLoadwithoutUI(cached.Count);
        }
        // Only image entries are pruned for missing files; bundle entries stay.
        cached.RemoveAll(p => p.type == AssetInfo.AssetType.AssetImage && !File.Exists(p.LocalPath));
        SaveToCache();
        if (onProgressWithoutUI != null)
        {
            onProgressWithoutUI(null, 1f, null);
        }

        // When bundles are off the list is empty, so DownloadNext finishes at once and
        // onCheckFinish reports success with 0.
        List<AssetInfo> downloads = ResourcesManager.Instance.IsUseAssetbundle
            ? cached.FindAll(p => p.type == AssetInfo.AssetType.AssetBundle && !AssetDownloader.IsLoaded(p.BundleName))
            : new List<AssetInfo>();
        if (downloads.Count > 0 && onStartDownload != null)
        {
            onStartDownload(downloads.Count);
        }
        // onFinish runs only on success, while onCheckFinish runs either way.
        DownloadNext(downloads, 0, onProgressDownload, () =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
            if (onCheckFinish != null)
            {
                onCheckFinish(true, null, downloads.Count);
            }
        }, error =>
        {
            if (onCheckFinish != null)
            {
                onCheckFinish(false, error, downloads.Count);
            }
        });
    }

    /// <summary>
    /// Downloads run one at a time: each starts only from the completion callback of the previous
    /// one. The first error stops the chain, and the remaining bundles are not fetched.
    /// </summary>
    private void DownloadNext(List<AssetInfo> downloads, int index, ProgressDownloadCallback onProgress, Action onDone, Action<string> onError)
    {
        if (index >= downloads.Count)
        {
            onDone();
            return;
        }
        AssetDownloader.DownloadAssetBundle(downloads[index], null, (asset, progress, www) =>
        {
            if (onProgress != null)
            {
                // Overall progress is (index + item progress) / count. For example, with 4
                // downloads and the second at 0.5, it is (1 + 0.5) / 4 = 0.375.
                onProgress(asset, (index + progress) / downloads.Count, www);
            }
        }, (error, message, bundle) =>
        {
            if (string.IsNullOrEmpty(error))
            {
                DownloadNext(downloads, index + 1, onProgress, onDone, onError);
            }
            else
            {
                // The message, not the error code, is what reaches onCheckFinish.
                onError(message);
            }
        }, true);
    }

    /// <summary>
    /// Deletes every cached file and the list on a worker thread; the callback runs on the main thread.
    /// </summary>
    public void DeleteCacheFiles(Action callback)
    {
        // The list is cleared in memory right away. Its file sits in the same folder, so the loop
        // below deletes it too. Only top-level files are removed.
        cached.Clear();
        string folder = Utils.CachePath;
        System.Threading.Tasks.Task.Run(() =>
        {
            foreach (string file in Directory.GetFiles(folder))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Cache file not deleted: " + e.Message);
                }
            }
            // Caching.CleanCache and the callback run on the main thread, after every file
            // deletion has been attempted.
            Engine.Post(() =>
            {
                Caching.CleanCache();
                if (callback != null)
                {
                    callback();
                }
            });
        });
    }
}
