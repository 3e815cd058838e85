/*
 * Marker over a facility that carries no data of its own. Show binds the facility and activates
 * the object. Each frame Update keeps it at the facility's screen-projected position, converted
 * into UI space and nudged by a fixed local offset of (-38, 74). Hide destroys it immediately.
 */
using FENVELIX;
using UnityEngine;

[FactoryPrefab("Prefabs/Effect/Farm/PopupFinish")]
public class PopupFinish : FactoryPrefab<PopupFinish>
{
	private static readonly Vector3 WORLD_POSITION_OFFSET = Vector3.zero;
	private static readonly Vector3 LOCAL_POSITION_OFFSET = new Vector3(-38f, 74f, 0f);

	private DragObject parent = null;

	public override void InitObject()
	{
		gameObject.transform.localScale = Vector3.one;
	}
	
	void Update()
	{
		if(parent == null)
		{
			return;
		}
		if(gameObject == null)
		{
			return;
		}

		Vector3 screen = Camera.main.WorldToScreenPoint(parent.transform.position + WORLD_POSITION_OFFSET);
		screen.z = 0f;
		gameObject.transform.position = HomeGUIManager.Instance.ScreenPointToWorld(screen);
		gameObject.transform.localPosition += LOCAL_POSITION_OFFSET;
	}
	
	public void Show(DragObject house)
	{
		parent = house;
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		DestroyImmediate(gameObject);
	}
}
