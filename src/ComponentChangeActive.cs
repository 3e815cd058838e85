/*
 * Switches two serialized groups in opposite directions: SetState(true) activates the first array
 * and deactivates the second, false does the reverse.
 */
using UnityEngine;

public class ComponentChangeActive : MonoBehaviour {
	
	[SerializeField]
	private GameObject[] arrayOnActive;
	[SerializeField]
	private GameObject[] arrayOnDeactive;
	
	public void SetState(bool active)
	{
		foreach(GameObject arr in arrayOnActive)
		{
			arr.SetActive(active);
		}
		foreach(GameObject arr in arrayOnDeactive)
		{
			arr.SetActive(!active);
		}
	}
}
