// Button targets and prefab contents of the mating screen, its productions and their clips' events, and the gacha's simulation button.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class SceneWiring
{
    static void WireMating()
    {
        Wire(typeof(MatingManagar_New), "btnSwipe", "OnClickSwipeInfo");
        Wire(typeof(MatingManagar_New), "simuLeftButton", "OnClickLeftRarityButton");
        Wire(typeof(MatingManagar_New), "simuMiddleButton", "OnClickMiddleRarityButton");
        Wire(typeof(MatingManagar_New), "simuRightButton", "OnClickRightRarityButton");
        Wire(typeof(HorseListItemMatingManagar), "btnWipe", "OnClickHorseSwipe");
        // the mating effect's clip and the foal's birth clips end by completing their production
        Engine.RegisterAnimationEvent("Effect_mating_production", "OnComplate", 3f);
        foreach (string birth in new[] { "forl_birth_N", "forl_birth_R", "forl_birth_SR", "forl_birth_UR" })
        {
            Engine.RegisterAnimationEvent(birth, "OnComplate", 4f);
        }
        Engine.ComponentAdded -= FillMatingPrefab;
        Engine.ComponentAdded += FillMatingPrefab;
    }

    static T Part<T>(Component c, string field) where T : class
    {
        return c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c) as T;
    }

    // A Transform field that names the object another field's component sits on (the placeholder made for it goes).
    static void SameObject(Component c, string transformField, Component other)
    {
        Object.DestroyImmediate(Part<Transform>(c, transformField).gameObject);
        c.GetType().GetField(transformField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(c, other.transform);
        other.gameObject.SetActive(false);
    }

    static void SetPart(Component c, string field, object value)
    {
        c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(c, value);
    }

    static void FillMatingPrefab(Component c)
    {
        // a production's root holds its begin and complete parts and what animates it (the effect plays its clip when shown,
        // the birth its trigger); it is off until played
        if (c is MatingProducation || c is FoalBirthProduction)
        {
            Production.ProductionBegin begin = c.gameObject.AddComponent<Production.ProductionBegin>();
            Object.DestroyImmediate(Part<Component>(begin, "_animator").gameObject);
            SetPart(begin, "_animator", c.gameObject.AddComponent<Animator>());
            SetPart(begin, "isUseAnimator", c is FoalBirthProduction);
            foreach (string field in new[] { "_productionBegin", "_productionComplate" })
            {
                Object.DestroyImmediate(Part<Component>(c, field).gameObject);
            }
            SetPart(c, "_productionBegin", begin);
            SetPart(c, "_productionComplate", c.gameObject.AddComponent<Production.ProductionComplate>());
            if (c is FoalBirthProduction)
            {
                // the born foal stays on view with its close button, which hides it and leaves for the stables
                ((FoalBirthProduction)c).isAutoDestroy = false;
                new GameObject("CloseMatingButton", typeof(CloseMatingButton)).transform.SetParent(c.transform, false);
            }
            if (c is MatingProducation)
            {
                c.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Effect_mating_production" };
            }
            c.gameObject.SetActive(false);
        }
        // the gacha screen's button to the breeding simulation with its highlighted horse
        if (c is GachaManagerNew gacha)
        {
            PanelButton(c.transform, "btnBreedingSimulation", gacha.ShowBreedingSimulation);
        }
        // the screen sits under the UI root (its swipes use that camera) with a panel of its own; the picked horses' view, the horse
        // list and the blood table are parts of their own, the last two closed at first
        if (c is MatingManagar_New mating)
        {
            if (c.transform.parent == null)
            {
                c.transform.SetParent(UIRoot.Instance.transform, false);
            }
            c.gameObject.AddComponent<UIPanel>();
            SameObject(c, "horseListManagar", Part<Component>(c, "horseListPanel"));
            SameObject(c, "treeMatingInfo", Part<TreeMatingInfo>(c, "treeInfo").panelTreeMating);
            Transform main = Part<Transform>(c, "mainMating");
            foreach (string field in new[] { "btnLeftM", "btnRightM", "btnLeftF", "btnRightF", "btnRequestMating", "lbltextUp", "parentListHorseFemale",
                "parentListHorseMale", "gridEvalution", "bgDefaultF", "bgDefaultM", "colorNumber", "lblTextMessage", "btnBlood", "btnSwipe", "simulRarityPanel" })
            {
                PartTransform(Part<Object>(c, field)).SetParent(main, false);
            }
            foreach (string sex in new[] { "M", "F" })
            {
                Part<Component>(c, "btnbgDefault" + sex).transform.SetParent(Part<Component>(c, "bgDefault" + sex).transform, false);
            }
            Part<Component>(c, "lbltextDefaultMale").transform.SetParent(Part<Component>(c, "bgDefaultM").transform, false);
            Part<Component>(c, "lbltextDefautFemale").transform.SetParent(Part<Component>(c, "bgDefaultF").transform, false);
            foreach (string part in new[] { "simuLeft", "simuMiddle", "simuRight", "simuOnlyOne" })
            {
                GameObject button = Part<GameObject>(c, part + "Button");
                button.transform.SetParent(Part<GameObject>(c, "simulRarityPanel").transform, false);
                Part<Component>(c, part + "Rarity").transform.SetParent(button.transform, false);
                Part<Component>(c, part + "Text").transform.SetParent(button.transform, false);
            }
            // the blood button hands its own object to the handler
            Component blood = Part<Component>(c, "btnBlood");
            EventDelegate show = new EventDelegate(mating, "OnClickShowBloodTable");
            show.parameters[0].value = blood.gameObject;
            EventDelegate.Add(blood.GetComponent<UIButton>().onClick, show);
        }
        if (c is TreeMatingInfo tree)
        {
            // the table's names and stocks sit on its panel; each name label holds its stock-type marks
            foreach (Transform part in c.transform.Cast<Transform>().Where(t => t != tree.panelTreeMating).ToArray())
            {
                part.SetParent(tree.panelTreeMating, false);
            }
            tree.panelTreeMating.gameObject.SetActive(false);
            foreach (FieldInfo f in typeof(TreeMatingInfo).GetFields().Where(f => f.FieldType == typeof(UILabel) && f.Name.EndsWith("Name")))
            {
                Transform label = ((UILabel)f.GetValue(tree)).transform;
                for (int i = 0; i < 2; i++)
                {
                    new GameObject("stockMark").AddComponent<UISprite>().transform.SetParent(label, false);
                }
            }
        }
    }

    static Transform PartTransform(Object part)
    {
        return part is GameObject go ? go.transform : ((Component)part).transform;
    }
}
