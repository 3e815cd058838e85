// Button targets and prefab parts of the stable: stalls, feeding, grazing and hot spring, training, the half-year report;
// the menu bar's buttons.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class SceneWiring
{
    // owner type -> (field, the named children its prefab holds under it)
    static readonly Dictionary<Type, List<(string field, string[] children)>> stableParts = new Dictionary<Type, List<(string, string[])>>();

    static void WireStable()
    {
        Wire(typeof(StableManager), "trainingBtn", "OnClickTraining");
        Wire(typeof(StableManager), "ButtonGrazing", "OnShowGrazing");
        Wire(typeof(ScriptTrainingPrepareManager), "TrainingButton", "OnClickTraining");
        Wire(typeof(ScriptGrowReportManager), "okieSprite", "OnClickOK");
        Wire(typeof(ScripCancelRaceConfirm), "btnRequestAccept", "RequestCancelRace");
        stableParts.Clear();
        stableParts[typeof(StableManager)] = new List<(string, string[])> { ("trainingBtn", new[] { "Viewed" }), ("raceBtn", new[] { "Viewed" }) };
        Engine.ComponentAdded -= AddStableParts;
        Engine.ComponentAdded += AddStableParts;
    }

    // What the stable and training scenes hold: the managers under "Managers", camera paths and mounts, the track carousel,
    // a stat bar's three sliders, the horse formations, the menu's next-turn button, the named children the code looks up.
    static void AddStableParts(Component c)
    {
        if (c is StableManager && c.transform.parent == null)
        {
            c.transform.SetParent(new GameObject("Managers").transform, false);
        }
        if (c is StableCamera && c.GetComponent<iTweenPath>() == null)
        {
            AddPath(c, "CamPath", new Vector3(14.66f, 2.2f, -9f), new Vector3(14f, 2.4f, -7f), new Vector3(13.5f, 2.6f, -5.5f));
        }
        if (c is TrainingChooseRaceManager track)
        {
            UIScrollView scroll = track.GetComponent<UIScrollView>() ?? track.gameObject.AddComponent<UIScrollView>();
            scroll.centerOnChild = scroll.centerOnChild ?? track.Grid.gameObject.AddComponent<UICenterOnChild>();
        }
        if (c is ScriptImpromentBarManager bar && c.GetComponents<UISlider>().Length == 0)
        {
            foreach (UISprite sprite in new[] { bar.GroundBack, bar.GroundFront, bar.GroundCap })
            {
                c.gameObject.AddComponent<UISlider>().foregroundWidget = sprite;
            }
        }
        if (c is ScriptTrainingAnimationManager animation && animation.GetComponent<iTweenPath>() == null)
        {
            // the formations of 1 to 5 horses: formation n holds the n places the horses stand on
            Transform group = (Transform)typeof(ScriptTrainingAnimationManager).GetField("formationGroup", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(animation);
            for (int n = 1; n <= 5 && group.Find(n.ToString()) == null; n++)
            {
                Transform formation = new GameObject(n.ToString()).transform;
                formation.SetParent(group, false);
                for (int i = 0; i < n; i++)
                {
                    new GameObject("Place" + i).transform.SetParent(formation, false);
                    formation.GetChild(i).localPosition = new Vector3(2f * i, 0f, -1.5f * (i % 2));
                }
            }
            // each track's run and camera paths and its fixed camera mounts (the tracks are 9 to 20)
            Transform cameras = new GameObject("StaticCameras").transform;
            cameras.SetParent(animation.transform, false);
            for (int n = 9; n <= 20; n++)
            {
                for (int k = 0; k < 8; k++)
                {
                    GameObject mount = new GameObject("StaticCamera" + n + "," + k);
                    mount.tag = "StaticCamera";
                    mount.transform.SetParent(cameras, false);
                }
                AddPath(animation, "Track" + n, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 50f), new Vector3(0f, 0f, 100f));
                foreach (int camera in new[] { n, n * 10, n * 10 + 1 })
                {
                    AddPath(animation, "Camera" + camera, new Vector3(8f, 3f, -5f), new Vector3(8f, 3f, 50f), new Vector3(8f, 3f, 105f));
                }
            }
        }
        if (c is StatsBarController)
        {
            // the level up and down effects are prefabs, not children beside the bars
            foreach (string name in new[] { "levelUpPrefab", "levelDownPrefab" })
            {
                FieldInfo field = typeof(StatsBarController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                UnityEngine.Object.DestroyImmediate(((Transform)field.GetValue(c)).gameObject);
                field.SetValue(c, Resources.Load<GameObject>(name).transform);
            }
        }
        if (c is MainMenuManager)
        {
            typeof(MainMenuManager).GetField("enableAutoTurnButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, true);
            // the menu bar's buttons: home, stable, horse list, gacha, news, logout
            foreach (Type button in new[] { typeof(MenuHome), typeof(MenuHorseList), typeof(MenuListCarryHorse), typeof(MenuGacha), typeof(NewsButton), typeof(MenuLogout) })
            {
                GuiButton(c.transform, button);
            }
        }
        if (!stableParts.TryGetValue(c.GetType(), out List<(string field, string[] children)> rows))
        {
            return;
        }
        foreach ((string field, string[] children) row in rows)
        {
            object value = c.GetType().GetField(row.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c);
            GameObject go = value is Component comp ? comp.gameObject : value as GameObject;
            foreach (string child in row.children)
            {
                if (go.transform.Find(child) == null)
                {
                    new GameObject(child).transform.SetParent(go.transform, false);
                }
            }
        }
    }

    // A button of the scene that no field names: an object named after its GUIButton class, under the parent.
    static void GuiButton(Transform parent, Type button)
    {
        if (parent.Find(button.Name) == null)
        {
            GameObject go = new GameObject(button.Name);
            go.transform.SetParent(parent, false);
            go.AddComponent<UIButton>();
            go.AddComponent(button);
        }
    }

    static void AddPath(Component c, string name, params Vector3[] nodes)
    {
        iTweenPath path = c.gameObject.AddComponent<iTweenPath>();
        path.pathName = name;
        path.nodes.AddRange(nodes);
    }
}
