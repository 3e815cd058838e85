// Image loader contract used by CacheImageHandler.
using UnityEngine;

namespace FENVELIX.WelleVik.Modules.CacheImage
{
    public interface ICacheImage
    {
        /// <summary>
        /// maxHeight defaults to 0 and isCacheInScene to true; the overload below adds a
        /// LoadImageCallback for the result.
        /// </summary>
        void Load(string url, UITexture currentTexture, float maxHeight = 0, bool isCacheInScene = true);

        void Load(string url, UITexture currentTexture, LoadImageCallback callback, float maxHeight = 0, bool isCacheInScene = true);

        bool IsCacheURL(string url);

        void OnChangedScene();
    }
}
