/*
 * Creates one bonus row per entity under the grid and resets its scale and position, then
 * repositions the grid once after all rows exist. An empty list only repositions.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptLoginBonusPanelManager : MonoBehaviour {
	
	[SerializeField] private Transform bonusPrefab;
	public UIGrid grid;
	
	public void GetBonusList(List<ComebackBonusEntity> list){
		foreach(ComebackBonusEntity item in list){
			Transform trans = Instantiate(bonusPrefab) as Transform;
			trans.parent = grid.transform;
			trans.localScale = Vector3.one;
			trans.localPosition = Vector3.zero;
			trans.GetComponent<ScriptLoginBonusItem>().GetBonusItem(item);
		}

		grid.Reposition();
	}
}
