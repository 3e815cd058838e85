/*
 * Bubble over a cooking facility that shows an item icon and an amount. Show binds the facility
 * and an ItemComposeCookingEntity and starts loading the icon from its image URL. Each frame
 * Update places the bubble at the facility's projected screen point, adds a fixed local offset and
 * refreshes the amount.
 */
using FENVELIX;
using UnityEngine;

[FactoryPrefab("Prefabs/Effect/Farm/PopupCooking")]
public class PopupCookInfo : FactoryPrefab<PopupCookInfo>
{
	private static readonly Vector3 WORLD_POSITION_OFFSET = Vector3.zero;
	private static readonly Vector3 LOCAL_POSITION_OFFSET = new Vector3(-38f, 74f, 0f);
	private ItemComposeCookingEntity data = null;
	
	[SerializeField]
	private UITexture iconItem = null;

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
		// The offset is added after conversion, so it is in the bubble's local UI units rather
		// than screen pixels.
		gameObject.transform.localPosition += LOCAL_POSITION_OFFSET;
		lblItem.text = data.amount + string.Empty;
		// Unlike the food and money bubbles, the max marker here is switched on every frame
		// regardless of the amount.
		objMax.SetActive(true);
	}
	
	public void Show(DragObject house, ItemComposeCookingEntity _data)
	{
		parent = house;
		data = _data;
		if(iconItem != null)
		{
			ModuleHandler.CacheImage.Load(iconItem, data.img_url);
		}
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		DestroyImmediate(gameObject);
	}
}
