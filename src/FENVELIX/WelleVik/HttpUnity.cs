/*
 * Runs HTTP requests through Unity's WWW class as coroutines on a host MonoBehaviour. Each public
 * Request overload starts the shared _CreateWWWRequest coroutine. The overload then turns the
 * finished WWW into text, bytes or a texture for its caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using FENVELIX.WelleVik;
using UnityEngine;

namespace FENVELIX.WelleVik
{
	public class HttpUnity : IHttp
	{
		/// <summary>
		/// Host that owns the coroutines; if it is destroyed or deactivated, pending requests stop
		/// and their callbacks never run.
		/// </summary>
		private MonoBehaviour mono;
		public HttpUnity(MonoBehaviour mono)
		{
			this.mono = mono;
		}

		public void Request(string url, Dictionary<string, object> postData, Action<bool, string, string> callback)
		{
			this.mono.StartCoroutine(this._CreateWWWRequest(url, postData, (bool status, string message, WWW www) =>
			{
				if (callback != null)
				{
					callback(status, message, string.IsNullOrEmpty(www.error) ? www.text : null);
				}
			}));
		}

		public void Request(string url, Dictionary<string, object> postData, Action<bool, string, byte[]> callback, Action<float, long> onProgress = null)
		{
			this.mono.StartCoroutine(this._CreateWWWRequest(url, postData, (bool status, string message, WWW www) =>
			{
				if (callback != null)
				{
					callback(status, message, string.IsNullOrEmpty(www.error) ? www.bytes : null);
				}
			}, onProgress));
		}
			
		public void Request(string url, Dictionary<string, object> postData, Action<bool, string, Texture2D> callback)
		{
			this.mono.StartCoroutine(this._CreateWWWRequest(url, postData, (bool status, string message, WWW www) =>
				{
					if (callback != null)
					{
						callback(status, message, status ? www.texture : null);
					}
				}));
		}

		private IEnumerator _CreateWWWRequest(string url, Dictionary<string, object> postData, Action<bool, string, WWW> wwwCallback, Action<float, long> onProgress = null)
		{
            WWW www = null;

            // Sends a form POST whose fields are the ToString() of each value when postData has
            // entries; a null or empty dictionary gives a plain GET.
            if (postData != null && postData.Count > 0)
            {
                WWWForm form = new WWWForm();
                foreach (string key in postData.Keys)
                {
                    form.AddField(key, postData[key].ToString());
                }

                www = new WWW(url, form);
            }
            else {
                www = new WWW(url);
            }

			if (onProgress != null)
			{
				float progress = 0;
				// Progress is polled once per frame and reported only when it changes, with 0 as
				// the byte count; without onProgress this loop is skipped.
				while (!www.isDone && (www.progress < 1f))
				{
					if (progress != www.progress)
					{
						progress = www.progress;
						if (onProgress != null)
						{
							onProgress(progress, 0);
						}
					}
					yield return null;
				}
			}

			yield return www;

			if (wwwCallback != null)
			{
				// Status is true only for an empty error; the message is the response text on
				// success and the error text otherwise.
				bool status = string.IsNullOrEmpty(www.error);
				wwwCallback(status, status ? www.text : www.error, www);
			}

			// Disposed right after wwwCallback returns, so every callback must read its data
			// synchronously.
			www.Dispose();
			www = null;
		}
	}
}
