using UnityEngine;

public class ScriptThatMakeStuffsLookBoucy : MonoBehaviour {

	int counter;
	Vector3 originalScale;
	// Use this for initialization
	void Start () {
		originalScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// Scale only changes on every other frame, halving the pulse speed.
		if(counter % 2 == 0)
		{
			counter++;
			return; //Do nothing
		}
		
		counter++;
		float scaleFactor=1;
		// Factor ranges 1.00 to 1.15; counter%30 of 0 gives 1.15, of 15 gives 1.00.
		scaleFactor = 1+ 0.01f * Mathf.Abs(counter%30-15);
		transform.localScale = originalScale * scaleFactor;
	}
}
