/*
 * Shows and hides a single marker: Start registers the static Instance, finds a Camera under the
 * same root and hides the object, and MoveByScreenPoint moves it to that camera's world point.
 */
using UnityEngine;

public class LineSeperateCameras : MonoBehaviour {

	public static LineSeperateCameras Instance;
	Camera cam;

	// Use this for initialization
	void Start () {
		Instance = this;
		cam = transform.root.GetComponentInChildren<Camera>();
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show () {
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}

	public void MoveByScreenPoint(Vector2 posScreen){
		if (cam != null){
			Vector3 p = cam.ScreenToWorldPoint (posScreen);
			transform.position = p;
		}
	}
}
