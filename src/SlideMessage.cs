/*
 * Displays a text banner made from the SlideInMessage prefab, parented under either the popup
 * camera or the UI root, and each instance destroys itself five seconds after Start. Instance
 * returns the existing object found by name or creates one under the first UIRoot found.
 */
using UnityEngine;

public class SlideMessage : MonoBehaviour
{
	public UILabel textLabel;
	public UISprite characterIcon;

	public static SlideMessage Instance
	{
		get
		{
			// The lookup is by object name, which is why both creation paths rename the clone.
			GameObject obj = GameObject.Find("SlideInMessage");
			if (obj == null)
			{
				obj = Instantiate(ResourcesManager.Load("Prefabs/SlideInMessage",true)) as GameObject;
				obj.name = "SlideInMessage";
				obj.transform.parent = FindObjectOfType<UIRoot>().transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
			}
			return obj.GetComponent<SlideMessage>();
		}
	}

	// Use this for initialization
	void Start ()
	{
		Destroy(gameObject, 5.0f);
	}
	
	public static void Show(string text, bool isPopUp)
	{
		// Always creates a new instance rather than going through Instance, so overlapping calls
		// produce separate banners.
		GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/SlideInMessage",true)) as GameObject;
		obj.name = "SlideInMessage";
		if (isPopUp)
		{
			obj.transform.parent = ScriptCameraPopup.Instance.transform;
		}
		else
		{
			obj.transform.parent = UIRoot.Instance.transform;
		}
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.GetComponent<SlideMessage>().textLabel.text = text;
	}

	public static void Show(string text)
	{
		Show(text, false);
	}
}
