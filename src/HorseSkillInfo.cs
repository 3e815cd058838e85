/*
 * Fills one skill slot. A skill shows its level text, name and level icon, with the name at 0.8
 * alpha. Null shows an empty slot with the name dimmed to 0.5 alpha.
 */
using UnityEngine;

public class HorseSkillInfo : MonoBehaviour
{
	public UILabel skillLevel;
	public UILabel skillName;
	public UITexture buttonIcon;
	
	public void Display(HorseSkillEnity skill)
	{
		if (skill != null)
		{
			skillName.color = new Color(1f, 1f, 1f, 0.8f);
			skillLevel.text = Utils.CalculateSkillLevel(skill.level);
			skillName.text = skill.name;
			buttonIcon.mainTexture = ResourcesManager.Load("SkillLevel/" + skill.level) as Texture;
		}
		else
		{
			skillName.color = new Color(1f, 1f, 1f, 0.5f);
			skillName.text = "Skill Empty";
			skillLevel.text = string.Empty;
			buttonIcon.mainTexture = ResourcesManager.Load("SkillLevel/Empty") as Texture;
		}
	}
}
