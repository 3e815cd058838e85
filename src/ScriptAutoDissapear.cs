using UnityEngine;

public class ScriptAutoDissapear : MonoBehaviour {
	public float delayDuration = 2f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickToDissappear()
	{
		ScriptCameraPopup.Instance.BlurOff ();
		// Destroy takes effect at the end of the frame, so the calls below still run.
		Destroy(transform.parent.gameObject);
		NaviManager.Instance.Hide();
		TutorialControl.Instance.NextStep ();
	}

}
