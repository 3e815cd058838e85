/*
 * Creates one name-and-unit line for the present confirmation popup. CreateItem instantiates the
 * prefab under the given parent and fills it from an itemConfirm, which only carries those two
 * strings.
 */
using UnityEngine;


public class PresentItemConfirm : MonoBehaviour {
    [SerializeField]
    private UILabel lblName;
    [SerializeField]
    private UILabel lblUnit;
    GameObject obj;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void CreateItem (Transform parent, itemConfirm present) {

		GameObject obj = Instantiate (ResourcesManager.Load ("Prefabs/PresentBox/ItemPresentConfirm", true)) as GameObject;
		// The parent is set before the local position and scale, so z = -1 and unit scale are
		// relative to the parent.
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3 (0, 0, -1);
		obj.transform.localScale = Vector3.one;
		PresentItemConfirm presentItem = obj.GetComponent<PresentItemConfirm> ();
		presentItem.SetData (present);

	}

	public void SetData (itemConfirm present) {

		lblName.text = present.name;
		lblUnit.text = present.unit;
	}
}

public class itemConfirm{
	public string name;
	public string unit;

	public itemConfirm(string name,string unit){
		this.name = name;
		this.unit = unit;
	}
}
