/*
 * A Unity popup that confirms recovering race points, either by using race-point tickets the user
 * holds or, when none are held, by a paid regeneration shown with a coin cost.
 * SetConfirmPopupWindow must run before the user can accept, because it counts the tickets that
 * OnAccept uses to choose a path. Show registers a back-button handler and starts a one-second
 * refresh of the countdown, which Hide cancels. Both paths end in a user-status request whose
 * success replaces DataManager.loginUserInfo and hides the popup, and OnRecovered is set to null
 * right after each call.
 */
using UnityEngine;
using System;

public class WindowsConfirmRecoveryManager : MonoBehaviour
{
	/// <summary>
	/// Colour markup prefix; the labels close it with "[-]", and the after-recovery label also with
	/// "[/c]".
	/// </summary>
	private const string PURPLE_PINK_COLOR = "[c][FF007F]";
	private const string DR_COIN = "icon_drcoin_01";

	[SerializeField]
	private GUIButton	AcceptButton;
	[SerializeField]
	private GUIButton	CancelButton;
	[SerializeField]
	private UILabel		lblTimeWaitTurnPoint;
	[SerializeField]
	private UILabel		lblUserCurrentRP;
	[SerializeField]
	private UILabel		lblValueAfterRecover;
	[SerializeField]
	private UILabel		lblRecoverPoint;
	[SerializeField]
	private UILabel		lbltextCategory;
	[SerializeField]
	private UITexture	textureIcon;
	[SerializeField]
	private GameObject	typeDrObj;
	[SerializeField]
	private GameObject	typeTicketObj;
	[SerializeField]
	private UILabel		lblTicketUsing;
	[SerializeField]
	private UILabel		lblTotalTicket;
	[SerializeField]
	private UILabel		lblNameTicket;
	[SerializeField]
	private UILabel		lbltextMessageCharacter;
	[SerializeField]
	private GameObject	characterMessageObj;

	/// <summary>
	/// Because it is set to null after firing, a caller has to assign it again before each new
	/// recovery.
	/// </summary>
	public Action	OnRecovered;

	/// <summary>
	/// Ticket counts filled by SetConfirmPopupWindow; both zero means the coin path.
	/// </summary>
	private int				amountTicketRP;
	private int				amountTicketRpLimit;
	private bool			isConfirming;

	void Start()
	{
		AcceptButton.onClick = OnAccept;
		// The cancel button is optional, so the null check lets the popup work without one.
		if (CancelButton != null)
		{
			CancelButton.onClick = Hide;
		}
	}

	private void Update()
	{
	}
	
	public void Show()
	{
		// The "BuyRP" key registered here is removed in OnDisable, so the back button stops
		// closing a hidden popup.
		ScriptBackButtonManager.AddHigherPriorityFunction("BuyRP", Hide);
		gameObject.SetActive(true);
		// Runs UpdateTimer at once and then every second until Hide calls CancelInvoke.
		InvokeRepeating("UpdateTimer", 0.0f, 1.0f);
	}

	void OnDisable()
	{
		ScriptBackButtonManager.Remove("BuyRP");
	}

	public void Hide()
	{
		CancelInvoke("UpdateTimer");
		gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff();
	}

	public void SetConfirmPopupWindow(int needPointForRegen)
	{
		// Reset first so counts from an earlier call do not carry over; if several items match,
		// the last one in the list wins.
		amountTicketRP = 0;
		amountTicketRpLimit = 0;
		for (int i = 0; i < DataManager.listUserItem.Count; i++)
		{
			if (Define.ITEM_ID_RACEPOINT == DataManager.listUserItem[i].item_id && 
				(int)TICKET_RACEPOINT_TYPE.TICKET_RACEPOINT_NORMAL == DataManager.listUserItem[i].type)
			{
				amountTicketRP = DataManager.listUserItem[i].amount;
			}

			if (Define.ITEM_ID_RACEPOINT == DataManager.listUserItem[i].item_id && 
				(int)TICKET_RACEPOINT_TYPE.TICKET_RACEPOINT_LIMIT == DataManager.listUserItem[i].type)
			{
				amountTicketRpLimit = DataManager.listUserItem[i].amount;
			}
		}

		lblUserCurrentRP.text = PURPLE_PINK_COLOR + DataManager.loginUserInfo.racePoint.point + "[-] / " + DataManager.loginUserInfo.racePoint.point_max;
		// Shows point plus point_max, for example 3 of max 10 is shown as 13 / 10.
		lblValueAfterRecover.text = PURPLE_PINK_COLOR + (DataManager.loginUserInfo.racePoint.point + DataManager.loginUserInfo.racePoint.point_max).ToString() + "[-][/c] / " + DataManager.loginUserInfo.racePoint.point_max;

		typeDrObj.gameObject.SetActive(false);
		typeTicketObj.gameObject.SetActive(true);

		// When both ticket kinds are held, the limited ticket wins for the label and the message.
		lblNameTicket.text = amountTicketRpLimit > 0 ? TextDefine.TEXT_RP_TICKET + TextDefine.TEXT_ITEM_LIMIT : TextDefine.TEXT_RP_TICKET;
		lblTicketUsing.text = TextDefine.TEXT_USING_TICKET;
		string imageName = string.Empty;

		lbltextMessageCharacter.text = amountTicketRpLimit > 0 ? string.Format(TextDefine.MESSAGE_USING_RACEPOINT_LIMIT_CONFIRMATION, amountTicketRpLimit) :
		string.Format(TextDefine.MESSAGE_USING_RACEPOINT_CONFIRMATION, amountTicketRP);

		characterMessageObj.SetActive(true);

		// With no tickets of either kind, the popup switches to the coin view, shows
		// needPointForRegen as the cost and hides the character message.
		if(amountTicketRpLimit <= 0 && amountTicketRP <= 0)
		{
			typeDrObj.gameObject.SetActive(true);
			typeTicketObj.gameObject.SetActive(false);
			lblRecoverPoint.text = needPointForRegen.ToString();
			lbltextCategory.text = TextDefine.TEXT_DR_COIN;
			imageName = DR_COIN;
			characterMessageObj.SetActive(false);
		}

		ScriptCameraPopup.Instance.AddToCamera(gameObject);
		LoadImage(imageName);
	}

	private void UpdateTimer()
	{
		lblTimeWaitTurnPoint.text = MainMenuManager.Instance.TimeWaitRecoverTurnPoint;


		// BonusCounter is split into minutes and seconds, for example 125 gives 2 minutes and 5
		// seconds.
		int seconds = MainMenuManager.Instance.BonusCounter % 60;
		int minutes = MainMenuManager.Instance.BonusCounter / 60;

		// The countdown runs only below the maximum; at or above it the default timer text is
		// shown.
		if (DataManager.loginUserInfo.racePoint.point < DataManager.loginUserInfo.racePoint.point_max)
		{
			lblTimeWaitTurnPoint.text = minutes + TextDefine.TEXT_MINUTE + seconds + TextDefine.TEXT_SECOND;
			lblUserCurrentRP.text = PURPLE_PINK_COLOR + MainMenuManager.Instance.TurnPointValue + "[-] / " + DataManager.loginUserInfo.racePoint.point_max;
		}
		else
		{
			lblTimeWaitTurnPoint.text = TextDefine.TEXT_DEFAULT_TIMER;
		}
	}

	public void OnAccept()
	{
		if(amountTicketRpLimit > 0 || amountTicketRP > 0)
		{
			int horseId = 0;
			// In the "BeforeRace" scene the selected horse and the single-race type are used; in
			// any other scene, the saved tournament horse and the tournament type.
			horseId = FENVELIX.Singleton<SceneManager>.Instance.currentScene == "BeforeRace" ? DataManager.selectedHorse.horse_id : DataManager.horseSaveTournmentID;
			int typeID = FENVELIX.Singleton<SceneManager>.Instance.currentScene == "BeforeRace" ? (int)RACE_POINT_TYPE.RACE_POINT_SINGLE : (int)RACE_POINT_TYPE.RACE_POINT_TOURNAMENT;
			OnGetRacePoint(horseId, Define.ITEM_ID_RACEPOINT, typeID);
			return;
		}

		RecoverRP();
	}

	private void OnGetRegenerateRacePointInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (String.IsNullOrEmpty(errorCode))
		{			
			AdjustWrapper.SendToken(AdjustToken.token.STAMINA, null);
			GAWrapper.SendToken(GAToken.token.STAMINA, null);

			RaceEntity temp = (RaceEntity)data;

			ModuleHandler.API.User.GetUserStatus(OnGetUserStatus);
			// OnRecovered fires only when the message box is confirmed, while Hide runs at once.
			MessageBoxCommon.Instance.Show(TextDefine.MESSAGE_REGENERATE_POINT, () =>
			{
				MessageBoxCommon.Instance.Hide();
				if(OnRecovered != null)
				{
					OnRecovered();
					OnRecovered = null;
				}
			});
			Hide();
		}
		else
		{
			Debug.Log("Error when regenerate race point: " + errorCode);
		}
	}

	private void RecoverRP()
	{
		ModuleHandler.API.Race.OnRegenerateRacePoint(DataManager.isSpecialRace, OnGetRegenerateRacePointInfo);
	}

	public void ConfirmAction(string confirm_key)
	{
		// Blocks repeat requests while one is pending; the answer clears the flag.
		if (!isConfirming)
		{
			isConfirming = true;
			ModuleHandler.API.Horse.ConfirmAction(confirm_key, ConfirmActionInfo);
		}
	}

	void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
	{
		// Cleared before the error check, so a failed request also allows a retry.
		isConfirming = false;
		if (String.IsNullOrEmpty(errorCode))
		{
			ModuleHandler.API.User.GetUserStatus(OnGetUserStatus);
		}
		else
		{
			Debug.Log("Error : " + errorCode);
		}
	}

	void OnGetUserStatus(string errorCode, string errorMessage, DataRow data)
	{
		if (String.IsNullOrEmpty(errorCode))
		{
			UserEntity user = (UserEntity)data;
			// The fresh user entity does not keep the current session token, so it is copied over
			// before replacing the login info.
			user.token = DataManager.loginUserInfo.token;
			DataManager.loginUserInfo = user;
			Hide();
		}
	}

	public void OnGetRacePoint(int horseId, int itemId, int typeId)
	{
		ModuleHandler.API.Item.RequestRacePoint(horseId, itemId, typeId, DataManager.isSpecialRace, OnRequiredRacePoint);
	}

	private void OnRequiredRacePoint(string errorCode, string errorMessage, System.Collections.IDictionary data)
	{
		// Success is judged only by a "result" key in the data; the popup is then hidden by
		// OnGetUserStatus, not here.
		if(data != null && data.Contains("result"))
		{
			ModuleHandler.API.User.GetUserStatus(OnGetUserStatus);
			ModuleHandler.API.User.GetUserAssets(null);
			if(OnRecovered != null)
			{
				OnRecovered();
				OnRecovered = null;
			}
		}
		else
		{
			ModuleHandler.API.User.GetUserAssets(null);
			Hide();
		}
	}

	public void LoadImage(string imageName)
	{
		string PATH = "Textures/Farm/Item/";
		// The name is lowercased before loading; if nothing loads, the missing-texture asset is
		// shown instead.
		Texture2D iconImage = ResourcesManager.Load<Texture2D>(PATH + imageName.ToLower(), true);
		if (iconImage != null)
		{
			textureIcon.mainTexture = iconImage;
		}
		else
		{
			textureIcon.mainTexture = Resources.Load<Texture2D>(Define.MISSING_TEXTURE_URL);
		}
	}

	/// <summary>
	/// Values compared with the type field of user items to tell normal tickets from limited ones.
	/// </summary>
	enum TICKET_RACEPOINT_TYPE
	{
		TICKET_RACEPOINT_NORMAL = 0,
		TICKET_RACEPOINT_LIMIT = 1
	}
}
