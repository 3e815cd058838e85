/*
 * Only on Android and iPhone, opens the news page in the web view, with the login user's token
 * appended to the news URL.
 */
using UnityEngine;

public class NewsButton : GUIButton {

	public override void OnButtonPress()
    {
        Debug.Log("show webview");
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            WebViewManager.Instance.Show(Define.NEWS_URL + DataManager.loginUserInfo.token, true, false, false, string.Empty);
	}
}
