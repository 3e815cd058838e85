/*
 * Creates one color swatch button for the jockey color panel. CreateItemColor instantiates the
 * prefab under the given parent, and SetData fills the swatch color and name from the same index.
 * SetData also binds the click to OnClickSelectColor, which forwards the index and the color type
 * to ProfileManager for the panel's jockey.
 */
using UnityEngine;

public class ColorItem : MonoBehaviour {
    [SerializeField]
    private UISprite uiColor;
    [SerializeField]
    private UIButton SelectedColor;

    [SerializeField]
    private UILabel coloeNameText; 

	public static void CreateItemColor (Transform parent, int index , int type) {

		GameObject obj = Instantiate (ResourcesManager.Load ("Prefabs/Profile/ColorItem", true)) as GameObject;
        obj.name = "ColorItem";
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3 (0, 0, -1);
		obj.transform.localScale = Vector3.one;
		ColorItem sortItem = obj.GetComponent<ColorItem> ();
		sortItem.SetData (index , type);

	}

	private void SetData(int index , int type) {
        uiColor.color = Define.BASE_COLORS[index];
        coloeNameText.text = TextDefine.Jockey_Shirt_ColorName[index];
		// NGUI binds this delegate by method name. Parameter 0 is the index and parameter 1 is the
		// type, matching the OnClickSelectColor signature, so renaming or reordering that method
		// breaks the binding.
		EventDelegate eventDelegate = new EventDelegate(this ,"OnClickSelectColor");
		eventDelegate.parameters[0].value = index;
		eventDelegate.parameters[1].value = type;

		// Clearing first keeps a repeated SetData call from stacking several click handlers.
		SelectedColor.onClick.Clear ();
		SelectedColor.onClick.Add(eventDelegate);
	}

	private void OnClickSelectColor(int index , int type) {
        ProfileManager.Instance.UpdateJockeyColorByType(PanelChangeJockeyColor.Instance.Jockey, index , type);
	}

}
