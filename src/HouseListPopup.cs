/*
 * Lists the facilities of HouseGroupPopup.selectedGroup, one HouseItem prefab per facility, in a
 * scrollable grid. Display reads the group and passes its facilities to OnReceiveFacilities, which
 * rebuilds the grid and fades it in. It also starts two coroutines: one resets the scroll position
 * after the fade, and the other builds a bound object one second later. That bound object is kept
 * in objBound and destroyed at the next Display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HouseListPopup : PopupBase
{
	[SerializeField] private UIPanel scrollviewPanel;
	[SerializeField] private UIGrid grid;
	[SerializeField] private UILabel lblTitle;
	[SerializeField] private GUIButton btnBack;
	
	/// <summary>
	/// Object returned by Utils.CreateBoundList for the grid, created again after every Display.
	/// </summary>
	private GameObject objBound;
	
	private void OnEnable()
	{
		btnBack.onClick = OnClickBack;
	}
	
	public override float Display ()
	{
		// Destroys the previous bound first, so bounds do not pile up across openings.
		if (objBound != null)
			Destroy(objBound);
		
		// selectedGroup must be set before this popup opens, because a null group throws here.
		List<FacilityEntity> listFacility = HouseGroupPopup.selectedGroup.facilities;
		lblTitle.text = HouseGroupPopup.selectedGroup.group_name;
			
		// No request is made. The callback signature is reused with a null error code so the list
		// is rendered the same way as a reply.
		OnReceiveFacilities(null, null, listFacility);
		
		return delayTime;
	}
	
	private void OnReceiveFacilities(string errorCode, string errorMessage, List<FacilityEntity> data)
	{
		//Destroy all childs of grid UI
		Utils.DestroyAllChilren(grid.transform);
		
		if (string.IsNullOrEmpty(errorCode) && data != null)
		{
			for (int i = 0; i < data.Count; i++)
			{
				GameObject prefab = GameObject.Instantiate(ResourcesManager.Load("Prefabs/GUI/HouseItem")) as GameObject;
				prefab.transform.localPosition = Vector3.zero;
				
				grid.AddChild(prefab.transform);
				prefab.transform.localScale = Vector3.one;
				
				HouseItem item = prefab.GetComponent<HouseItem>();
				
				item.Display(data[i], false);
			}
		}
		
		base.Display();
		grid.Reposition();
		
		ScriptCameraPopup.Instance.AddToCamera(gameObject);
		
		twAlpha.from = 0;
		twAlpha.to = 1;
		twAlpha.duration = this.delayTime;
		// Removes the deactivating callback left by an earlier Hide before the fade-in plays.
		twAlpha.onFinished.Clear();
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		StartCoroutine(ResetScroll());
		
		StartCoroutine(SetBound());
	}
	
	private IEnumerator ResetScroll()
	{
		UIScrollView scrollView = scrollviewPanel.GetComponent<UIScrollView>();
		// The scroll view stays disabled until the panel has been zeroed and one more frame has
		// passed.
		scrollView.enabled = false;
		
		// Waits the fade time plus twice scrollWheelFactor. For example, a delayTime of 0.08 and a
		// factor of 0.25 give a wait of 0.58 seconds.
		yield return new WaitForSeconds(delayTime + scrollView.scrollWheelFactor * 2f);
		
		// Zeroing both the panel position and its clip offset brings the view back to its origin.
		scrollviewPanel.transform.localPosition = Vector3.zero;
		scrollviewPanel.clipOffset = Vector2.zero;
		
		yield return new WaitForEndOfFrame();
		
		scrollView.enabled = true;
	}
	
	private IEnumerator SetBound()
	{
		// The bound is created one second after the grid was filled and repositioned.
		yield return new WaitForSeconds(1f);
		
		objBound = Utils.CreateBoundList(grid.gameObject);
	}
	
	public override float Hide ()
	{
		twAlpha.from = 1f;
		twAlpha.to = 0f;
		twAlpha.duration = this.delayTime;
		// Deactivation waits for the fade-out to finish. Display's Clear later removes this
		// appended delegate.
		twAlpha.onFinished.Add(new EventDelegate(delegate() {
			ScriptCameraPopup.Instance.BlurOff();
			base.Hide ();
        }));
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
	}
}
