/*
 * Shows a popup that lists facility groups, one GroupType prefab per group, inside a grid. Display
 * either asks the farm API for the list or passes the cached static list into the same callback,
 * so both paths share one rendering routine. The static groupList and selectedGroup are shared
 * across instances, and HouseListPopup reads selectedGroup. Hide fades the alpha out and
 * deactivates the popup only when the fade ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseGroupPopup : PopupBase
{
	/// <summary>
	/// HouseListPopup.Display reads this to choose which group's facilities it lists.
	/// </summary>
	public static FacilityGroupEntity selectedGroup;
	
	[SerializeField] private UIGrid grid;
	[SerializeField] private GUIButton btnBack;
	/// <summary>
	/// Static cache of the last list received, kept between openings so that reopening can skip the
	/// request.
	/// </summary>
	public static List<FacilityGroupEntity> groupList = new List<FacilityGroupEntity>();
	
	private void OnEnable()
	{
		btnBack.onClick = OnClickBack;
	}
	
	/// <summary>
	/// Determines if need to download data.
	/// </summary>
	/// <returns><c>true</c> if need to download data; otherwise, <c>false</c>.</returns>
	private bool NeedToDownloadData()
	{
		if (groupList == null) return true;
		if (groupList.Count == 0) return true;
		// Coming from state None forces a fresh request even when the cache already holds groups.
		if (HomeGUIManager.Instance.PrevState == FARM_GUI_STATE.None) return true;
		return false;
	}
	
	public override float Display ()
	{
		if (NeedToDownloadData())
		{
			// The reply arrives later in OnReceiveGroupList, and Display returns delayTime without
			// waiting for it.
			ModuleHandler.API.Farm.GetGroupList(OnReceiveGroupList);
		}
		else
		{
			// A null error code sends the cached list down the same path as a network reply.
			OnReceiveGroupList(null, null, groupList);
		}
		
		return delayTime;
	}
	
	private void OnReceiveGroupList(string errorCode, string errorMessage, List<FacilityGroupEntity> data)
	{
		// Errors, and replies that arrive after the GUI has left the HouseGroup state, are dropped
		// before anything is destroyed.
		if (!string.IsNullOrEmpty(errorCode) || HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.HouseGroup) return;
		
		//Destroy all childs of grid UI
		Utils.DestroyAllChilren(grid.transform);
		
		if (string.IsNullOrEmpty(errorCode) && data != null)
		{
			// Refreshes the static cache. When the cache itself is replayed, this assigns the same
			// list again.
			groupList = data;
			
			for (int i = 0; i < data.Count; i++)
			{
				GameObject prefab = GameObject.Instantiate(ResourcesManager.Load("Prefabs/GUI/GroupType")) as GameObject;
				grid.AddChild(prefab.transform);
				prefab.transform.localScale = Vector3.one;
				
				HouseGroupItem group = prefab.GetComponent<HouseGroupItem>();
				group.Display(data[i]);
			}
		}
		
		// Reposition runs after every item has been added, so the layout covers the full set.
		base.Display();
		grid.Reposition();
		
		ScriptCameraPopup.Instance.AddToCamera(gameObject);
		
		twAlpha.from = 0;
		twAlpha.to = 1;
		twAlpha.duration = this.delayTime;
		// Clearing onFinished drops the deactivating callback that an earlier Hide added, so the
		// fade-in does not end by hiding the popup.
		twAlpha.onFinished.Clear();
		twAlpha.ResetToBeginning();
		twAlpha.Play();
	}
	
	public override float Hide ()
	{
		// An already inactive popup returns 0, so callers wait no fade time.
		if (!this.gameObject.activeInHierarchy) return 0;
		
		twAlpha.from = 1f;
		twAlpha.to = 0f;
		twAlpha.duration = this.delayTime;
		// The delegate is appended and not replaced, so only the Clear in the display path removes
		// it.
		twAlpha.onFinished.Add(new EventDelegate(delegate() {
			ScriptCameraPopup.Instance.BlurOff();
			base.Hide ();
        }));
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
	}
}
