/*
 * Keeps a saved log of the most recent server responses and uses it to find a gacha play or race
 * result that has no later follow-up response. Response turns each reply into a RequestInfo, drops
 * skip-listed APIs, trims the log to the newest twenty and saves it through the base class's
 * Serializable(). RestoreNativeCrash reads that log, parses the interrupted response into
 * jsonResponse (for races, also the earlier before_race reply into jsonResponseBefore), picks a
 * scene and raises isRestoring. Callers read those dictionaries and then call FinishRestore to
 * clear them.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using FENVELIX.WelleVik;

[Serializable]
public class CacheResponseData :
    AbstractDataSerializable<CacheResponseData>
{
    [Serializable]
    public class RequestInfo
    {
        /// <summary>
        /// Both timestamps use this layout, and its 23-character length also sets how much of the
        /// url's end is read as the request time.
        /// </summary>
        [NonSerialized] private const string DATE_TIME_FORMAT = "yyyy-MM-dd_HH:mm:ss:fff";
        [NonSerialized] private static readonly System.Globalization.CultureInfo PROVIDER = System.Globalization.CultureInfo.InvariantCulture;

        public string requestTime;
        public string responseTime;
        public string url;
        public string responseData;
        public string api;

        public RequestInfo(string url, string data)
        {
            this.url = url;
            this.responseData = data;
            this.responseTime = DateTime.Now.ToString(DATE_TIME_FORMAT);
            // Expects the url to end with the request timestamp in DATE_TIME_FORMAT; a url shorter
            // than 23 characters throws here, and an ending in another layout throws later in
            // SpendTime.
            this.requestTime = url.Substring(url.Length - DATE_TIME_FORMAT.Length, DATE_TIME_FORMAT.Length);
            // Gives the path without the server prefix or query, e.g. SERVER_URL +
            // "/api/race/result?x=1" gives "/api/race/result"; the API lists below are matched
            // against this form by prefix.
            this.api = url.Replace(Define.SERVER_URL, string.Empty).Split("?"[0])[0];
        }
        public double SpendTime
        {
            get
            {
                DateTime start = DateTime.ParseExact(this.requestTime, DATE_TIME_FORMAT, PROVIDER);
                DateTime end = DateTime.ParseExact(this.responseTime, DATE_TIME_FORMAT, PROVIDER);

                return end.Subtract(start).TotalSeconds;
            }
        }

        public override string ToString()
        {
            return string.Format("Spend: {0}s", SpendTime);
        }
    }

    [NonSerialized]
    private const int NUMBER_REQUEST_TRACK_LOG = 20;

    [NonSerialized]
    private static readonly string[] SKIP_API_TRACK_LOG = new string[]
    {
        "/api/startup/check_rom_ver",
        "/api/event/icon/get_event_icon/Splash",
        "/api/event/icon/get_event_icon/Login",
        "/api/resource_version/check",
        "/api/confirmation/confirm",
    };

    [NonSerialized]
    private static readonly string[] API_VIEW_RACE = new string[]
    {
        "/api/race/result",
        "/api/debug/race/result",
        "/api/recommend/character_serif/race_result",
        "/api/race/before_race",
    };

    [NonSerialized]
    private static readonly string[] API_GACHA_PLAY = new string[]
    {
        "/api/gacha_base/play_gacha",
        "/api/recommend/character_serif/gacha_result",
    };

    [NonSerialized]
    private bool _isRestoring;
    [NonSerialized]
    private IDictionary _jsonResponse;
    [NonSerialized]
    private IDictionary _jsonResponseBefore;

    public bool isRestoring
    {
        get { return _isRestoring; }
    }

    public IDictionary jsonResponse
    {
        get { return _jsonResponse; }
    }

    public IDictionary jsonResponseBefore
    {
        get { return _jsonResponseBefore; }
    }

    /// <summary>
    /// Oldest entry sits at index 0 and the newest is last, so the lookups below search from the
    /// end.
    /// </summary>
    private List<RequestInfo> _recents = new List<RequestInfo>();

    protected override string FileName
    {
        get { return "CacheResponseAPI"; }
    }

    public CacheResponseData()
        : base()
    {}

    public CacheResponseData(SerializationInfo info, StreamingContext ctxt)
        : base(info, ctxt)
    {}

    public RequestInfo Response(string url, string data)
    {
        RequestInfo info = new RequestInfo(url, data);

        // Skip-listed APIs are returned to the caller but are neither recorded nor saved.
        if (Array.Find(SKIP_API_TRACK_LOG, p => info.api.StartsWith(p)) != null)
        {
            return info;
        }

        // Keeps at most 20 entries: adding a 21st drops the oldest one at index 0.
        if (_recents.Count >= NUMBER_REQUEST_TRACK_LOG)
        {
            _recents.RemoveAt(0);
        }

        _recents.Add(info);

        Serializable();

        return info;
    }

    private RequestInfo GetLastAPI(int index = 0)
    {
        if (_recents == null || _recents.Count == 0)
        {
            return null;
        }

        // index counts back from the newest entry, so 0 is the newest; with 5 entries, index 10
        // clamps to 0 (the oldest) and a negative index clamps to the newest.
        int i = Mathf.Clamp(_recents.Count - 1 - index, 0, _recents.Count - 1);

        return _recents[i];
    }

    public bool IsRestoreNativeCrash()
    {
        // Short-circuits, so when the gacha check is true the race check does not run; whichever
        // check returns true also fills jsonResponse.
        if (IsCrashGacha() || IsCrashGameplay())
        {
            return true;
        }

        return false;
    }

    private bool IsCrashGacha()
    {
        // Takes the latest play_gacha entry; a gacha_result entry after it makes this false,
        // otherwise the play response is parsed into jsonResponse (null if it is not a JSON
        // object).
        int index_play_gacha = _recents.FindLastIndex(p => p.api.StartsWith(API_GACHA_PLAY[0]));

        if (index_play_gacha >= 0)
        {
            for (int i = index_play_gacha + 1; i < _recents.Count; i++)
            {
                if (_recents[i].api.StartsWith(API_GACHA_PLAY[1]))
                {
                    return false;
                }
            }

            _jsonResponse = Json.Deserialize(_recents[index_play_gacha].responseData) as IDictionary;

            return true;
        }

        return false;
    }

    private bool IsCrashGameplay()
    {
        // Takes the latest entry whose api starts with race/result or debug/race/result; a later
        // character_serif/race_result entry makes the result false.
        int index_play_race_view = _recents.FindLastIndex(p => p.api.StartsWith(API_VIEW_RACE[0]) || p.api.StartsWith(API_VIEW_RACE[1]));

        if (index_play_race_view >= 0)
        {
            for (int i = index_play_race_view + 1; i < _recents.Count; i++)
            {
                if (_recents[i].api.StartsWith(API_VIEW_RACE[2]))
                {
                    return false;
                }
            }

            // Searches only earlier entries for the nearest before_race reply; if the log holds
            // none, jsonResponseBefore keeps its previous value.
            for (int i = index_play_race_view - 1; i >= 0; i--)
            {
                if (_recents[i].api.StartsWith(API_VIEW_RACE[3]))
                {
                    _jsonResponseBefore = Json.Deserialize(_recents[i].responseData) as IDictionary;
                    break;
                }
            }

            _jsonResponse = Json.Deserialize(_recents[index_play_race_view].responseData) as IDictionary;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Requires a parsed object that has a status key whose value is not "error".
    /// </summary>
    private bool IsDataValid()
    {
        return _jsonResponse != null
            && _jsonResponse.Contains("status")
            && _jsonResponse["status"].ToString() != "error"
        ;
    }

    public void FinishRestore()
    {
        _isRestoring = false;
        _jsonResponse = null;
        _jsonResponseBefore = null;
    }

    internal void RestoreNativeCrash(Action afterLoadScene)
    {
        string scene = "Farm";

        // If the gacha check passes but its data is invalid, the race check still runs and
        // overwrites jsonResponse. isRestoring is raised only for a non-Farm scene and stays set
        // until FinishRestore.
        if (IsCrashGacha() && IsDataValid())
        {
            scene = "GachaFinal";
        }
        else if (IsCrashGameplay() && IsDataValid())
        {
            scene = "RaceResultFinal";
        }

        Debug.LogWarning("Restoring scene: " + scene);

        if (scene != "Farm")
        {
            _isRestoring = true;
        }

        ScriptLongLoadingManager.Instance.LoadScene(scene, afterLoadScene);
    }
}
