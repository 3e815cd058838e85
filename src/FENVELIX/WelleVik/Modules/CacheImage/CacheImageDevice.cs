/*
 * Both Load overloads route into LoadCachedImage, so images are looked up in the scene dictionary,
 * then on disk, then downloaded and stored. The shorter overload passes no callback.
 */
using UnityEngine;

namespace FENVELIX.WelleVik.Modules.CacheImage
{
    public class CacheImageDevice : AbstractCacheImage, ICacheImage
    {
        public override void Load(string url, UITexture currentTexture, float maxHeight = 0, bool isCacheInScene = true)
        {
            this.LoadCachedImage(currentTexture, url, null, isCacheInScene, maxHeight);
        }

        public override void Load(string url, UITexture currentTexture, LoadImageCallback callback, float maxHeight = 0, bool isCacheInScene = true)
        {
            this.LoadCachedImage(currentTexture, url, callback, isCacheInScene, maxHeight);
        }
    }
}
