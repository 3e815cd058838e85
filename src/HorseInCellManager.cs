/*
 * Fills a column of cell items from horse data and facility level info, moves a highlight over the
 * clicked item, and offers either an enter-stable button or a go-to-mating button. A click also
 * asks StableManager to change to that cell. Hidden slides the active items off or back on screen
 * with staggered tweens, then hides the panel or shows the highlight when the last tween ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorseInCellManager : MonoBehaviour
{
	[SerializeField]
	GameObject selectedCell;

	[SerializeField]
	HorseInCellItem[] cellItems;

	[SerializeField]
	GUIButton btnGotoMating;

	[SerializeField]
	GUIButton enterStables;

	[SerializeField]
	UILabel lblEnterCount;

	[SerializeField]
	UILabel lblEnterText;

	public static HorseInCellManager Instance;

	private FacilityEffectInfo facilityInfo;

	void Awake()
	{
		Instance = this;
		this.enterStables.onClick = OnClickEnterStable;
		this.btnGotoMating.onClick = OnClickGotoMating;
	}

	/// <summary>
	/// Only the highlight's y follows the item; its x and z stay the same, and the move takes 0.2
	/// seconds.
	/// </summary>
	public void SelectionIndex(int index)
	{
		this.selectedCell.gameObject.SetActive(true);

		HorseInCellItem currentItem = cellItems[index];
		Vector3 temp = selectedCell.transform.localPosition;
		temp.y = currentItem.gameObject.transform.localPosition.y;
		var tp = TweenPosition.Begin(selectedCell, 0.2f, temp);
		tp.method = UITweener.Method.EaseInOut;
	}

	public void OnClickItem(HorseInCellItem item)
	{
		var index = System.Array.IndexOf(this.cellItems, item);
		SelectionIndex(index);
		// StableManager numbers cells from one, so the item at index 0 becomes cell 1.
		StableManager.Instance.ChangeToCell(index + 1);
		// When foals are owned, only the enter-stable button can appear, and its count label shows
		// the foal count. Otherwise only the mating button can appear. In both cases the item's
		// CanEnterStable decides visibility.
		if (DataManager.loginUserInfo.userStatus.owner_horse_foal > 0)
		{
			this.btnGotoMating.gameObject.SetActive(false);
			this.enterStables.gameObject.SetActive(item.CanEnterStable);
			if (item.CanEnterStable)
			{
				this.lblEnterCount.transform.parent.gameObject.SetActive(true);
				this.lblEnterCount.text = DataManager.loginUserInfo.userStatus.owner_horse_foal.ToString();
				this.lblEnterText.text = TextDefine.LABEL_STABLES_YOUNG_HORSE_ENTER;
			}
		} else {
			this.enterStables.gameObject.SetActive(false);
			this.btnGotoMating.gameObject.SetActive(item.CanEnterStable);
		}
	}

	public void OnClickItem(int index)
	{
		OnClickItem(cellItems[index]);
	}

	public void SetData(List<HorseEntity> data, FacilityEffectInfo facilityInfo)
	{
		var newFacility = new List<EffectLevelInfo>();
		// Without the chamber's effect info every cell gets null level info.
		if (facilityInfo != null)
		{
			foreach (var key in facilityInfo.data.Keys)
			{
				newFacility.AddRange(facilityInfo.data[key]);
			}
		}
		for (int i = 0; i < cellItems.Length; i++)
		{
			// Effect strings hold one-based cell numbers, so an effect of "3" matches i = 2. A
			// cell with no match gets null, and a non-numeric effect makes int.Parse throw.
			EffectLevelInfo facility = newFacility.Find(p => int.Parse(p.effect) - 1 == i);
			cellItems[i].SetData((data.Count > i) ? data[i] : null, facility, i);
		}
	}
	private void OnClickEnterStable()
	{
		ScriptLongLoadingManager.Instance.LoadScene("ListCarryHorse");
		DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.FOAL;
		DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.FOAL_ENTER_STABLE;
	}
	private void OnClickGotoMating()
	{
		ScriptLongLoadingManager.Instance.LoadScene("Mating_New");
	}

	public void Hidden(bool value)
	{
		this.gameObject.SetActive(true);
		if (value)
		{
			this.selectedCell.gameObject.SetActive(false);
		}
		var actives = System.Array.FindAll(this.cellItems, p => p.gameObject.activeSelf);
		int total = actives.Length;
		for (int i = 0; i < total; i++)
		{
			var cell = cellItems[i];
			// Hiding targets x = -700 and showing targets x = -308, with y kept. Delays are 0.1 s
			// apart, starting at 0.1 s.
			var tp = TweenPosition.Begin(cell.gameObject, 0.2f, new Vector3(value ? -700 : -308, cell.transform.localPosition.y));
			tp.delay = i * 0.1f + 0.1f;
			tp.method = UITweener.Method.BounceOut;
			if (i == (total - 1))
			{
				tp.onFinished.Clear();
				tp.onFinished.Add(new EventDelegate(() => {
					if (value)
					{
						this.gameObject.SetActive(false);
					}
					else
					{
						this.selectedCell.gameObject.SetActive(true);
					}
				}));
			}
		}
	}
}
