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
