/*
 * Fills one row of a skill history list: a month-and-week date, the skill name in brackets, an
 * action label by type, and a name colour by rarity, with harmful skills using a separate colour.
 */
using UnityEngine;

public class SkillRecordItem : MonoBehaviour
{
    [SerializeField]
    private UILabel lblSkillName;
    [SerializeField]
    private UILabel lblValue;
    [SerializeField]
    private UILabel lblDate;
    [SerializeField]
    private Color[] rarityColor;

    void Start()
    {
        
    }

    void Update()
    {

    }

    public void SetData(SkillHistoryEntity skillEntity)
    {
        lblDate.text = skillEntity.month + TextDefine.TEXT_MONTH + skillEntity.week + TextDefine.TEXT_WEEK;
        lblSkillName.text = "[" + skillEntity.skill_name + "]";
        // "open" and "remove" get their own labels; any other type, including null, counts as
        // added.
        if (skillEntity.type == "open")
        {
            lblValue.text = TextDefine.LABEL_SKILL_OPEN;
        }
        else if (skillEntity.type == "remove")
        {
            lblValue.text = TextDefine.LABEL_SKILL_REMOVE;
        }
        else
        {
            lblValue.text = TextDefine.LABEL_SKILL_ADDED;
        }   
        // Slot 0 is kept for harmful skills, so rarity 2 uses index 3 and the array needs rarity +
        // 2 entries. The harmful check runs after and overrides this colour.
        lblSkillName.color = rarityColor[skillEntity.rarity + 1];
        if (skillEntity.is_harmful)
        {
            lblSkillName.color = rarityColor[0];
        }
    }

    public UILabel GetLblSkillName
    {
        get
        {
            return lblSkillName;
        }
    }  
    public UILabel GetLblValue
    {
        get
        {
            return lblValue;
        }
    }
}
