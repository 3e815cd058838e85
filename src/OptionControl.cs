/*
 * Makes a SwitchControl act like a radio button: selecting one option clears every other
 * OptionControl in the scene.
 */
using UnityEngine;
public class OptionControl : SwitchControl {
	protected override void OnButtonClick(GameObject target)
	{
		// Clicking an option that is already selected does nothing, so an option cannot be turned
		// off by clicking it.
		if(!Value)
		{
			foreach(OptionControl item in FindObjectsOfType<OptionControl>())
			{
				if (item.Equals(this))
					UpdateState(true);
				else item.UpdateState(false);
			}			
		}
	}
}
