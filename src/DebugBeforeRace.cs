/*
 * Draws a tester panel in OnGUI for the before-race screen. The panel sets a finishing-place range
 * and a special flag, then requests a debug race. On reply it loads GamePlay to watch the race, or
 * RaceResultFinal to skip it. Awake loads a black backdrop and finds a BeforeRaceManager. When
 * that manager is present, it supplies the race-point cost shown on the buttons and checked before
 * any request. SetTotalHorse sets the upper bound of the range fields.
 */
using Meta.APP.Constants;
using UnityEngine;

public class DebugBeforeRace : MonoBehaviour
{
    Texture backgroundTexture;

    bool _isShowing = false;
    bool isSkip;
    /// <summary>
    /// The range defaults to places 1 to 9, and 9 stays the cap until SetTotalHorse replaces it.
    /// </summary>
    int resultFrom = 1;
    int resultTo = 9;
    int resultMax = 9;
    bool isSpecial = false;

    BeforeRaceManager beforeRace;

    /// <summary>
    /// The setter acts only on a real change, so LogViewer.DisableInteractive is called once per
    /// open or close and not on every repeated assignment.
    /// </summary>
    bool isShowing {
        get {
            return _isShowing;
        }
        set {
            if(_isShowing != value) {
                LogViewer.DisableInteractive(value);
                _isShowing = value;
            }
        }
    }

    void Awake ()
    {
        backgroundTexture = ResourcesManager.Load("Images/black") as Texture;
        beforeRace = FindObjectOfType<BeforeRaceManager>();
    }

    public void SetTotalHorse(int total)
    {
        resultMax = total;
    }

    void OnGUI ()
    {
        if (isShowing) {
            TestMode();
        } else {
            if (GUI.Button(new Rect(0, 0, Screen.width / 2, Screen.height / 10), "Test Mode")) {
                isShowing = true;
            }
        }
    }

    /// <summary>
    /// Sizes follow the screen: the panel is 75% of the height and each row is 1/12 of the panel.
    /// On a 1200 px tall screen that gives a 900 px panel, 75 px rows and 112.5 px race buttons.
    /// </summary>
    void TestMode ()
    {
        float height = Screen.height * 0.75f;
        float singleButtonHeight = height / 12;
        Rect boxRect = new Rect(0, 0, Screen.width, height);

        GUI.backgroundColor = Color.white;
        GUI.contentColor = Color.green;

        if (backgroundTexture != null) {
            GUI.DrawTexture(boxRect, backgroundTexture);
        }

        GUILayout.BeginArea(boxRect);

        GUILayout.Label("Set place", GUILayout.Height(singleButtonHeight));
        // Each place button sets From and To to the same value, which fixes a single finishing
        // place.
        if (GUILayout.Button("First Place", GUILayout.Height(singleButtonHeight))) {
            resultFrom = resultTo = 1;
        }
        if (GUILayout.Button("Second Place", GUILayout.Height(singleButtonHeight))) {
            resultFrom = resultTo = 2;
        }
        if (GUILayout.Button("Third Place", GUILayout.Height(singleButtonHeight))) {
            resultFrom = resultTo = 3;
        }
        if (GUILayout.Button("Forth Place", GUILayout.Height(singleButtonHeight))) {
            resultFrom = resultTo = 4;
        }
        if (GUILayout.Button("Fifth Place", GUILayout.Height(singleButtonHeight))) {
            resultFrom = resultTo = 5;
        }

        if (GUILayout.Button(isSpecial ? "Is Special = True" : "Is Special = False", GUILayout.Height(singleButtonHeight))) {
            isSpecial = !isSpecial;
        }

        GUILayout.Label("Current Place", GUILayout.Height(singleButtonHeight));

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(" From ", GUILayout.Height(singleButtonHeight));
        string resultStr = GUILayout.TextField(resultFrom.ToString(), GUILayout.Height(singleButtonHeight), GUILayout.Width(Screen.width / 5f));
        // TryParse sets resultFrom to 0 when the text is not a number, and no clamp runs in that
        // case. Parsed values below 1 become 1. Values above resultMax pull both ends to the cap:
        // with a cap of 9, typing 12 sets From and To to 9.
        if (int.TryParse(resultStr, out resultFrom)) {
            if(resultFrom < 1) {
                resultFrom = 1;
            } else if(resultFrom > resultMax) {
                resultFrom = resultTo = resultMax;
            }
        }
        GUILayout.Label(" To ", GUILayout.Height(singleButtonHeight));
        resultStr = GUILayout.TextField(resultTo.ToString(), GUILayout.Height(singleButtonHeight), GUILayout.Width(Screen.width / 5f));
        // To is clamped only from above and is not compared with From.
        if (int.TryParse(resultStr, out resultTo) && resultTo > resultMax) {
            resultTo = resultMax;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button(SetRacePoint("View Race"), GUILayout.Height(singleButtonHeight * 1.5f))) {
            RaceWithDebug(false, this.isSpecial, resultFrom, resultTo);
        }
        if (GUILayout.Button(SetRacePoint("Skip Race"), GUILayout.Height(singleButtonHeight * 1.5f))) {
            RaceWithDebug(true, this.isSpecial, resultFrom, resultTo);
        }
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Close", GUILayout.Height(singleButtonHeight))) {
            isShowing = false;
        }
        GUILayout.EndArea();
    }

    string SetRacePoint(string text)
    {
        if(beforeRace != null) {
            // Appends the cost, then the user's current points; a cost of 30 with 120 points gives
            // "View Race (Requirement 30/120 RP)".
            return text + string.Format(" (Requirement {0}/{1} RP)", beforeRace.MinusRP, DataManager.loginUserInfo.racePoint.point);
        }
        return text;
    }

    void RaceWithDebug(bool isSkip, bool isSpecial, int from, int to)
    {
        if(beforeRace != null) {
            // When the cost exceeds the user's points, the confirm popup opens and the panel
            // closes without sending a request.
            if(beforeRace.MinusRP > DataManager.loginUserInfo.racePoint.point) {
                beforeRace.SetConfirmPopupWindow();
                isShowing = false;
                return;
            }
        }
        // Stored because GetResult runs later as the request callback and reads it to pick the
        // scene.
        this.isSkip = isSkip;
        GameManager.DebugRaceByID(DataManager.raceID.ToString(), isSpecial, from, to, GetResult);
    }

    /// <summary>
    /// errCode is not checked; the scene is chosen from isSkip alone.
    /// </summary>
    void GetResult(string errCode)
    {
        if (!isSkip) {
            GameManager.LoadScene(Scene.GamePlay);
        } else {
            GameManager.LoadScene(Scene.RaceResultFinal);
        }
    }
}
