/*
 * Skill popup for a horse. SetData attaches the camera-popup component if it is missing and makes
 * the background button destroy the popup. It then disables every skill slot and fills slots in
 * order from the horse's skills, showing the count against skill_count.
 */
using UnityEngine;
using FENVELIX;
using FENVELIX.WelleVik.Modules;

[FENVELIX.Resource("Prefabs/Skill/SkillPopup", IsDontDestroy = false, IsChildOfUIRoot = true)]
public class SkillPopup : Singleton<SkillPopup>
{

    [SerializeField]
    HorseSkillManager[] listSkillsObj;

    [SerializeField]
    UILabel lblTotalSkill;

    [SerializeField]
    GUIButton btnBackground;

    public void SetData(HorseEntity horseData) 
    {
        NGUITools.AddMissingComponent<AttachToCameraPopupComponent>(this.gameObject);

        btnBackground.onClick = ClosePopupSkill;

        for (int i = 0; i < listSkillsObj.Length; i++)
        {
            listSkillsObj[i].SetSkillDisable();
        }

        // With no skills every slot stays disabled and lblTotalSkill keeps its previous text.
        if (horseData.horseSkills.Count > 0) 
        {

            // Skills beyond the listSkillsObj entries are not shown.
            for (int i = 0; i < horseData.horseSkills.Count && i < listSkillsObj.Length; i++)
            {
                listSkillsObj[i].SetSkillData(horseData.horseSkills[i],false);
            }

            // For example, 2 skills with skill_count 5 shows "2/5".
            lblTotalSkill.text = horseData.horseSkills.Count + "/" + horseData.skill_count;
                
        }

    }

    private void ClosePopupSkill() 
    {
        Destroy(this.gameObject);
    }
}
