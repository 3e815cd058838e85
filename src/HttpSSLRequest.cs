/*
 * Second transport, which HttpHandler switches to after a TLS handshake failure. Byte and texture
 * requests go through DoRequestData, which downloads with WebClient and moves its events to the
 * main thread through Loom. String requests run the DoRequest coroutine, which POSTs a URL-encoded
 * form with HttpWebRequest and polls for the result each frame. Both paths install the certificate
 * validation callback from TrustAllCertificatePolicy before sending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using FENVELIX.WelleVik;
using UnityEngine;

public class HttpSSLRequest : IHttp
{
    /// <summary>
    /// Seconds of Time.time that DoRequest waits for a response before aborting. Time.time follows
    /// Time.timeScale, so pausing the game also pauses this countdown.
    /// </summary>
    private const int REQUEST_TIME_OUT = 500;

    private MonoBehaviour mono;
    public HttpSSLRequest(MonoBehaviour mono)
    {
        this.mono = mono;
    }

    public void Request(string url, Dictionary<string, object> postData, Action<bool, string, byte[]> callback,
            Action<float, long> onProgress = null)
    {
        // Data is passed on only when the download succeeded; on failure the callback gets null.
        DoRequestData(url, postData, (status, message, data) => {
            byte[] sendData = null;
            if (status && data != null)
            {
                sendData = data;
            }

            if (callback != null)
            {
                callback(status, message, sendData);
            }
        }, onProgress);
    }

    public void Request(string url, Dictionary<string, object> postData, Action<bool, string, Texture2D> callback)
    {
        DoRequestData(url, postData, (status, message, data) => {
            Texture2D tex = null;
            if (status && data != null)
            {
                // The 2x2 size is only a starting size; LoadImage replaces it with the decoded
                // image's dimensions.
                tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                tex.LoadImage(data);
            }

            if (callback != null)
            {
                callback(status, message, tex);
            }
        }, null);
    }

    public void Request(string url, Dictionary<string, object> postData, Action<bool, string, string> callback)
    {
        mono.StartCoroutine(DoRequest(url, postData, callback));
    }

    private void DoRequestData(string url, Dictionary<string, object> postData, Action<bool, string, byte[]> callback,
            Action<float, long> onProgress)
    {
        TrustAllCertificatePolicy ssl = new TrustAllCertificatePolicy();
        // ServerCertificateValidationCallback is a static, process-wide setting, so this
        // assignment applies to every later ServicePointManager-based request, not just this one.
        ServicePointManager.ServerCertificateValidationCallback = ssl.RemoteCertificateValidationCallback;

        WebClient web = new WebClient();

        if (onProgress != null)
        {
            Int64 totalDownload = 0;
            float lastProgress = -1f;

            // Raised off the main thread, so each report is queued through Loom. A report goes out
            // only when progress rises more than 0.01 above the last one. For example, after 0.250
            // a value of 0.255 is skipped and 0.262 is sent. Clamp01 keeps the value in 0..1.
            web.DownloadProgressChanged += (object sender, DownloadProgressChangedEventArgs e) => {
                totalDownload = e.BytesReceived;
                float progress = totalDownload / float.Parse(e.TotalBytesToReceive.ToString());

                if (progress > lastProgress + 0.01f)
                {
                    lastProgress = progress;

                    Loom.QueueOnMainThread(() =>
                    {
                        if (onProgress != null)
                        {
                            onProgress(Mathf.Clamp01(progress), e.BytesReceived);
                        }
                    });
                }
            };
        }

        if (callback != null)
        {
            // Also queued to the main thread. A null Error counts as success: the message is empty
            // and Result is passed. The WebClient is disposed after the callback.
            web.DownloadDataCompleted += (object sender, DownloadDataCompletedEventArgs e) =>
            {
                Loom.QueueOnMainThread(() =>
                {
                    if (callback != null)
                    {
                        callback(e.Error == null, e.Error == null ? string.Empty : e.Error.Message, e.Error == null ? e.Result : null);
                    }
                    web.Dispose();
                });
            };
        }

        // Starts the download and returns at once; results arrive only through the handlers above.
        web.DownloadDataAsync(new Uri(url));
    }

    private IEnumerator DoRequest(string url, Dictionary<string, object> postData, Action<bool, string, string> callback)
    {
        TrustAllCertificatePolicy ssl = new TrustAllCertificatePolicy();
        ServicePointManager.ServerCertificateValidationCallback = ssl.RemoteCertificateValidationCallback;

        // Form body of key=value pairs joined by "&", using each value's escaped ToString() text, encoded
        // as ASCII. For example, {a:1, b:2} gives "a=1&b=2".
        string postForm = string.Empty;
        // The first pair is written without a leading "&", so the body has no stray separator.
        int index = 0;
        if (postData != null)
        {
            foreach (string key in postData.Keys)
            {
                if (index == 0)
                {
                    postForm = string.Format("{0}={1}", key, Uri.EscapeDataString(postData[key].ToString()));
                }
                else
                {
                    postForm += string.Format("&{0}={1}", key, Uri.EscapeDataString(postData[key].ToString()));
                }
                index++;
            }
        }

        byte[] pData = Encoding.ASCII.GetBytes(postForm);

        string result = null;
        string error = null;
        // GetRequestStream and the body write run synchronously on the calling frame. Only the
        // response is read asynchronously, on a worker thread that fills result or error for the
        // loop below to see.
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
        req.Method = "POST";
        req.ContentType = "application/x-www-form-urlencoded";
        req.ContentLength = pData.Length;
        try
        {
            Stream reqStream;

            reqStream = req.GetRequestStream();
            reqStream.Write(pData, 0, pData.Length);
            reqStream.Close();

            var r = req.BeginGetResponse(_ar =>
            {
                try
                {
                    var request = (HttpWebRequest)_ar.AsyncState;
                    var response = (HttpWebResponse)request.EndGetResponse(_ar);
                    Stream resStream = response.GetResponseStream();
                    var reader = new StreamReader(resStream);
                    result = reader.ReadToEnd();

                    byte[] bytes;
                    byte[] buf = new byte[4096];
                    using (MemoryStream ms = new MemoryStream())
                    {
                        int count = 0;
                        do {
                            count = resStream.Read(buf, 0, buf.Length);
                            ms.Write(buf, 0, count);
                        } while (count != 0);

                        bytes = ms.ToArray();
                        ms.Close();
                    }

                    reader.Close();
                    resStream.Close();
                    response.Close();
                }
                catch (Exception e)
                {
                    error = e.ToString();
                }
            }, req);
        } catch (Exception e) {
            error = e.ToString();
        }

        bool isTimeOut = false;
        float startTime = Time.time;
        // Polls once per frame until the worker sets result or error, or until REQUEST_TIME_OUT
        // seconds pass. On timeout the request is aborted and the callback gets false with
        // "Request time out".
        while (!isTimeOut && result == null && error == null)
        {
            if (!isTimeOut && (Time.time - startTime) >= REQUEST_TIME_OUT)
            {
                isTimeOut = true;
                req.Abort();

                if (callback != null)
                {
                    callback(false, "Request time out", result);
                }

                yield break;
            }
            else
            {
                yield return null;
            }
        }
        yield return null;

        // Success needs a non-empty body. An empty reply with no exception still reports false,
        // with a null message.
        if (result != null && result.Length > 0 && callback != null)
        {
            callback(true, error, result);
        }
        else
        {
            if (callback != null)
            {
                callback(false, error, result);
            }
        }
    }

    #region Defined Class
    public class TrustAllCertificatePolicy
    {
        public TrustAllCertificatePolicy()
        {
        }

        public bool CheckValidationResult(ServicePoint sp, X509Certificate cert, WebRequest req, int problem)
        {
            // Accepts only when the reported problem code is 0.
            return problem == 0;
        }

        public bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Returns true only when SslPolicyErrors is None, meaning the chain, name and
            // availability checks all passed.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
    #endregion
}
