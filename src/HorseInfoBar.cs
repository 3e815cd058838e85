/*
 * Floating name tag for a horse. Show binds it to a HorseScript and chooses the "you" or "friend"
 * mark and outline colour. For a friend's horse, Show also adds a collider and a button that opens
 * the friend-farm confirmation only while the GUI is in Farm state. Each frame Update projects the
 * horse's position, raised half a unit, through the main camera into UI space, and Hide destroys
 * the tag immediately.
 */
using UnityEngine;
using FENVELIX;

[FactoryPrefab("Prefabs/Home/Elements/HorseInfoBar")]
public class HorseInfoBar : FactoryPrefab<HorseInfoBar> 
{
	[SerializeField]
	private UILabel lblName = null;
	[SerializeField]
	private UILabel level = null;

	[SerializeField]
	private UITexture markYou;
	[SerializeField]
	private UITexture markFriend;

	private HorseScript parent;
	private Vector3 WORLD_POSITION_OFFSET = new Vector3(0f, 0.5f, 0f);

	public override void InitObject ()
	{
		base.gameObject.transform.localScale = Vector3.one;
	}

	void Update ()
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
		// Depth is zeroed so ScreenPointToWorld receives a flat screen point.
		screen.z = 0f;
		gameObject.transform.position = HomeGUIManager.Instance.ScreenPointToWorld(screen);
	}
	
	public void Show(HorseScript _parent)
	{
		parent = _parent;
		base.gameObject.SetActive(true);
		if (parent.isMyHorse) {
			markYou.gameObject.SetActive(true);
			markFriend.gameObject.SetActive(false);
			lblName.effectColor = new Color(0.12941177f, 0.53333336f, 0.99607843f, 1f);

			lblName.text = parent.HorseName;
		}else{
			markYou.gameObject.SetActive(false);
			markFriend.gameObject.SetActive(true);
			lblName.effectColor = new Color(0.11372549f, 0.7254902f, 0.7294118f, 1f);
			lblName.text = parent.HorseName;

			// The collider lets the added button receive clicks; AddMissingComponent reuses an
			// existing button on repeated Show calls.
			NGUITools.AddWidgetCollider(gameObject);
			GUIButton button = NGUITools.AddMissingComponent<GUIButton>(gameObject);
			button.onClick = 
				delegate {
					if(HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Farm)
					{
						HomeManager.Instance.SwitchToConfirmFriendFarm(parent.OwnerID, parent.User_NickName, parent.Farm_Name);
					}
				};
		}
	}

	public void Hide()
	{
		DestroyImmediate(gameObject);
	}
}
