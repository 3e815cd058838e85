/*
 * A menu button that loads the Farm scene, but only once the tutorial is complete and only from
 * another scene. A set doAction is recorded with actionParam for Farm to act on, and the selected
 * horse is cleared.
 */
using UnityEngine;

public class MenuFarm : GUIButton
{
    public EnumSceneAction doAction;
    public string actionParam;
    
    public override void OnButtonPress()
    {
        if (FENVELIX.Singleton<SceneManager>.Instance.currentScene != "Farm" && TutorialControl.currentState == TutorialPharse.COMPLETE)
        {
            if (doAction != EnumSceneAction.None)
            {
                // This is stored before the scene load starts, so it is already in place when Farm
                // reads it.
                DataManager.mustAction = new ScreenActionEntity(doAction, "Farm", actionParam);
            }
            AutoFade.LoadLevelLong("Farm");
            DataManager.selectedHorse = null;
        }
    }
}
