/*
 * Every call downloads the image with disk storage off. SetImage still fills the scene dictionary,
 * but LoadFromCache is never reached from here, so repeated loads download again.
 */
using UnityEngine;
namespace FENVELIX.WelleVik.Modules.CacheImage
{
    public class CacheImageWebplayer : AbstractCacheImage, ICacheImage
    {
        public override void Load(string url, UITexture currentTexture, float maxHeight = 0, bool isCacheInScene = true)
        {
            this.DownloadImage(url, currentTexture, false, null, isCacheInScene, maxHeight);
        }

        public override void Load(string url, UITexture currentTexture, LoadImageCallback callback, float maxHeight = 0, bool isCacheInScene = true)
        {
            this.DownloadImage(url, currentTexture, false, callback, isCacheInScene, maxHeight);
        }
    }
}
