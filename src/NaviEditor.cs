/*
 * Previews a navigation talk in a test scene, using settings loaded from a JSON config. Start
 * downloads the config and keeps its "data" dictionary in naviConfig when "status" is "success".
 * ShowNaviserif splits a "talkID|typeKey" string and reads the type as an integer from naviConfig.
 * It then copies any device_id, version, token and turn values into global settings and asks
 * NaviManager to show the talk. OnGUI shows the last parameter and a Replay button that reloads
 * the scene.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System;

public class NaviEditor : MonoBehaviour {
    public bool isTest;
    IDictionary naviConfig;

    private string inputParam = string.Empty;

    IEnumerator Start() { 
        WWW www = new WWW("http://dev-server.example/NaviPatternConfig.json");
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            var json = (IDictionary)Json.Deserialize(www.text);
            if (json["status"] != null && json["status"].ToString() == "success")
            {
                naviConfig = (IDictionary)json["data"];
                if (isTest && !string.IsNullOrEmpty(inputParam))
                {
                    // inputParam is still empty on the first load unless it was set earlier, and
                    // an empty string has no "|" part, so it is not previewed.
                    ShowNaviserif(inputParam);
                }
            }
        }
    }


    /// <summary>
    /// Needs Start to have filled naviConfig first; until then naviConfig is null and the lookup
    /// throws.
    /// </summary>
    public void ShowNaviserif(string param)
    {
        inputParam = param;
        //sampleTalkID|type
        string[] nparams = param.Split('|');
        string sampleTalkID = nparams[0];
        // A param without '|' throws here; extra parts are ignored. E.g. "12|intro" gives talk ID
        // "12" and key "intro".
        string typeKey = nparams[1];
        NaviPatternType type = (NaviPatternType)Int32.Parse(naviConfig[typeKey].ToString());

        //set device ID
        if (naviConfig["device_id"] != null)
        {
            Define.DEVICE_ID = naviConfig["device_id"].ToString();
        }
        //set version
        if (naviConfig["version"] != null)
        {
            Define.RESOURCE_VERSION = naviConfig["version"].ToString();
        }
        //set token
        if (naviConfig["token"] != null)
        {
            DataManager.loginUserInfo.token = naviConfig["token"].ToString();
        }
        //set turn_key
        if (naviConfig["turn"] != null)
        {
            DataManager.loginUserInfo.turn_key = naviConfig["turn"].ToString();
        }
        NaviManager.Instance.Show(sampleTalkID, type, null);
    }   
	

    void OnGUI() {
        GUI.Label(new Rect(Screen.width / 2f - 200, 50, 400, 80), inputParam);

        if (GUI.Button(new Rect(10, 10, 80, 40), "Replay")) {
            Application.LoadLevel("NaviEditor");
        }

    }
}
