/*
 * Shows one navigation speech bubble. DisplayInfo picks the buttons for a "text" or "confirm"
 * entry, fills in horse placeholders and starts the OnShowMessage coroutine that lays out and
 * reveals the label. Button handlers check the shared NaviPatternBase flags, then drive
 * NaviManager to advance a step or jump to the label named in the entry's parameters. An accepted
 * press removes the "NaviMessenger" back-button key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NaviMessage : NaviGUIBase {

    /// <summary>
    /// on finish call text action
    /// </summary>
    public System.Action onFinishText;

    [SerializeField]
    protected UILabel characterName;

    [SerializeField]
    protected UILabel messageLabel;

    [SerializeField]
    protected UIButton yesButton;

    [SerializeField]
    protected UIButton noButton;

    [SerializeField]
    protected UIButton yesCenterButton;

    [SerializeField]
    protected UITexture yesCenterImage;

    /// <summary>
    /// Set by a center press so OnShowMessage does not show the center image again after the press.
    /// </summary>
    private bool isPressCenterBtn = false;

    /// <summary>
    /// The text shown, after placeholder replacement; it keeps the previous entry's value when
    /// caseName matches neither case.
    /// </summary>
    private string message;

    private NaviEntity data;

    private static Dictionary<string, int> apl;

    void Start()
    {
        Debug.Log(messageLabel.height);
    }

    /// <summary>
    /// Displays the info.
    /// </summary>
    /// <param name="naviData">Navi data.</param>
    public void DisplayInfo(NaviEntity naviData,string character)
    {
        data = naviData;

        switch (data.caseName)
        {
            case "text":
                message = data.parameters["text"].ToString();
                yesButton.gameObject.SetActive(false);
                noButton.gameObject.SetActive(false);
                yesCenterButton.gameObject.SetActive(true);
                if (yesCenterImage != null)
                    yesCenterImage.gameObject.SetActive(true);
                yesCenterButton.onClick.Add(new EventDelegate(OnYesCenterButtonPress));

                // Registers the center-press handler under the "NaviMessenger" key; the accepting
                // press handlers remove that key again.
                ScriptBackButtonManager.AddHigherPriorityFunction("NaviMessenger", OnYesCenterButtonPress);
                break;
            case "confirm":
                message = data.parameters["cfm_message"].ToString();
                yesButton.gameObject.SetActive(true);
                noButton.gameObject.SetActive(true);
                yesButton.onClick.Add(new EventDelegate(OnYesButtonPress));
                noButton.onClick.Add(new EventDelegate(OnNoButtonPress));
                // Confirm entries advance only through yes or no, so center click handlers are
                // cleared.
                yesCenterButton.onClick.Clear();
                if (yesCenterImage != null)
                    yesCenterImage.gameObject.SetActive(false);
                break;
        }
        if (characterName != null && character != null)
            characterName.text = character;
        // Placeholders must be replaced before the coroutine copies message into the label.
        ReplaceParameters();
        StartCoroutine(OnShowMessage());
    }

    /// <summary>
    /// Raises the show message event.
    /// </summary>
    public virtual IEnumerator OnShowMessage()
    {
        isPressCenterBtn = false;
        if (yesCenterImage != null)
            yesCenterImage.gameObject.SetActive(false);
        messageLabel.gameObject.SetActive(false);
        messageLabel.text = message;
        // Turns the two-character sequence backslash-n in the data into real line breaks.
        messageLabel.text = messageLabel.text.Replace("\\n", "\n");
        // Runs with the final text in place so overrides can size the background from the label
        // height; NaviManager then repositions the active pattern.
        UpdateBackground();
        NaviManager.Instance.UpdateGUI();
        messageLabel.gameObject.SetActive(true);
        int stringIndex = 0;

        // In skip mode the full text is already set, so this adds only a 0.2 second pause before
        // the finishing steps.
        if (NaviPatternBase.isSkip)//manual call
        {
            while (stringIndex < message.Length)
            {
                stringIndex++;
                messageLabel.text = message;
                messageLabel.text = messageLabel.text.Replace("\\n", "\n");
            }
            yield return new WaitForSeconds(0.2f);
        }

        // The tap prompt appears only if the center button was not pressed while the text was
        // being shown.
        if (!isPressCenterBtn && yesCenterImage != null)
            yesCenterImage.gameObject.SetActive(true);

        if (onFinishText != null && NaviPatternBase.isSkip)
        {
            onFinishText();
        }
    }

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="pos">Position.</param>
    public void SetPosition(Vector3 pos)
    {
        gameObject.transform.localPosition = pos;
    }

    /// <summary>
    /// Raises the yes button pressed event.
    /// </summary>
    public void OnYesButtonPress()
    {
        if (isDisable)
        {
            return;
        }
        
        // canGoNext is false while NaviManager waits inside its delayed GotoNextStep, so presses
        // during that wait are dropped.
        if (!NaviPatternBase.canGoNext)
		 {
             return;
         }

        yesButton.GetComponent<UIButton>().isEnabled = true;
        Debug.Log(data.caseName);
        if (data.caseName == "confirm")
        {
            // Jumps to the label named by the entry's cfm_yes parameter, then disables the yes
            // button against further presses.
            NaviManager.Instance.GotoLabel(data.parameters["cfm_yes"].ToString());
            if (yesButton.GetComponent<UIButton>().isEnabled)
            {
                yesButton.GetComponent<UIButton>().isEnabled = false;
            }
        }
        ScriptBackButtonManager.Remove("NaviMessenger");
    }

    /// <summary>
    /// Raises the no button pressed event.
    /// </summary>
    public void OnNoButtonPress()
    {
        if (isDisable)
        {
            return;
        }
        
        if (!NaviPatternBase.canGoNext)
        {
            return;
        }
        Debug.Log(data.caseName);
        if (data.caseName == "confirm")
        {
            NaviManager.Instance.GotoLabel(data.parameters["cfm_no"].ToString());
        }
        ScriptBackButtonManager.Remove("NaviMessenger");
    }

    /// <summary>
    /// Ons the yes center button press.
    /// </summary>
    public void OnYesCenterButtonPress()
    {
        // These two steps run before the guards, so the prompt image hides even when the press is
        // then ignored.
        isPressCenterBtn = true;
        if (yesCenterImage != null)
            yesCenterImage.gameObject.SetActive(false);
       
        if (isDisable)
        {
            return;
        }
        
        if (!NaviPatternBase.canGoNext)
        {
            return;
        }

        if (!NaviPatternBase.enableClick)
        {
            return;
	    }
        // Advances through NaviManager's coroutine, which clears canGoNext until the pattern has
        // moved to the next step.
        NaviManager.Instance.GotoNextStep();
        ScriptBackButtonManager.Remove("NaviMessenger");
        
    }

    /// <summary>
    /// Disable this instance.
    /// </summary>
    public override void Disable()
    {
        base.Disable();
    }

    /// <summary>
    /// Replaces the parameters.
    /// </summary>
    public override void ReplaceParameters()
    {
        if (DataManager.selectedHorse != null && message != null)
        {
            // The horse name placeholder is accepted with full-width angle brackets, ASCII angle
            // brackets or square brackets; the card name only in the last two forms.
            message = message.Replace("＜HorseName＞", DataManager.selectedHorse.name);
            message = message.Replace("<HorseName>", DataManager.selectedHorse.name);
            message = message.Replace("[HorseName]", DataManager.selectedHorse.name);

            message = message.Replace("<HorseCardName>", DataManager.selectedHorse.partner_name);
            message = message.Replace("[HorseCardName]", DataManager.selectedHorse.partner_name);
        }
    }

    /// <summary>
    /// Raises the back from log event.
    /// </summary>
    public void OnBackFromLog()
    {
        NaviManager.Instance.BackToNormalLog();
    }

    /// <summary>
    /// Adds the center button event.
    /// </summary>
    public void AddCenterButtonEvent(EventDelegate call)
    {
        // Clearing first leaves exactly one handler; NaviManager uses this to restore the center
        // press after returning from the log view.
        yesCenterButton.onClick.Clear();
        yesCenterButton.onClick.Add(call);
    }

    /// <summary>
    /// Need to be used in lap time condition
    /// </summary>
    public override void HideYesCenterButton()
    {
        // Called by NaviPattern1 when older bubbles move into the history scroll, so they no
        // longer show the tap prompt.
        yesCenterImage.gameObject.SetActive(false);
    }
}
