/*
 * Entry menu for user battles. Start binds each button to a scene load through AutoFade and asks
 * the server for the player's battle status. The tournament handler does nothing. The status
 * callback disables the create button once the number of created races reaches the maximum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserBattleManager : MonoBehaviour {
	public GUIButton btnBattleRegister;
	public GUIButton btnBattleCreate;
	public GUIButton btnBattleView;
	public GUIButton btnHorseInfoView;
	public GUIButton btnTournament;
	
	public GUIButton btnBack;
	
	// Use this for initialization
	void Start () {
		btnBattleRegister.onClick = BattleRegisterOnPress;
		btnBattleCreate.onClick = BattleCreateOnPress;
		btnBattleView.onClick = BattleViewOnPress;
		btnHorseInfoView.onClick = HorseInfoViewOnPress;
		btnTournament.onClick = TournamentOnPress;
		btnBack.onClick = OnBackButtonPress;
		
		ModuleHandler.API.UserBattle.GetUserBattleStatus(
			new DelegateHttpCallbackDictionary(
				OnGetUserBattleStatusCallback));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnBackButtonPress(){
		AutoFade.LoadLevel("Farm");
	}
	private void BattleRegisterOnPress(){
		AutoFade.LoadLevel("BattleRegister") ;
	}
	private void BattleCreateOnPress(){
		AutoFade.LoadLevel("BattlePreparation");
	}
	private void BattleViewOnPress(){
		AutoFade.LoadLevel("BattleView");
	}
	private void HorseInfoViewOnPress(){
		AutoFade.LoadLevel("ChooseBattleByHorseSave");
	}
	/// <summary>
	/// The tournament button performs no action.
	/// </summary>
	private void TournamentOnPress(){
		
	}
	
	private void OnGetUserBattleStatusCallback(string error, string msg, IDictionary data){
		// Both counts are read from data as boxed longs, without first checking the error or data.
		long created_match = (long) data["created_race_number"];
		long max_match = (long) data["max_race_number"];

		// Example: 3 created of a maximum of 3 disables creation, while 2 of 3 enables it.
		if(created_match >= max_match)
		    ((UIButton)btnBattleCreate.GetComponent(typeof(UIButton))).isEnabled = false;
        else
		    ((UIButton)btnBattleCreate.GetComponent(typeof(UIButton))).isEnabled = true;
	}
}
