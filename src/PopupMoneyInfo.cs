/*
 * Bubble over a money-producing facility. Each frame Update places it at the facility's
 * screen-projected position plus a fixed local offset, shows the stored amount as formatted money
 * and toggles the max marker. Show binds the facility, and Hide destroys the bubble immediately.
 */
using FENVELIX;
using UnityEngine;

[FactoryPrefab("Prefabs/Effect/Farm/PopupMoney")]
public class PopupMoneyInfo : FactoryPrefab<PopupMoneyInfo>
{
	private static readonly Vector3 WORLD_POSITION_OFFSET = Vector3.zero;
	private static readonly Vector3 LOCAL_POSITION_OFFSET = new Vector3(-38f, 74f, 0f);

	[SerializeField]
	private UILabel lblMoney = null;

	[SerializeField]
	private GameObject objMax = null;

	/// <summary>
	/// Unlike the other bubbles, the bound facility is public and can be read or replaced from
	/// outside.
	/// </summary>
	public DragObject parent = null;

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
		// ProductNumber is multiplied by Define.ICHI_MAN before Utils.ConvertMoney formats it; the
		// max check below still compares the unscaled count.
		lblMoney.text = Utils.ConvertMoney(parent.ProductNumber * Define.ICHI_MAN);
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
