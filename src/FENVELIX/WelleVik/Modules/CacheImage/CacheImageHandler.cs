/*
 * Front end for image loading that always creates a CacheImageDevice and forwards each call to it.
 * Its only logic of its own is the fromNetwork switch.
 */
using UnityEngine;

namespace FENVELIX.WelleVik.Modules.CacheImage
{
    public class CacheImageHandler
    {
        private ICacheImage cache;

        public CacheImageHandler()
        {
            cache = new CacheImageDevice();
        }

        public void Load(UITexture texture, string url, float maxHeight = 0, bool isCacheInScene = true)
        {
            cache.Load(url, texture, maxHeight, isCacheInScene);
        }

        public void Load(UITexture texture, string url, LoadImageCallback callback, float maxHeight = 0, bool isCacheInScene = true, bool fromNetwork = false)
        {
            // fromNetwork skips both caches and ignores isCacheInScene. The type check passes for
            // the CacheImageDevice the constructor creates.
            if (fromNetwork && cache is AbstractCacheImage)
            {
                ((AbstractCacheImage)cache).LoadFromNetwork(url, texture, callback, maxHeight);
                return;
            }
            cache.Load(url, texture, callback, maxHeight, isCacheInScene);
        }

        public bool IsCacheURL(string url)
        {
            return cache.IsCacheURL(url);
        }

        /// <summary>
        /// Clears the loader's in-scene texture dictionary and forces a collection when it held
        /// entries.
        /// </summary>
        public void OnChangedScene()
        {
            cache.OnChangedScene();
        }
    }
}
