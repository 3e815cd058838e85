/*
 * Turns the popup camera's blur on while enabled and off when disabled. Update turns blur back on
 * once if it finds it off, and OnDisable then calls BlurOff a second time to balance that.
 */
using UnityEngine;

public class BlurEffectComponent : MonoBehaviour
{
	ScriptCameraPopup cameraPopup;

	private bool isForceBlur;

	void Awake()
	{
		FindObject ();
	}

	void FindObject()
	{
		if (cameraPopup == null)
			cameraPopup = ScriptCameraPopup.Instance;
	}

	void OnEnable()
	{
		FindObject();
		if (cameraPopup != null)
			cameraPopup.BlurOn ();
	}

	void OnDisable()
	{
		FindObject ();
		if (cameraPopup != null)
		{
			cameraPopup.BlurOff ();
			if (isForceBlur)
			{
				cameraPopup.BlurOff();
				isForceBlur = false;
			}
		}
	}
		

	// Fix bug popups không được set chế độ blur bên ngoài
	void Update()
	{
		if (cameraPopup != null && !ScriptCameraPopup.isBlurring && !isForceBlur)
		{
			isForceBlur = true;
			cameraPopup.BlurOn();
		}
	}
}
