/*
 * Rebuilds the horse information panel each time this screen is enabled and closes the screen on
 * back.
 */
using UnityEngine;

public class ScriptConfirmBattleManager : MonoBehaviour
{
	public Transform HorseInfoPanel;
	public Transform HorseInfoPanelPosition;
	// Use this for initialization
	void Start ()
	{
		Debug.Log ("Start");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	void OnEnable ()
	{
		LoadHorseInfo ();
	}
	void LoadHorseInfo ()
	{
		// Any panel from an earlier enable is found by the name "InfoPanel" under the anchor's
		// parent. If none exists, one is created only so the same Destroy path can remove it.
		Transform exTransform = HorseInfoPanelPosition.parent.FindChild ("InfoPanel");
		if (exTransform == null) {
			exTransform = (Transform)Transform.Instantiate (HorseInfoPanel);
			exTransform.name = "InfoPanel";
			exTransform.parent = HorseInfoPanelPosition.parent;
			exTransform.position = HorseInfoPanelPosition.position;
			exTransform.localScale = HorseInfoPanelPosition.localScale;
		}

		// Destroy is deferred to the end of the frame, so the old panel and the new one exist
		// together until then.
		Destroy (exTransform.gameObject);

		exTransform = (Transform)Transform.Instantiate (HorseInfoPanel);
		exTransform.name = "InfoPanel";
		exTransform.parent = HorseInfoPanelPosition.parent;
		exTransform.position = HorseInfoPanelPosition.position;
		exTransform.localScale = HorseInfoPanelPosition.localScale;
		exTransform.name = "InfoPanel";
		// The anchor is hidden after placement, but its position and scale are still read on each
		// later enable.
		HorseInfoPanelPosition.gameObject.SetActive (false);
	}
	public void OnClickBack ()
	{
		this.gameObject.SetActive (false);
		NaviManager.Instance.Hide ();
		ScriptCameraPopup.Instance.BlurOff ();
	}
}
