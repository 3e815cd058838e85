/*
 * Routes the top bar's back and close buttons. Each runs a handler set by other code if one is
 * assigned, and otherwise loads a scene through AutoFade: back loads the scene that SceneManager
 * reports as the last one, and close loads beforeScene.
 */
using UnityEngine;
using System;
using FENVELIX;

public class UserBattleTopBarManager : MonoBehaviour
{
    public static UserBattleTopBarManager Instance;

    public GUIButton backButton;
    public GUIButton closeButton;

    public Action onBackButtonPress;
    public Action onCloseButtonPress;
    public string beforeScene = "UserBattle";

    private void Awake()
    {
        // Wired in Awake, so the buttons and Instance are ready before any Start method runs.
        Instance = this;
        closeButton.onClick = OnCloseButtonPress;
        backButton.onClick = OnBackButtonPress;
    }

    public void Update()
    {
    }

    private void OnBackButtonPress()
    {
        if (onBackButtonPress == null)
        {
            var lastScene = Singleton<SceneManager>.Instance.GetLastScene();
            AutoFade.LoadLevel(lastScene);
        }
        else
        {
            onBackButtonPress();
        }
    }

    private void OnCloseButtonPress()
    {
        if (onCloseButtonPress == null)
        {
            AutoFade.LoadLevel(beforeScene);
        }
        else
        {
            onCloseButtonPress();
        }
    }
}
