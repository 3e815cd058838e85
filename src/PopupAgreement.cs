using UnityEngine;

/// <summary>
/// First-launch terms of use: shows the agreement page, and the agree button lets the title
/// screen go on to its start buttons.
/// </summary>
public class PopupAgreement : FENVELIX.Singleton<PopupAgreement>
{
    [SerializeField]
    private GUIButton agreeButton;

    public void ShowAgreement()
    {
        gameObject.SetActive(true);
        agreeButton.onClick = OnClickAgree;
        WebViewManager.Instance.Show(Define.AGREEMENT_URL_FIRST);
    }

    private void OnClickAgree()
    {
        WebViewManager.Instance.Close();
        gameObject.SetActive(false);
        IntroManager.Instance.ShowButtonStart();
    }
}
