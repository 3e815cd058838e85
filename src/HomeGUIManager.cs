/*
 * Drives the home and farm screen's popup navigation and the name-change tutorial. ChangeToState
 * pushes a state onto popupSequences and starts OnDisplayState, which hides the current popup,
 * shows the popup whose list index equals the state's enum value, toggles a few HUD objects and
 * then unblocks taps; BackToBefore pops that stack and shows the entry beneath without pushing.
 * The static Instance set in Awake lets other components convert points through the UI camera and
 * ask which states allow effects or popups. For the tutorial, a successful recommended-text
 * request hooks CheckNameChangeTutorial to popup closes, and a successful name change ends the
 * tutorial and then requests the tutorial login bonus, at once or after popup muting lifts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeGUIManager : MonoBehaviour {

	/// <summary>
	/// Passed to GameManager.NextTutorial once the user name has been changed successfully.
	/// </summary>
	private const int COMPLETE_PHASE = 999;

	/// <summary>
	/// Assigned in Awake, so the most recently awakened manager is the one other scripts reach.
	/// </summary>
	public static HomeGUIManager Instance = null;
	
	[SerializeField]
	FARM_GUI_STATE currentState = FARM_GUI_STATE.Farm;
	
	// <- TUTORIAL LOGIC
	private FARM_GUI_STATE previousState = FARM_GUI_STATE.Farm;
	// ->
	
	public FARM_GUI_STATE CurrentState {
		// Setting this only changes the field; no popup is shown and popupSequences is left
		// untouched.
		set { 
			currentState = value;
		}
		get { return currentState; }
	}
	
	/// <summary>
	/// Holds the state that was current before the latest OnDisplayState run.
	/// </summary>
	public FARM_GUI_STATE PrevState {
		get { return previousState; }
	}
	
	/// <summary>
	/// Cycled through 0 to 3 by SetShowInformation; other values are stored as given.
	/// </summary>
	private int showInformationType = 0;
	public int IndexformationType {
		set { showInformationType = value; }
		get { return showInformationType; }
	}

	[SerializeField]
	private List<PopupBase> popups = new List<PopupBase>();

	public List<PopupBase> Popups {
		get { return popups; }
	}
	
	[SerializeField]
	private Camera uiCamera = null;
	[SerializeField]
	private UILabel lblPolyCount = null;
	
	[SerializeField]
	private UILabel lblBuilderNumber = null;
	
	[SerializeField]
	private UILabel lblBuilderMax = null;

	[SerializeField]
	private GUIButton btnAddBuilder = null;
	
	/// <summary>
	/// Tutorial Comp
	/// </summary>
	[SerializeField]
	private GameObject changeNamePanel = null;
	/// <summary>
	/// UI User input change name
	/// </summary>
	[SerializeField]
	private UIInput txtUserName;
	[SerializeField]
	private GUIButton btnChangeName = null;

	[SerializeField]
	private UITexture textureUserBattleComingSoon = null;

	/// <summary>
	/// Raised with the previous state each time OnDisplayState hides a popup, before waiting for
	/// the hide to finish.
	/// </summary>
	public event Action<FARM_GUI_STATE> onPopupClose;

	/// <summary>
	/// The name-change tutorial check is hooked only when the recommended-text request comes back
	/// without an error code.
	/// </summary>
	void Awake()
	{
		Instance = this;
		
		btnAddBuilder.onClick = OnClickAddBuilder;
		btnChangeName.onClick = OnChangeUserName;
		ModuleHandler.API.RecommendText.GetRecommendTextHome(OnGetRecommendedText);
	}

	void OnGetRecommendedText(string errorCode, string errorMessage, DataRow data)
	{
		if(!string.IsNullOrEmpty(errorCode)) return;
		// Runs CheckNameChangeTutorial after popups close; that method unsubscribes itself once
		// the tutorial reaches FINISH.
		PopupManager.afterClose += CheckNameChangeTutorial;
	}

	/// <summary>
	/// If tutorial , Show tutorial name banner
	/// </summary>
	private bool fromOtherScene = false;
	/// <summary>
	/// Sends the tutorial tokens, marks fromOtherScene and shows the name panel the first time a
	/// popup closes while the tutorial is at FINISH.
	/// </summary>
	private void CheckNameChangeTutorial()
	{
		if(TutorialControl.currentState == TutorialPharse.FINISH) //tutorial name
		{
			AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_USER_NAME, null);
			GAWrapper.SendToken(GAToken.token.TUTORIAL_USER_NAME, null);
			fromOtherScene = true;
			changeNamePanel.SetActive (true);
			
			// Unsubscribing here keeps the tokens and panel from firing again on later popup
			// closes.
			PopupManager.afterClose -= CheckNameChangeTutorial;
		}
	}
	
	#region ADD BUILDER INFO
	[SerializeField]
	private GameObject builderNumberObj = null;
	#endregion
	
	void OnClickAddBuilder ()
	{
		this.ChangeToState(FARM_GUI_STATE.BuyBuilerInfo);
	}
	
	#region DYNAMIC_CHANGE_STATE
	/// <summary>
	/// With popupSequences [Home, Farm, Shop] this shows Farm and leaves [Home, Farm]; with one
	/// entry or none it shows Home and leaves the list unchanged.
	/// </summary>
	public void BackToBefore()
	{
		FARM_GUI_STATE nextState = FARM_GUI_STATE.Home;
		
		if(popupSequences.Count > 1)
		{
			nextState = popupSequences[popupSequences.Count - 2]; // pop the latest state
			popupSequences.RemoveAt(popupSequences.Count - 1); // remove
		}

		DisplayState(nextState);
	}
	
	/// <summary>
	/// Resetting to [Home, Farm] means a BackToBefore from Farm lands on Home.
	/// </summary>
	public void ClearBeforeInFarm()
	{
		/**
		 * TO GET SHOW LIST DATA ON START UP
		 */
		popupSequences.Clear();
		popupSequences.Add(FARM_GUI_STATE.Home);
		popupSequences.Add(FARM_GUI_STATE.Farm);
	}

	/// <summary>
	/// Navigation stack; its last entry is the state most recently requested through ChangeToState
	/// or exposed by BackToBefore.
	/// </summary>
	[SerializeField]
	private List<FARM_GUI_STATE> popupSequences = new List<FARM_GUI_STATE>();
	/// <summary>
	/// Change the app to other state. Occur popup animations
	/// </summary>
	/// <param name="state">State.</param>
	public void ChangeToState(FARM_GUI_STATE state)
	{			
		ChangeToState(state, null);
	}
	
	/// <summary>
	/// Change the app to another state. Occur popup animations
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="callback">Callback when state was displayed.</param>
	public void ChangeToState(FARM_GUI_STATE state, Action callback)
	{
		// Asking for the state already on top returns without displaying anything, so the callback
		// is not invoked in that case.
		int currentPopupSequenceCount = popupSequences.Count;
		if(currentPopupSequenceCount > 0
			&& state == popupSequences[currentPopupSequenceCount - 1]) {
			return;
		}
		
		// The coroutine only starts here, so the state is pushed before its popup has finished
		// appearing.
		DisplayState(state, callback);
		
		popupSequences.Add(state);
	}
	
	private void DisplayState(FARM_GUI_STATE state)
	{		
		DisplayState(state, null);
	}
	
	/// <summary>
	/// Shows a state without touching popupSequences; BackToBefore relies on this.
	/// </summary>
	private void DisplayState(FARM_GUI_STATE state, Action callback)
	{
		StartCoroutine(OnDisplayState(state, callback));
	}
	#endregion

	/// <summary>
	/// The popup shown by the last transition, hidden at the start of the next one.
	/// </summary>
	private PopupBase currentPopup = null;
	/// <summary>
	/// Taps stay blocked for the whole transition, and the callback runs only after the new popup's
	/// display time has elapsed.
	/// </summary>
	private IEnumerator OnDisplayState(FARM_GUI_STATE state, Action callback)
	{
		HomeManager.isBlockTap = true;
		// <- TUTORIAL LOGIC
		previousState = currentState;
		// ->
		currentState = state;
		
		// The popups list order must match FARM_GUI_STATE values, because the enum value is used
		// directly as the list index.
		int popupIndex = (int)state;
		
		if(currentPopup != null)
		{
			// Hide returns how long the hide takes, and the coroutine waits that long before
			// showing the next popup.
			float hideTime = currentPopup.Hide();
			
			if(onPopupClose != null)
				onPopupClose(previousState);

			yield return new WaitForSeconds(hideTime);
		}else if(DataManager.isShowFarmBySceneFriend || DataManager.isViewFarmFromHorseDetail){

			// When nothing has been shown yet but the farm is opened from a friend or horse detail
			// view, the popup at index 10 is hidden first.
			currentPopup = popups[10];
			float hideTime = currentPopup.Hide();
			
			if(onPopupClose != null)
				onPopupClose(previousState);
			yield return new WaitForSeconds(hideTime);
		}
		
		// Concatenating the enum with the prefix uses the state's name, so each state gets its own
		// keyword.
		FENVELIX.Singleton<EventImageManager>.Instance.ActiveKeyword(TextDefine.EventKeywordNaming.FarmState + state);
		FENVELIX.Singleton<RaceCampaignManager>.Instance.SetEnable(state == FARM_GUI_STATE.Home);
		
		// A state whose value falls outside the popups list shows no popup, and currentPopup keeps
		// pointing at the popup that was just hidden.
		if(popupIndex >= 0 && popupIndex < popups.Count)
		{
			currentPopup = popups[(int)state];
			float displayTime = currentPopup.Display();

			yield return new WaitForSeconds(displayTime);
		}
		if (currentState == FARM_GUI_STATE.Home) {
			textureUserBattleComingSoon.gameObject.SetActive (true);
		} else {
			textureUserBattleComingSoon.gameObject.SetActive (false);
		}

		// The builder count is hidden only while viewing a friend's farm and shown in every other
		// state.
		if(builderNumberObj != null && (currentState == FARM_GUI_STATE.ViewFarmFriend))
		{
			builderNumberObj.SetActive(false);
		}else if(builderNumberObj != null)
		{
			builderNumberObj.SetActive(true);
		}

		// Taps are unblocked before the callback runs, so the callback may start further
		// transitions.
		HomeManager.isBlockTap = false;
		
		if(callback != null){
			callback();
		}
		yield return 0;
	}
	
	/// <summary>
	/// Info bars use this to place UI widgets over 3D objects after projecting them with the main
	/// camera.
	/// </summary>
	public Vector3 ScreenPointToWorld(Vector3 screenPos)
	{
		return uiCamera.ScreenToWorldPoint(screenPos);
	}
	
	public Vector3 WorlPointToScreen(Vector3 position)
	{
		return uiCamera.WorldToScreenPoint(position);
	}
	
	/// <summary>
	/// Passing nothing cycles the mode 0→1→2→3→0, but in ViewFarmFriend it toggles between 3 and 0.
	/// Modes 1, 2 and 3 call ShowFacilityInfo with (false,true), (true,false) and (true,true); any
	/// other value shows (false,false).
	/// </summary>
	public void SetShowInformation(int type = -999)
	{
		if(type==-999)
		{
			if(CurrentState == FARM_GUI_STATE.ViewFarmFriend)
			{
				type = IndexformationType == 3 ? 0 : 3;
			}
			else
			{
				type = IndexformationType+1 > 3 ? 0 : IndexformationType+1;
			}
		}
		IndexformationType = type;
		switch(type)
		{
		case 1://MONEY
			HomeManager.Instance.ShowFacilityInfo(false,true);
			break;
		case 2://FOOD
			HomeManager.Instance.ShowFacilityInfo(true,false);
			break;
		case 3://QUICKKINFO[INDEX
			HomeManager.Instance.ShowFacilityInfo(true,true);
			break;
		default://NOMAL
			HomeManager.Instance.ShowFacilityInfo(false,false);
			break;
		}
	}
	
	/// <summary>
	/// Sums GetTriangles over the non-null drag objects and shows the total in the debug label.
	/// </summary>
	public void DisplayTriangles(){
		int tris = 0;
		foreach(DragObject dragObj in HomeManager.Instance.dragObjects) 
		{
			if(dragObj != null)
				tris += dragObj.GetTriangles();
		}
		lblPolyCount.text = "Triangles: "+ tris;
	}
	
	/// <summary>
	/// Shows free builders as builder_number minus building_number, e.g. 3 builders and 1 building
	/// show "2" over "3". When no builder can be added, the button is greyed and its collider
	/// disabled.
	/// </summary>
	public void UpdateBuilderInfo(BuilderInfoEntity builderInfo) {
		lblBuilderNumber.text = string.Empty + (builderInfo.builder_number - builderInfo.building_number);
		lblBuilderMax.text = string.Empty + builderInfo.builder_number;
		if(!builderInfo.CanAddBuilder()) {
			btnAddBuilder.gameObject.GetComponent<UISprite>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);;
			btnAddBuilder.gameObject.GetComponent<BoxCollider>().enabled = false;
		
		} else if (btnAddBuilder != null) {
			btnAddBuilder.gameObject.GetComponent<UISprite>().color = Color.white;
			btnAddBuilder.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// Ensure the display state to show effect
	/// </summary>
	/// <returns><c>true</c> if this instance can show effect; otherwise, <c>false</c>.</returns>
	public bool CanShowEffect() {
		// Effects are allowed in ConfirmPanel, None, Farm, Home and ViewFarmFriend.
		if(currentState == FARM_GUI_STATE.ConfirmPanel) {
			return true;
		}

		if(currentState == FARM_GUI_STATE.None) {
			return true;
		}
		
		if (currentState == FARM_GUI_STATE.Farm) {
			return true;
		}
		
		if (currentState == FARM_GUI_STATE.Home) {
			return true;
		}
			
		if(currentState == FARM_GUI_STATE.ViewFarmFriend) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Ensure the display state to show havest the producing
	/// </summary>
	/// <returns><c>true</c> if this instance can show havest popup; otherwise, <c>false</c>.</returns>
	public bool CanShowHavestPopup() {

		// The harvest popup is allowed only in None, Farm and Home, unlike effects, which also
		// allow ConfirmPanel and ViewFarmFriend.
		if(currentState == FARM_GUI_STATE.None) {
			return true;
		}
		
		if (currentState == FARM_GUI_STATE.Farm) {
			return true;
		}

		if (currentState == FARM_GUI_STATE.Home) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Ensure the display state to show ask skip build ( FINISH - NOT USE NOW)
	/// </summary>
	/// <returns><c>true</c> if this instance can show finish popup; otherwise, <c>false</c>.</returns>
	public bool CanShowFinishPopup() {
		
		// Allows the same states as CanShowEffect except ConfirmPanel.
		if(currentState == FARM_GUI_STATE.None) {
			return true;
		}
		
		if (currentState == FARM_GUI_STATE.Farm) {
			return true;
		}

		if (currentState == FARM_GUI_STATE.Home) {
			return true;
		}
		
		if(currentState == FARM_GUI_STATE.ViewFarmFriend) {
			return true;
		}
		
		return false;
	}

	#region GUI COMPONENT

	/// <summary>
	/// The same camera that ScreenPointToWorld and WorlPointToScreen use.
	/// </summary>
	public Camera GuiCamera
	{
		get {
			return uiCamera;
		}
	}

	/// <summary>
	/// An empty name shows a message and sends nothing. ForceMute is raised for the request, so
	/// unless something clears it first, the success handler defers the login bonus.
	/// </summary>
	void OnChangeUserName()
	{
		fromOtherScene = true;
		if (string.IsNullOrEmpty(txtUserName.value)) {
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,TextDefine.USER_NAME_NOT_BE_NULL);
			return;
		}
		PopupManager.ForceMute = true;
		ModuleHandler.API.User.ChangeUserName(txtUserName.value,OnFinishChangeUserName);
	}

	/// <summary>
	/// Clears the custom loading blackness before requesting the bonus.
	/// </summary>
	void GetTutorialLoginBonus()
	{
		LoadingManager.SetCustomBlackness(0);
		ModuleHandler.API.User.GetTutorialLoginBonus(OnGetLoginBonus);
	}
	
	/// <summary>
	/// Raises the get login bonus event.
	/// </summary>
	/// <param name="error">Error.</param>
	/// <param name="msg">Message.</param>
	/// <param name="data">Data.</param>
	void OnGetLoginBonus(string error, string msg, IDictionary data)
	{
		// The stamp data is loaded only when there is no error and the response has
		// login_stamp_rally; presents_next_card is optional. ForceMute is cleared in every case.
		if(string.IsNullOrEmpty(error))
		{
			if(data.Contains("login_stamp_rally")){

				IDictionary loginStampData = data["login_stamp_rally"] as IDictionary;
				LoginStampEntity loginStampEntity = Utils.GetObject<LoginStampEntity>(loginStampData);
				loginStampEntity.nextRank = Utils.GetObject<LoginStampNextRankEntity>(loginStampData["next_card"] as IDictionary);			
				loginStampEntity.itemList = Utils.GetList<LoginStampItemEntity>(loginStampData["presents"] as IList);
				if(loginStampData.Contains("presents_next_card"))
				{
					loginStampEntity.presents_next_card = Utils.GetObject<LoginStampItemEntity>(loginStampData["presents_next_card"] as IDictionary);
				}
				FENVELIX.Singleton<LoginStampPanelManager>.Instance.LoadLoginStampData(loginStampEntity, AfterGetLoginBous);
			}
		}
		PopupManager.ForceMute = false;
	}

	void AfterGetLoginBous()
	{
		PopupManager.ForceMute = false;
	}

	/// <summary>
	/// On success the panel is hidden, the tutorial is marked COMPLETE and advanced, the nickname
	/// is stored locally and the blur is removed. The login bonus is then requested at once if
	/// ForceMute is already off, otherwise on the next navigation popup change.
	/// </summary>
	void OnFinishChangeUserName(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			Debug.Log("Change user name successful");
			changeNamePanel.SetActive(false);

			TutorialControl.Instance.SetTutorialState(TutorialPharse.COMPLETE);
			GameManager.NextTutorial(COMPLETE_PHASE);
			DataManager.loginUserInfo.nickname = txtUserName.value;
			ScriptCameraPopup.Instance.BlurOffImmediate();
			if(!PopupManager.ForceMute)
			{
				GetTutorialLoginBonus();
			}else{
				PopupManager.onNaviPopupChange += PopupManager_onNaviPopupChange;
			}
			PopupManager.ForceMute = false;
		}
		else 
		{
			PopupManager.ForceMute = false;
			Debug.Log(errorCode);
			// Only NICKNAME_EXISTED shows a message; other error codes are just logged.
			switch (errorCode) 
			{
			case "NICKNAME_EXISTED":
				MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,TextDefine.MESSAGE_USER_EXISTED);
				break;
			}
		}
	}
	/// <summary>
	/// Ignores changes while ForceMute is on, then unsubscribes and requests the login bonus once.
	/// </summary>
	void PopupManager_onNaviPopupChange (bool status)
	{
		if(PopupManager.ForceMute)
			return;
		PopupManager.onNaviPopupChange -= PopupManager_onNaviPopupChange;
		GetTutorialLoginBonus();
	}
	#endregion
	
	/// <summary>
	/// Gets the list popup.
	/// </summary>
	/// <value>The get list popup.</value>
	public List<PopupBase> GetListPopup
	{
		// Returns the same list as Popups.
		get {
			return popups;
		}
	}
}
