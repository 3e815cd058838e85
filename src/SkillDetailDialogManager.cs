/*
 * Supplies the description text for a skill detail popup. It shows the skill's own description
 * once its skillData is open. It falls back to the not-obtained text when the skill is closed or
 * when the component or skillData is null.
 */
using UnityEngine;

public class SkillDetailDialogManager : DialogDescriptionPopup<HorseSkillManager>
{
    protected override string Description
    {
        get
        {
            string description = TextDefine.LABEL_NOT_OBTAINED_SKILL_DESCRIPTION;
            if (this.GetGenericComponent != null)
            {
                var skillData = this.GetGenericComponent.skillData;
                if (skillData != null)
                {
                    if (skillData.open)
                    {
                        description = skillData.description;
                    }
                }
            }
            return description;
        }
    }
}
