using UnityEngine;

public class TestAnimation : MonoBehaviour {

    public float speed = 1.5f;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Reapplied every frame so changes to speed in the Inspector take effect during play.
        GetComponent<Animation>()["Take 001"].speed = speed;
       
	}
}
