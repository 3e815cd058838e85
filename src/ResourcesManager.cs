/*
 * Loads Unity assets by path, first from the built-in Resources folder and then from downloaded
 * asset bundles, and manages the bundle version cache that decides when bundles are fetched again.
 * Synchronous and asynchronous loads share one fallback order: Resources, then the bundle mapped
 * to the path's prefix, then a shared bundle, then a bundle named after the path itself. One
 * singleton instance owns the ResourceVersion cache, and the static accessors reach it through
 * that instance, so Awake must have run first. A version check ends in OnCheckBundleFinish, which
 * reloads Login after a successful update or offers to reload the current scene after a failure.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.IO;



public class ResourcesManager : FENVELIX.Singleton<ResourcesManager>
{
    /// <summary>
    /// 文字列検索
    /// </summary>
    public const string SCENE_TRACK_STARTWITH = "Prefabs/RaceScenes/SceneTrack";

    private const string RESOURCES_BUNDLE_NAME = "ResourceBundle";

    /// <summary>
    /// Created in Awake, so any static member that reads it through the singleton needs that
    /// instance to have been awakened first.
    /// </summary>
    private ResourceVersion resouceCache;

    private class ResourceInfo
    {
        public string bundleName;
        public string resourcePath;

        public ResourceInfo(string name, string path)
        {
            bundleName = name;
            resourcePath = path;
        }
    }
    /// <summary>
    /// Maps path prefixes to bundle names. No prefix here is the start of another, so a given path
    /// matches at most one entry; for example "Sounds/bgm" maps only to SoundBundle.
    /// </summary>
    private static readonly List<ResourceInfo> ASSETS_BUNDLES = new List<ResourceInfo>(new ResourceInfo[] {
         new ResourceInfo("RaceBundle", "Models/RaceCourse/"),
         new ResourceInfo("FarmBundle", "Models/Home/"),
         new ResourceInfo("StablesBundle", "Models/Stables/"),
         new ResourceInfo("TrainingBundle", "Models/Training/"),
         new ResourceInfo("SoundBundle", "Sounds/"),
         new ResourceInfo("TextureBundle", "Textures/"),
         new ResourceInfo("HorseBundle", "Models/Horse/")
    });

    private class ResourceCache
    {
        public UnityEngine.Object obj;
        public bool autoRelease;
        public bool isLoadFromBundle;

        public ResourceCache(UnityEngine.Object obj, bool autoRelease, bool isAssetBundle)
        {
            this.obj = obj;
            this.autoRelease = autoRelease;
            this.isLoadFromBundle = isAssetBundle;
        }

        public void UnLoad()
        {
            obj = null;
        }
    }

    private bool _isUseAssetbundle = false;
    public bool IsUseAssetbundle
    {
        get { return _isUseAssetbundle; }
        set { _isUseAssetbundle = value; }
    }

    void Awake()
    {
        resouceCache = new ResourceVersion();
    }

    public static UnityEngine.Object Load(string path, bool autoRelease = true)
    {
        return ResourcesManager.Load<UnityEngine.Object>(path, autoRelease);
    }

    public static T Load<T>(string path, bool autoRelease = true) where T : UnityEngine.Object
    {
        T obj = LoadObject<T>(path, autoRelease);

        return obj;
    }

    /// <summary>
    /// リソースの読み込み
    /// </summary>
    private static T LoadObject<T>(string path, bool autoRelease = true) where T : UnityEngine.Object
    {
        T resObj = null;

        // The `as T` cast also yields null when the asset exists but is of another type, and that
        // case falls through to the bundle lookups as well.
        resObj = Resources.Load(path) as T;

        //Resourcesに無い場合はアセットバンドルから読み込み
        if (resObj == null)
        {
            // The loop does not stop at a match, so a matching entry later in the list would
            // overwrite an earlier result. With the current distinct prefixes that cannot happen.
            foreach (var item in ASSETS_BUNDLES)
            {
                if (path.StartsWith(item.resourcePath))
                {
                    //アセットバンドルから取ってくる
                    resObj = AssetDownloader.GetAsset<T>(item.bundleName, path);
                }
            }

            // These fallbacks also run when a prefix matched but that bundle lacked the asset:
            // first the shared bundle is tried, then a bundle whose name equals the path.
            if (resObj == null)
            {
                resObj = AssetDownloader.GetAsset<T>(RESOURCES_BUNDLE_NAME, path);
                if (resObj == null)
                {
                    resObj = AssetDownloader.GetAsset<T>(path, path);
                }
            }

        }

        return resObj;
    }

    /// <summary>
    /// アセットバンドルからアセットを取得
    /// </summary>
    public static T LoadBundleAsset<T>(string path, bool autoRelease = true) where T : UnityEngine.Object
    {
        // Skips Resources and the prefix table and treats the path as both the bundle name and the
        // asset name.
        return AssetDownloader.GetAsset<T>(path, path);
    }


    public static AssetAsynchronous LoadAsync(string path)
    {
        //まず「Resources」フォルダ以下を調べる
        ResourceRequest res = Resources.LoadAsync(path);

        AssetAsynchronous asyncAsset = new AssetAsynchronous(res);

        //Resourcesフォルダになかったら「AssetBundle」フォルダ以下を調べる
        if (res == null || res.asset == null)
        {
            foreach (ResourceInfo item in ASSETS_BUNDLES)
            {
                if (path.StartsWith(item.resourcePath))
                {
                    //アセットバンドルから取ってくる
                    asyncAsset = new AssetAsynchronous(AssetDownloader.GetAssetAsync(item.bundleName, path));
                }
            }
            
            // Follows the same order as LoadObject. The result is whichever wrapper was built
            // last, even if its asset is still null.
            if (asyncAsset.asset == null)
            {
                //古いアーキテクチャ
                asyncAsset = new AssetAsynchronous(AssetDownloader.GetAssetAsync(RESOURCES_BUNDLE_NAME, path));

                if (asyncAsset.asset == null)
                {
                    //fallback for something
                    asyncAsset = new AssetAsynchronous(AssetDownloader.GetAssetAsync(path, path));
                }
            }           
        }

        return asyncAsset;
    }

    /// <summary>
    /// エディター用アセットデータベース参照
    /// </summary>
    private static T GetAssetEditor<T>(string path) where T : UnityEngine.Object
    {
        return null;
    }


    /// <summary>
    /// Bundleのアセットインフォを 取得
    /// </summary>
    public static AssetInfo GetAssetInfoFromBundle(string bundleName)
    {
        // List.Find returns the first entry with this bundle name, or null when there is none.
        return FENVELIX.Singleton<ResourcesManager>.Instance.resouceCache.Cached.Find(p => p.BundleName == bundleName);
    }

    public static AssetInfo GetAssetInfoFromUrl(string url)
    {
        return FENVELIX.Singleton<ResourcesManager>.Instance.resouceCache.Cached.Find(p => p.url == url);
    }


    /// <summary>
    /// Try to Update AssetBundle
    /// </summary>
    public void CheckResourceVersion(ResourceVersion.DelegateDownloadStartCallback onLoadwithoutUI, ProgressDownloadCallback onProgressWithoutUI, ResourceVersion.DelegateDownloadStartCallback onStartDownload, ProgressDownloadCallback onProgressDownload, Action onFinish, bool isUseAssetbundle)
    {
        _isUseAssetbundle = isUseAssetbundle;
        // The flag is stored before the check starts so it is already set when the version
        // callbacks run. OnCheckBundleFinish is passed in as the completion handler.
        resouceCache.CheckResourceVersion(onLoadwithoutUI, onProgressWithoutUI, onStartDownload, onProgressDownload, onFinish, OnCheckBundleFinish);
    }


    private void OnCheckBundleFinish(bool status, string errorMessage, int totalNewDownload)
    {
        if (status)
        {
            // When new bundles were downloaded, the message box sends every button to
            // OnDownloadBundleFinish. The 5-second Invoke moves on to Login even if nobody presses
            // a button.
            if (totalNewDownload > 0)
            {
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                TextDefine.MESSAGE_UPTODATE_RESOURCE,
                OnDownloadBundleFinish, OnDownloadBundleFinish, OnDownloadBundleFinish);
                Invoke("OnDownloadBundleFinish", 5f);
            }
            else
			{
				OnDownloadBundleFinish();
			}
        }
        else
        {
            // On failure only the second callback is set, and it force-reloads the scene that is
            // currently loaded.
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                TextDefine.MESSAGE_UPDATE_RESOURCE_FAIL, null, delegate()
                {
                    ScriptLongLoadingManager.Instance.LoadSceneForced(Application.loadedLevelName);
                }, null);
        }
    }

    void OnDownloadBundleFinish()
    {
        ScriptLongLoadingManager.Instance.LoadSceneForced("Login");
        // Cancels the pending timed call so a button press followed by the timer does not load
        // Login twice. Invoke and CancelInvoke find the method by this exact name, so renaming it
        // breaks both.
        this.CancelInvoke("OnDownloadBundleFinish");
    }


    public static ResourceVersion Version
    {
        get { return FENVELIX.Singleton<ResourcesManager>.Instance.resouceCache; }
    }

    #region Assetbundle
    public static void DeleteCacheFiles(Action callback)
    {
        try
        {
            // A null callback selects the direct path: remove the local cached-info file and clear
            // Unity's asset bundle cache right away. Otherwise the work is handed to the version
            // cache, which reports through the callback.
            if (callback == null)
            {
                string localVersion = Path.Combine(Utils.CachePath, Define.CACHED_INFO_FILE_NAME);
                if (File.Exists(localVersion))
                    File.Delete(localVersion);

                Caching.CleanCache();
            }
            else
            {
                FENVELIX.Singleton<ResourcesManager>.Instance.resouceCache.DeleteCacheFiles(callback);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            FENVELIX.Singleton<ClearCacheHandler>.Instance.OccurredError();
        }
    }

    /// <summary>
    /// Add new object
    /// Update if asset info object exist
    /// </summary>
    /// <param name="assetInfo"></param>
    public void InsertOrUpdateAsset(AssetInfo assetInfo)
    {
        try
        {
            FENVELIX.Singleton<ResourcesManager>.Instance.resouceCache.InsertOrUpdateAsset(assetInfo, true);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            FENVELIX.Singleton<ClearCacheHandler>.Instance.OccurredError();
        }

    }

    /// <summary>
    /// Update caching version number
    /// </summary>
    public void UpdateCache()
    {
        try
        {
            FENVELIX.Singleton<ResourcesManager>.Instance.resouceCache.SaveToCache();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            FENVELIX.Singleton<ClearCacheHandler>.Instance.OccurredError();
        }
    }
    #endregion
    /// <summary>
    /// Load Image recommend
    /// </summary>
    public static void LoadRecommendImage()
    {
        ModuleHandler.API.Resource.GetRecommendImage((error, message, response) =>
        {
            RecommendImageEntity responseEntity = (RecommendImageEntity)response;
            // The response is used only when it holds at least one URL. Index 0 becomes the
            // default character image, index 1, if present, becomes the battle-race image, and
            // every URL is then queued for image caching.
            if (responseEntity != null &&
                responseEntity.imagesUrl != null &&
                responseEntity.imagesUrl.Length > 0)
            {
                DataManager.defaultUrlCharacter = responseEntity.imagesUrl[0];
                if (responseEntity.imagesUrl.Length > 1)
                    DataManager.defaultCharacterBattleRaceUrl = responseEntity.imagesUrl[1];

                Array.ForEach<string>(responseEntity.imagesUrl, (url) =>
                    ModuleHandler.CacheImage.Load(null, url, 0, false)
                   );
            }
        }
        );
    }


}
