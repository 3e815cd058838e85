using UnityEngine;

public class TheoryItem : MonoBehaviour {
	public UILabel lblName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Writes the given name straight into the label.
	/// </summary>
	public void SetText(string name)
	{
		lblName.text = name;
	}
}
