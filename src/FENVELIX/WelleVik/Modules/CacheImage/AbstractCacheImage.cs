/*
 * Loads remote images into NGUI textures through three tiers in turn: an in-memory per-scene
 * dictionary, a disk file named from the URL, and finally a network download. Disk reads run on a
 * background thread via Loom, and the resulting Texture2D is built back on the main thread. A
 * download that should be stored is encoded, written to disk and then read back through the same
 * disk path. Every successful path ends in SetImage, which fills the widget, records the texture
 * in the scene dictionary and calls the callback. OnChangedScene empties that dictionary.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace FENVELIX.WelleVik.Modules.CacheImage
{
    public abstract class AbstractCacheImage : ICacheImage
    {
        /// <summary>
        /// Quality passed to EncodeToJPG, on Unity's 1 to 100 scale.
        /// </summary>
        private const int COMPRESS_RATE = 30;
        /// <summary>
        /// Matched anywhere in the URL with Contains, so a URL such as a.jpg?x=1 is stored as JPG
        /// too. Every other URL is stored as PNG.
        /// </summary>
        private static readonly string[] COMPRESS_EXTENSIONS = new string[] { ".jpg", ".bmp" };

        public abstract void Load(string url, UITexture currentTexture, float maxHeight = 0, bool isCacheInScene = true);

        public abstract void Load(string url, UITexture currentTexture, LoadImageCallback callback, float maxHeight = 0, bool isCacheInScene = true);

        /// <summary>
        /// Downloads the image again, keeping it neither on disk nor in the scene cache.
        /// </summary>
        public void LoadFromNetwork(string url, UITexture currentTexture, LoadImageCallback callback, float maxHeight = 0)
        {
            // With isCacheInScene false, SetImage also releases the widget's current texture
            // before assigning the new one.
            DownloadImage(url, currentTexture, false, callback, false, maxHeight);
        }

        /// <summary>
        /// Cache image loaded in Scene
        /// </summary>
        private Dictionary<string, Texture2D> cacheImageInScene = new Dictionary<string, Texture2D>();

        /// <summary>
        /// The first tier that has the image wins. Only the scene-dictionary hit applies the
        /// texture synchronously; disk and network results arrive later through SetImage.
        /// </summary>
        protected void LoadCachedImage(UITexture texture, string url, LoadImageCallback callback, bool isCacheInScene = true, float maxHeight = 0)
        {
            if (LoadFromCache(url, texture, callback, isCacheInScene, maxHeight))
            {
                return;
            }
            if (IsCacheURL(url))
            {
                // The read starts on a background thread, so the lastUse stamp and UpdateCache
                // below run before the texture is applied.
                this.ThreadLoadImage(url, texture, callback, isCacheInScene, maxHeight);
                var asset = ResourcesManager.GetAssetInfoFromUrl(url);
                if(asset != null)
                {
                    asset.lastUse = DateTime.Now;
                }                
                Singleton<ResourcesManager>.Instance.UpdateCache();
            }
            else
            {
                DownloadImage(url, texture, true, callback, isCacheInScene, maxHeight);
            }
        }

        /// <summary>
        /// Returns true only when scene caching is on and the URL was stored earlier. With
        /// isCacheInScene false, the dictionary is never consulted.
        /// </summary>
        protected bool LoadFromCache(string url, UITexture uiTexture, LoadImageCallback callback, bool isCacheInScene = true, float maxHeight = 0)
        {
            if (isCacheInScene && cacheImageInScene.ContainsKey(url))
            {
                Texture2D cacheTexture = cacheImageInScene[url];
                SetImage(url, uiTexture, cacheTexture, callback, isCacheInScene, maxHeight);
                return true;
            }
            return false;
        }

        private void ThreadLoadImage(string url, UITexture uiTexture, LoadImageCallback callback, bool isCacheInScene, float maxHeight = 0)
        {
            Loom.RunAsync(delegate()
            {
                this._ThreadLoadImage(url, uiTexture, callback, isCacheInScene, maxHeight);
            });
        }

        /// <summary>
        /// Runs off the main thread. Only the file read happens here; building the Texture2D and
        /// touching the widget are queued to the main thread.
        /// </summary>
        private void _ThreadLoadImage(string url, UITexture uiTexture, LoadImageCallback callback, bool isCacheInScene, float maxHeight = 0)
        {
            byte[] byteArray = File.ReadAllBytes(this.GetLocalUrl(url));
            if (byteArray.Length > 0)
            {
                Loom.QueueOnMainThread(delegate()
                {
                    Texture2D texture = CreateTexure(byteArray, true);
                    SetImage(url, uiTexture, texture, callback, isCacheInScene, maxHeight);
                });
            }
            else
            {
                // An empty file falls back to a download that is not written to disk again.
                DownloadImage(url, uiTexture, false, callback, isCacheInScene, maxHeight);
            }
        }

        protected void DownloadImage(string url, UITexture uiTexture, bool isStorageInCache, LoadImageCallback callback, bool isCacheInScene, float maxHeight = 0)
        {
            // https URLs use a WWW coroutine unless ModuleHandler.Http reports IsNonSecurity. All
            // other URLs go through ModuleHandler.Http.Request, and both paths handle success the
            // same way.
            if (url.StartsWith("https://") == true && ModuleHandler.Http.IsNonSecurity == false)
            {
                Loom.RunCoroutine(_DownloadImage(url, uiTexture, isStorageInCache, callback, isCacheInScene, maxHeight));
            }
            else
            {
                ModuleHandler.Http.Request(url, null, (status, message, bytes) =>
                {
                    if (status)
                    {
                        Texture2D loadedTexture = CreateTexure(bytes, false);
                        if (isStorageInCache)
                        {
                            // The encode happens inside SaveImageToCache before it returns, so the
                            // downloaded texture can be destroyed at once. The widget is later
                            // filled from a fresh read of the written file.
                            SaveImageToCache(loadedTexture, url, delegate()
                            {
                                ThreadLoadImage(url, uiTexture, callback, isCacheInScene, maxHeight);
                            });
                            UnityEngine.Object.DestroyImmediate(loadedTexture, true);
                        }
                        else
                        {
                            SetImage(url, uiTexture, loadedTexture, callback, isCacheInScene, maxHeight);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            // On failure the callback receives a null texture along with the
                            // status and message, and the widget is left unchanged.
                            callback(null, status, message);
                        }
                    }
                });
            }
        }

        private IEnumerator _DownloadImage(string url, UITexture uiTexture, bool isStorageInCache, LoadImageCallback callback, bool isCacheInScene, float maxHeight = 0)
        {
            WWW www = new WWW(url);
            yield return www;

            // An empty error string marks success. The WWW object is disposed after either branch.
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D loadedTexture = CreateTexure(www.bytes, false);
                if (isStorageInCache)
                {
                    SaveImageToCache(loadedTexture, url, delegate() 
                    {
                        ThreadLoadImage(url, uiTexture, callback, isCacheInScene, maxHeight);
                    });
                    UnityEngine.Object.DestroyImmediate(loadedTexture, true);
                }
                else
                {
                    SetImage(url, uiTexture, loadedTexture, callback, isCacheInScene, maxHeight);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(null, false, www.error);
                }
            }

            www.Dispose();
            www = null;
        }

        /// <summary>
        /// LoadImage replaces the initial 4x4 size with the decoded image's size. With isMakeNoEdit
        /// true, as for disk reads, Apply discards the CPU copy so the texture can no longer be
        /// encoded. Downloads stay readable so SaveImageToCache can encode them.
        /// </summary>
        private Texture2D CreateTexure(byte[] byteArray, bool isMakeNoEdit)
        {
            Texture2D texture = new Texture2D(4, 4, TextureFormat.BGRA32, false);
            texture.LoadImage(byteArray);
            texture.Apply(false, isMakeNoEdit);
            return texture;
        }

        private void SetImage(string url, UITexture uiTexture, Texture2D loadedTexture, LoadImageCallback callback, bool isCacheInScene, float maxHeight = 0)
        {
            if (loadedTexture != null)
            {
                loadedTexture.filterMode = FilterMode.Point;
                loadedTexture.wrapMode = TextureWrapMode.Clamp;
            }

            if (uiTexture != null)
            {
                // The old texture is released only when scene caching is off; a cached texture may
                // still be handed to other widgets by LoadFromCache.
                if (isCacheInScene == false)
                {
                    Utils.ReleaseTexture(uiTexture);
                }
                uiTexture.mainTexture = loadedTexture;
                // A maxHeight of 0 leaves the widget's size alone. A positive value first sizes it
                // to the texture's pixels, then passes it to Utils.AutoScaleHeight with that
                // height.
                if (maxHeight > 0)
                {
                    uiTexture.MakePixelPerfect();
                    Utils.AutoScaleHeight(uiTexture, maxHeight);
                }
            }

            // The first texture stored for a URL stays; later loads of the same URL do not replace
            // the entry.
            if (isCacheInScene && !cacheImageInScene.ContainsKey(url))
            {
                cacheImageInScene.Add(url, loadedTexture);
            }

            if (callback != null)
            {
                callback(loadedTexture, true, string.Empty);
            }
        }

        /// <summary>
        /// Registers the URL with ResourcesManager, encodes the texture synchronously and writes it
        /// asynchronously. The callback runs after the write, whatever its status. An empty URL or
        /// null texture returns early, and the callback is never called.
        /// </summary>
        protected void SaveImageToCache(Texture2D texture, string url, Action callback = null)
        {
            if (string.IsNullOrEmpty(url) || texture == null)
            {
                return;
            }

            Singleton<ResourcesManager>.Instance.InsertOrUpdateAsset(new AssetInfo(url, AssetInfo.AssetType.AssetImage));

            byte[] encodedTexture = null;
            if (Array.Find(COMPRESS_EXTENSIONS, delegate(string p)
            {
                return url.Contains(p);
            }) != null)
            {
                encodedTexture = texture.EncodeToJPG(COMPRESS_RATE);
            }
            else
            {
                encodedTexture = texture.EncodeToPNG();
            }

            Utils.WriteByteToFileAync(GetLocalUrl(url), encodedTexture, delegate(bool status)
            {
                if (callback != null)
                {
                    callback();
                }
            }, false);
        }

        public virtual bool IsCacheURL(string url)
        {
            return File.Exists(GetLocalUrl(url));
        }
        
        private string GetLocalUrl(string url)
        {
            // Each URL maps to exactly one file under Utils.CachePath, whose name is the URL
            // encoded with Utils.EncodeSafeBase64.
            return Path.Combine(Utils.CachePath, Utils.EncodeSafeBase64(url));
        }

        /// <summary>
        /// Drops every texture reference held for the scene and forces a garbage collection only
        /// when the dictionary was non-empty. The textures themselves are not destroyed here.
        /// </summary>
        public virtual void OnChangedScene()
        {
            if(cacheImageInScene.Count > 0)
            {
                List<string> keys = new List<string>(cacheImageInScene.Keys);
                foreach (string key in keys)
                {
                    cacheImageInScene[key] = null;
                    cacheImageInScene.Remove(key);
                }

                cacheImageInScene.Clear();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Deletes every file directly under Utils.CachePath, whatever its format. An exception on
        /// any one file is swallowed, and the loop moves on to the next.
        /// </summary>
        public static void DeleteCompressFile()
        {
            foreach(string file in Directory.GetFiles(Utils.CachePath))
            {
                try
                {
                    string path = Utils.DecodeSafeFromBase64(Path.GetFileName(file));
                    File.Delete(file);
                }
                catch{}
            }
        }
    }   
}
