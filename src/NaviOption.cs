/*
 * Builds a choice list for a "select" navigation entry, with one button prefab per parameter item.
 * Each button is wired to jump to that item's label through NaviManager. UpdateBackground sizes
 * the backdrop from the button count and records the height the pattern uses for layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NaviOption : NaviGUIBase
{

    [SerializeField]
    private UILabel characterName;

    [SerializeField]
    private UITexture background;

    [SerializeField]
    private List<UIButton> naviButtons = new List<UIButton>();

    /// <summary>
    /// Displays the info.
    /// </summary>
    /// <param name="naviData">Navi data.</param>
    /// <param name="pCharacterName">Character name.</param>
    public override void Display(NaviEntity naviData, string pCharacterName)
    {
        // Entries of any other caseName leave this widget unchanged.
        if (naviData.caseName == "select")
        {
            int y = 0;
            foreach (IDictionary item in naviData.list_parameters)
            {
                GameObject naviOptionButton = Instantiate(ResourcesManager.Load("Prefabs/NaviSerif/OptionButton", true)) as GameObject;
                naviOptionButton.name = "OptionButton";
                naviOptionButton.transform.parent = gameObject.transform;
                naviOptionButton.transform.localScale = new Vector3(1, 1, 1);
                // Buttons stack 95 units apart from -30; the third item (y = 2) sits at -220.
                naviOptionButton.transform.localPosition = new Vector3(0, -30 - (95 * y), 0);
                UILabel label = naviOptionButton.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = item["text"].ToString();
                }
                UIButton button = naviOptionButton.GetComponent<UIButton>();
                if (button != null)
                {
                    button.onClick.Clear();
                    // Binds OnClickButton by name and fills its one parameter with the item's jump
                    // value, so each button carries its own target label.
                    EventDelegate e = new EventDelegate(this, "OnClickButton");
                    Debug.Log(item["jump"].ToString());
                    e.parameters[0].value = item["jump"];
                    button.onClick.Add(e);
                    naviButtons.Add(button);
                }
                y++;
            }
            UpdateBackground();
            // The background is sized first so NaviManager's pattern lays out with the new height.
            NaviManager.Instance.UpdateGUI();

            if (characterName != null && pCharacterName != null)
                this.characterName.text = pCharacterName;
        }
    }

    /// <summary>
    /// Raises the click button event.
    /// </summary>
    private void OnClickButton(object jumpTo)
    {
        if (isDisable)
        {
            return;
        }
        
        // Ignored while NaviManager is waiting in a delayed step change.
        if (!NaviPatternBase.canGoNext)
        {
            return;
        }
        NaviManager.Instance.GotoLabel(jumpTo.ToString());
    }

    /// <summary>
    /// Updates the background.
    /// </summary>
    public override void UpdateBackground()
    {
        if (naviButtons.Count > 0)
        {
            // 95 units per button plus 60 of padding; three buttons give 345.
            background.height = naviButtons.Count * 95 + 60;
        }

        localHeight = background.height;
		// Height is the local height scaled by the UI root's y scale.
		Height = LocalHeight * UIRoot.Instance.transform.localScale.y;
    }
}
