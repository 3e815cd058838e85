// HTTP client contract: raw bytes, text or a texture from a GET (no fields) or POST form request.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENVELIX.WelleVik
{
    public interface IHttp
    {
        void Request(string url, Dictionary<string, object> postData, Action<bool, string, byte[]> callback, Action<float, long> onProgress = null);

        void Request(string url, Dictionary<string, object> postData, Action<bool, string, string> callback);

        void Request(string url, Dictionary<string, object> postData, Action<bool, string, Texture2D> callback);
    }
}
