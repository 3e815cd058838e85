/*
 * Drifts an object around a recorded rest point, following both the device tilt and the home
 * camera's movement. Start caches the transform and subscribes to the camera's move event, which
 * stores the latest change values. Update does nothing until InitStartPosition records the rest
 * point once; after that it eases the object toward the rest point plus a tilt offset plus a
 * camera offset. OnEnable turns a ScrollingUVs component off on the two lowest quality levels.
 */
using UnityEngine;

public class ParallaxScrolling : MonoBehaviour {

	private Transform myTransform = null;

	public bool IsFirstLoad
	{
		get
		{
			return isFirstLoad;
		}
		set
		{
			isFirstLoad = value;
		}
	}

	[SerializeField]
	private float valueDiffHorizontal = 0.0f;
	
	[SerializeField]
	private float valueDiffVertical = 0.0f;
	
	[SerializeField]
	private float moveSpeed;
	
	[SerializeField]
	private float accelDiffVertical;
	
	[SerializeField]
	private float accelDiffHorizontal;
	
	[SerializeField]
	private float accelSpeed;

	[SerializeField]
	private bool hasVertical;

	private Vector3 startPosition;
	
	private Vector3 destinationPostion;
	
	private float accelX = 0f;
	
	private float accelY = 0f;

	private float changeX = 0f;
	
	private float changeY = 0f;
	
	private Vector3 velocity;

	private bool isFirstLoad = true;

	private float smoothTime = 0.15f;

	void Awake()
	{
		isFirstLoad = true;
	}

	// Use this for initialization
	void Start () {
		myTransform = transform;

		// Looked up by name; without that object or its HomeCamera, the object follows tilt only.
		GameObject objCamera = GameObject.Find("Main Camera");
		if(objCamera != null && objCamera.GetComponent<HomeCamera>() != null)
			objCamera.GetComponent<HomeCamera>().onMoveCamera += OnMoveHomeCamera;
	}

	void OnEnable()
	{
		switch(SaveGameSetting.CurrentQuality)
		{
		case SaveGameSetting.QualityType.Fastest:
		case SaveGameSetting.QualityType.Fast:
			ScrollingUVs uvScript = gameObject.GetComponent<ScrollingUVs>();
			if(uvScript != null)
				uvScript.enabled = false;
			break;
			
		default:
			uvScript = gameObject.GetComponent<ScrollingUVs>();
			if(uvScript != null)
				uvScript.enabled = true;
			break;
		}
	}

	// Update is called once per frame
	void Update () {

		// not first load
		if(!IsFirstLoad)
		{
			// The destination is rebuilt from the rest point every frame, so offsets never build
			// up: accelDiffHorizontal 2 and a tilt of 0.5 on x put it 1 unit to the right.
			accelX = (Input.acceleration.x);
			accelY = (Input.acceleration.y);
			
			// compute the final destination position
			destinationPostion = startPosition 
				+ myTransform.right * accelDiffHorizontal * accelX 
				+ myTransform.right * valueDiffHorizontal * changeX;

			if(hasVertical)
			{
				destinationPostion += myTransform.up * accelDiffVertical * accelY
					+ myTransform.up * valueDiffVertical * changeY;
			}

			// move it
			if((destinationPostion - myTransform.position).sqrMagnitude > 0.001f)
			{
				// Moves only when it is more than about 0.03 units away (0.001 squared), easing
				// over roughly 0.15 s.
				myTransform.position = Vector3.SmoothDamp(myTransform.position, destinationPostion, ref velocity, smoothTime);	
			}
		}
	}

	private void OnMoveHomeCamera(float _changeX, float _changeZ)
	{
		changeX = _changeX;
		changeY = _changeZ;
	}


	/// <summary>
	/// Uses the transform cached in Start; once IsFirstLoad is false, later calls are ignored.
	/// </summary>
	public void InitStartPosition()
	{
		if(IsFirstLoad)
		{
			startPosition = myTransform.position;
			destinationPostion = startPosition;
			myTransform.position = destinationPostion;

			IsFirstLoad = false;
		}
	}
}
