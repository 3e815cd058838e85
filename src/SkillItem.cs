/*
 * Builds one skill label row from a prefab and registers it with SkillEffect. CreateSkillItem
 * instantiates the SkillItem prefab under the given panel, fills in its name, and appends the
 * object to SkillEffect.Instance.skill. SkillEffect.Instance must therefore be set before the
 * first call.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour
{
    /// <summary>
    /// A shared static that holds the most recently created item.
    /// </summary>
    private static GameObject obj;
    [SerializeField]
    private UILabel lblName;

    public static SkillItem CreateSkillItem(Transform panel, HorseSkillEnity skill)
    {
        obj = (GameObject) Instantiate(ResourcesManager.Load("Prefabs/Skill/SkillItem", true));
        obj.transform.parent = panel;
        obj.transform.localPosition = new Vector3(0f, 0f, -1f);
        obj.transform.localScale = Vector3.one;

        SkillItem skillItem = obj.GetComponent<SkillItem>();
        skillItem.SetData(skill);
        SkillEffect.Instance.skill.Add(obj);
        return obj.GetComponent<SkillItem>();
    }

    public void SetData(HorseSkillEnity skill)
    {
        lblName.text = skill.name;
    }
}
