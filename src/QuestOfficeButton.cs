/*
 * Button that opens the quest popup, creating it through QuestManager.Instance if needed.
 */
using UnityEngine;

public class QuestOfficeButton : GUIButton {
    
    public override void OnButtonPress()
    {
        QuestManager.Instance.Show();
    }
}
