/*
 * Popup shown while viewing a friend's farm. OnEnable publishes the instance, wires the buttons,
 * registers a back handler and sets DataManager.isShowFarmFriend. The back button returns to the
 * friend screen when the farm was opened from a friend or horse view, and otherwise goes back to
 * the user's own farm. Display and Hide return durations that include their coroutine delays.
 */
using System;
using System.Collections;
using UnityEngine;

public class ViewFriendPopup : PopupBase
{
	private string trophy_url;
	
	[SerializeField]
	private	GUIButton	btnBack;
	[SerializeField]
	private	GUIButton	btnRefresh;
	[SerializeField]
	private	GUIButton	btnViewTrophy;
	
	public static ViewFriendPopup Instance;

	void OnEnable()
	{
		Instance = this;
		btnBack.onClick = OnBackClick;
		btnRefresh.onClick = OnRefreshClick;
		btnViewTrophy.onClick = OnViewTrophy;
		
		ScriptBackButtonManager.AddBackFunction("OnCloseFarmFriend", HomeManager.Instance.OnBackToFriend );
		
		// This overrides the OnBackClick wiring just above, and OnSetClick can replace either one
		// later.
		if( DataManager.isShowFarmBySceneFriend || DataManager.isFromFriendToFarm || DataManager.isViewFarmFromHorseDetail )
		{
			btnBack.onClick = HomeManager.Instance.OnBackToFriend;
		}
		
		ScriptBackButtonManager.isLocked = false;
		DataManager.isShowFarmFriend = true;
	}
	
	private void OnViewTrophy()
	{
		if( !string.IsNullOrEmpty( HomeManager.Instance.CurrentTrophyUrl ) )
		{
			WebViewManager.Instance.Show( HomeManager.Instance.CurrentTrophyUrl );
		}
	}

	private void OnRefreshClick()
	{
		HomeGUIManager.Instance.SetShowInformation(-999);
	}

	private void OnBackClick()
	{
		ScriptLongLoadingManager.Instance.StartGridShowAnimation();
		HomeManager.Instance.BackToMyFarm();
		ScriptBackButtonManager.RemoveAll();
	}

	public override float Display()
	{
		float timeMove = 0.5f;
		float deltaTime = 0.15f;
		float totalTime = base.Display();
		StartCoroutine( OnDisplay( timeMove , deltaTime ) );
		
		// Adds both offsets to the base time, so a base time of 0.3 gives 0.95 seconds.
		return totalTime + timeMove + deltaTime;
	}
	
	IEnumerator OnDisplay(float moveTime , float deltaTime)
	{
		HomeGUIManager.Instance.SetShowInformation(0);
		yield return new WaitForSeconds(deltaTime);
	}

	public override float Hide()
	{
		float deltaTime = 0.15f;
		StartCoroutine( OnHide( deltaTime ) );
		
		return deltaTime;
	}
	
	IEnumerator OnHide(float deltaTime)
	{
		yield return new WaitForSeconds(deltaTime);
		
		MainMenuManager.Instance.ShowBottomMenu();
		MainMenuManager.Instance.ShowUserInfo();
		
		// The bottom menu and user info are shown first, then this popup is deactivated, 0.15
		// seconds after Hide is called.
		this.gameObject.SetActive(false);
	}
	
	public void OnSetClick( Action _onClickCloseBtn )
	{
		btnBack.onClick = _onClickCloseBtn;
	}
}
