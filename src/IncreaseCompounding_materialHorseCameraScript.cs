/*
 * Turns this object each frame to face along the line from the animation camera to the object.
 */
using UnityEngine;

public class IncreaseCompounding_materialHorseCameraScript : MonoBehaviour {

	[SerializeField]
	private Camera mainAnimationCamera;


	void Update()
	{
		transform.rotation = Quaternion.LookRotation(transform.position - mainAnimationCamera.transform.position);
	}
}
