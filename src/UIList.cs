/*
 * Stacks children downward under this transform, each spaced by its own collider height minus 0.5.
 */
using UnityEngine;

public class UIList : MonoBehaviour {
	public bool repositionNow = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Add(GameObject child){
		child.transform.parent = this.transform;

		if (repositionNow) {
			float childSizeY  = child.GetComponent<BoxCollider>().bounds.size.y - 0.5f;
			// The new child is the last one, at index childCount-1: a third child with height 2.5
			// goes to y = -2 * 2 = -4.
			child.transform.localPosition = new Vector3(0f,-(this.transform.childCount-1)*childSizeY,0f);
			child.transform.localScale = new Vector3(1f,1f,1f);
		}
	}

	public void RePosition(){
		for (int i = 0; i < this.transform.childCount; ++i)
		{
			Transform child  = this.transform.GetChild(i);
			float childSizeY  = child.GetComponent<BoxCollider>().bounds.size.y - 0.5f;
			child.localPosition = new Vector3(0f,-i*childSizeY,0f);
			child.localScale = new Vector3(1f,1f,1f);
		}
	}
}
