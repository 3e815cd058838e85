/*
 * SkillOverride ties one skill row's checkbox and labels to a SkillBase. SetData fills the labels,
 * and each checkbox change writes the choice back into that SkillBase and plays a sound.
 */
using UnityEngine;

public class SkillOverride : MonoBehaviour {
    public UIToggle uiCheckBox;
    public UILabel skillEffect;
    public UILabel lblLevel;
    public static GameObject obj;
    public SkillBase skillBase;
    public UILabel skillName;
    /// <summary>
    /// Holds the most recently started instance, since each Start overwrites it.
    /// </summary>
    public static SkillOverride Intance;

    void Start() {
        Intance = this;
        // The handler reads skillBase, so SetData must be called before the checkbox changes.
        uiCheckBox.onChange.Add(new EventDelegate(OnChangeSelect));
    }

    /// <summary>
    /// スキル設定
    /// </summary>
    /// <param name="skb"></param>
    public void SetData(SkillBase skb) {
        skillBase = skb;
        skillEffect.text = skillBase.effect;
        skillName.text = skillBase.name;
        lblLevel.text = skillBase.level.ToString();
    }

    private void OnChangeSelect() {

        // The selection is stored as an int: 1 when checked, 0 when not.
        skillBase.isSelectd = uiCheckBox.value == true ? 1 : 0;

        if (uiCheckBox.value == true)
        {
            SoundList.playSe(SoundList.Se.SELECT, false);
        }
        else
        {
            SoundList.playSe(SoundList.Se.CANCEL, false);
        }
    }
}
/// <summary>
/// スキルのベースクラス
/// </summary>
public class SkillBase {
    /// <summary>
    /// Plain data for one skill, with isSelectd holding 1 or 0 as set by SkillOverride.
    /// </summary>
    public int id;
    public string name;
    public string effect;
    public int level;
    public int isSelectd;

    public SkillBase() { 
    }

    public SkillBase(int id, string name, string effect, int level, int isSelectd) { 
        this.id = id;
        this.name = name;
        this.effect = effect;
        this.level = level;
        this.isSelectd = isSelectd;
    }
}
