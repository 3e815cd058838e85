/*
 * A button that flags DataManager.isFromBattle, shows a loading message and fetches the race by
 * DataManager.raceID. The callback then opens the gameplay scene.
 */
using Meta.APP.Constants;
using UnityEngine;

public class GoToViewRaceButton : GUIButton
{
	public override void OnButtonPress ()
	{
		// The check only ever sets the flag, so the flag is true after every press.
		if(!DataManager.isFromBattle)
		{
			DataManager.isFromBattle = true;
		}
		Debug.Log("Check in button Enter Race is pressed! track" + DataManager.selectedRace.track_name + "---" + DataManager.selectedRace.track);
		LoadingManager.Instance.Show("Loading data...");

		// GetResult runs only once the race data has arrived.
		GameManager.GetViewRaceByID(DataManager.raceID + string.Empty, GetResult);
	}

	void GetResult(string errCode)
	{
		Debug.Log("Load scene gameplay");
		GameManager.LoadScene(Scene.GamePlay);
	}
}
