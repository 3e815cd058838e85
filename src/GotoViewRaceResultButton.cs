using UnityEngine;

/// <summary>
/// Same fetch as the replay button, but it opens the BattleResult scene instead.
/// </summary>
public class GotoViewRaceResultButton : GUIButton
{

	public override void OnButtonPress ()
	{
		if(!DataManager.isFromBattle)
		{
			DataManager.isFromBattle = true;
		}
		Debug.Log("Check in button Enter Race is pressed! track" + DataManager.selectedRace.track_name + "---" + DataManager.selectedRace.track);
		LoadingManager.Instance.Show("Loading data...");
		
		// errCode is not checked in GetResult, so the result scene loads whatever the fetch
		// returned.
		GameManager.GetViewRaceByID(DataManager.raceID + string.Empty, GetResult);
	}
	
	void GetResult(string errCode)
	{
		Debug.Log("Load scene gameplay");
		AutoFade.LoadLevel("BattleResult");
	}
}
