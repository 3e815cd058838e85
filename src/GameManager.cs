/*
 * Runs a lazily created MonoBehaviour singleton that exists to start coroutines, and holds static
 * race state. Each static request method builds a parameter dictionary keyed by controller and
 * function, plus values read from DataManager. It stores the caller's callback in a shared model's
 * callBack field and starts _Request with that model's ReceiveData as the reply handler. Each
 * model has a single callBack slot, so a second request started before the first reply replaces
 * the first caller's callback.
 */
using Meta.APP.Constants;
using System;
using System.Collections;
using System.Collections.Generic;
using FENVELIX;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;

    public static bool isDebugMode = false;
    public static bool isPortrait = true;
    public static float totalTime;
    public static IDictionary horseAfterRace;
    public static bool show_button_save_AfterRace;

    public static float LineDistance;

    public static Color[] frameColors =
    {
        new Color32(235, 235, 235, 255), //white
        new Color32(47, 47, 47, 255), //black
        new Color32(180, 20, 0, 255), //red
        new Color32(0, 0, 145, 255), //blue
        new Color32(220, 220, 0, 255), //yellow
        new Color32(0, 145, 0, 255), //green
        new Color32(255, 100, 0, 255), //orange
		new Color32 (206, 119, 185, 255) // pink
    };

    public static GameManager Instance
    {
        get
        {
            // Creates a GameObject named GameManager and adds this component when none exists. The
            // static methods call Instance.StartCoroutine, and a coroutine needs a MonoBehaviour
            // to run on.
            if (_instance == null)
            {
                Debug.Log("Creating new GameManager object...");
                GameObject obj = new GameObject("GameManager");
                _instance = obj.AddComponent<GameManager>();
            }
            return _instance;
        }
    }

    public static void GetRaceHistoryByID(string raceID, Action<string> _callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("controller", "race");
        param.Add("function", "history");
        param.Add("param1", raceID);
        // DataManager.selectedHorse must already be set; otherwise reading horse_id here throws.
        param.Add("param2", DataManager.selectedHorse.horse_id);
        Debug.Log("api race history " + DataManager.raceID + "/" + DataManager.selectedHorse.horse_id);

        // History replies are parsed by RetireModel, not GameModel, so its callBack is the one set
        // here.
        RetireModel model = RetireModel.Instance;
        model.callBack = _callback;
        Instance.StartCoroutine(Instance._Request(param, model.ReceiveData));
    }

    public static void GetRaceByID(string raceID, int isSpecial, Action<string> _callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("controller", "race");
        param.Add("function", "result");
        param.Add("param1", raceID);
        param.Add("param2", DataManager.selectedHorse.horse_id);
        // The tactic is sent 1-based, so an onChooseTactic of 0 goes out as 1.
        param.Add("param3", DataManager.onChooseTactic + 1);
        param.Add("param4", DataManager.loginUserInfo.turn_key);
        param.Add("param5", isSpecial);
        Debug.Log("check turn key " + DataManager.raceID + "/" + DataManager.selectedHorse.horse_id + "/" +
                  (DataManager.onChooseTactic + 1) + "/" + DataManager.loginUserInfo.turn_key);
        GameModel model = GameModel.Instance;
        model.callBack = _callback;
        // The overlay is switched off either by _Request on an error reply or at the end of
        // GameModel.ReceiveData.
        ScriptLongLoadingManager.Instance.LoadingShow();
        Instance.StartCoroutine(Instance._Request(param, model.ReceiveData));
    }

    public static void DebugRaceByID(string raceID, bool isSpecial, int resultFrom, int resultTo, Action<string> _callback)
    {
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            // This debug variant sends named keys instead of param1 to param5. It converts
            // isSpecial from bool to 1 or 0, and passes resultFrom and resultTo as goalrank_ge and
            // goalrank_le.
            param.Add("debug", "debug");
            param.Add("controller", "race");
            param.Add("function", "result");
            param.Add("race_id", raceID);
            param.Add("horse_id", DataManager.selectedHorse.horse_id);
            param.Add("tactics", DataManager.onChooseTactic + 1);
            param.Add("turnkey", DataManager.loginUserInfo.turn_key);
            param.Add("isSpecial", isSpecial ? 1 : 0);
            param.Add("goalrank_ge", resultFrom);
            param.Add("goalrank_le", resultTo);
            GameModel model = GameModel.Instance;
            model.callBack = _callback;
            ScriptLongLoadingManager.Instance.LoadingShow();
            Instance.StartCoroutine(Instance._Request(param, model.ReceiveData));
        }

    }

    /// <summary>
    /// No loading overlay is shown here, but GameModel.ReceiveData still calls LoadingOff when the
    /// reply arrives.
    /// </summary>
    public static void GetViewRaceByID(string raceID, Action<string> _callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("controller", "battle_race");
        param.Add("function", "view_result");
        param.Add("param1", raceID);
        GameModel model = GameModel.Instance;
        model.callBack = _callback;
        Instance.StartCoroutine(Instance._Request(param, model.ReceiveData));
    }

    public static void GetRaceSample(string cmd, Action<string> _callback)
    {
        Debug.Log("**** GetAllrace " + cmd);
        GameModel model = GameModel.Instance;
        model.callBack = _callback;
        // The reply to the debug command is parsed by GameModel.ReceiveData as if it were a normal
        // race result.
        Instance.StartCoroutine(Instance._Request_test(cmd, model.ReceiveData));
    }

    public static void GetAllSound(string cmd, Action<IDictionary> callback)
    {
        // The raw reply dictionary goes straight to the caller, with no model in between.
        Instance.StartCoroutine(Instance._Request_test(cmd, callback));
    }

    public static void NextTutorial(int nextLvl, Action<IDictionary> _callback = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("controller", "tutorial");
        param.Add("function", "next_tutorial");
        param.Add("param1", nextLvl);

        Dictionary<string, object> postData = new Dictionary<string, object>();
        // Only states whose integer value exceeds 100 are posted, and ToString posts the enum
        // member's name rather than its number.
        if ((int) TutorialControl.currentState > 100)
        {
            postData.Add("client_tutorial_level", TutorialControl.currentState.ToString());
        }

        Instance.StartCoroutine(Instance._Request(param, _callback, postData));
    }

    /// <summary>
    /// The coroutine only fires the request and ends after one frame; the callback runs whenever
    /// HttpRequest answers with data. On an error reply, which HttpError has already shown, the
    /// callback is skipped and the long loading overlay is switched off.
    /// </summary>
    private IEnumerator _Request(Dictionary<string, object> para, Action<IDictionary> callback,
        Dictionary<string, object> postData = null)
    {
        HttpRequest.Instance.Request(para, delegate (string error, string message, IDictionary dict)
        {
            if (error != null)
            {
                ScriptLongLoadingManager.Instance.LoadingOff();
            }
            else if (callback != null)
            {
                callback(dict);
            }
        }, postData);
        yield return null;
    }

    private IEnumerator _Request_test(string cmd, Action<IDictionary> callback)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("controller", "debug");
        para.Add("cmd", cmd);
        // Yielding the nested enumerator makes Unity run _Request as a sub-coroutine of this one.
        yield return _Request(para, callback);
    }

    public static bool isDoingAnimations;
    public static bool isPausing;

    public static Action endSceneCallBack;

    /// <summary>
    /// The callback is kept in a static field, so a second LoadScene call before the first scene
    /// finishes replaces it. The Scene value's name is passed to AutoFade as the level name.
    /// </summary>
    public static void LoadScene(Scene scene, Action callBack = null)
    {
        endSceneCallBack = callBack;
        AutoFade.LoadLevel(scene.ToString());
    }
}
