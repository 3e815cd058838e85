/*
 * Shows a horse's skills and its scenario slots in a popup that is created on first use. Instance
 * finds the scene object or instantiates the prefab, and Awake wires the hide buttons and hides
 * the popup. Hide fires OnClose and then deactivates it. SetSkill reorders the horse's skill list
 * in place, fills the skill rows and passes the scenario data to SetPartnerScenario.
 * SetPartnerScenario maps each per-slot state code 1, 2 or 3 onto a PartnerScenarioManager.
 */
using System;
using UnityEngine;

public class PartnerSkillAndScenarioPopup : MonoBehaviour
{
	public delegate void ActionDelegate();

	/// <summary>
	/// These values match the state codes 1 to 3 that SetPartnerScenario compares as literals.
	/// </summary>
	private enum SCENARIO_CONDITION
	{
		NOT_OPEN = 1,
		NOT_HAVE_TITLE,
		NORMAL
	}

	private enum SCENARIO_SLOT
	{
		SLOT_1 = 1,
		SLOT_2,
		SLOT_3,
		SLOT_4,
		SLOT_5
	}

	/// <summary>
	/// Runs on every Hide, including the one Awake makes, before the object is deactivated.
	/// </summary>
	public PartnerSkillAndScenarioPopup.ActionDelegate OnClose;

	private static PartnerSkillAndScenarioPopup instance;

	[SerializeField]
	private HorseSkillManager[] listSkills;

	[SerializeField]
	private PartnerScenarioManager[] listScenarios;

	[SerializeField]
	private GameObject[] listArrows;

	[SerializeField]
	private GUIButton hideButton;

	[SerializeField]
	private GUIButton hideButton2;

	public static PartnerSkillAndScenarioPopup Instance
	{
		get
		{
			if (PartnerSkillAndScenarioPopup.instance == null)
			{
				GameObject gameObject = GameObject.Find("PartnerSkillAndScenario");
				if (gameObject == null)
				{
					gameObject = (UnityEngine.Object.Instantiate(ResourcesManager.Load("Prefabs/PartnerSkillScenario", true)) as GameObject);
					gameObject.name = "PartnerSkillAndScenario";
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
				}
				PartnerSkillAndScenarioPopup.instance = gameObject.GetComponent<PartnerSkillAndScenarioPopup>();
			}
			return PartnerSkillAndScenarioPopup.instance;
		}
	}

	private void Awake()
	{
		PartnerSkillAndScenarioPopup.instance = this;
		this.hideButton.onClick = new Action(this.Hide);
		// The second hide button is optional here, but SetColliderPosition requires it.
		if (null != this.hideButton2)
		{
			this.hideButton2.onClick = new Action(this.Hide);
		}
		this.Hide();
	}

	private void Update()
	{
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void SetPosition(Vector3 pos)
	{
		base.transform.localPosition = pos;
	}

	public void SetSkill(HorseEntity horseData)
	{
		if (horseData != null && horseData.horseSkills != null)
		{
			// This swaps whenever element i is less than element j across all pairs, which leaves
			// the list ascending by open. For example, with keys 2,1, only i=1, j=0 has 1 < 2, so
			// the pair swaps to 1,2. The caller's horseSkills list is reordered in place.
			for (int i = 0; i < horseData.horseSkills.Count; i++)
			{
				for (int j = 0; j < horseData.horseSkills.Count; j++)
				{
					HorseSkillEnity horseSkillEnity = new HorseSkillEnity();
					if (this.CompareIsOpen(horseData.horseSkills[i], horseData.horseSkills[j]) < 0)
					{
						horseSkillEnity = horseData.horseSkills[i];
						horseData.horseSkills[i] = horseData.horseSkills[j];
						horseData.horseSkills[j] = horseSkillEnity;
					}
				}
			}
			// The same all-pairs pass by isHarmful sets the final order. Because its swaps are not
			// stable, skills with equal isHarmful may not keep the order from the open pass.
			for (int k = 0; k < horseData.horseSkills.Count; k++)
			{
				for (int l = 0; l < horseData.horseSkills.Count; l++)
				{
					HorseSkillEnity horseSkillEnity2 = new HorseSkillEnity();
					if (this.CompareIsHarmful(horseData.horseSkills[k], horseData.horseSkills[l]) < 0)
					{
						horseSkillEnity2 = horseData.horseSkills[k];
						horseData.horseSkills[k] = horseData.horseSkills[l];
						horseData.horseSkills[l] = horseSkillEnity2;
					}
				}
			}
			// Every row is disabled first, so rows beyond the skill count stay disabled.
			for (int m = 0; m < this.listSkills.Length; m++)
			{
				this.listSkills[m].SetSkillDisable();
			}
			if (horseData.horseSkills.Count > 0)
			{
				for (int n = 0; n < horseData.horseSkills.Count; n++)
				{
					// There is one row per skill, so the skill count must not exceed
					// listSkills.Length.
					this.listSkills[n].SetSkillData(horseData.horseSkills[n], false);
				}
			}
		}
		this.SetPartnerScenario(horseData.scenarioList);
	}

	private int CompareIsOpen(HorseSkillEnity c1, HorseSkillEnity c2)
	{
		return c1.open.CompareTo(c2.open);
	}

	private int CompareIsHarmful(HorseSkillEnity c1, HorseSkillEnity c2)
	{
		return c1.isHarmful.CompareTo(c2.isHarmful);
	}

	public void Hide()
	{
		if (this.OnClose != null)
		{
			this.OnClose();
		}
		base.gameObject.SetActive(false);
	}

	public void SetArrowByIndex(int index)
	{
		for (int i = 0; i < this.listArrows.Length; i++)
		{
			this.listArrows[i].SetActive(false);
		}
		// index must be a valid position in listArrows.
		this.listArrows[index].SetActive(true);
	}

	public void SetColliderPosition(int TotalCount)
	{
		// This requires hideButton2 to be assigned and to carry a BoxCollider.
		Transform transform = this.hideButton2.transform;
		Vector3 center = transform.transform.GetComponent<BoxCollider>().center;
		// The centre drops by 40 while the height shrinks by 80 per item, so the bottom edge stays
		// at -650 and the top edge sits at 250 - 80 × TotalCount. For example, TotalCount 3 gives
		// centre -320, height 660 and top -10.
		center.y = (float)(-200 - 40 * TotalCount);
		transform.transform.GetComponent<BoxCollider>().center = center;
		Vector3 size = transform.transform.GetComponent<BoxCollider>().size;
		size.y = (float)(900 - 80 * TotalCount);
		transform.transform.GetComponent<BoxCollider>().size = size;
	}

	public void SetPartnerScenario(HorseScenarioEntity scenarioData)
	{
		// Slots 0 to 3 each read their own field and show kinds 1 to 4. A code of 1 means not
		// open, 2 means a black background with the number, and 3 means normal. Any other code
		// leaves that slot unchanged.
		if (scenarioData.horse_name_scenario == 1)
		{
			this.listScenarios[0].SetScenarioKindNotOpen();
		}
		else if (scenarioData.horse_name_scenario == 2)
		{
			this.listScenarios[0].SetScenarioKindNotTitle(1);
		}
		else if (scenarioData.horse_name_scenario == 3)
		{
			this.listScenarios[0].SetScenarioKindNormal(1);
		}
		if (scenarioData.ability_up_1_scenario == 1)
		{
			this.listScenarios[1].SetScenarioKindNotOpen();
		}
		else if (scenarioData.ability_up_1_scenario == 2)
		{
			this.listScenarios[1].SetScenarioKindNotTitle(2);
		}
		else if (scenarioData.ability_up_1_scenario == 3)
		{
			this.listScenarios[1].SetScenarioKindNormal(2);
		}
		if (scenarioData.ability_up_2_scenario == 1)
		{
			this.listScenarios[2].SetScenarioKindNotOpen();
		}
		else if (scenarioData.ability_up_2_scenario == 2)
		{
			this.listScenarios[2].SetScenarioKindNotTitle(3);
		}
		else if (scenarioData.ability_up_2_scenario == 3)
		{
			this.listScenarios[2].SetScenarioKindNormal(3);
		}
		if (scenarioData.ability_up_3_scenario == 1)
		{
			this.listScenarios[3].SetScenarioKindNotOpen();
		}
        else if (scenarioData.ability_up_3_scenario == 2)
		{
			this.listScenarios[3].SetScenarioKindNotTitle(4);
		}
		else if (scenarioData.ability_up_3_scenario == 3)
		{
			this.listScenarios[3].SetScenarioKindNormal(4);
		}
		// The last slot combines the four characteristic codes. flag records whether all four are
		// 1, or all four are 2.
		bool flag = false;
		if (scenarioData.characteristic_4_scenario == 1 && scenarioData.characteristic_3_scenario == 1 && scenarioData.characteristic_2_scenario == 1 && scenarioData.characteristic_1_scenario == 1)
		{
			flag = true;
			this.listScenarios[this.listScenarios.Length - 1].SetScenarioKindNotOpen();
		}
		// When all four codes are 2, only the background is set to black, and the label keeps its
		// previous text.
		if (scenarioData.characteristic_4_scenario == 2 && scenarioData.characteristic_3_scenario == 2 && scenarioData.characteristic_2_scenario == 2 && scenarioData.characteristic_1_scenario == 2)
		{
			flag = true;
			this.listScenarios[this.listScenarios.Length - 1].SetBlackBackground(true);
		}
		if (!flag)
		{
			this.listScenarios[this.listScenarios.Length - 1].SetBlackBackground(false);
			// Without an all-1 or all-2 set, the highest characteristic with code 3 picks the
			// kind: 4 gives 8, down to 1 giving 5. For example, if characteristic_2 is 3 and the
			// others are 2, the kind is 6. If none is 3, the kind stays 5.
			int kindScenario = 5;
			if (scenarioData.characteristic_4_scenario == 3)
			{
				kindScenario = 8;
			}
			else if (scenarioData.characteristic_3_scenario == 3)
			{
				kindScenario = 7;
			}
			else if (scenarioData.characteristic_2_scenario == 3)
			{
				kindScenario = 6;
			}
			else if (scenarioData.characteristic_1_scenario == 3)
			{
				kindScenario = 5;
			}
			this.listScenarios[this.listScenarios.Length - 1].SetScenarioKindNormal(kindScenario);
		}
	}
}
