/*
 * Plays a skill-activation animation: Awake keeps the animator off until SetSkillActive shows the
 * object, fills skill slots by index from the list, and fires a count-named trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingSkillActiveAnimationManager : MonoBehaviour {

	[SerializeField] private UISprite spriteHeader;
	[SerializeField] private Animator mainAnimator;
	[SerializeField] private HorseSkillManager[] horseSkills;

	// Use this for initialization
	private void Awake()
	{
		mainAnimator.enabled = false;
	}

	public void SetSkillActive(List<HorseSkillEnity> listSkill)
	{
		gameObject.SetActive(true);
		mainAnimator.enabled = true;
		for (int i = 0; i < horseSkills.Length; i++)
		{
			if (listSkill.Count <= i) continue;

			var temp = listSkill[i];
			if (temp != null)
				horseSkills[i].SetSkillData(temp, false);
		}

		// Count includes null entries, so three entries fire skill_active_3.
		mainAnimator.SetTrigger("skill_active_" + listSkill.Count);
	}
}
