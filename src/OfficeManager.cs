/*
 * Picks the tutorial step when the office scene starts, based on the saved tutorial state. Up to
 * SKIP_END it shows the horse breeding tutorial, up to HORSE_LIST_END it shows the tutorial button
 * for the horse list menu, and later states show nothing.
 */
using UnityEngine;

public class OfficeManager : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        if (TutorialControl.currentState <= TutorialControl.TutorialState.SKIP_END)
        {
            TutorialControl.Instance.ShowTutorial(TutorialPharse.HORSE_BREED);
        }
        else if (TutorialControl.currentState <= TutorialControl.TutorialState.HORSE_LIST_END)
        {
            TutorialButton.Instance(ButtonID.MENU_HORSE_LIST).Show();
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
