/*
 * Button handlers for actions on the selected horse: entering the cage, going to mating and
 * retiring. Each handler returns at once when DataManager.selectedHorse is null; otherwise it
 * loads a scene, opens a dialog or sends a horse API request. A successful request callback passes
 * the returned confirm_key to ConfirmAction, which sends a confirmation request whose result is
 * only logged.
 */
using UnityEngine;

public class ScriptTepmButtonsFunction : MonoBehaviour {
	
	/// <summary>
	/// Set in Start only when a horse is selected, otherwise it stays 0. EnterCage and
	/// OnRetireHorse send this value, while other requests read horse_id directly.
	/// </summary>
	protected int horseID;
	
	void Start() {
		if ( DataManager.selectedHorse != null )
			horseID = DataManager.selectedHorse.horse_id;
	}
	
	public void OnEnterCageBtnPress() {
		if (DataManager.selectedHorse == null)
			return;
		if(DataManager.selectedHorse.type == 2)
		{
      // Only type 2 horses whose age year is 2 or more proceed; younger ones of that type do
      // nothing and log nothing.
      if(DataManager.selectedHorse.ageEntities.year >= 2) {
				ModuleHandler.API.Horse.EnterCage(horseID, EnterCageInfo);
				// The scene load starts right after the request is sent, without waiting for
				// EnterCageInfo.
				AutoFade.LoadLevel("HorseDetail");	
			}
		}
		else
			Debug.Log("Cannot Enter Cage");
	}
	
	private void EnterCageInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (DataManager.selectedHorse == null)
			return;
		if (string.IsNullOrEmpty(errorCode))
		{
			HorseEntity horseEntity = (HorseEntity)data;
			Debug.Log ("Successful");	
			ConfirmAction(horseEntity.confirm_key);
		}
		else
		{
			Debug.Log(string.Concat("Error: ", errorCode, "; Message: ", errorMessage));
		}
	}

	public void OnClickMating()
	{
		if (DataManager.selectedHorse == null)
			return;
		if(DataManager.selectedHorse.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
		{
			// Mating is allowed only in turn months 4, 5 and 6; month 3 or 7 just logs.
			if (DataManager.loginUserInfo.turnEntity.month > 6 || DataManager.loginUserInfo.turnEntity.month < 4) {
				Debug.Log("Cannot mating this horse! Because turn isn't in Breed Season!");
			} else {
				AutoFade.LoadLevel("Mating_New");
			}
		}
		else {
			Debug.Log("Horse is not breed");
		}
	}

	public void OnClickRetire()
	{
		if ( DataManager.selectedHorse == null )
			return;
		// The checks run in order: card horses only log, a horse registered for a race is offered
		// a jump to RaceDetail, and only after that does the horse type choose a retire flow.
		if ( DataManager.selectedHorse.from_card )
			Debug.Log("this horse card");
		else if ( DataManager.selectedHorse.raceRegistered != null ) {
			MessageBoxCommon.Instance.Show(
							MessageBoxCommon.MessageType.YES_NO,
							TextDefine.MESSAGE_AlREADY_REGISTERED_RACE_WANT_CANCEL,
							null,
							MoveToRaceDetailToCancel,
							null);
		} else if(DataManager.selectedHorse.Type == Define.HORSE_TYPE.RACING_HORSE) { 
			NaviManager.Instance.Show(NaviState.RETIRED_CONFIRM, NaviPatternType.PATTERN_5, null);
		}else if(DataManager.selectedHorse.Type == Define.HORSE_TYPE.BLOOD_RETIRE) { 
			// Confirming runs OnClickBreed, which sends the breed-list retire request, and then
			// hides the box; the response goes to RetireCallback.
			MessageBoxCommon.Instance.Show (MessageBoxCommon.MessageType.YES_NO, "Retire this horse?",
			                                (()=> { OnClickBreed (); MessageBoxCommon.Instance.Hide ();}),
			                                MessageBoxCommon.Instance.Hide,
			                                null);
		}
	}
	
	private void MoveToRaceDetailToCancel() {
		AutoFade.LoadLevel("RaceDetail");
	}
	
	private void OnClickBreed()
	{
		if (DataManager.selectedHorse == null)
			return;
		ModuleHandler.API.Horse.SetHorseRetireInBreedList(DataManager.selectedHorse.horse_id, RetireCallback);
	}

	private void OnRetireHorseToBreed()
	{
		if (DataManager.selectedHorse == null)
			return;
		NaviManager.Instance.Show(NaviState.RETIRED_CONFIRM, NaviPatternType.PATTERN_5, null);
		MessageBoxCommon.Instance.Hide();
	}

	private void OnRetireHorse()
	{
		if (DataManager.selectedHorse == null)
			return;
		string type = "riding";
		ModuleHandler.API.Horse.SetHorseRetire(horseID, type, RetireCallback);
	}

	private void OnClickRetired()
	{
		if (DataManager.selectedHorse == null)
			return;
		// Stays empty for other horse types, or for a BLOOD_RETIRE horse whose sex is neither 1
		// nor 2, and the request is still sent with it.
		string type = string.Empty;
		if(DataManager.selectedHorse.Type == Define.HORSE_TYPE.RACING_HORSE)
		{
			type = "riding";
		}
		if(DataManager.selectedHorse.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
		{
			if(DataManager.selectedHorse.sex == 1)
			{
				type = "breeding";
			}
			else if(DataManager.selectedHorse.sex == 2)
			{
				type = "stallion";
			}
		}
		ModuleHandler.API.Horse.SetHorseRetire(DataManager.selectedHorse.horse_id, type, RetireCallback);
	}
	
	void RetireCallback(string error, string message, DataRow data)
	{
		// A response with an error or no data is dropped without any message.
		if (data != null && string.IsNullOrEmpty(error))
		{
			HorseEntity horseEntity = (HorseEntity)data;
			ConfirmAction(horseEntity.confirm_key);
			// All three dialog callbacks load Stables, so every way of closing the box leaves the
			// scene.
			MessageBoxCommon.Instance.Show(
				MessageBoxCommon.MessageType.YES,
				TextDefine.RETIRED,
				() => 
				{
					AutoFade.LoadLevel("Stables");
				},
				() => 
				{
					AutoFade.LoadLevel("Stables");
				},
				() => 
				{
					AutoFade.LoadLevel("Stables");
				});
		}
	}
	
	public void ConfirmAction(string confirm_key)
	{
		// A null key sends no request.
		if(confirm_key != null)
		{
			ModuleHandler.API.Horse.ConfirmAction(confirm_key, ConfirmActionInfo);
		}
	}

	void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			Debug.Log("Confirm successful!");
		}
		else
		{
			Debug.Log("Error : " + errorCode);
		}
	}
}
