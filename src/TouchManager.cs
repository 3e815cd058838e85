/*
 * Keeps a single persistent TouchManager across scenes. On every FingerGestures tap it
 * instantiates the TouchEffect prefab under the first UICamera found.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour {
	void Start () 
	{
		GameObject touchManager = GameObject.Find("TouchManager");
		// Find returns the first object named TouchManager. If that is another object, it is
		// destroyed so that this one remains.
		if(touchManager != this.gameObject)
		{
			DestroyImmediate(touchManager);	
		}
		DontDestroyOnLoad(this.gameObject);
	}
	
	void OnEnable() {
		// listen to events
		FingerGestures.OnTap += OnTap;
	}
	
	void OnDisable() {
		// remove event listeners
		FingerGestures.OnTap -= OnTap;
	}

	public void OnTap(Vector2 fingerPos) {
		UICamera uiCam = (UICamera)FindObjectOfType(typeof(UICamera));
		GameObject effectObj;
		effectObj = ResourcesManager.Load ("Prefabs/Effect/TouchEffect", true) as GameObject;
		GameObject touchEffect = UnityEngine.Object.Instantiate (effectObj) as GameObject;
		touchEffect.transform.parent = uiCam.transform;
	}
}			
