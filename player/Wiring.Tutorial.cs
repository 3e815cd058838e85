// Tutorial and account parts the scene and prefab files would hold: TutorialButton marks, the guide's popup, the account panels' buttons.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class SceneWiring
{
    /// <summary>
    /// Triples of owner type, field name and tutorial id, filled by Mark during WireTutorial;
    /// AddTutorialParts reads all of them each time a component is added.
    /// </summary>
    static readonly List<(Type owner, string field, ButtonID id)> tutorialMarks = new List<(Type, string, ButtonID)>();

    static void WireTutorial()
    {
        // Clearing first means a second WireTutorial call does not register each mark twice, which
        // would give the same button two TutorialButton components.
        tutorialMarks.Clear();
        Engine.RegisterPrefab("Prefabs/Popup/PopupSelif", typeof(PopupSelif));
        // TutorialButton asks every button whether it is a guide's popup: only those prefabs are
        Engine.PrefabOnly(typeof(PopupSelif), typeof(PopupSelifBranchYN));
        Closed(typeof(HomeGUIManager), "changeNamePanel");
        // the draw's result list opens with a result: closed, the guide's confirm button doesn't lock its buttons
        Closed(typeof(GachaResultManagerNew), "listHorseOld");
        // Mark only records the triple; the TutorialButton is added later, when a component of
        // exactly this owner type is added.
        Mark(typeof(GachaManagerNew), "onceGachaBtn", ButtonID.GACHA_PLAY);
        Mark(typeof(GachaDrawConfirmPopupManager), "yesButton", ButtonID.GACHA_CONFIRM);
        Mark(typeof(GachaResultManagerNew), "btnShowGachaTop2", ButtonID.GACHA_FINISH);
        Mark(typeof(ScriptHorseInfoSimple), "btMate", ButtonID.HORSE_MATING_BUTTON);
        Mark(typeof(MatingManagar_New), "btnbgDefaultM", ButtonID.HORSE_MATING_CHOOSE_MALE);
        Mark(typeof(MatingManagar_New), "btnRequestMating", ButtonID.HORSE_MATING_REQUEST);
        Mark(typeof(HorseListItemMatingManagar), "horseItemObject", ButtonID.HORSE_LIST_CHOOSE_HORSE);
        Mark(typeof(StableManager), "trainingBtn", ButtonID.STABLE_TRAINING);
        Mark(typeof(ScriptTrainingPrepareManager), "TrainingButton", ButtonID.TRAINING_PREPARE);
        Button(typeof(ProfileManager), "btnLinkAccount", "OnClickLinkAccount");
        Button(typeof(ProfileManager), "btnRestoreAccount", "OnClickRestoreAccount");
        Button(typeof(ProfileLinkAccount), "btnLinkEmail", "OnClickLinkEmail");
        Button(typeof(ProfileLinkAccount), "btnLinkFacebook", "OnClickLinkFacebook");
        Button(typeof(ProfileLinkAccount), "btnLinkTwitter", "OnClickLinkTwitter");
        Button(typeof(ProfileLinkAccount), "btnClose", "OnClickClose");
        Button(typeof(ProfileRestoreAccount), "btnRestoreEmail", "OnClickRestoreEmail");
        Button(typeof(ProfileRestoreAccount), "btnRestoreDevice", "OnClickRestoreDevice");
        Button(typeof(ProfileRestoreAccount), "btnRestoreFacebook", "OnClickRestoreFacebook");
        Button(typeof(ProfileRestoreAccount), "btnRestoreTwitter", "OnClickRestoreTwitter");
        Button(typeof(ProfileRestoreAccount), "btnClose", "OnClickClose");
        Button(typeof(ProfileLinkDevice), "btnRestoreDevice", "OnClickRestoreDevice");
        Button(typeof(ProfileLinkDevice), "btnClose", "OnClickClose");
        // Removing the handler before adding it keeps a single subscription even when WireTutorial
        // runs again. Removing a handler that was never added does nothing.
        Engine.ComponentAdded -= AddTutorialParts;
        Engine.ComponentAdded += AddTutorialParts;
    }

    // The scene's button held in owner's field carries a TutorialButton with this id.
    static void Mark(Type owner, string field, ButtonID id)
    {
        tutorialMarks.Add((owner, field, id));
    }

    /// <summary>
    /// Each added component is checked against every mark. A mark matches only when its owner is
    /// the component's exact runtime type, so a subclass of the owner does not match.
    /// </summary>
    static void AddTutorialParts(Component c)
    {
        // The field is read whether it is public or private.
        BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach ((Type owner, string field, ButtonID id) mark in tutorialMarks)
        {
            object value = mark.owner == c.GetType() ? mark.owner.GetField(mark.field, all).GetValue(c) : null;
            // The field may hold a component, such as a button script, or a GameObject; either way
            // its GameObject is used. Any other value, or null, gives null and the mark is
            // skipped.
            GameObject button = value is Component part ? part.gameObject : value as GameObject;
            if (button != null)
            {
                TutorialButton tb = button.AddComponent<TutorialButton>();
                // The id is set through reflection after AddComponent. On an active object Unity
                // runs Awake inside AddComponent, so Awake still sees the default id.
                typeof(TutorialButton).GetField("id", all).SetValue(tb, mark.id);
            }
        }
    }
}
