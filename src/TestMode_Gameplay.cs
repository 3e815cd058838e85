/*
 * Draws an IMGUI debug menu: a root button toggles active_TestMode, and while the menu is on, its
 * buttons stack downward from rectRoot, each moving y down by paddingLine before it is drawn. The
 * menu changes game speed through Time.timeScale, opens a sound panel in portrait only, toggles a
 * static horse-name flag, replays the scene, or jumps to the end state. While the menu is off,
 * every OnGUI pass calls HideTestMode.
 */
using UnityEngine;

partial class TestMode_Gameplay : MonoBehaviour
{
    bool active_TestMode;
    public static bool showHorseName;
    bool showChangeStateGame;
    public Color color = Color.white;
    //Khoảng cách giữa các button
    float buttonWidth = 250f;
    /// <summary>
    /// Screen.height is read once, when the component is created, so the buttons do not resize if
    /// the resolution changes later.
    /// </summary>
    float buttonHeight = Screen.height * .045f;
    /// <summary>
    /// Button height plus a 2-pixel gap; with Screen.height at 1000, buttons are 45 high and sit 47
    /// apart.
    /// </summary>
    float paddingLine = Screen.height * .045f + 2;
    float lableExpanWidth = 10f;
    float spaceWidth = 5f;

    void CloseOther()
    {
    }

    void HideTestMode()
    {
        active_TestMode = false;
        CloseOther();
    }
    void Update()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnGUI()
    {

        if (Screen.width >= 960)
        {
        }

        GUI.depth = 0;
        GUI.contentColor = Color.white;
        // Tints the backgrounds of all buttons drawn after this line black.
        GUI.backgroundColor = new Color(0, 0, 0, 255);

        Rect rectRoot = new Rect(spaceWidth, spaceWidth, buttonWidth, buttonHeight);


        if (GUI.Button(rectRoot, active_TestMode ? "Hide Test Mode" : "Show Test Mode"))
        {
            active_TestMode = !active_TestMode;
        }

        // Add Debug Menu
        rectRoot = new Rect(spaceWidth + 10f, spaceWidth, buttonWidth - 10, buttonHeight);

        if (active_TestMode)
        {
            DrawButton(ref rectRoot, ref showChangeStateGame, "Change Speed");
            if (showChangeStateGame)
            {
                Rect rectSubButton;
                DrawLable(ref showChangeStateGame, rectRoot, out rectSubButton);
                // The label rect is half the root width, and widening it by 1.5 makes the
                // sub-buttons three quarters of that width, so a width of 240 becomes 120 and then
                // 180.
                rectSubButton.width = rectSubButton.width * 1.5f;
                if (GUI.Button(rectSubButton, "x2"))
                {
                    // Speed changes compound: 1 becomes 2 and then 4, and /2 from 1 gives 0.5.
                    Time.timeScale *= 2;
                }

                rectSubButton.y += paddingLine;
                if (GUI.Button(rectSubButton, "/2"))
                {
                    Time.timeScale /= 2;
                }

                rectSubButton.y += paddingLine;
                if (GUI.Button(rectSubButton, "Reset"))
                {
                    Time.timeScale = 1;
                }
            }
            // Shown only while the screen is taller than it is wide.
            if (Screen.width < Screen.height)
            {
                rectRoot.y += paddingLine;
                if (GUI.Button(rectRoot, "Setting Sound"))
                {
                    DebugSoundRace.Instance.Show();
                }
            }
            rectRoot.y += paddingLine;
            if (GUI.Button(rectRoot, "Show focusing horse name"))
            {
                showHorseName = !showHorseName;
            }

            rectRoot.y += paddingLine;

            if (GUI.Button(rectRoot, "Replay"))
            {

                // Reloads the current scene by name; Time.timeScale is global and survives the
                // reload, so any changed speed carries into the replay.
                Application.LoadLevel(Application.loadedLevelName);
            }

            rectRoot.y += paddingLine;
            if (GUI.Button(rectRoot, "Skip Scene"))
            {
                GamePlay.Instance.ChangeState(GameState.EndGame);
            }
            ShowDrawOthers(rectRoot);
        }
        else
        {
            HideTestMode();
        }
    }

    void ShowDrawOthers(Rect rect)
    {

    }

    void DrawLable(ref bool boolParameter, Rect rect, out Rect rectSubButton)
    {
        // Shows the current speed right of the section button; sub-buttons stack below it.
        rectSubButton = new Rect(rect.x + rect.width + spaceWidth, rect.y, rect.width / 2, rect.height);
        GUI.Label(rectSubButton, "x" + Time.timeScale);
        rectSubButton.y += paddingLine;
    }

    Rect DrawRect(Rect parentRect, int index)
    {
        return new Rect(0, 0, buttonWidth, buttonHeight);
    }

    Rect GetNewRectButton(Rect rectRoot, Rect rectButton, ref bool isFullScreen)
    {
        // Once y passes the bottom of the screen, the flag latches and every later call moves the
        // button up instead of down; the first such call places it one padding above the root's y,
        // so a root at 800 with padding 47 gives 753.
        if (rectButton.y > Screen.height || isFullScreen)
        {
            if (!isFullScreen)
            {
                isFullScreen = true;
                rectButton.y = (rectRoot.y = rectRoot.y - paddingLine);
            }
            else
            {
                rectButton.y -= paddingLine;
            }
        }
        else
        {
            rectButton.y += paddingLine;
        }
        return rectButton;
    }

    void DrawButton(ref Rect rect, ref bool boolParameter, ref bool varAlwayTrue, string text, bool isFist)
    {
        DrawButton(ref rect, ref boolParameter, text, isFist);
        varAlwayTrue = true;
    }


    void DrawButton(ref Rect rect, ref bool boolParameter, string text)
    {
        rect.y += paddingLine;
        // "<<" marks an open section and ">>" a closed one.
        if (GUI.Button(rect, boolParameter ? "<< " + text : ">> " + text))
        {
            boolParameter = !boolParameter;
        }
    }

    void DrawButton(ref Rect rect, ref bool boolParameter, string text, bool isFist)
    {
        bool oldValue = boolParameter;
        // When isFist is true, the button is drawn at rect's current y without moving down.
        if (!isFist)
        {
            rect.y += paddingLine;
        }
        if (GUI.Button(rect, boolParameter ? "<< " + text : ">> " + text))
        {
            boolParameter = !boolParameter;
            if (boolParameter == oldValue)
            {
                boolParameter = !boolParameter;
            }
        }
    }
}
