/*
 * Handles the close and back actions of the gacha top bar.
 */
using UnityEngine;

/// <summary>
/// 
/// 牧場にいるよーのタブと、＋所持馬数と、Lv.と、名前と、『牧場』ボタンのシーンオブジェクトにアタッチしています。
/// </summary>
public class GachaTopBarMenuManager : MonoBehaviour
{
    public GUIButton closeButton = null;
    public GUIButton backBtn = null;
    
    public System.Action onCloseButtonPress = null;

    void Awake()
    {
        closeButton.onClick = OnCloseButtonPress;
    }

    void Update()
    {
        // On Android the Escape key, which is the device back key, triggers the back button's
        // action.
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (null != backBtn.onClick)
                {
                    // Called directly, so it skips GUIButton's popup and enable checks and its
                    // click sound.
                    backBtn.onClick();
                }
            }
        }
    }

    // 閉じるボタンタップ
    void OnCloseButtonPress()
    {
        // If the owner has supplied no handler, closing loads the "Farm" scene through AutoFade.
        if (onCloseButtonPress == null)
        {
			AutoFade.LoadLevel("Farm");
		}
        else
        {
            onCloseButtonPress();
        }
    }
}
