/*
 * Keeps a persistent stack of scene names for back navigation, frees memory on every active-scene
 * change and forces a garbage collection every 60 frames. Push and Pop edit the stack,
 * GetLastScene reads its top, and LoadLastScene loads that top scene through AutoFade. A second
 * GetLastScene overload maps an action code string to the scene to return to.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FENVELIX;

public class SceneManager : Singleton<SceneManager>
{
    /// <summary>
    /// Used as a stack whose last element is the top; duplicates are allowed.
    /// </summary>
    public List<string> scenes = new List<string>();
    /// <summary>
    /// currentScene starts as Splash and is not changed by any method here.
    /// </summary>
    public string currentScene = "Splash";

    void Start()
    {
        // DontDestroyOnLoad keeps the stack and the scene-change subscription alive across scene
        // loads.
        DontDestroyOnLoad(this);
    }

    protected override void Init()
    {
        // Subscribed here and removed in OnDestroy, so the handler stays attached for the object's
        // lifetime.
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
    }

    void Update()
    {
        // At 60 frames per second this forces a collection about once a second.
        if (Time.frameCount % 60 == 0)
        {
            GC.Collect();
        }
    }

    void SceneManager_activeSceneChanged(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.Scene arg1)
    {
        // arg0 is the scene being left and arg1 the one becoming active.
        Debug.Log("Change scene from " + arg0.name + " - to " + arg1.name);
        // The image cache is notified before UnloadUnusedAssets, so anything the cache lets go of
        // in OnChangedScene can be unloaded in that same pass.
        ModuleHandler.CacheImage.OnChangedScene();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public void Pop(string sceneName)
    {
        // Removes only the last occurrence of the name: for a stack of Farm, Stables, Farm,
        // Pop("Farm") leaves Farm, Stables. An absent name changes nothing.
        int lastSceneIdx = scenes.FindLastIndex(obj => obj == sceneName);
        if (lastSceneIdx >= 0)
        {
            scenes.RemoveAt(lastSceneIdx);
        }
    }

    public void Push(string sceneName)
    {
        // There is no check for duplicates or for the name already being on top.
        scenes.Add(sceneName);
    }

    public string GetLastScene()
    {
        if (scenes.Count > 0)
        {
            // Returns the top without removing it.
            return scenes[scenes.Count - 1];
        }

        // With an empty stack, SCENE.Office (the Farm) is the fallback.
        return SCENE.Office;
    }

    /// <summary>
    /// The returned names are literal strings and are not taken from the stack; the action code
    /// alone decides the scene.
    /// </summary>
    public string GetLastScene(string crashAction)
    {
        // Farm is the default and also the result for any unlisted code.
        string result = "Farm";
        switch (crashAction)
        {
            // Only three codes lead to Stables: AC_RACE_REGISTER, AC_FEEDING_EFFECT and
            // AC_BEFORE_RACE.
            case "AC_RACE_REGISTER":
                result = "Stables";
                break;
            case "AC_AUTO_TURN":
                result = "Farm";
                break;
            case "AC_RACE_RESULT":
                result = "Farm";
                break;
            case "AC_CARE_RETIRE":
                result = "Farm";
                break;
            case "AC_FARM_RETIRE":
                result = "Farm";
                break;
            case "AC_HORSE_SET_NAME":
                result = "Farm";
                break;
            case "AC_FACILITY_REMOVE":
                result = "Farm";
                break;
            case "AC_COMBINE_HORSE_TO_HORSE":
                result = "Farm";
                break;
            case "AC_COMBINE_CARD_TO_HORSE":
                result = "Farm";
                break;
            case "AC_COMBINE_CARD_TO_CARD":
                result = "Farm";
                break;
            case "AC_BUILD_FACILITY":
                result = "Farm";
                break;
            case "AC_LEVEL_UP_FACILITY":
                result = "Farm";
                break;
            case "AC_FACILITY_ENTER_RESERVING":
                result = "Farm";
                break;
            case "AC_FACILITY_EXIT_RESERVING":
                result = "Farm";
                break;
            case "AC_FACILITY_HAVESTING":
                result = "Farm";
                break;
            case "AC_MOVE_FACILITY":
                result = "Farm";
                break;
            case "AC_INIT_FARM_MAP":
                result = "Farm";
                break;
            case "AC_REMOVE_FACILITY":
                result = "Farm";
                break;
            case "AC_AUTO_BUILD_FACILITY":
                result = "Farm";
                break;
            case "AC_AUTO_REMOVE_FACILITY":
                result = "Farm";
                break;
            case "AC_AUTO_UPGRADE_FACILITY":
                result = "Farm";
                break;
            // Both training codes, AC_TRAINING_WITH_CARD and AC_AUTO_TRAINING, lead to
            // TrainingAnimation.
            case "AC_TRAINING_WITH_CARD":
                result = "TrainingAnimation";
                break;
            // AC_SELECT_JOCKEY is the only code that returns RaceRegister.
            case "AC_SELECT_JOCKEY":
                result = "RaceRegister";
                break;
            case "AC_TUTORIAL_NEW_HORSE":
                result = "Farm";
                break;
            case "AC_SAVE_HORSE_PARTERN":
                result = "Farm";
                break;
            case "AC_DRAW_GOT_GACHA_CARD":
                result = "Farm";
                break;
            case "AC_DRAW_GOT_GACHA_HORSE":
                result = "Farm";
                break;
            case "AC_RESET_GACHA":
                result = "Farm";
                break;
            case "AC_REPLACE_SKILL":
                result = "Farm";
                break;
            case "AC_BUY_ITEM":
                result = "Farm";
                break;
            case "AC_FEEDING_EFFECT":
                result = "Stables";
                break;
            case "AC_INJURY_LEVEL":
                result = "Farm";
                break;
            case "AC_BUY_TURN_POINT":
                result = "Farm";
                break;
            case "AC_AUTO_TRAINING":
                result = "TrainingAnimation";
                break;
            case "AC_USING_USEFUL_ITEM":
                result = "Farm";
                break;
            case "AC_MANUAL_TURN":
                result = "Farm";
                break;
            case "AC_GRAZE":
                result = "Farm";
                break;
            case "AC_USE_USEFUL_ITEM":
                result = "Farm";
                break;
            // Turn-mode codes and TURN_INVALID are matched just like action codes and all go to
            // Farm.
            case "TURN_MODE_2":
                result = "Farm";
                break;
            case "TURN_MODE_0":
                result = "Farm";
                break;
            case "TURN_INVALID":
                result = "Farm";
                break;
            case "AC_RACE_CANCEL":
                result = "Farm";
                break;
            case "AC_RACE_HISTORY":
                result = "Farm";
                break;
            case "AC_SELL_HORSE":
                result = "Farm";
                break;
            case "AC_VIEW_BATTLE_RACE_RESULT":
                result = "Farm";
                break;
            case "AC_CREATE_BATTLE_RACE":
                result = "Farm";
                break;
            case "AC_ENTRY_BATTLE_RACE":
                result = "Farm";
                break;
            case "AC_REMOVE_HORSE_PARTERN":
                result = "Farm";
                break;
            case "AC_REMOVE_FRIEND":
                result = "Farm";
                break;
            case "AC_INVITE_BY_INVITE_CODE":
                result = "Farm";
                break;
            case "AC_INVITE_BY_ID":
                result = "Farm";
                break;
            case "AC_GET_INVITE_CODE":
                result = "Farm";
                break;
            case "AC_APPROVED_FRIEND":
                result = "Farm";
                break;
            case "AC_CANCEL_REQUEST":
                result = "Farm";
                break;
            case "AC_CHANGE_PASS":
                result = "Farm";
                break;
            case "AC_CLOSE_ENTRY_BATTLE_RACE":
                result = "Farm";
                break;
            case "AC_BEFORE_RACE":
                result = "Stables";
                break;
            case "AC_GET_GIFT_CODE":
                result = "Farm";
                break;
            // Codes are compared exactly and case-sensitively, so a differently cased code falls
            // to the default Farm.
            case "RECEIVE_GIFT_WITH_CODE":
                result = "Farm";
                break;
            // A null crashAction also lands here and keeps Farm.
            default:
                break;
        }
        return result;
    }

    public void LoadLastScene()
    {
        // With an empty stack this loads SCENE.Office; the stack is not popped, so calling again
        // loads the same scene.
        string lastScene = GetLastScene();
        AutoFade.LoadLevelQuick(lastScene);
    }
}
