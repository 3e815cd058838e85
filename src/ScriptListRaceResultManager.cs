/*
 * Builds the race result list in a grid. Each call destroys the existing rows, instantiates and
 * fills one row per entry with alternating backgrounds, then sorts the rows by finishing position
 * and repositions the grid.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class ScriptListRaceResultManager : MonoBehaviour 
{
	public UIGrid Grid;

	[SerializeField]
	private Transform RaceResultItem;

	private List<GoalEntity> listRaceResult;

	public void PopulateRaceResult(List<GoalEntity> list)
	{
		Utils.DestroyAllChilren(Grid.transform);
		
		// A null list leaves the grid empty once the old children are destroyed.
		for (int i = 0 ; (list != null) && (i < list.Count) ; i++)
		{
			Transform item = (Transform)Instantiate(RaceResultItem);
			item.parent = Grid.transform;
			item.localScale = Vector3.one;
			item.name = ("item" + i);

            // Even indices get a light grey background and odd indices white, so neighbouring rows
            // alternate.
            if (i % 2 == 0)
            {
                item.GetComponent<ScriptRaceResultItem>().background.color = new Color(238f / 255f, 238f / 255f, 238f / 255f);
            }
            else
            {
                item.GetComponent<ScriptRaceResultItem>().background.color = new Color(1, 1, 1);
            }

			item.GetComponent<ScriptRaceResultItem>().SetResultItemData(list[i]);

			// From the sixth row on (index 5 and up), a row is hidden unless its gate number
			// matches the player's horse, so the top five and the player's row stay visible.
			if (i > 4)
			{
				if(list[i].gate_no != (GameModel.Instance.horsePlayer).gate_no)
				{
					item.gameObject.SetActive(false);
				}
			}

		}

		// The sort reads resultPosition, which SetResultItemData fills from goal_rank.
		Grid.onCustomSort = sorting;
		Grid.enabled = true;
		Grid.Reposition();
	}

	public void PopulateRaceResultNoHiding(List<HorseResultData> list)
	{
		Utils.DestroyAllChilren(Grid.transform);
		
		for (int i = 0 ; (list != null) && (i < list.Count) ; i++)
		{
			Transform item = (Transform)Instantiate(RaceResultItem);
			item.parent = Grid.transform;
			item.localScale = Vector3.one;
			item.name = ("item" + i);

            if (i % 2 == 0)
            {
                item.GetComponent<ScriptRaceResultItem>().background.color = new Color(238f / 255f, 238f / 255f, 238f / 255f);
            }
            else
            {
                item.GetComponent<ScriptRaceResultItem>().background.color = new Color(1, 1, 1);
            }

			item.GetComponent<ScriptRaceResultItem>().SetResultItemData(list[i],list.Count);
			item.GetComponent<ScriptRaceResultItem>().ShowUserName(true);
		}
		
		Grid.onCustomSort = sorting;
		Grid.enabled = true;
		Grid.Reposition();
	}
	
	private int sorting(Transform a, Transform b)
	{
		int result = 0;
		ScriptRaceResultItem aItem = a.GetComponent<ScriptRaceResultItem>();
		ScriptRaceResultItem bItem = b.GetComponent<ScriptRaceResultItem>();
		if(aItem != null && bItem != null)
		{
			// Sorts ascending by finishing position: positions 3 and 1 give 2, so b comes first.
			// Rows missing the component compare as equal.
			result = aItem.resultPosition - bItem.resultPosition;
		}
		return result;
	}
}
