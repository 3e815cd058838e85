/*
 * Binds a horse's skills to a fixed set of icon slots and reveals them for an event screen.
 * SetSkillList must run first: it assigns each slot its skill, hides it and destroys surplus
 * slots. The show and level-up methods then turn slots back on by skill id and enable the effect
 * object at the same index, so the three serialized arrays are read in parallel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScriptSkillEventEffectManager : MonoBehaviour {

    [SerializeField]
    private HorseSkillManager[] listSkillObject;
    [SerializeField]
    private Transform[] listEffectObject;
    [SerializeField]
    private GameObject[] listEffectLevelUpObject;
    [SerializeField]
    private UILabel lblSkillLevelUpName;
    [SerializeField]
    private UILabel lblLevelFrom;
    [SerializeField]
    private UILabel lblLevelTo;

    private List<HorseSkillEnity> listSkill;

	public void SetSkillList(List<HorseSkillEnity> list) {
		listSkill = list;
		int i;
		// Binds at most min(list.Count, slot count) skills. With 3 skills and 5 slots, slots 0 to
		// 2 get data and i ends at 3. A null list skips binding and leaves i at 0.
		for (i = 0; listSkill != null && i < list.Count && i < listSkillObject.Length; i++)
		{
			listSkillObject[i].SetSkillData(list[i], false);
			listSkillObject[i].gameObject.SetActive(false);
		}
		// Continues from where binding stopped, so in that example slots 3 and 4 are destroyed,
		// and with a null list every slot is destroyed.
		for ( ; i < listSkillObject.Length; i++)
		{
			if ( listSkillObject[i] != null )
				Destroy(listSkillObject[i].gameObject);
		}
	}

	public void ShowSkillOld(int skillID)
	{
		for (int i = 0; i < listSkill.Count && i < listSkillObject.Length; i++)
		{
			if(listSkill[i].id == skillID)
			{
				listSkillObject[i].gameObject.SetActive(true);
			}
		}
	}

	public void ShowSkillNew(int skillID)
	{
		for (int i = 0; i < listSkill.Count && i < listSkillObject.Length; i++)
		{
			if(listSkill[i].id == skillID)
			{
				listSkillObject[i].gameObject.SetActive(true);
				listEffectObject[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Reveals each remaining slot that is still hidden, together with its effect, for example
	/// those not already shown by id.
	/// </summary>
	public void ShowSkillNew()
	{
		for (int i = 0; i < listSkillObject.Length; i++)
		{
			if(listSkillObject[i] != null && !listSkillObject[i].gameObject.activeSelf)
			{
				listSkillObject[i].gameObject.SetActive(true);
				listEffectObject[i].gameObject.SetActive(true);
			}
		}
	}

    public void SetSkillLevelUp(List<int> listLevelUp) {
        if (listLevelUp.Count > 0 && listSkill != null && listEffectLevelUpObject != null && listEffectLevelUpObject.Length > 0) {
            foreach (int skillIDLevelUp in listLevelUp) {
                // Matches on the skillData set in SetSkillList, then takes the slot's index so the
                // level-up effect at the same position is shown.
                HorseSkillManager skillObjLevelUp = Array.Find(listSkillObject, s => s.skillData.id == skillIDLevelUp);
                if (skillObjLevelUp != null) {
                    // The labels show the step just taken: level 5 displays 4 and 5.
                    lblLevelFrom.text = (skillObjLevelUp.skillData.level - 1) + "";
                    lblLevelTo.text = skillObjLevelUp.skillData.level + "";
                    lblSkillLevelUpName.text = skillObjLevelUp.skillData.name;

                    int indexOfSkillObj = Array.IndexOf(listSkillObject, skillObjLevelUp);
                    listSkillObject[indexOfSkillObj].gameObject.SetActive(true);
                    listEffectLevelUpObject[indexOfSkillObj].gameObject.SetActive(true);
                }
            }
        }

    }
}
