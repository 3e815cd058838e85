/*
 * Runs the screen where a foal is named and then given partner horses before it enters a stable.
 * Start sets the screen to INPUT_NAME and lays out the slots. A successful server name change
 * moves it to CHOOSE_PARTNER. Pressing a slot opens the partner list (LIST_PARTNER), and the
 * receive methods fill the slot and return to CHOOSE_PARTNER. OnEnterCage and the confirm popup
 * send the chosen horses to the server, which may first require a manual next turn and its confirm
 * step before the same request is sent again. onChooseCase drives the back and info-switch
 * buttons, and DataManager.listPartnerOnChoose mirrors the owner slots so a choice survives a
 * visit to partner info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class FoalSelectPartner : MonoBehaviour {
	/// <summary>
	/// Screen states. onChooseCase holds the current one, and OnBackFunction and OnSwipeHorseInfo
	/// branch on it.
	/// </summary>
	public enum OnCase
	{
		INPUT_NAME,
		CHOOSE_PARTNER,
		LIST_PARTNER
	}
	/// <summary>
	/// Added to a locked slot's index for the number shown in its lock text, so index 3 shows 5.
	/// </summary>
	private const int MIN_LEVEL_OFFICE_OPEN_PARTNER_SLOT = 2;
	/// <summary>
	/// Set in Start. OnAutoPickTrainingPartner reads the owner slots through it.
	/// </summary>
	public static FoalSelectPartner Instance = null;

	#region define component
	/* object */
	[SerializeField]
	private HorseInfoItemManager		foalObj;
	[SerializeField]
	private Transform					horseObj;
	[SerializeField]
	private GameObject					infoObj;
	[SerializeField]
	private GameObject					inputNameObj;
	[SerializeField]
    private UIInput						nameInput;
	[SerializeField]
	private GameObject					selectPartnerObj;
	[SerializeField]
	private ListPartnerToChooseManager	listHorseToChooseObj;
	[SerializeField]
	private UIGrid						gridOfListPartner;
	[SerializeField]
	private GameObject					confirmPopupObj;
	[SerializeField]
	private GameObject					buttonsObj;

	/* button */
	[SerializeField]
    private GUIButton					completeInputNameButton;
	[SerializeField]
	private GUIButton					okEnterCageButton;
	[SerializeField]
	private GUIButton					backButton;
	[SerializeField]
	private GUIButton					switchInfoButton;
	[SerializeField]
	private GUIButton					cancelButton;
	[SerializeField]
	private GUIButton					okConfirmButton;

	/* manager */
	[SerializeField]
	private PartnerSelectItemManager[]	listPartnerSlot;
	[SerializeField]
	private PartnerSelectItemManager	friendPartnerSlot;

	[SerializeField]
	private UILabel						lblOtherUserName;
	[SerializeField]
	private UILabel						lblKindUser;

	[SerializeField]
	private GUIButton					autoHorseNameButton;
	[SerializeField]
	private GameObject					tutorialIconAutoName;

	[SerializeField]
	private UILabel						contentCharacter;

	[SerializeField]
	private GUIButton					btnAutoPickTrainingPartner;

	[SerializeField]
	private GameObject					friendIcon;

	[SerializeField]
	private UILabel						lblContentMessage;
	#endregion

	#region define variable
	/// <summary>
	/// While true, the next owner slot press opens the list for slot 0 whichever slot was pressed,
	/// so the leader is picked first. It is cleared by that press, by auto-pick and by restoring
	/// saved slots. Backing out of the list with slot 0 still empty sets it again.
	/// </summary>
	private bool isSelectLeaderFirst = true;
	private string horseName;
    /// <summary>
    /// Where the partner list sits under this object. Every path that leaves the list re-parents it
    /// here and restores this position.
    /// </summary>
    private Vector3 oldPositionListObj;

	#endregion

	#region define object
	/// <summary>
	/// Snapshot built by OnEnterCage: filled owner slots in order, then the friend horse if any.
	/// OnConfirmEnterCage sends it, and ConfirmActionInfo sends it again after a manual next turn.
	/// </summary>
	private List<HorseEntity> listPartner = new List<HorseEntity>();
	public OnCase				onChooseCase;
	#endregion

	#region MonoBehavorScripts
	/// <summary>
	/// Order matters: OnStartEnterCage may switch straight to CHOOSE_PARTNER when returning from
	/// partner info, so onChooseCase is set to INPUT_NAME before it runs.
	/// </summary>
	void Start () {
		Instance = this;

		// Must be set before OnStartEnterCage, which may switch straight to CHOOSE_PARTNER.
		onChooseCase = OnCase.INPUT_NAME; 
		horseObj.gameObject.SetActive(true);
		OnStartEnterCage();

		horseName = DataManager.selectedHorse.name;
		
		// Button Press
		contentCharacter.text = TextDefine.ENTER_STABLE_CHARACTER_TALK_BEGIN;
		completeInputNameButton.onClick = OnReceiveFoalName;
		okEnterCageButton.onClick = OnEnterCage;
		autoHorseNameButton.onClick = OnGenHorseName;
		okConfirmButton.onClick = OnConfirmEnterCage;
		cancelButton.onClick = OnNotConfirmEnterCage;
		backButton.onClick = OnBackFunction;
		switchInfoButton.onClick = OnSwipeHorseInfo;
		btnAutoPickTrainingPartner.onClick = OnAutoPickTrainingPartner;

		// reset notice icon
		if ((int) TutorialControl.currentState < (int)TutorialPharse.REQUIRE_TRAINING_FIRST) {
			tutorialIconAutoName.SetActive(true);
			// Tracking
			AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_HORSE_NAME, null);
			GAWrapper.SendToken(GAToken.token.TUTORIAL_HORSE_NAME, null);
		}
		else {
			tutorialIconAutoName.SetActive(false);
		}

		SetButtonSwitchInfoActive(false);
        // Recorded after setup and before anything re-parents the list, so it is the list's home
        // position.
        oldPositionListObj = listHorseToChooseObj.transform.localPosition;
	}
	void OnEnable ()
	{
		// Registered under the key "Foal". OnBackFunction removes this key before it acts, and
		// later steps register it again.
		ScriptBackButtonManager.AddBackFunction("Foal",OnBackFunction);
	}
	void Update () {
	}
	#endregion

	private void OnStartEnterCage ()
	{
		infoObj.SetActive(true);
		listHorseToChooseObj.ActiveAllChild(false);

		selectPartnerObj.SetActive(false);
		inputNameObj.SetActive(true);

		// Set Slot partner empty
		int maxPartner = (int)DataManager.loginUserInfo.max_partner;
		// Slots below max_partner open empty and the rest are locked. With max_partner 3 and five
		// slots, indices 0–2 are empty and 3 and 4 show 5 and 6 in their lock text.
		for (int i=0;i< listPartnerSlot.Length; i++)
		{
			listPartnerSlot[i].slotNumber = i;
			listPartnerSlot[i].isFriend = false;
			if (i < maxPartner)
				listPartnerSlot[i].SetEmpty();
			else
			{
				listPartnerSlot[i].SetLock(TextDefine.HEADER_OF_LOCK_PARTNER_SLOT_CONTENT + (i + MIN_LEVEL_OFFICE_OPEN_PARTNER_SLOT) + TextDefine.TAIL_OF_LOCK_PARTNER_SLOT_CONTENT);
			}
				
		}
		friendPartnerSlot.isFriend = true;
		// The friend slot is numbered after all owner slots.
		friendPartnerSlot.slotNumber = listPartnerSlot.Length;
		friendPartnerSlot.SetEmpty();

		nameInput.value = DataManager.selectedHorse.name;
		lblKindUser.gameObject.SetActive(false);

		// When returning from partner info, the name step is skipped and the saved picks are
		// restored. The flag and selectedCardHorse are then cleared, so the next load starts at
		// name input.
		if (DataManager.isFromViewPartnerInfo)
		{
			inputNameObj.SetActive(false);
			selectPartnerObj.SetActive(true);
			onChooseCase = OnCase.CHOOSE_PARTNER;
			contentCharacter.text = TextDefine.ENTER_STABLE_CHARACTER_TALK_NEXT;
			listHorseToChooseObj.gameObject.SetActive(true);
			horseObj.gameObject.SetActive(false);

			SetListPartnerAlreadyChoose();
			DataManager.selectedCardHorse = null;
			DataManager.isFromViewPartnerInfo = false;
		}
	} 

	/// <summary>
	/// Fills the info panel as a partner card and loads the foal model under horseObj with this
	/// horse's skin. It then shows the action buttons if they are hidden.
	/// </summary>
	public void SetHorseObject3DData(HorseEntity horseData){
		foalObj.SetHorseData (horseData, HorseInfoItemManager.HORSE_CHOOSE_CASE.PARTNER);
		var horse = HorseLoader.LoadHorseFoal(horseObj);
		horse.UpdateSkin(horseData);

		if(!buttonsObj.activeSelf){
			buttonsObj.SetActive(true);
		}
	}

	/** Input name **/
	private void OnReceiveFoalName ()
	{
		// An empty name only shows a message. Otherwise the name goes to the server, and the
		// screen advances only when OnCallbackSetHorseName gets a success.
		if (!string.IsNullOrEmpty(nameInput.value))
		{
			ScriptBackButtonManager.AddBackFunction("Foal",OnBackFunction);
			SetHorseName();
		}
		else
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.FOAL_NAME_NOT_NULL);
	}

	public void OnBackFunction ()
	{
		// Removed first. Each state below then registers its own handler again, with its own
		// priority, or leaves the scene.
		ScriptBackButtonManager.Remove("Foal");

		switch (onChooseCase)
		{
			case OnCase.INPUT_NAME:
				// From horse detail, only the enter-cage panel is hidden. Otherwise all saved
				// picks are cleared and the ListCarryHorse scene is loaded.
				if (HorseInformationDetailManager.Instance.IsDirectFromHorseDetail)
				{
					HorseInformationDetailManager.Instance.DisableEnterCageObj();
					buttonsObj.SetActive(false);

					contentCharacter.text = TextDefine.ENTER_STABLE_CHARACTER_TALK_BEGIN;
					horseObj.gameObject.SetActive(true);
				}
				else
				{
					DataManager.isFromFullDetail = true;
					DataManager.selectedPartnerList = null;
					// Resets the saved owner picks to six empty entries, which
					// SetListPartnerAlreadyChoose reads by index.
					DataManager.listPartnerOnChoose = new HorseEntity[6];
					DataManager.partnerFriendOnChoose = null;
					AutoFade.LoadLevel("ListCarryHorse");
				}

				break;
			case OnCase.CHOOSE_PARTNER:
				listHorseToChooseObj.gameObject.SetActive(false);
				onChooseCase = OnCase.INPUT_NAME;
				infoObj.SetActive(true);
				listHorseToChooseObj.ActiveAllChild(false);
				horseObj.gameObject.SetActive(true);
				
				selectPartnerObj.SetActive(false);
				inputNameObj.SetActive(true);

				contentCharacter.text = TextDefine.ENTER_STABLE_CHARACTER_TALK_BEGIN;

				ScriptBackButtonManager.AddSceneFunction("Foal",OnBackFunction);

				break;
			case OnCase.LIST_PARTNER:
                // Leaving the list undoes its move and blur the same way OnReceivePartner does,
                // but no slot is changed.
                listHorseToChooseObj.transform.parent = this.transform;
                listHorseToChooseObj.transform.localPosition = oldPositionListObj;
                ScriptCameraPopup.Instance.BlurOff();

				onChooseCase = OnCase.CHOOSE_PARTNER;
				infoObj.SetActive(true);
				listHorseToChooseObj.ActiveAllChild(false);
				listHorseToChooseObj.SetIsChooseNewPartner(false);
				selectPartnerObj.SetActive(true);
				inputNameObj.SetActive(false);

				contentCharacter.text = TextDefine.ENTER_STABLE_CHARACTER_TALK_NEXT;

				// If the leader slot is still empty, the next slot press targets slot 0 again.
				if (!listPartnerSlot[0].isHaveData)
					isSelectLeaderFirst = true;
				
				listHorseToChooseObj.SetBackToDefaultOnChoose();

				ScriptBackButtonManager.AddHigherPriorityFunction("Foal", OnBackFunction);

				SetButtonSwitchInfoActive(false);

				break;
		}
	}

	private void OnSwipeHorseInfo ()
	{
		switch (onChooseCase)
		{
			case OnCase.INPUT_NAME:
				foalObj.OnSwipeInfoButtonPress ();
				break;
			case OnCase.CHOOSE_PARTNER:
				foalObj.OnSwipeInfoButtonPress ();
				break;
			case OnCase.LIST_PARTNER:
				// In list state every card in the grid switches its info. Children without a
				// HorseInfoItemManager are skipped.
				int childCount = gridOfListPartner.transform.childCount;
				for (int i=0;i<childCount; i++)
				{
					HorseInfoItemManager horseInfo = gridOfListPartner.transform.GetChild(i).GetComponent<HorseInfoItemManager>();
					if (horseInfo != null)
						horseInfo.OnSwipeInfoButtonPress();
				}
				break;
		}
	}

	public void OnOwnerPartnerSlotPress(int slotNumber, int horseID)
	{
		listHorseToChooseObj.ActiveAllChild(true);
		SetButtonSwitchInfoActive(true);

		// The first press always targets slot 0. Pressing slot 2 first opens the list for slot 0,
		// and later presses use the pressed slot.
		if (isSelectLeaderFirst)
		{
			listHorseToChooseObj.SetHorseID(0, false);
			isSelectLeaderFirst = false;
		}
		else
			listHorseToChooseObj.SetHorseID(slotNumber, false);
		
		onChooseCase = OnCase.LIST_PARTNER;

		// Tutorial
		if (TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE)
			TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_ENTER_STABLE_CHOOSE_PARTNER);
	}

	public void OnFriendPartnerSlotPress (int slotNumber, int horseID)
	{
		listHorseToChooseObj.ActiveAllChild(true);
		SetButtonSwitchInfoActive(true);
		// The friend slot passes its own number with the friend flag set.
		listHorseToChooseObj.SetHorseID(slotNumber, true);
		onChooseCase = OnCase.LIST_PARTNER;
	}

	public void OnReceivePartner(HorseEntity horseData, int index)
	{
		// index must be valid for both listPartnerSlot and DataManager.listPartnerOnChoose. The
		// leader mark comes from the horse's isOnChooseLeader.
		listPartnerSlot[index].SetDataHorse(horseData, horseData.isOnChooseLeader);
		DataManager.listPartnerOnChoose[index] = horseData;

		infoObj.SetActive(true);
		listHorseToChooseObj.ActiveAllChild(false);
		SetButtonSwitchInfoActive(false);

		onChooseCase = OnCase.CHOOSE_PARTNER;
		listHorseToChooseObj.transform.parent = this.transform;
        listHorseToChooseObj.transform.localPosition = oldPositionListObj;
        ScriptCameraPopup.Instance.BlurOff();

		// Move things
		buttonsObj.transform.parent = this.transform;
		buttonsObj.transform.localPosition = Vector3.zero;

		// Tutorial
		if (TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE_CHOOSE_PARTNER)
		{
			TutorialButton.Instance(ButtonID.HORSE_CHOOSE_FRIEND_PARTNER).Show();
		}

	}

	public void OnReceiveFriendPartner(HorseEntity horseData)
	{
		friendPartnerSlot.SetDataHorse(horseData, false);
		// Saved apart from the owner picks so it survives a trip to partner info.
		DataManager.partnerFriendOnChoose = horseData;

		infoObj.SetActive(true);
		listHorseToChooseObj.ActiveAllChild(false);
		SetButtonSwitchInfoActive(false);

		lblKindUser.gameObject.SetActive(true);
		lblOtherUserName.text = horseData.partner_name;

		onChooseCase = OnCase.CHOOSE_PARTNER;
        listHorseToChooseObj.transform.parent = this.transform;
        listHorseToChooseObj.transform.localPosition = oldPositionListObj;
        ScriptCameraPopup.Instance.BlurOff();

		// Move things
		buttonsObj.transform.parent = this.transform;
		buttonsObj.transform.localPosition = Vector3.zero;

		// The friend icon shows only when kindHorseTrainingPartner equals 2.
		friendIcon.SetActive(horseData.kindHorseTrainingPartner == 2);

		// Tutorial
		if (TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE_CHOOSE_PARTNER) {
			TutorialButton.Instance(ButtonID.HORSE_ENTER_STABLE_CHOOSE_PARTNER_CONFIRM).Show();
		}
	}

	/// <summary>
	/// Owner slots that report data, in slot order. The friend slot is left out. Auto-pick sends
	/// this list to the server.
	/// </summary>
	public List<HorseEntity> GetListPartnerData()
	{
		List<HorseEntity> listPartner = new List<HorseEntity>();

		foreach (PartnerSelectItemManager slot in listPartnerSlot)
		{
			if (slot.isHaveData)
				listPartner.Add(slot.horseData);
		}
		return listPartner;
	}

	void OnEnterCage()
	{
		List<HorseEntity> horse = new List<HorseEntity>();
		bool isDataHave = false;
		// Needs at least one owner slot filled. With slots 0 and 2 filled plus a friend,
		// listPartner becomes [slot 0, slot 2, friend].
		foreach(PartnerSelectItemManager slot in listPartnerSlot)
		{
			if(slot.isHaveData)
			{
				horse.Add(slot.horseData);
				isDataHave = true;
			}
		}
		if(isDataHave)
		{
			// Swaps back handling: "Foal" is removed and "ConfirmMature" is mapped to cancel, so
			// back closes the popup. OnNotConfirmEnterCage swaps them back.
			ScriptBackButtonManager.Remove("Foal");
			if(friendPartnerSlot.isHaveData)
				horse.Add(friendPartnerSlot.horseData);
			listPartner = horse;

			OnBlurOn();
			ScriptBackButtonManager.AddHighestPriorityFunction("ConfirmMature",OnNotConfirmEnterCage);
		}
		else
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MUST_CHOOSE_LEADER_FIRST, null, () => {
				MessageBoxCommon.Instance.Hide();
                listHorseToChooseObj.transform.parent = this.transform;
                listHorseToChooseObj.transform.localPosition = oldPositionListObj;
                ScriptCameraPopup.Instance.BlurOff();
			}, null);

	}

	void OnConfirmEnterCage()
	{
		// The popup closes right after sending. The server reply is handled in
		// OnReceiveSelectPartnerInfo.
		ModuleHandler.API.Partner.RequestSelectedPartner(DataManager.selectedHorse.horse_id, listPartner, OnReceiveSelectPartnerInfo);

		OnBlurOff();
	}

	void OnNotConfirmEnterCage()
	{
		ScriptBackButtonManager.Remove("ConfirmMature");
		ScriptBackButtonManager.AddBackFunction("Foal",OnBackFunction);
		OnBlurOff();
	}

	/// <summary>
	/// Shows the confirm popup on the popup camera. It disables the slots, auto-pick and back, so
	/// the picks can't change while it is open. OnBlurOff re-enables each of them.
	/// </summary>
	void OnBlurOn()
	{
		confirmPopupObj.SetActive(true);
		ScriptCameraPopup.Instance.AddToCamera(confirmPopupObj);
		friendPartnerSlot.SetEnable(false);

		foreach(PartnerSelectItemManager slot in listPartnerSlot)
			slot.SetEnable(false);

		btnAutoPickTrainingPartner.SetEnable(false);

		backButton.SetEnable(false);

		lblContentMessage.text = TextDefine.MESSAGE_CONFIRM_ENTER_CAGE;
	}

	void OnBlurOff()
	{
		confirmPopupObj.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff();
		friendPartnerSlot.SetEnable(true);

		foreach(PartnerSelectItemManager slot in listPartnerSlot)
			slot.SetEnable(true);

		btnAutoPickTrainingPartner.SetEnable(true);

		backButton.SetEnable(true);
    }

    /// <summary>
    /// A success reply is read as NextTurn. If a turn must pass before stabling, a YES_NO box
    /// appears: one handler runs ManualNextTurn and the other two only hide the box. Otherwise the
    /// tutorial advances and the stable animation plays. On error, the list is restored and the
    /// blur removed.
    /// </summary>
    private void OnReceiveSelectPartnerInfo(string errorCode, string errorMessage, DataRow data){
		if (string.IsNullOrEmpty (errorCode)) {
            NextTurn nextTurnData = data as NextTurn;
            // Filled with the current turn's month and week.
            string message = string.Format(TextDefine.MESSAGE_MUST_NEXT_TURN_FOAL_ENTER_STABLE, DataManager.loginUserInfo.turnEntity.month, DataManager.loginUserInfo.turnEntity.week);
            if (nextTurnData.next_turn_before_enter_stable)
            {
                //ShowPopupAskNextTurn
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, 
                    message, 
                    () => {
                        MessageBoxCommon.Instance.Hide();
                    }, () => {
                        ManualNextTurn();
                    }, () => {
                        MessageBoxCommon.Instance.Hide();
                    });
            }
            else
            {
                // Tutorial
                if (TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE_CHOOSE_PARTNER)
                {
                    TutorialControl.Instance.SetTutorialState(TutorialPharse.REQUIRE_TRAINING_FIRST);
                }

                ShowInStableAnimation();
            }
		} else {
			Debug.Log ("Error when select partner: " + errorCode);
            listHorseToChooseObj.transform.parent = this.transform;
            listHorseToChooseObj.transform.localPosition = oldPositionListObj;
            ScriptCameraPopup.Instance.BlurOff();
        }
    }

    private void ManualNextTurn() {
        MessageBoxCommon.Instance.Hide();
        LoadingManager.SetCustomBlackness(0);
        // Passes the horse's id, not horse_id as the partner calls do. The reply goes to
        // OnNextTurnGetInfo.
        ModuleHandler.API.User.ManualNextTurn(NextTurnType.IN_MAY, OnNextTurnGetInfo, DataManager.selectedHorse.id);
    }


    #region Generate horse's name
    /// <summary>
    /// The loading overlay stays up until the reply arrives. The callback ends the fade and prolong
    /// whether or not a name came back.
    /// </summary>
    private void OnGenHorseName ()
	{
		// Paired with StartFadeOut and StopProlong in OnCallbackGenHorseName.
		AutoFade.Prolong();
		LoadingManager.SetCustomBlackness(0f);
		LoadingManager.Instance.StartProlong();
		ModuleHandler.API.Horse.GetRandomHorseName(OnCallbackGenHorseName);
	}

	private void OnCallbackGenHorseName (string errCode, string errMessage, IDictionary data)
	{
		// The generated name is read from "horse_name". On error or null data the input keeps its
		// text.
		if (string.IsNullOrEmpty(errCode) && data != null)
		{
			nameInput.value = data["horse_name"].ToString();
		}

		AutoFade.StartFadeOut();
		LoadingManager.Instance.StopProlong();
	}
	#endregion

	private void SetHorseName ()
	{
		// Sends the current input text. A blank check happens only in OnReceiveFoalName.
		ModuleHandler.API.Horse.SetHorseName(DataManager.selectedHorse.horse_id, nameInput.value, OnCallbackSetHorseName);
	}

	private void OnCallbackSetHorseName (string errorCode, string errorMessage, DataRow data)
	{
		// On failure nothing changes and the screen stays on name input.
		if (string.IsNullOrEmpty(errorCode))
		{
			foalObj.HorseName = nameInput.value;
			horseName = nameInput.value;

			// The new name also goes to the foal panel and HorseBasicInfoTab, so other views show
			// it without reloading.
			HorseBasicInfoTab.Instance.horseName = nameInput.value;
			inputNameObj.SetActive(false);
			selectPartnerObj.SetActive(true);
			onChooseCase = OnCase.CHOOSE_PARTNER;

			contentCharacter.text = TextDefine.ENTER_STABLE_CHARACTER_TALK_NEXT;

			if (TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE) {
					TutorialButton.Instance (ButtonID.HORSE_ENTER_STABLE_PARTNER_CONFIRM).Show ();
				
				// Tracking
				AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_STABLING, null);
				GAWrapper.SendToken(GAToken.token.TUTORIAL_STABLING, null);
				}

			// Hides the 3D foal and shows the partner list for the partner step.
			listHorseToChooseObj.gameObject.SetActive(true);
			horseObj.gameObject.SetActive(false);
		}
		
	}

	#region AutoPickTrainingPartner
	private void OnAutoPickTrainingPartner()
	{
		// Sends the current owner picks and asks the server for the best owner partners.
		ModuleHandler.API.Partner.GetBestOwnerPartner(DataManager.selectedHorse.horse_id, Instance.GetListPartnerData(), OnReveiceBestOwnerPartner);
	}

	public List<HorseEntity> GetSelectedPartner()
	{
		// Unlike GetListPartnerData, this filters by a non-null horseData rather than isHaveData,
		// and skips null slot entries.
		return listPartnerSlot.Where(p => p != null && p.horseData != null).Select(p => p.horseData).ToList();
	}

	private void OnReveiceBestOwnerPartner(string error, string message, List<HorseEntity> listHorse)
	{
		if (string.IsNullOrEmpty(error))
		{
			// Clears the first max_partner slots before refilling, so picks the server does not
			// return are dropped.
			isSelectLeaderFirst = false;
			for (int i=0;i<DataManager.loginUserInfo.max_partner; i++)
			{
				listPartnerSlot[i].SetEmpty();
			}

			OnGetListOwnerPartner(listHorse);
		}
	}

	private void OnGetListOwnerPartner(List<HorseEntity> listOwner)
	{
		// Only unlocked horses count. If none are unlocked, the slots stay empty as cleared by the
		// caller.
		int countListHorse = listOwner.FindAll(p=>p.is_locked == false).Count;
		int countPartner = 0;
		if (countListHorse == 0 )
			return;
		// Fills at most max_partner slots. Seven unlocked horses with max_partner 3 fill three
		// slots.
		if (countListHorse <= DataManager.loginUserInfo.max_partner)
		{
			countPartner = countListHorse;
		}
		else if (countListHorse > DataManager.loginUserInfo.max_partner)
		{
			countPartner = DataManager.loginUserInfo.max_partner;
		}

		int numAdd = 0;

		for (int i=0;i<countPartner;i++)
		{
			// Skips locked horses. For [A locked, B, C locked, D] with two slots, B goes to slot 0
			// as leader and D to slot 1.
			while (listOwner[numAdd].is_locked)
				numAdd++;

			if (i == 0)
			{
				listOwner[numAdd].isOnChooseLeader = true;
			}
			else
				listOwner[numAdd].isOnChooseLeader = false;

			// Each placed horse records its slot index and picked state. Only the first is leader.
			listOwner[numAdd].numInList = i;
			listOwner[numAdd].isOnChoosePartner = true;
			listPartnerSlot[i].SetDataHorse(listOwner[numAdd], listOwner[numAdd].isOnChooseLeader);
			DataManager.listPartnerOnChoose[i] = listOwner[numAdd];
			numAdd ++;
		}

	}

	private void SetButtonSwitchInfoActive(bool isActive)
	{
		switchInfoButton.gameObject.SetActive(isActive);
	}

	#endregion

	/// <summary>
	/// Stores the new turn, then starts ConfirmAction, whose success sends the partner request
	/// again. The calendar then shows the old and new dates with the turn's week race data.
	/// </summary>
	public void OnNextTurnGetInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			TurnEntity turnData = data as TurnEntity;

			DataManager.UpdateTurn(turnData);

			ConfirmAction(turnData.confirm_key, turnData.weekRaceData);

			int lastWeekOfLastMonth = DataManager.loginUserInfo.turnEntity.week;
			int lastMonth = DataManager.loginUserInfo.turnEntity.month;

			List<WeekRaceInfoEntity> listWeekRaceInfo = new List<WeekRaceInfoEntity>();

			// Each week's "race" entries are parsed into that week's listRace.
			foreach (IDictionary eachWeek in turnData.weekRaceData)
			{
				WeekRaceInfoEntity weekRaceInfoData = Utils.GetObject<WeekRaceInfoEntity>(eachWeek);
				IList race = (IList)eachWeek["race"];
				foreach (IDictionary raceData in race)
				{
					WeekRaceEntity weekRace = Utils.GetObject<WeekRaceEntity>(raceData);
					weekRaceInfoData.listRace.Add(weekRace);
				}

				listWeekRaceInfo.Add(weekRaceInfoData);
			}

			ScriptCalendarManager.Instance.SetLastDate(lastWeekOfLastMonth, lastMonth);
			ScriptCalendarManager.Instance.SetCurrentDate(DataManager.loginUserInfo.turnEntity.week, DataManager.loginUserInfo.turnEntity.month);
			ScriptCalendarManager.Instance.Show(null, turnData.weekRaceData);
		}
		else
		{
			Debug.Log ("Error: " + errorCode);
		}
	}

	private void ShowInStableAnimation()
    {
        InStableAnimationManager.CreateInStableAnimation(this.transform);
    }

	public void ConfirmAction(string confirm_key, IList weekRaceData)
	{
		LoadingManager.SetCustomBlackness(0f);
		// The reply goes to ConfirmActionInfo.
		ModuleHandler.API.Horse.ConfirmAction(confirm_key, ConfirmActionInfo);
	}

	private void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			// Sends the same listPartner again, so OnReceiveSelectPartnerInfo runs again. If the
			// server still asks for a turn, the next-turn box shows again.
			ModuleHandler.API.Partner.RequestSelectedPartner(DataManager.selectedHorse.horse_id, listPartner, OnReceiveSelectPartnerInfo);
		}
		else 
		{
			Debug.Log ("Error : " + errorCode);
		}
	}

	private void SetListPartnerAlreadyChoose()
	{
		// Restores saved picks by index, and only index 0 is marked leader. Any restored owner
		// pick clears isSelectLeaderFirst.
		for (int i=0;i<DataManager.listPartnerOnChoose.Length;i++)
		{
			if (DataManager.listPartnerOnChoose[i] != null)
			{
				listPartnerSlot[i].SetDataHorse(DataManager.listPartnerOnChoose[i], (i==0)?true:false);
				isSelectLeaderFirst = false;
			}
		}
		// The friend slot is set from the stored value as it is, even when nothing was saved.
		friendPartnerSlot.SetDataHorse(DataManager.partnerFriendOnChoose, false);
	}
}
