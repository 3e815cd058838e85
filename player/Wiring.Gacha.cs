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
        // the bonus and skill popups start hidden, holding their parts
        if (c is GachaManagerNew)
        {
            Group(c, "PopupOmake", false, "gridItemOmake", "btnbackground", "scrollItemOmakeObj", "lblOmakeDescription");
            Group(c, "HighlightDescriptionObj", false, "HorseSkillDataObj", "lblHighlightDescription", "btnHighlightbackground");
        }
        // a highlighted horse's card: the normal and the breeding layouts each show their own name, skill and blood rows
        if (c is GachaRecommend_New)
        {
            Group(c, "HorseNameAndRank", true, "horseName", "horseGender", "ranks");
            Group(c, "HorseNameAndRankBleedingGacha", false, "horseNameBleedingGacha", "horseGenderBleedingGacha", "ranksBleedingGacha");
            Part(c, "lblMainSkillName").transform.SetParent(Group(c, null, true, "lblMainSkillValue", "LvTitle"), false);
            Part(c, "lblBloodName").transform.SetParent(Group(c, null, true), false);
        }
        // the won horses' list: a row's height, as the horse lists have
        if (c is GachaResultItem)
        {
            typeof(EndlessManager).GetField("itemWidthOrHeight", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, 150f);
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

    // the parts go into the holder field (or a new row when null), shown or not
    static Transform Group(Component c, string holder, bool shown, params string[] parts)
    {
        Transform group = holder == null ? new GameObject("row").transform : Part(c, holder).transform;
        group.SetParent(c.transform, false);
        group.gameObject.SetActive(shown);
        foreach (string field in parts)
        {
            Part(c, field).transform.SetParent(group, false);
        }
        return group;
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
