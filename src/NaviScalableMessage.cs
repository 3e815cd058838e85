/*
 * Sizes a message bubble's background from its label height and places the yes/no buttons and tap
 * prompt relative to that background.
 */
using UnityEngine;

public class NaviScalableMessage : NaviMessage
{
    [SerializeField]
    private UITexture background;

    /// <summary>
    /// The top offset.
    /// </summary>
    [SerializeField]
    private int topOffset = 170;

    /// <summary>
    /// The height of the button.
    /// </summary>
    [SerializeField]
    private int buttonHeight = 100;

    /// <summary>
    /// The button offset y.
    /// </summary>
    [SerializeField]
    private float buttonOffsetY = 80.0f;

	void Start()
	{
	}
	
    /// <summary>
    /// Updates the background.
    /// </summary>
    public override void UpdateBackground()
    {
        if (yesButton.gameObject.activeSelf && noButton.gameObject.activeSelf)
        {
            
            // With default field values and a 60-unit label: 170 + 100 + 60 = 330, and both
            // buttons land at y = -330 + 100 + 80 = -150.
            background.height = topOffset + buttonHeight + messageLabel.height;

            Vector3 buttonPosition = yesButton.transform.localPosition;
            buttonPosition.y = -background.height + buttonHeight + buttonOffsetY;
            yesButton.transform.localPosition = buttonPosition;
            buttonPosition = noButton.transform.localPosition;
            buttonPosition.y = -background.height + buttonHeight + buttonOffsetY;
            noButton.transform.localPosition = buttonPosition;
        }
        else
        {
            // Without the yes/no pair the button height is left out: 170 + 60 = 230.
            background.height = topOffset + messageLabel.height;
        }

        localHeight = background.height;
        // Unlike NaviOption, this height is scaled by the UI root's x scale.
        Height = localHeight * UIRoot.Instance.transform.localScale.x;

        if (yesCenterImage != null)
        {
            Vector3 centerPosition = yesCenterImage.transform.localPosition;
            // For a height of 230 the prompt sits 115 - 40 = 75 below the background's y.
            centerPosition.y = background.transform.position.y - ((background.height / 2.0f) - (buttonOffsetY / 2.0f));
            yesCenterImage.transform.localPosition = centerPosition;
        }

    }

}
