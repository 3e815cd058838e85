using UnityEngine;

public class TitleSkillStatusChange : MonoBehaviour {

	[SerializeField]
	private GameObject statusDeleteObj;
	[SerializeField]
	private GameObject statusChooseObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Exactly one of the two title objects is shown at a time.
	/// </summary>
	public void SetStatus(bool isDelete){
		statusChooseObj.SetActive(!isDelete);
		statusDeleteObj.SetActive(isDelete);
	}
}
