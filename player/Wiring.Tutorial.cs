// Tutorial and account parts the scene and prefab files would hold: TutorialButton marks, the guide's popup, field-less panel buttons.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class SceneWiring
{
    static readonly List<(Type owner, string field, ButtonID id)> tutorialMarks = new List<(Type, string, ButtonID)>();
    static readonly List<(Type owner, string name, string method)> panelButtons = new List<(Type, string, string)>();

    static void WireTutorial()
    {
        tutorialMarks.Clear();
        panelButtons.Clear();
        Engine.RegisterPrefab("Prefabs/Popup/PopupSelif", typeof(PopupSelif));
        Mark(typeof(GachaManagerNew), "onceGachaBtn", ButtonID.GACHA_PLAY);
        Mark(typeof(GachaDrawConfirmPopupManager), "yesButton", ButtonID.GACHA_CONFIRM);
        Mark(typeof(GachaResultManagerNew), "btnShowGachaTop2", ButtonID.GACHA_FINISH);
        PanelButton(typeof(ProfileManager), "btnLinkAccount", "OnClickLinkAccount");
        PanelButton(typeof(ProfileManager), "btnRestoreAccount", "OnClickRestoreAccount");
        PanelButton(typeof(ProfileLinkAccount), "btnLinkEmail", "OnClickLinkEmail");
        PanelButton(typeof(ProfileLinkAccount), "btnLinkFacebook", "OnClickLinkFacebook");
        PanelButton(typeof(ProfileLinkAccount), "btnLinkTwitter", "OnClickLinkTwitter");
        PanelButton(typeof(ProfileLinkAccount), "btnClose", "OnClickClose");
        PanelButton(typeof(ProfileRestoreAccount), "btnRestoreEmail", "OnClickRestoreEmail");
        PanelButton(typeof(ProfileRestoreAccount), "btnRestoreDevice", "OnClickRestoreDevice");
        PanelButton(typeof(ProfileRestoreAccount), "btnRestoreFacebook", "OnClickRestoreFacebook");
        PanelButton(typeof(ProfileRestoreAccount), "btnRestoreTwitter", "OnClickRestoreTwitter");
        PanelButton(typeof(ProfileRestoreAccount), "btnClose", "OnClickClose");
        PanelButton(typeof(ProfileLinkDevice), "btnRestoreDevice", "OnClickRestoreDevice");
        PanelButton(typeof(ProfileLinkDevice), "btnClose", "OnClickClose");
        Engine.ComponentAdded -= AddTutorialParts;
        Engine.ComponentAdded += AddTutorialParts;
    }

    // The scene's button held in owner's field carries a TutorialButton with this id.
    static void Mark(Type owner, string field, ButtonID id)
    {
        tutorialMarks.Add((owner, field, id));
    }

    // The prefab's button, a child named name with no field of its own, runs owner's method.
    static void PanelButton(Type owner, string name, string method)
    {
        panelButtons.Add((owner, name, method));
    }

    static void AddTutorialParts(Component c)
    {
        BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach ((Type owner, string field, ButtonID id) mark in tutorialMarks)
        {
            if (mark.owner == c.GetType() && mark.owner.GetField(mark.field, all).GetValue(c) is Component button && button.GetComponent<TutorialButton>() == null)
            {
                TutorialButton tb = button.gameObject.AddComponent<TutorialButton>();
                typeof(TutorialButton).GetField("id", all).SetValue(tb, mark.id);
            }
        }
        foreach ((Type owner, string name, string method) row in panelButtons)
        {
            if (row.owner == c.GetType())
            {
                GameObject go = new GameObject(row.name);
                go.transform.SetParent(c.transform, false);
                UIButton button = go.AddComponent<UIButton>();
                MethodInfo handler = row.owner.GetMethod(row.method, all, null, Type.EmptyTypes, null);
                EventDelegate.Add(button.onClick, () => handler.Invoke(c, null));
            }
        }
    }
}
