/*
 * Every half second, spawns an active copy of the flash object as a child at a random local
 * position and destroys it two seconds later. The shared Instance is created from a loaded prefab
 * on first access.
 */
using UnityEngine;

public class FlashScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timeCount += Time.deltaTime;

		if (timeCount >= 0.5f) {
			// Resetting to zero drops any time past 0.5, so the spacing drifts slightly later.
			timeCount = 0;
			GameObject go = Instantiate( flash ) as GameObject ;
			go.transform.parent = this.transform;
			go.SetActive(true);
			go.transform.localPosition = new Vector3 (Random.Range(-300f,300f), Random.Range(0f,120f),0);
			Destroy( go , 2.0f );
		}

	}

	static FlashScript instance;

	public static FlashScript Instance
	{
		get
		{
			// A destroyed instance also compares equal to null here, so a new one is loaded.
			if( instance == null )
			{
				var instanceObject = Instantiate( ResourcesManager.Load( "Prefabs/Flash/FlashEffect", true) ) as GameObject;
				instance = instanceObject.GetComponent<FlashScript>();
			}
			
			return instance;
		}
	}

	public GameObject flash;

	private float timeCount = 0.0f;
}
