using UnityEngine;

/// <summary>
/// Shows targetToggle while selected and hides it otherwise.
/// </summary>
public class ScriptToggleButton : MonoBehaviour {

	public Transform targetToggle;
	public bool isSelected = false;
	
	
	// Use this for initialization
	void Start () {
		// Applies the inspector value at start so the target matches isSelected.
		SetSelected(isSelected);
	}
	
	public void OnClick (){
		Toggled();
	}

	public bool GetValue(){
		return isSelected;
	}
	
	/// <summary>
	/// Updates isSelected and the visual, so GetValue matches what is
	/// shown.
	/// </summary>
	public void SetSelected(bool b){
		isSelected = b;
		targetToggle.gameObject.SetActive (b);
	}

	public void Toggled(){
		isSelected = !isSelected;
		SetSelected (isSelected);
	}
}
