/*
 * Bubble over a food-producing facility. Each frame Update places it at the facility's
 * screen-projected position plus a fixed local offset, shows the facility's ProductNumber and
 * toggles the max marker. Show binds the facility, and Hide destroys the bubble immediately.
 */
using FENVELIX;
using UnityEngine;

[FactoryPrefab("Prefabs/Effect/Farm/PopupFood")]
public class PopupFoodInfo : FactoryPrefab<PopupFoodInfo>
{
	private static readonly Vector3 WORLD_POSITION_OFFSET = Vector3.zero;
	private static readonly Vector3 LOCAL_POSITION_OFFSET = new Vector3(-38f, 74f, 0f);

	[SerializeField]
	private UILabel lblItem = null;

	[SerializeField]
	private GameObject objMax = null;

	[SerializeField]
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
		lblItem.text = parent.ProductNumber + string.Empty;
		// The marker appears only when ProductNumber exactly equals MaxCollect, e.g. 5 of 5, and
		// is hidden at 4 of 5.
		objMax.SetActive(parent.ProductNumber == parent.MaxCollect);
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
