/*
 * Label that follows a facility on screen. Each frame Update projects the bound DragObject's
 * position plus half a unit up through the main camera into UI space and refreshes the facility
 * name and level from its data. Show binds the object, and Hide destroys the label at once.
 */
using FENVELIX;
using UnityEngine;

[FactoryPrefab("Prefabs/Home/Elements/HouseInfoBar")]
public class HouseInfoBar : FactoryPrefab<HouseInfoBar>
{
	[SerializeField]
	private UILabel nameLavel = null;
	[SerializeField]
	private UILabel level = null;
	[SerializeField]
	private DragObject parent = null;
	private Vector3 POSITION_OFFSET = new Vector3(0f, 0.5f, 0f);


	public override void InitObject()
	{
		gameObject.transform.localScale = Vector3.one;
	}

	private void Update()
	{
		if (parent == null)
		{
			return;
		}
		if (gameObject == null)
		{
			return;
		}

		Vector3 screen = Camera.main.WorldToScreenPoint(parent.transform.position + POSITION_OFFSET);
		screen.z = 0f;
		gameObject.transform.position = HomeGUIManager.Instance.ScreenPointToWorld(screen);
		nameLavel.text = parent.data.facility_name;
		level.text = string.Empty + parent.data.facility_level;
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
