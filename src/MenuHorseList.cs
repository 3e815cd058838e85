/*
 * Opens the Stables scene once the tutorial is complete, unless it is already showing. From Farm
 * it uses the quick fade, and from other scenes it uses the long loading screen.
 */
using UnityEngine;

public class MenuHorseList : GUIButton {

    public override void OnButtonPress()
    {
        if (FENVELIX.Singleton<SceneManager>.Instance.currentScene != "Stables" && TutorialControl.currentState == TutorialPharse.COMPLETE)
        {
            if (FENVELIX.Singleton<SceneManager>.Instance.currentScene != "Farm")
            {
                ScriptLongLoadingManager.Instance.LoadSceneLong("Stables");
            }
            else
            {
                AutoFade.LoadLevelQuick("Stables");
            }
        }
    }
	
}
