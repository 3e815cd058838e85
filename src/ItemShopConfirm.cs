/*
 * Reusable purchase confirmation popup. Show fills the labels and displays either the Yes/Cancel
 * pair or a single centered Yes. It then binds the button actions, falling back to Hide when a
 * callback is null. The cancel action is also registered under "ConfirmBuy" as the top-priority
 * back-button handler, and Hide removes it. While the popup is enabled, PopupManager.ForceMute is
 * held true.
 */
using UnityEngine;

public class ItemShopConfirm : MonoBehaviour 
{
    public enum MessageType
    {
        YES_NO,
        YES
    }

    [SerializeField]
    private UILabel lblContent;
    [SerializeField]
    private UILabel lblTitle;
    [SerializeField]
    private GUIButton btnCancel;
    [SerializeField]
    private GUIButton btnYes;
    [SerializeField]
    private GUIButton btnYesCenter;
    public System.Action defaultOnPress;

    public void Show(MessageType type, string title, string message, System.Action onNoButton, System.Action onYesButton)
    {
        defaultOnPress = Hide;
        this.gameObject.SetActive(true);
        lblContent.text = message;
        lblTitle.text = title;
        switch(type){
            case MessageType.YES_NO:
                btnYesCenter.gameObject.SetActive(false);
                btnYes.gameObject.SetActive(true);
                btnCancel.gameObject.SetActive(true);
                break;
            case MessageType.YES:
                btnYesCenter.gameObject.SetActive(true);
                btnYes.gameObject.SetActive(false);
                btnCancel.gameObject.SetActive(false);
                break;
        }
        // A non-null callback replaces Hide entirely, so that button no longer closes the popup by
        // itself.
        btnYesCenter.onClick = (onYesButton == null) ? defaultOnPress : onYesButton;
        btnYes.onClick = (onYesButton == null) ? defaultOnPress : onYesButton;
        btnCancel.onClick = (onNoButton == null) ? defaultOnPress : onNoButton;
        // The back button runs exactly what Cancel runs, including the Hide fallback.
        ScriptBackButtonManager.AddHighestPriorityFunction("ConfirmBuy", btnCancel.onClick);
    }

    public void Hide()
    {   
        ScriptBackButtonManager.Remove("ConfirmBuy");
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        PopupManager.ForceMute = true;
    }

    void OnDisable()
    {
        PopupManager.ForceMute = false;
    }
}
