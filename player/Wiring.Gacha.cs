// Button targets and prefab contents of the gacha and mating screens.
using System.Reflection;
using UnityEngine;

public static partial class SceneWiring
{
    static void WireGacha()
    {
        Engine.SetArraySize(typeof(GachaAnimation_RaceHorse_Manager), "horseObjectPosArr", 17);
        Engine.ComponentAdded -= FillGachaPrefab;
        Engine.ComponentAdded += FillGachaPrefab;
    }

    static void FillGachaPrefab(Component c)
    {
        // the confirm popup's balance labels each sit in a group of their own, which the popup shows or hides
        if (c is GachaDrawConfirmPopupManager)
        {
            foreach (string field in new[] { "lblUserCP", "lblCPInUse", "lblPaidUserCP", "lblPaidCPInUse" })
            {
                Transform label = ((Component)c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c)).transform;
                GameObject group = new GameObject(field.Substring(3) + "Group");
                group.transform.SetParent(label.parent, false);
                label.SetParent(group.transform, false);
            }
        }
        // the result list holds its buttons and the remaining-draws badge, so they go when the list is hidden for the top
        if (c is GachaResultManagerNew)
        {
            Transform list = Part(c, "listHorseOld").transform, badge = Part(c, "buyTimeObj").transform;
            foreach (string field in new[] { "btnPlayAgain", "btnConfirm", "btnRetry", "btnShowGachaTop2", "buyTimeObj" })
            {
                Part(c, field).transform.SetParent(list, false);
            }
            foreach (string field in new[] { "lblNumber", "lblPrefix", "lblSubfix" })
            {
                Part(c, field).transform.SetParent(badge, false);
            }
        }
        // the page dots are prefabs the indicator copies, not children of it (it clears its children before each copy)
        if (c is Paging)
        {
            foreach (string field in new[] { "emptyObject", "checkedObject" })
            {
                FieldInfo f = typeof(Paging).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                Object.Destroy((GameObject)f.GetValue(c));
                f.SetValue(c, Resources.Load("Prefabs/Paging/" + field));
            }
        }
        // each gate position of the draw animation holds its horse, then its rarity markers UR, SR, R, SCR
        if (c is GachaAnimation_RaceHorse_Manager draw)
        {
            foreach (GameObject position in draw.GetType().GetField("horseObjectPosArr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(draw) as GameObject[])
            {
                Markers(position);
            }
            Markers((GameObject)draw.GetType().GetField("horseAnimation", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(draw));
        }
    }

    static GameObject Part(Component c, string field)
    {
        object part = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
        return part as GameObject ?? ((Component)part).gameObject;
    }

    static void Markers(GameObject position)
    {
        new GameObject("horse").transform.SetParent(position.transform, false);
        GameObject markers = new GameObject("rarity");
        markers.transform.SetParent(position.transform, false);
        foreach (string rank in new[] { "UR", "SR", "R", "SCR" })
        {
            GameObject marker = new GameObject(rank);
            marker.transform.SetParent(markers.transform, false);
            marker.SetActive(false);
        }
    }
}
