/*
 * Runs one shared popup that shows one of three sub-boxes: a single-button box with an optional
 * character, a yes/no box for plain and purchase prompts, and a yes/no box with a character.
 * Instance finds the popup in the scene by name or builds it from resources under the UI root,
 * then resets it through SetDefaultValues. Every Show overload ends in the five-callback Show or
 * in ShowWithCharacter. These store the given actions over the defaults and activate the matching
 * sub-box. The button handlers run a stored action only while the static isShowing is true, and
 * Hide clears isShowing, deactivates the popup and restores the defaults for the next call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBoxCommon : MonoBehaviour
{
    /// <summary>
    /// Because this is static, the guard is shared by every MessageBoxCommon in the scene. Each
    /// Show path sets it, and only Hide clears it.
    /// </summary>
    public static bool isShowing = false;

    public enum MessageType
    {
        YES_NO, YES, PURCHASE, MAINTAIN, YES_NO_CHARACTER
    }

    public enum MessagePos
    {
        TOP, MIDDLE, BOTTOM
    }

    public delegate void OnClickButton();

    /// <summary>
    /// Each action defaults to Hide in SetDefaultValues, and a Show call overwrites only the ones
    /// it receives as non-null.
    /// </summary>
    public System.Action OnClickYes = null;
    public System.Action OnClickNo = null;
    public System.Action OnClickOutside = null;

    MessageBoxFullscreen messageFullScreen;

    /// <summary>
    /// The fullscreen box is built on first access as a child of this popup and reused afterwards.
    /// </summary>
    public MessageBoxFullscreen messageBoxFullScreen
    {
        get
        {
            if(messageFullScreen == null)
            {
                messageFullScreen = createMessageBoxFullscreen();
            }

            return messageFullScreen;
        }
    }

    [SerializeField]
    float simpleMessageBoxPosition = 225f;

    public MessageBoxSimple messageBoxSimple;
    public MessageBoxYesNo messageBoxYesNo;
    public MessageBoxYesNoCharacter messageBoxYesNoCharacter;

    [SerializeField]
    private UIButton buttonYes;
    [SerializeField]
    private UIButton buttonYesPurchase;
    [SerializeField]
    private UIButton buttonNo;
    [SerializeField]
    private UIButton buttonOutside;
    [SerializeField]
    private string defaultCharName;

    private static MessageBoxCommon instance = null;

    public static MessageBoxCommon Instance
    {
        get
        {
            if (instance == null)
            {
                // A popup already in the scene under this exact name is reused. Otherwise the
                // prefab is instantiated and given that name so later lookups find it. It is
                // parented to the UI root, pushed to z -2000 and left inactive until a Show call.
                GameObject messageBoxCommon = GameObject.Find("MessageBoxCommon");
                if (messageBoxCommon == null)
                {
                    messageBoxCommon = Instantiate(ResourcesManager.Load("MessageBoxCommon", true)) as GameObject;
                    messageBoxCommon.name = "MessageBoxCommon";
                    messageBoxCommon.transform.parent = UIRoot.Instance.transform;
                    messageBoxCommon.transform.localPosition = new Vector3(0f, 0f, -2000f);
                    messageBoxCommon.transform.localScale = Vector3.one;
                    messageBoxCommon.gameObject.SetActive(false);
                    ScriptLongLoadingManager.Instance.StartGridOffAnimation(1f);
                }
                instance = messageBoxCommon.GetComponent<MessageBoxCommon>();
                // Defaults are applied on first access, whichever way the object was found.
                instance.SetDefaultValues();
            }
            return instance;
        }

    }

    /// <summary>
    /// Picks the no-then-yes button layout once, when the object starts.
    /// </summary>
    void Start()
    {
        SetButtonTemplate(MessageBoxYesNo.Template.NoYes);
    }

    MessageBoxFullscreen createMessageBoxFullscreen()
    {
        GameObject msgObj = Instantiate(ResourcesManager.Load("MessageBoxFullscreen", true)) as GameObject;
        msgObj.name = "MessageBoxFullscreen";
        msgObj.transform.parent = transform;
        msgObj.transform.localPosition = Vector3.zero;
        msgObj.transform.localScale = Vector3.one;

        return msgObj.GetComponent<MessageBoxFullscreen>();
    }

    void SetDefaultValues()
    {
        messageBoxSimple.transform.localPosition = Vector3.zero;
        messageBoxYesNoCharacter.transform.localPosition = Vector3.zero;
        messageBoxYesNo.transform.localPosition = Vector3.zero;
        messageBoxYesNo.titleText.text = TextDefine.LABEL_DEFAULT_MESSAGE_BOX_TITLE;
        GetComponent<UIPanel>().alpha = 1f;

        // Resetting the actions to Hide means a button pressed after a Show that passed nulls
        // still closes the box.
        OnClickYes = Hide;
        OnClickNo = Hide;
        OnClickOutside = Hide;

        messageBoxYesNo.SwitchType(MessageType.YES_NO);
    }

    //YES - NO
    public void Show(MessageType type, string message, System.Action onNoButton, System.Action onYesButton, System.Action onCloseButton,string NoButtonLabel,string YesButtonLabel)
    {
        Show(type, message,
           onNoButton, onYesButton, onCloseButton);
    }

    public void Show(MessageType type, string message)
    {
        Show(type, message, null, null, null);
    }

    //YES ONLY
    public void Show(string message, System.Action onclick)
    {
        Show(MessageType.YES, message, onclick, onclick, onclick);
    }

    public void Show(string message)
    {
        Show(MessageType.YES, message, null, null, null);
    }

    public void Show(MessageType type, string message,
                    System.Action onNoButton, System.Action onYesButton, System.Action onCloseButton, string characterUrl, string characterName, MessagePos boxPos)
    {
        // This overload replaces onNoButton and onCloseButton with Hide, so only onYesButton
        // reaches the box.
        ShowWithCharacter(type, message,
            Hide, onYesButton, Hide, characterUrl, characterName, boxPos);
    }

    public void Show(MessageType type, string message,
                    System.Action onNoButton, System.Action onYesButton, System.Action onCloseButton, string characterUrl)
    {
        // Passes an empty name rather than null, so the setup methods show an empty name instead
        // of falling back to the main character name.
        ShowWithCharacter(type, message, onNoButton, onYesButton, onCloseButton, characterUrl, string.Empty, MessagePos.MIDDLE);
    }

    void SetButtonTemplate(MessageBoxYesNo.Template templateIndex)
    {
        messageBoxYesNo.SetButtonTemplate(templateIndex);
    }

    public void SetYesButtonText(string text)
    {
        messageBoxYesNo.SetYesButtonText(text);
    }

    public void SetNoButtonText(string text)
    {
        messageBoxYesNo.SetNoButtonText(text);
    }

    public void SetPurchaseIcon(Texture tex)
    {
        messageBoxYesNo.SetCurrencyIcon(tex);
    }

    public void SetPurchaseValue(string value)
    {
        messageBoxYesNo.SetValuePurchase(value);
    }

    public void SetPurchaseCurrency(string value)
    {
        messageBoxYesNo.SetCurrencyText(value);
    }

    public void SetYesNoMessageContent(string content)
    {
        messageBoxYesNo.SetYesNoMessageContent(content);
    }

    public void SetSpecialComponent(Transform obj)
    {
        messageBoxYesNo.SetSpecialComponent(obj);
    }

    public void SetTitleText(string title)
    {
        messageBoxYesNo.titleText.text = title;
    }

    public void Show()
    {
        // Registers the shared instance with the popup camera when one exists; otherwise it
        // registers this object.
        if (instance == null)
            ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
        else
            ScriptCameraPopup.Instance.AddToCamera(MessageBoxCommon.instance.gameObject);
        isShowing = true;
        gameObject.SetActive(true);
        GetComponent<UIPanel>().alpha = 1f;
    }

    public void Show(MessageType type, string textContent,
                     System.Action onNoButton, System.Action onYesButton, System.Action onCloseButton)
    {
        if (instance == null)
            ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
        else
            ScriptCameraPopup.Instance.AddToCamera(MessageBoxCommon.instance.gameObject);
        
		isShowing = true;
        // A fade still running would keep changing alpha, so the tween is switched off before
        // alpha is forced to 1.
        GetComponent<TweenAlpha>().enabled = false;
        gameObject.SetActive(true);
        GetComponent<UIPanel>().alpha = 1f;

        // A null argument keeps whatever action is stored, which is Hide after a reset. For
        // example, Show(type, text) closes on any button.
        if (onYesButton != null)
            OnClickYes = onYesButton;
        if (onNoButton != null)
            OnClickNo = onNoButton;
        if (onCloseButton != null)
            OnClickOutside = onCloseButton;

        // YES_NO_CHARACTER and MAINTAIN match no case here, so they activate the popup with its
        // actions set but prepare no sub-box.
        switch (type)
        {
            case MessageType.YES_NO:
                SetupYesNo(textContent);
                break;
            case MessageType.YES:
                SetupYes(textContent, null, null, MessagePos.MIDDLE);
                break;
            case MessageType.PURCHASE:
                SetupPurchase(textContent);
                break;
        }
    }

    public void ShowWithCharacter(MessageType type, string textContent,
                                 System.Action onNoButton, System.Action onYesButton, System.Action onCloseButton,
                                 string characterUrl, string characterName, MessagePos boxPos)
    {
        if (instance == null)
            ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
        else
            ScriptCameraPopup.Instance.AddToCamera(MessageBoxCommon.instance.gameObject);
		isShowing = true;
        gameObject.SetActive(true);
        GetComponent<UIPanel>().alpha = 1f;

        if (onYesButton != null)
            OnClickYes = onYesButton;
        if (onNoButton != null)
            OnClickNo = onNoButton;
        if (onCloseButton != null)
            OnClickOutside = onCloseButton;

        // Unlike the five-callback Show, this switch handles YES_NO_CHARACTER and passes character
        // data to the single-button box. MAINTAIN still prepares no sub-box.
        switch (type)
        {
            case MessageType.YES_NO:
                SetupYesNo(textContent);
                break;
            case MessageType.YES:
                SetupYes(textContent, characterUrl, characterName, boxPos);
                break;
            case MessageType.PURCHASE:
                SetupPurchase(textContent);
                break;
            case MessageType.YES_NO_CHARACTER:
                SetUpYesNoCharacter(textContent, characterUrl, characterName);
                break;
        }
    }

    void SetupYes(string textContent, string characterUrl, string characterName, MessagePos pos)
    {
        //for case MessageBox with 1 buttonYes only
        messageBoxYesNo.gameObject.SetActive(false);
        // Exactly one sub-box is left active: each Setup method switches the other two off.
        messageBoxYesNoCharacter.gameObject.SetActive(false);
        messageBoxSimple.gameObject.SetActive(true);
        messageBoxSimple.SetTextContent(textContent);

        // An empty URL leaves the character texture from the previous call in place.
        if (!string.IsNullOrEmpty(characterUrl))
        {
            messageBoxSimple.SetCharacterUrlImage(characterUrl);
        }

        // Only null falls back to the main character name; an empty string is shown as it is.
        if (characterName != null)
            messageBoxSimple.SetCharacterName(characterName);
        else
            messageBoxSimple.SetCharacterName(TextDefine.MAIN_CHARACTER_NAME);

        // TOP and BOTTOM place the box 300 units above or below centre.
        switch (pos)
        {
            case MessagePos.TOP:
                messageBoxSimple.transform.localPosition = new Vector3(0, 300, 0);
                break;
            case MessagePos.MIDDLE:
                messageBoxSimple.transform.localPosition = Vector3.zero;
                break;
            case MessagePos.BOTTOM:
                messageBoxSimple.transform.localPosition = new Vector3(0, -300, 0);
                break;
        }

        // With a single button, tapping outside or pressing back does the same as Yes.
        if (OnClickYes != null)
        {
            OnClickOutside = OnClickYes;
        }
		// The handler is registered under the key that Hide removes, so the back button routes to
		// OnClickBackgroundButton while the box is up.
		ScriptBackButtonManager.AddHighestPriorityFunction ( "DefaultMessageBox", OnClickBackgroundButton);
    }

    void SetUpYesNoCharacter(string characterTextContext, string characterUrl, string characterName)
    {
        messageBoxYesNo.gameObject.SetActive(false);
        messageBoxSimple.gameObject.SetActive(false);
        messageBoxYesNoCharacter.gameObject.SetActive(true);

        messageBoxYesNoCharacter.SetTextContent(characterTextContext);


        if (characterName != null)
            messageBoxYesNoCharacter.SetCharacterName(characterName);
        else
            messageBoxYesNoCharacter.SetCharacterName(TextDefine.MAIN_CHARACTER_NAME);

        messageBoxYesNoCharacter.SetCharacterUrlImage(characterUrl);

        ScriptBackButtonManager.AddHighestPriorityFunction("DefaultMessageBox", OnClickBackgroundButton);
    }

    void SetupPurchase(string textContent)
    {
        messageBoxYesNo.gameObject.SetActive(true);
        messageBoxSimple.gameObject.SetActive(false);
        messageBoxYesNoCharacter.gameObject.SetActive(false);
        // Purchase prompts reuse the yes/no box and only switch its type.
        messageBoxYesNo.SwitchType(MessageType.PURCHASE);
        messageBoxYesNo.SetTextContent(textContent);
        ScriptBackButtonManager.AddHighestPriorityFunction("DefaultMessageBox", OnClickBackgroundButton);
    }

    void SetupYesNo(string textContent)
    {
        messageBoxYesNo.gameObject.SetActive(true);
        messageBoxSimple.gameObject.SetActive(false);
        messageBoxYesNoCharacter.gameObject.SetActive(false);
        messageBoxYesNo.SwitchType(MessageType.YES_NO);
        messageBoxYesNo.SetTextContent(textContent);
        ScriptBackButtonManager.AddHighestPriorityFunction("DefaultMessageBox", OnClickBackgroundButton);
    }

    void SetupFullscreen(string textContent)
    {
        messageBoxYesNo.gameObject.SetActive(false);
        messageBoxSimple.gameObject.SetActive(false);
        messageBoxYesNoCharacter.gameObject.SetActive(false);
        // Reading messageBoxFullScreen here creates the fullscreen box on first use.
        messageBoxFullScreen.gameObject.SetActive(true);
        messageBoxFullScreen.SetContentText(textContent);
    }

    public void Hide()
    {
        Debug.Log("hide MessageBoxCommon");
        // Clearing isShowing makes any later button click do nothing until the next Show.
        isShowing = false;
        SetInactive();
		ScriptBackButtonManager.Remove ( "DefaultMessageBox");
    }

    /// <summary>
    /// PopupManager is forced mute while this object is active and released when it is deactivated,
    /// whichever path deactivates it.
    /// </summary>
    void OnDisable()
    {
        PopupManager.ForceMute = false;
    }

    void OnEnable()
    {
        PopupManager.ForceMute = true;
    }

    void SetInactive()
    {
        // If a button handler has already deactivated this object, this block is skipped, but the
        // blur and the defaults below still run.
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
            if (MessageBoxCommon.Instance != null)
                MessageBoxCommon.Instance.gameObject.SetActive(false);
            else
                this.gameObject.SetActive(false);
        }
        
		
        ScriptCameraPopup.Instance.BlurOff();
        // Restores the positions, title, alpha, yes/no type and Hide actions for the next Show.
        SetDefaultValues();
    }

    public void OnClickYesButton()
    {
        if (!isShowing)
            return;
        if (OnClickYes != null)
        {
            // The popup is deactivated before the action runs, so an action that opens another
            // message through Show reactivates it. When the action is Hide, SetInactive finds the
            // object inactive and only clears the blur and resets the defaults.
            this.gameObject.SetActive(false);
            OnClickYes();
        }
    }

    public void OnClickNoButton()
    {
        if (!isShowing)
            return;
        if (OnClickNo != null)
        {
            this.gameObject.SetActive(false);
            OnClickNo();
        }
    }

    public void OnClickBackgroundButton()
    {
        if (!isShowing)
            return;
        if (OnClickOutside != null)
        {
            this.gameObject.SetActive(false);
            OnClickOutside();
        }
        
    }
}
