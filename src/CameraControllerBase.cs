/*
 * Sets the main camera's field of view so that a target keeps a steady size on screen. The angle
 * shrinks as the target moves away, is divided by the screen aspect, and grows with RateZoom. The
 * shorter overloads pass speed 1 and turn smoothing on.
 */
using UnityEngine;

public class CameraControllerBase : MonoBehaviour {

	private float COEF_FOV = 400f;
	private float COEF_FOV2 = 19.8863636363636364f;

	public float CoefFov { get {return COEF_FOV / Camera.main.aspect; } }
	public float CoefFov2 { get {return COEF_FOV2 / Camera.main.aspect; } }
	public float RateZoom { get; set;}

	public void AdjustFov(GameObject target, float coef){
		AdjustFov(target, coef, 1, true);
	}

	public void AdjustFov(GameObject target, float coef, float speed){
		AdjustFov(target, coef, speed, true);
	}

	public void AdjustFov(GameObject target, float coef, float speed, bool smooth){
		if(target == null || coef < 0) return;
		float rateFov = 0.6f;
		float fOV = coef * CoefFov / Vector3.Distance(target.transform.position, Camera.main.transform.position);
		fOV *= (1 + RateZoom * rateFov);
		// Example: coef 1, aspect 2 and distance 10 give 400/2/10 = 20 degrees when RateZoom is 0.
		// The clamp and the check below it keep the result between 1 and 80.
		fOV = Mathf.Clamp(fOV, 0.01f, 80);
		if(fOV < 1){
			fOV = 1;
		}
		if(smooth){
			// The Lerp fraction is deltaTime times speed, so each frame moves the angle only part
			// of the way toward the target.
			Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fOV, Time.deltaTime * speed);
		}else{
			Camera.main.fieldOfView = fOV;
		}
	} 
}
