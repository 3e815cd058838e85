/*
 * Hands its object to the popup camera when enabled, shows activeObjects and hides
 * deactiveObjects; on disable it turns the blur off and swaps both lists back.
 */
using UnityEngine;
using System;

public class AttachToCameraPopupComponent : MonoBehaviour
{
	[SerializeField]
	GameObject[] activeObjects;

	[SerializeField]
	GameObject[] deactiveObjects;

	void OnEnable()
	{
		ScriptCameraPopup.Instance.AddToCamera(base.gameObject);
		if (activeObjects != null)
			Array.ForEach(activeObjects, o => o.SetActive(true));
		if (deactiveObjects != null)
			Array.ForEach(deactiveObjects, o => o.SetActive(false));
	}

	void OnDisable()
	{
		ScriptCameraPopup.Instance.BlurOff();
		if (deactiveObjects != null)
			Array.ForEach(deactiveObjects, o => o.SetActive(true));
		if (activeObjects != null)
			Array.ForEach(activeObjects, o => o.SetActive(false));
	}
}
