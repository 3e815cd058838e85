/*
 * Holds a fullscreen message with a text label, two image buttons and a background button. Each
 * button forwards to a public action that callers assign, and a null action is skipped. Start
 * connects the buttons to these forwarders, and the button images load from URLs through the image
 * cache.
 */
using UnityEngine;

public class MessageBoxFullscreen : MonoBehaviour
{
    [SerializeField]
    private UILabel textContent;
    [SerializeField]
    private UITexture icon;

    [SerializeField]
    private GUIButton button1;
    [SerializeField]
    private GUIButton button2;
    [SerializeField]
    private UITexture button1Image;
    [SerializeField]
    private UITexture button2Image;

    [SerializeField]
    private GUIButton backGroundButton;

    string urlFaceBook;
    string urlTwitter;

    public System.Action onClickBackground;
    public System.Action onClickButton1;
    public System.Action onClickButton2;

    void Start()
    {
        // The handlers are assigned rather than added, so they replace anything set on these
        // buttons before Start.
        button1.onClick = OnClickButton1;
        button2.onClick = OnClickButton2;
        backGroundButton.onClick = OnClickBackground;
    }


    public void SetContentText(string content)
    {
        textContent.text = content;
    }

    public void SetButton1Image(string url)
    {
        ModuleHandler.CacheImage.Load(button1Image, url, 0f, true);
    }

    public void SetButton2Image(string url)
    {
        ModuleHandler.CacheImage.Load(button2Image, url, 0f, true);
    }


    void OnClickBackground()
    {
        if (onClickBackground != null)
            onClickBackground();
    }

    void OnClickButton1()
    {
        if (onClickButton1 != null)
            onClickButton1();
    }


    void OnClickButton2()
    {
        if (onClickButton2 != null)
            onClickButton2();
    }
}
