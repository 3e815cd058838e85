/*
 * Shows a confirmation popup for a "best save" of the currently selected horse. OnEnable registers
 * the back-button handler, shows either the item price or the coin price, and previews a copy of
 * the horse with fixed tired and condition values. It then wires up the buttons and picks a
 * message based on the current scene. OK disables both buttons and sends the request. The response
 * callback, like Cancel and the back button, goes through ClosePanel, which unregisters the
 * handler, destroys the popup, removes the blur and hides the horse sub-menu.
 */
using UnityEngine;
using System;

public class BestSaveManager : MonoBehaviour
{
	[SerializeField] private GUIButton btnOk;
	[SerializeField] private GUIButton btnCancel;
	[SerializeField] private HorseInfoItemManager horseDetailItem;
	[SerializeField] private UILabel ItemCountLabel;
	[SerializeField] private UILabel CharacterMessage;
    [SerializeField] private GameObject itemPrice;
    [SerializeField] private GameObject coinPrice;

    private HorseEntity horseBest;
	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable ()
	{
		ScriptBackButtonManager.AddSceneFunction ("SavingPanel", ClosePanel);
		CheckSavingItemCount ();
		horseDetailItem.SelectDisplayingInfoPages (new int[] { 9 });
        // Tired and condition are overwritten only on the copy used for the preview, while the
        // request in OnSavingPremium still sends DataManager.selectedHorse.id.
        horseBest = DataManager.selectedHorse.ShallowCopy();
        horseBest.tired = Define.BESTSAVE_TIRED;
        horseBest.condition = Define.BESTSAVE_HEALTH;
		horseDetailItem.SetHorseData (horseBest);
		horseDetailItem.DisableRankObj ();
		btnCancel.onClick = OnClickCancel;
		btnOk.onClick = OnClickOk;
		SetTextMessage ();
	}

	void OnClickOk ()
	{
        OnSavingPremium ();
        // The back button is locked after the request is sent, so it cannot close the popup while
        // the response is pending.
        ScriptBackButtonManager.isLocked = true;
	}

	void OnClickCancel ()
	{
		ClosePanel ();
	}

	void CheckSavingItemCount ()
	{
		int itemCount = GetSavingPremiumItemCount ();
        // Exactly one price object is visible. For example, an amount of 3 shows the item price
        // with the label "(3)", while 0 or no matching item shows the coin price.
        itemPrice.SetActive(itemCount > 0);
        coinPrice.SetActive(itemCount <= 0);
		if (itemCount > 0)
		{
			ItemCountLabel.text = "(" + itemCount + ")";
		}
	}

	public void ClosePanel ()
	{
		ScriptBackButtonManager.Remove ("SavingPanel");
		Destroy(this.gameObject);
		ScriptCameraPopup.Instance.BlurOff ();
		if (HorseSubMenu.Instance != null) {
			HorseSubMenu.Instance.HideHorseSubMenu ();
		}
	}

	void OnSaved (string errorCode, string errorMessage, DataRow data)
	{
        ClosePanel();
	}

	int GetSavingPremiumItemCount ()
	{
		// Returns the amount of the first entry with the save-premium item id, or 0 if there is no
		// such entry.
		for (int i = 0; i < DataManager.listUserItem.Count; i++) {
			if (DataManager.listUserItem [i].item_id == Define.ITEM_ID_SAVEPREMIUM) {
				return DataManager.listUserItem [i].amount;
			}
		}
		return 0;
	}

	/// <summary>
	/// Save best and close popup
	/// </summary>
	public void OnSavingPremium ()
	{
		DisableAllButton ();
        ModuleHandler.API.Horse.BestSaveHorseRace(DataManager.selectedHorse.id, OnSaved);
	}

	void DisableAllButton ()
	{
		btnOk.GetComponent<UIButton> ().isEnabled = false;
		btnCancel.GetComponent<UIButton> ().isEnabled = false;
	}

	void EnableAllButton ()
	{
		btnOk.GetComponent<UIButton> ().isEnabled = true;
		btnCancel.GetComponent<UIButton> ().isEnabled = true;
	}

	public void SetTextMessage ()
	{
        // In any other scene the message label keeps whatever text it already had.
        if (SceneManager.Instance.currentScene == "HorseInformationDetail")
        {
            CharacterMessage.text = String.Format (TextDefine.MESSAGE_BEST_SAVE_HORSE_CONFIRMATION_HORSEINFORMATIONDETAIL, horseBest.name);
        }
        else if (SceneManager.Instance.currentScene == "RaceResultFinal")
        {
            CharacterMessage.text = String.Format (TextDefine.MESSAGE_BEST_SAVE_HORSE_CONFIRMATION_RACERESULT, horseBest.name);
        }
	}
}
