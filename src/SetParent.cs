using UnityEngine;

public class SetParent : MonoBehaviour {
	public Transform parent;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
