using System;
using UnityEngine;

/// <summary>
/// Two-button dialog about the graphics setting; each button runs the action it was given.
/// </summary>
public class PopupConfirmSetting : FENVELIX.Singleton<PopupConfirmSetting>
{
    [SerializeField]
    private UILabel messageLabel;
    [SerializeField]
    private GUIButton okButton;
    [SerializeField]
    private GUIButton cancelButton;

    public void ShowMessageBoxSeting(string message, Action onOk, Action onCancel)
    {
        messageLabel.text = message;
        okButton.onClick = onOk;
        cancelButton.onClick = onCancel;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
