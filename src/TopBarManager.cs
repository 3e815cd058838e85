using System;
using UnityEngine;

/// <summary>
/// The top bar of a screen; its back button runs whatever the screen set in onBackButtonPress.
/// </summary>
public class TopBarManager : FENVELIX.Singleton<TopBarManager>
{
    public Action onBackButtonPress;

    [SerializeField]
    private GUIButton backButton;

    void Start()
    {
        backButton.onClick = OnClickBack;
    }

    private void OnClickBack()
    {
        if (onBackButtonPress != null)
        {
            onBackButtonPress();
        }
    }
}
