/*
 * Lifts a popup above every other NGUI panel by moving it under the popup camera's blur camera,
 * finding the highest UIPanel depth in the scene and adding it to the object's child panels. A
 * static flag records that such a popup is showing. Set adds the component and applies the lift
 * once; with isResizeOnEnable, each enable reapplies it and each disable subtracts the stored
 * depth again.
 */
using UnityEngine;
using System.Linq;
using System;

public class AlwaysTopComponent : MonoBehaviour
{
	public static bool IsShowingAlwaysTopComponent = false;

	private int maxDepth;

	private bool changed;

	public bool isResizeOnEnable;

	public int DepthChanged
	{
		get
		{
			return maxDepth;
		}
	}

	private void OnEnable()
	{
		if (isResizeOnEnable)
		{
			changed = false;
			SetObject(base.gameObject);
		}
	}

	public static AlwaysTopComponent Set(GameObject obj)
	{
		AlwaysTopComponent alwaysTopComponent = NGUITools.AddMissingComponent<AlwaysTopComponent> (obj);
		alwaysTopComponent.SetObject (obj);
		return alwaysTopComponent;
	}

	private void SetObject(GameObject obj)
	{
		obj.transform.parent = ScriptCameraPopup.Instance.CameraBlur.transform;
		maxDepth = FindMaxDepth();
		if (!changed)
		{
			ChangeDepth(obj);
			changed = true;
		}
		IsShowingAlwaysTopComponent = true;
	}

	private void ChangeDepth(GameObject obj)
	{
		IncreaseDepth (obj, maxDepth);
	}

	private void OnDisable()
	{
		var alwaysTops = GameObject.FindObjectsOfType<AlwaysTopComponent>();
		if (alwaysTops == null || (alwaysTops != null && alwaysTops.Length == 0))
			IsShowingAlwaysTopComponent = false;
		
		if (isResizeOnEnable)
		{
			IncreaseDepth(base.gameObject, -maxDepth);
		}
	}
		
	public static void IncreaseDepth(GameObject obj, int value)
	{
		UIPanel[] panels = obj.transform.GetComponentsInChildren<UIPanel>(true);
		Array.ForEach(panels, p => {
			// A positive value only raises panels at or below it, e.g. with max depth 10 a panel
			// at 4 becomes 14 and one at 12 stays; a negative value shifts every panel.
			if (p.depth <= value || value < 0)
				p.depth += value;
		});
	}

	public static int FindMaxDepth()
	{
		UIPanel[] panels = UnityEngine.Object.FindObjectsOfType<UIPanel>();
		return panels.Select(p => p.depth).Max();
	}
}
