/*
 * Keeps the foal sub-menu's buttons in step with the logged-in user's status. Awake subscribes to
 * the user-status-changed event and OnDestroy removes the same handler. Each event reruns
 * SetButtonStatus, which colours, enables and wires the sell and enter-stable buttons from the
 * foal, stallion and card-race counts. Every click handler loads the same scene and sets the same
 * foal tab, differing only in the list mode, so the loaded list knows which action it serves.
 */
using UnityEngine;

public class FoalSubMenu : SubMenu {
	[SerializeField]
	private GUIButton btnHorseList;
	[SerializeField]
	private GUIButton btnEnterStable;
	[SerializeField]
	private GUIButton btnSell;


	void Awake(){
		
		// Buttons are refreshed only when this event fires; nothing here calls SetButtonStatus at
		// start-up.
		ModuleHandler.API.User.onUserStatusChanged += User_onUserStatusChanged;
	}
	
	void OnDestroy(){
		
		ModuleHandler.API.User.onUserStatusChanged -= User_onUserStatusChanged;
	}
	
	private void SetButtonStatus()
	{
		btnHorseList.onClick = OnHorseListClick;
		if (DataManager.loginUserInfo.userStatus.owner_horse_foal > 0)
		{
			Utils.ChangeWidgetColor(btnSell.transform , Color.white , false);
			btnSell.GetComponent<UIButton>().enabled = true;
			btnSell.onClick = OnSellClick;
			// Entering the stable also needs room for another stallion: 3 stallions with a maximum
			// of 4 enables the button, while 4 of 4 greys it out.
			if (DataManager.loginUserInfo.userStatus.owner_horse_stallion < DataManager.loginUserInfo.userStatus.owner_max_card_race)
			{
				this.SetChoiseHorse(true);
				btnEnterStable.onClick = OnEnterStableClick;
			}
			else
			{
				this.SetChoiseHorse(false);
			}
		}
		else
		{
			Utils.ChangeWidgetColor(btnSell.transform , Color.gray , false);
			btnSell.GetComponent<UIButton>().enabled = false;
			this.SetChoiseHorse(false);
		}
	}
		
	void User_onUserStatusChanged (UserEntity obj)
	{
		SetButtonStatus();
	}
	
	
	private void SetChoiseHorse( bool active ){
		
		Utils.ChangeWidgetColor(btnEnterStable.transform , (active ? Color.white : Color.gray) , false);
		btnEnterStable.GetComponent<UIButton>().enabled = active;
		
	}
	
	

	private void OnHorseListClick()
	{
		ScriptLongLoadingManager.Instance.LoadScene("ListCarryHorse");
		DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.FOAL;
		DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
	}
	
	private void OnEnterStableClick()
	{
		ScriptLongLoadingManager.Instance.LoadScene("ListCarryHorse");
		DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.FOAL;
		DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.FOAL_ENTER_STABLE;
	}
	
	private void OnSellClick()
	{
		ScriptLongLoadingManager.Instance.LoadScene("ListCarryHorse");
		DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.FOAL;
		DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.SELL;
	}
}
