/*
 * Shows a confirm popup for going straight into a race. Display stores the race in
 * DataManager.commonBattleRaceEntity and binds the buttons. No closes the popup and its blur, and
 * Yes loads BattleView only when a race is stored.
 */
using UnityEngine;

public class ConfirmImmediateRacePopupManager : MonoBehaviour 
{
	public GUIButton noBtn;
	public GUIButton yesBtn;

	// Use this for initialization
	void Start () 
	{

	}

	public void Display(RaceEntity raceData)
	{
		DataManager.commonBattleRaceEntity = raceData;
		noBtn.onClick = Hide;
		yesBtn.onClick = ShowJoinBattle;
	}

	void Hide()
	{
		gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff ();
	}

	void ShowJoinBattle()
	{
		if (DataManager.commonBattleRaceEntity != null)
		{
			AutoFade.LoadLevel("BattleView");
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
