/*
 * Opens the GachaFinal scene once the tutorial is complete, unless that scene is already showing.
 * Coming from Farm uses the quick fade, and every other scene uses the long one.
 */
using UnityEngine;

public class MenuGacha : GUIButton
{
    public override void OnButtonPress()
    {
        if (FENVELIX.Singleton<SceneManager>.Instance.currentScene != "GachaFinal" && TutorialControl.currentState == TutorialPharse.COMPLETE)
        {
            if (FENVELIX.Singleton<SceneManager>.Instance.currentScene != "Farm")
            {
                AutoFade.LoadLevelLong("GachaFinal");
            }
            else
            {
                AutoFade.LoadLevelQuick("GachaFinal");
            }
        }
    }
}
