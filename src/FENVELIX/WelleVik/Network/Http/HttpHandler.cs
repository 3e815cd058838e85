/*
 * Central gateway for game API calls, running as a singleton component. Awake builds two
 * transports, a WWW one and a WebClient/HttpWebRequest one, and the isSSLValid flag picks between
 * them. An https request that fails with the SSL handshake message flips that flag and is sent
 * once more. Request<T> builds an encrypted-path URL and adds common client fields. DoRequest
 * sends it, then decrypts and checks the reply. On a connection failure it shows a yes/no box: Yes
 * re-sends every failed request, and No returns to the Login scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using FENVELIX.WelleVik;
using MiniJSON;
using UnityEngine;

namespace FENVELIX.WelleVik.Network.Http
{
    public class HttpHandler : Singleton<HttpHandler>
    {
        /// <summary>
        /// Prefix that marks a failed TLS handshake; IsSSLError tests failure messages against it
        /// with StartsWith.
        /// </summary>
        private const string MESSAGE_SSL_INVALID = "javax.net.ssl.SSLHandshakeException";

        /// <summary>
        /// URLs sent by DoRequest and not yet answered. Request&lt;T&gt; refuses a URL already
        /// listed, so an identical call cannot go out while the first is pending. Entries leave on
        /// a response, before an SSL re-send, or all at once in ConfirmRetryNo.
        /// </summary>
        private List<string> listQueries = new List<string>();

        private IHttp http;
        private IHttp httpWithSSL;
        /// <summary>
        /// Shared by all pending retries. Each connection failure adds one, and each RetryRequest
        /// coroutine takes one away after the Yes answer.
        /// </summary>
        private static int failCount;
        /// <summary>
        /// Set by the Yes answer and cleared once a retry is issued; RetryRequest coroutines wait
        /// on it.
        /// </summary>
        private static bool isRetrying = false;

        /// <summary>
        /// Starts true, which selects the WWW transport. Only IsSSLError changes it, setting it to
        /// false, and nothing here sets it back.
        /// </summary>
        private bool isSSLValid = true;
        public bool IsNonSecurity { get { return !isSSLValid; } }

        void Awake()
        {
            http = new HttpUnity(this);
            httpWithSSL = new HttpSSLRequest(this);
        }

        /// <summary>
        /// Makes one attempt with the current transport. If it fails with an SSL handshake error on
        /// an https URL, IsSSLError has already cleared isSSLValid, so the second _Request uses the
        /// other transport. Whatever that second attempt returns reaches the caller unchanged.
        /// </summary>
        public void Request(string url, Dictionary<string, object> postData, Action<bool, string, byte[]> callback,
            Action<float, long> onProgress = null)
        {
            _Request(url, postData, (status, message, data) =>
                {
                    if (!status && IsSSLError(url, message))
                    {
                        _Request(url, postData, callback, onProgress);
                    }
                    else
                    {
                        callback(status, message, data);
                    }
                }, onProgress);
        }

        /// <summary>
        /// Chooses the transport from isSSLValid at call time, so a re-send made after the flag
        /// changes takes the other path.
        /// </summary>
        private void _Request(string url, Dictionary<string, object> postData, Action<bool, string, byte[]> callback,
            Action<float, long> onProgress = null)
        {
            if (isSSLValid)
            {
                http.Request(url, postData, callback, onProgress);
            }
            else
            {
                httpWithSSL.Request(url, postData, callback, onProgress);
            }
        }

        /// <summary>
        /// Same single SSL fallback as the byte overload, for text replies.
        /// </summary>
        public void Request(string url, Dictionary<string, object> postData, Action<bool, string, string> callback)
        {
            _Request(url, postData, (status, message, data) => {
                if (!status && IsSSLError(url, message))
                {
                    _Request(url, postData, callback);
                }
                else
                {
                    callback(status, message, data);
                }
            });
        }

        private void _Request(string url, Dictionary<string, object> postData, Action<bool, string, string> callback)
        {
            if (isSSLValid)
            {
                http.Request(url, postData, callback);
            }
            else
            {
                httpWithSSL.Request(url, postData, callback);
            }
        }

        /// <summary>
        /// Same single SSL fallback as the byte overload, for texture replies.
        /// </summary>
        public void Request(string url, Dictionary<string, object> postData, Action<bool, string, Texture2D> callback)
        {
            _Request(url, postData, (status, message, tex) =>
                {
                    if (!status && IsSSLError(url, message))
                    {
                        _Request(url, postData, callback);
                    }
                    else
                    {
                        callback(status, message, tex);
                    }
                });
        }

        private void _Request(string url, Dictionary<string, object> postData, Action<bool, string, Texture2D> callback)
        {
            if (isSSLValid)
            {
                http.Request(url, postData, callback);
            }
            else
            {
                httpWithSSL.Request(url, postData, callback);
            }
        }

        /// <summary>
        /// Builds two URLs from the parameter values in enumeration order. For values "user" and
        /// "info" the readable path is "user/info/". debugUrl joins it to API_URL with token,
        /// versions, device id and a timestamp, and serves only for logs and the response cache
        /// key. The sent URL adds ":" plus the Base64 device id to the path and encrypts the whole
        /// path with Encrypt3D.
        /// </summary>
        public void Request<T>(Dictionary<string, object> parameters, Dictionary<string, object> postData, DelegateHttpReceive<T> onReceiveData,
            DelegateHttpCallback<T> processData) where T : new()
        {
            string requestPath = string.Empty;
            foreach (string key in parameters.Keys)
            {
                requestPath += parameters[key] + "/";
            }

            string debugUrl = Define.API_URL + "/" + requestPath + "?token=" + DataManager.loginUserInfo.token + "&app_version=" + Define.GetAppVersion()
            + "&device_id=" + Define.DEVICE_ID + "&debug=true" + "&time=" + DateTime.Now.ToString("yyyy-MM-dd_HH:mm:ss:fff");

            // Any _secure_api in the readable copy becomes api; the sent URL keeps API_URL as it
            // is.
            debugUrl = debugUrl.Replace("_secure_api", "api");

            requestPath += ":" + Utils.EncodeSafeBase64(Define.DEVICE_ID);
            requestPath = Encrypt3D.Encrypt(requestPath);

            string url = Define.API_URL + "/" + requestPath;

            // GetPostData adds the shared client fields to the caller's dictionary, creating one
            // when it is null.
            postData = GetPostData(postData);
            // A URL still listed is not sent. The else branch only turns debugUrl into warning
            // text, and no callback runs for the refused call.
            if (!listQueries.Contains(url))
            {
                DoRequest(url, postData, onReceiveData, processData, debugUrl);
            }
            else
            {
                debugUrl = string.Format("<color=red><b>Warning</b></color> Can't send request:\n{0}", debugUrl);
            }
        }

        private void DoRequest<T>(string url, Dictionary<string, object> postData, DelegateHttpReceive<T> onReceiveData,
            DelegateHttpCallback<T> processData, string debugUrl) where T : new()
        {
            // A URL that is still listed here comes from a connection retry, so it is logged as a
            // retry instead of being added twice.
            if (!listQueries.Contains(url))
            {
                listQueries.Add(url);
            }
            else
            {
                Debug.Log("Retry Url: " + debugUrl);
            }

            // isRequest stays true until the response callback. The loading view is shown only
            // when isShowLoading is set.
            HttpRequest.isRequest = true;
            if (HttpRequest.isShowLoading)
            {
                LoadingManager.Instance.Show(string.Empty);
            }

            // Captured before sending, so only a request that started on the WWW transport is
            // re-run after an SSL error. A later SSL failure on the switched transport falls into
            // the connection-error path instead of looping.
            bool wasSSLValid = isSSLValid;
            Request(url, postData, (bool status, string message, string jsonData) => {
                if (!status)
                {
                    Debug.Log(string.Format("<color=red><b>ERROR</b></color>: {0}\n{1}", message, debugUrl));

                    if (wasSSLValid && IsSSLError(url, message))
                    {
                        // Removed first so the nested DoRequest adds it back instead of logging it
                        // as a retry.
                        listQueries.Remove(url);
                        DoRequest<T>(url, postData, onReceiveData, processData, debugUrl);
                    }
                    else
                    {
                        SoundList.playSe(SoundList.Se.ERROR, false);
                        ScriptLongLoadingManager.Instance.StopProlong();
                        ScriptLongLoadingManager.Instance.LoadingOffImmediate();

                        // Each failure raises failCount and starts a RetryRequest coroutine that
                        // waits for the user's answer. Every failure also opens a yes/no box that
                        // is given ConfirmRetryYes and ConfirmRetryNo as handlers.
                        failCount++;
                        StartCoroutine(RetryRequest(url, postData, onReceiveData, processData, debugUrl));

                        MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, TextDefine.MESSAGE_CONNECT_TIME_OUT,
                                    ConfirmRetryNo, ConfirmRetryYes, ConfirmRetryNo);
                    }
                }
                else
                {
                    // remove url
                    listQueries.Remove(url);

                    // The URL was freed before parsing, so an HttpError retry can send it again.
                    // The raw reply is JSON whose RES field holds an Encrypt3D payload. That
                    // payload is decrypted and formatted, then parsed again to read STATUS. The
                    // cache call in the DebugPrintResponse argument list runs on each successful
                    // response.
                    IDictionary dataValue = (IDictionary)Json.Deserialize(jsonData);
                    string data = JsonHelper.FormatJson(Encrypt3D.Decrypt(dataValue[TextDefine.HTTP.RES].ToString()));
                    DebugPrintResponse(data, debugUrl, CacheResponseData.Instance.Response(debugUrl, data));
                    IDictionary processValue = (IDictionary)Json.Deserialize(data);

                    // Only a STATUS equal to SUCCESS reaches HttpGlobal.HandlerGlobal and
                    // onReceiveData. Any other status plays the error sound and goes to
                    // HttpError.HandleError. Its first action gives processData the error code and
                    // message with null data; its second re-sends the same request and hides the
                    // message box.
                    if (processValue[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
                    {
                        HttpGlobal.HandlerGlobal(processValue);
                        if (onReceiveData != null)
                        {
                            onReceiveData(processValue, processData);
                        }
                    }
                    else
                    {
                        SoundList.playSe(SoundList.Se.ERROR, false);
                        HttpError.HandleError(processValue,
                            (errorCode, errorMessage) => {
                                if (processData != null)
                                {
                                    processData(errorCode, errorMessage, null);
                                }
                            }, () => {
                                this.DoRequest(url, postData, onReceiveData, processData, debugUrl);
                                MessageBoxCommon.Instance.Hide();
                            }
                        );
                    }
                }

                // Runs after both success and failure, including a failure that has scheduled a
                // retry; the loading view is hidden half a second later.
                HttpRequest.isRequest = false;
                StartCoroutine(HideLoadingView());
            });
        }

        private bool IsSSLError(string url, string messageError)
        {
            if (url.StartsWith("https://")
                && messageError.StartsWith(MESSAGE_SSL_INVALID))
            {
                Debug.LogWarning(string.Format("<color=yellow><b>WARINING</b></color>: All request in next time forced change to Https with fake SSL"));
                Singleton<HttpHandler>.Instance.isSSLValid = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Waits each frame until ConfirmRetryYes sets isRetrying, then gives back its share of
        /// failCount and waits for zero. Example: two failures make failCount 2. After Yes, the
        /// first coroutine brings it to 1 and waits; the second brings it to 0 and re-sends. The
        /// first then re-sends on the next frame.
        /// </summary>
        private IEnumerator RetryRequest<T>(string url, Dictionary<string, object> postData, DelegateHttpReceive<T> onReceiveData,
            DelegateHttpCallback<T> processData, string debugUrl) where T : new()
        {
            while (!isRetrying)
            {
                yield return null;
            }

            failCount -= 1;

            while (failCount > 0)
            {
                yield return null;
            }

            DoRequest<T>(url, postData, onReceiveData, processData, debugUrl);
            // Cleared after the re-send, so later failures wait for a new Yes.
            isRetrying = false;
        }

        private void ConfirmRetryYes()
        {
            MessageBoxCommon.Instance.Hide();
            isRetrying = true;
        }

        /// <summary>
        /// Drops every pending URL and retry. StopAllCoroutines ends the RetryRequest and
        /// HideLoadingView coroutines on this component, and then the Login scene loads.
        /// </summary>
        private void ConfirmRetryNo()
        {
            listQueries.Clear();
            failCount = 0;

            StopAllCoroutines();

            isRetrying = false;
            MessageBoxCommon.Instance.Hide();

            AutoFade.LoadLevel("Login");
        }

        /// <summary>
        /// Hides the loading view 0.5 s after a response, and only when isShowLoading is set and
        /// LoadingManager.canHide allows it.
        /// </summary>
        private IEnumerator HideLoadingView()
        {
            yield return new WaitForSeconds(0.5f);
            if (HttpRequest.isShowLoading && LoadingManager.canHide)
            {
                LoadingManager.Instance.Hide();
            }
        }

        /// <summary>
        /// Adds each common field only when its key is absent, so values the caller already set
        /// take precedence. The passed dictionary itself is changed and returned.
        /// </summary>
        public static Dictionary<string, object> GetPostData(Dictionary<string, object> postData) {
            if (postData == null)
            {
                postData = new Dictionary<string, object>();
            }

            if (!postData.ContainsKey(TextDefine.HTTP.TOKEN))
            {
                postData.Add(TextDefine.HTTP.TOKEN, DataManager.loginUserInfo.token);
            }

            if (!postData.ContainsKey(TextDefine.HTTP.APP_VERSION))
            {
                postData.Add(TextDefine.HTTP.APP_VERSION, Define.GetAppVersion());
            }
            if (!postData.ContainsKey("appVersion"))
            {
                postData.Add("appVersion", AppConfig.AppVersion);
            }
            if (!postData.ContainsKey("subVersion"))
            {
                postData.Add("subVersion", AppConfig.SubVersion);
            }
            if (!postData.ContainsKey("platform"))
            {
                // Any platform other than IPhonePlayer, the editor included, is reported as
                // "android".
                postData.Add("platform", Application.platform == RuntimePlatform.IPhonePlayer ? "iphone" : "android");
            }

            if (!postData.ContainsKey(TextDefine.HTTP.UDID))
            {
                postData.Add(TextDefine.HTTP.UDID, Define.DEVICE_UDID);
            }
            if (!postData.ContainsKey(TextDefine.HTTP.ENDPOINT_ID))
            {
                postData.Add(TextDefine.HTTP.ENDPOINT_ID, Define.ENDPOINT_ID);
            }

            if (!postData.ContainsKey("bundleId"))
            {
                postData.Add("bundleId", AppConfig.BundleIdentifier);
            }
            if (!postData.ContainsKey("isDebug"))
            {
                postData.Add("isDebug", Debug.isDebugBuild);
            }
            if (!postData.ContainsKey("environment"))
            {
                postData.Add("environment", AppConfig.EnvironmentName);
            }

            // Horse and race ids are sent only while DataManager holds a selected horse or race.
            if (DataManager.selectedHorse != null)
            {
                if (!postData.ContainsKey("selected_horse_id"))
                {
                    postData.Add("selected_horse_id", DataManager.selectedHorse.horse_id);
                }

                if (!postData.ContainsKey("selected_card_id"))
                {
                    postData.Add("selected_card_id", DataManager.selectedHorse.card_id);
                }

                if (!postData.ContainsKey("selected_user_card_id"))
                {
                    postData.Add("selected_user_card_id", DataManager.selectedHorse.user_card_id);
                }
            }

            if (DataManager.selectedRace != null)
            {
                if (!postData.ContainsKey("selected_race_id"))
                {
                    postData.Add("selected_race_id", DataManager.selectedRace.race_id);
                }
            }

            if (!postData.ContainsKey("scene_name"))
            {
                postData.Add("scene_name", Application.loadedLevelName);
            }

            // The tutorial step is sent only outside the Login and Splash scenes and while the
            // tutorial is not COMPLETE.
            if (Application.loadedLevelName != "Login" && Application.loadedLevelName != "Splash"
                && TutorialControl.currentState != TutorialPharse.COMPLETE)
            {
                if (!postData.ContainsKey("client_tutorial_level"))
                {
                    postData.Add("client_tutorial_level", TutorialControl.currentState.ToString());
                }
            }

            return postData;
        }

        public static void DebugPrintResponse(string data, string debugUrl, CacheResponseData.RequestInfo requestInfo) {
        }

        /// <summary>
        /// Reads the captured four characters as hex and returns the char with that code, e.g.
        /// "0041" gives "A".
        /// </summary>
        static MatchEvaluator unicodeEvaluator = new MatchEvaluator((Match m) =>
        {
            return ((char)int.Parse(m.Groups["Value"].Value, System.Globalization.NumberStyles.HexNumber)).ToString();
        });

        private static string DecodeEncodedNonAsciiCharacters(string value)
        {
            string str = Regex.Replace(value, @"\\u(?<Value>[a-zA-Z0-9]{4})", unicodeEvaluator);

            return str;

        }
    }

}
