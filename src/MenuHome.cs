/*
 * Loads the Farm scene on press unless Farm is already the current scene.
 */
using UnityEngine;

public class MenuHome : GUIButton
{
    public override void OnButtonPress()
    {
        if(FENVELIX.Singleton<SceneManager>.Instance.currentScene != "Farm"){
            AutoFade.LoadLevel("Farm");
        }
    }
    
}
