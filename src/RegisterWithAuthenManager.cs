using UnityEngine;

/// <summary>
/// The data take-over window: which of its email and code buttons are shown follows the
/// account's email verification state.
/// </summary>
public class RegisterWithAuthenManager : MonoBehaviour
{
    public bool IsOnlyShowNotify;
    public bool IsResendCurrentCode;

    [SerializeField]
    private GameObject sendCodeToEmailButton;
    [SerializeField]
    private GameObject emailButton;
    [SerializeField]
    private GameObject authenCodeButton;

    public void SetSendCodeToEmailButton(bool active)
    {
        sendCodeToEmailButton.SetActive(active);
    }

    public void SetEmailButtonActive(bool active)
    {
        emailButton.SetActive(active);
    }

    public void SetButtonAuthemCodeActive(bool active)
    {
        authenCodeButton.SetActive(active);
    }
}
