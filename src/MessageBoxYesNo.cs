/*
 * Configures an NGUI confirmation dialog that has a No button and two alternative Yes buttons, a
 * plain one and a purchase one showing a price and a currency icon. SwitchType decides which Yes
 * button is active. The text setters write to both Yes buttons, so a label survives a later type
 * switch. Each button label is shown either as text or as a sprite, never both. The body is either
 * a plain text label or an arbitrary object placed in componentPanel.
 */
using UnityEngine;

public class MessageBoxYesNo : MonoBehaviour
{
    [SerializeField]
    private UILabel textContent;

    [SerializeField]
    private UILabel yesText;

    [SerializeField]
    private UILabel yesPurchaseText;

    [SerializeField]
    private UILabel noText;

    [SerializeField]
    private UIPanel componentPanel;

    [SerializeField]
    private UILabel priceText;

    [SerializeField]
    private UILabel currencyText;

    [SerializeField]
    private UIButton buttonYes;

    [SerializeField]
    private UIButton buttonYesPurchase;

    [SerializeField]
    private UIButton buttonNo;

    [SerializeField]
    private UITexture purchaseIcon;

    [SerializeField]
    private UISprite textSpriteYes;

    [SerializeField]
    private UISprite textSpriteNo;

    [SerializeField]
    private UISprite textSpriteYesPurchase;

    /// <summary>
    /// Names the left-to-right order of the No and Yes buttons used by SetButtonTemplate.
    /// </summary>
    public enum Template
    {
        NoYes,
        YesNo
    }

    public UILabel titleText;

    /// <summary>
    /// A button's presence is judged by its button reference before its label and sprite are
    /// touched. The sprite is hidden so the text is not drawn over it.
    /// </summary>
    public void SetYesButtonText(string text)
    {
        if (this.buttonYes != null)
        {
            this.yesText.text = text;
            this.textSpriteYes.gameObject.SetActive(false);
        }
        if (this.buttonYesPurchase != null)
        {
            this.textSpriteYesPurchase.gameObject.SetActive(false);
            this.yesPurchaseText.text = text;
        }
    }

    /// <summary>
    /// Mirror of SetYesButtonText: the label is emptied and the sprite named by the argument is
    /// shown in its place.
    /// </summary>
    public void SetYesButtonSprite(string text)
    {
        if (this.buttonYes != null)
        {
            this.yesText.text = string.Empty;
            this.textSpriteYes.gameObject.SetActive(true);
            this.textSpriteYes.spriteName = text;
        }
        if (this.buttonYesPurchase != null)
        {
            this.yesPurchaseText.text = string.Empty;
            this.textSpriteYesPurchase.gameObject.SetActive(true);
            this.textSpriteYesPurchase.spriteName = text;
        }
    }

    /// <summary>
    /// No-button counterpart of SetYesButtonText; it hides the sprite so only the text label shows.
    /// </summary>
    public void SetNoButtonText(string text)
    {
        if (this.buttonNo != null)
        {
            this.noText.text = text;
            this.textSpriteNo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// No-button counterpart of SetYesButtonSprite: the label is emptied and the named sprite is
    /// shown instead.
    /// </summary>
    public void SetNoButtonSrpite(string text)
    {
        if (this.buttonNo != null)
        {
            this.noText.text = string.Empty;
            this.textSpriteNo.spriteName = text;
            this.textSpriteNo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the text body and hides componentPanel. This replaces any object placed earlier with
    /// SetSpecialComponent.
    /// </summary>
    public void SetYesNoMessageContent(string content)
    {
        this.textContent.text = content;
        this.textContent.gameObject.SetActive(true);
        this.componentPanel.gameObject.SetActive(false);
    }

    public void SetCurrencyText(string content)
    {
        this.currencyText.text = content;
    }

    /// <summary>
    /// Reparents obj into componentPanel and resets its scale to one and position to zero, so it
    /// sits at the panel centre. It does not activate the panel, and a later SetYesNoMessageContent
    /// call hides it.
    /// </summary>
    public void SetSpecialComponent(Transform obj)
    {
        obj.parent = this.componentPanel.transform;
        obj.localScale = Vector3.one;
        obj.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Slot a is the left position (x -145) and slot b the right (x 145); both sit at y -145. NoYes
    /// puts No on the left. YesNo and any other value put it on the right. Both Yes buttons always
    /// share one slot, since only one is active at a time.
    /// </summary>
    public void SetButtonTemplate(Template templateIndex)
    {
        Vector3 a = new Vector3(-145f, -145f, 0f);
        Vector3 b = new Vector3(145f, -145f, 0f);
        switch (templateIndex)
        {
            case Template.NoYes:
                this.buttonNo.transform.localPosition = a;
                this.buttonYes.transform.localPosition = b;
                this.buttonYesPurchase.transform.localPosition = b;
                break;
            case Template.YesNo:
                this.buttonNo.transform.localPosition = b;
                this.buttonYes.transform.localPosition = a;
                this.buttonYesPurchase.transform.localPosition = a;
                break;
            default:
                this.buttonNo.transform.localPosition = b;
                this.buttonYes.transform.localPosition = a;
                this.buttonYesPurchase.transform.localPosition = a;
                break;
        }
    }

    public void SetCurrencyIcon(Texture tex)
    {
        this.purchaseIcon.mainTexture = tex;
    }

    public void SetValuePurchase(string value)
    {
        this.priceText.text = value;
    }

    public void SetTextContent(string content)
    {
        this.textContent.text = content;
    }

    /// <summary>
    /// Only YES_NO and PURCHASE change the buttons. Any other type leaves their active states as
    /// they were. Both handled types keep the No button visible.
    /// </summary>
    public void SwitchType(MessageBoxCommon.MessageType type)
    {
        switch (type)
        {
            case MessageBoxCommon.MessageType.YES_NO:
                this.buttonYes.gameObject.SetActive(true);
                this.buttonYesPurchase.gameObject.SetActive(false);
                this.buttonNo.gameObject.SetActive(true);
                break;
            case MessageBoxCommon.MessageType.PURCHASE:
                this.buttonYes.gameObject.SetActive(false);
                this.buttonYesPurchase.gameObject.SetActive(true);
                this.buttonNo.gameObject.SetActive(true);
                break;
        }
    }
}
