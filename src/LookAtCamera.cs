using UnityEngine;

public class LookAtCamera : MonoBehaviour {
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
				// Turns this object's forward axis toward the main camera every frame. It needs a
				// camera tagged MainCamera.
				transform.LookAt (Camera.main.transform);
		}
}
