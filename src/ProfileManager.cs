/*
 * Shows the logged-in user's profile popup. ShowProfile blanks the labels and the jockey model,
 * then sends two asynchronous requests: user status, which GetMyProfiles uses to fill the labels
 * and recolour the jockey, and race history, which OnGetDataHistory uses to fill TotalRaceLife and
 * possibly build the battle-info tab. Those callbacks return early once the static instance reads
 * null, so replies arriving after OnClickClose are ignored. Each sub-panel registers a back-button
 * handler under a string key, and its close method removes that same key. Restoring or linking an
 * account swaps the local token first and only then reloads the Login scene.
 */
using UnityEngine;
using FENVELIX.WelleVik;

public class ProfileManager : MonoBehaviour
{

	/// <summary>
	/// Values start at 1, so FCOLOR is 2, ARM_BGCOLOR 3 and BGCOLOR 4; UpdateJockeyColorByType
	/// compares its int type argument against these casts.
	/// </summary>
	public enum ShirtJockey
	{
		ARM_FCOLOR = 1,
		FCOLOR,
		ARM_BGCOLOR,
		BGCOLOR,
	}

	/// <summary>
	/// The values 0, 1 and 2 match the crown_position numbers that GetMyProfiles turns into
	/// position text.
	/// </summary>
	public enum PorsitionType
	{
		NONE = 0,
		BEFORE = 1,
		AFTER = 2
	}

	[SerializeField]
	private Transform profile;
	[SerializeField]
	private UILabel lblName;
	[SerializeField]
	private UILabel lblLevel;
	[SerializeField]
	private UILabel lblFriend;
	[SerializeField]
	private UILabel lblcrowName;
	[SerializeField]
	private UILabel lbluserId;
	[SerializeField]
	private UILabel lblFarmName;
	[SerializeField]
	private UILabel lblTrophyCount;
	[SerializeField]
	private UITexture Avatar;
	[SerializeField]
	private UIInput itGiftCode;
	[SerializeField]
	private ButtonTabMenuManager tab1BtnManager;
	[SerializeField]
	private ButtonTabMenuManager tab2BtnManager;
	[SerializeField]
	private GameObject tab1Object;
	[SerializeField]
	private GUIButton tab1Btn;
	[SerializeField]
	private GUIButton tab2Btn;
	[SerializeField]
	private EditOwnerName panelEditOwnerName;
	[SerializeField]
	private ProfileEditFamilyName panelEditFamilyName;

	[SerializeField]
	private PanelChangeJockeyColor panelChangeJockeyColor;

	/// <summary>
	/// Material index 1 of this renderer carries the clothes decal and body colours, and index 0
	/// the hands decal and arm colours, as the Update methods below use them.
	/// </summary>
	[SerializeField]
	private SkinnedMeshRenderer jockey;
	/// <summary>
	/// Created only by OnGetDataHistory when a history entry has release_official_race set; while
	/// it is null, ShowTab2 does nothing and ShowTab1 leaves the tab-2 state alone.
	/// </summary>
	private UserBattleInfo userBattleInfoTab;
	private UserEntity userEntity;
	private string crowPosition;
	/// <summary>
	/// Unity's overloaded equality makes this read as null once the object is destroyed, and the
	/// async callbacks rely on that to stop early.
	/// </summary>
	private static ProfileManager instance;
	/// <summary>
	/// Set by ShowProfile and invoked before the cleanup in OnClickClose.
	/// </summary>
	private System.Action callback;

	private System.Collections.Generic.List<UserEntity> listHistory = new System.Collections.Generic.List<UserEntity>();

	public static ProfileManager Instance {
		get {
			// Lookup order: the cached field, then a scene object named GeneralProfile, then a
			// fresh prefab copy parented to the UI root with unit scale.
			if (instance == null) {
				
				GameObject findObj;
				findObj = GameObject.Find ("GeneralProfile");
				
				if (findObj == null) {
					findObj = Instantiate (ResourcesManager.Load ("Prefabs/Profile/GeneralProfile", true)) as GameObject;
					findObj.name = "GeneralProfile";
					findObj.transform.parent = UIRoot.Instance.transform;
					findObj.transform.localScale = new Vector3 (1f, 1f, 1f);
					findObj.transform.localPosition = Vector3.one;
				}
				instance = findObj.GetComponent<ProfileManager> ();
			}
			return instance;
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Overwrites any cached instance so later callbacks see this object; the tab buttons
		// respond only after Start has wired them.
		instance = this;
		tab1Btn.onClick = ShowTab1;
		tab2Btn.onClick = ShowTab2;
	}

	public void ShowProfile(System.Action callback = null)
	{
		AlwaysTopComponent.Set (gameObject);
		this.callback = callback;
		ScriptBackButtonManager.AddBackFunction ("Profile", OnClickClose);

		// ClearData runs before DisplayInfo so values from an earlier showing stay blank until the
		// asynchronous reply fills them.
		ClearData ();
		DisplayInfo ();

		ShowHistory ();
	}
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Tab 1 is always shown; hiding the battle tab and disabling its button happen only when that
	/// tab exists.
	/// </summary>
	public void ShowTab1() {
		tab1Object.SetActive (true);
		tab1BtnManager.SetEnable (true);
		if (userBattleInfoTab == null) {
			return;
		}
		userBattleInfoTab.gameObject.SetActive (false);
		tab2BtnManager.SetEnable (false);
	}

	public void ShowTab2() {
		// Nothing switches until OnGetDataHistory has created the battle tab.
		if (userBattleInfoTab == null) {
			return;
		}
		tab1Object.SetActive (false);
		userBattleInfoTab.gameObject.SetActive (true);
		tab1BtnManager.SetEnable (false);
		tab2BtnManager.SetEnable (true);
	}

	public void OnClickSend ()
	{
		// An empty field sends nothing; any other text goes to the server exactly as typed.
		if (itGiftCode.value != string.Empty) {
			SendGiftCode ();
		}
	}

	public void OnClickClose ()
	{
		if (callback != null) {
			callback ();
		}
		ScriptCameraPopup.Instance.BlurOff();
		ScriptBackButtonManager.Remove("Profile");
		ScriptLongLoadingManager.Instance.LoadingOff();
		CaptureTextureJockey.Instance.Clear();
		// Unity defers Destroy to the end of the frame; after that, instance tests as null and
		// pending replies are ignored.
		GameObject.Destroy (gameObject);
		if (userBattleInfoTab != null) {
			GameObject.Destroy (userBattleInfoTab.gameObject);
		}
	}

	public void OnLogout ()
	{
		DataManager.Logout ();
	}

	public void OnClickClearCache() {
		// The cache deletion gets an empty completion callback, so nothing on this screen reacts
		// when it finishes.
		ResourcesManager.DeleteCacheFiles (()=> {});
	}

	public void OnClickRestoreAccount() {
		ProfileRestoreAccount.Instance.Show();
		// Plain assignment replaces any handler set earlier.
		ProfileRestoreAccount.Instance.onFinishRestore = OnFinshRestoreAccount;
	}

	private void OnFinshRestoreAccount(object data) {
		UserEntity user = (UserEntity)data;
		// The token swap is asynchronous; loginUserInfo is replaced and the Login scene is loaded
		// only inside its completion callback.
		CacheUserData.Instance.ChangeLocalToken (user.token, () => {
			DataManager.loginUserInfo = user;
			CacheUserData.Instance.IsLinkAccount = true;
			AutoFade.LoadLevel ("Login");			
		});
	}

	public void OnClickUnlinkAccount() {
		DataManager.Logout ();
	}

	public void OnClickLinkAccount() {
		ProfileLinkAccount.Instance.Show();
		ProfileLinkAccount.Instance.onFinishLinkAccount = OnFinishLinkAccount;
	}

	private void OnFinishLinkAccount(object data) {
		// Same sequence as OnFinshRestoreAccount, reached from the link-account popup instead.
		UserEntity user = (UserEntity)data;
		CacheUserData.Instance.ChangeLocalToken (user.token, () => {
			DataManager.loginUserInfo = user;
			CacheUserData.Instance.IsLinkAccount = true;
			AutoFade.LoadLevel ("Login");
		});
	}

	private void DisplayInfo ()
	{
		// The reply arrives later through GetMyProfiles, but tab 1 is shown straight away with
		// whatever the labels hold meanwhile.
		ModuleHandler.API.User.GetUserStatus (GetMyProfiles);
		if (!ScriptCameraPopup.Instance.gameObject.activeSelf) {
			ScriptCameraPopup.Instance.gameObject.SetActive (true);
		}
		ShowTab1 ();
	}

	private void ClearData() {
		lblName.text = string.Empty;
		lbluserId.text = string.Empty;
		lblcrowName.text = string.Empty;
		lblTrophyCount.text = string.Empty;
		lblLevel.text = string.Empty;
		lblFriend.text = string.Empty;
		lblFarmName.text = string.Empty;
		// Pattern 0 loads no texture, which clears both decals, and colour index 0 paints every
		// slot with the first base colour.
		UpdateJockeyPattern (jockey, 0);
		UpdateJockeyArmPattern (jockey, 0);
		UpdateJockeyColor (jockey, 0, 0, 0, 0);
		// TotalRaceLife.Instance is set only in its Start, so it can still be null here.
		if (TotalRaceLife.Instance != null) {
			TotalRaceLife.Instance.ClearData ();
		}
		if (userBattleInfoTab != null) {
			userBattleInfoTab.ClearData ();
		}
	}

	void GetMyProfiles (string errorCode, string errorMessage, DataRow data)
	{
		// Check destroy obj
		if (instance == null) {
			return;
		}
		if (string.IsNullOrEmpty (errorCode)) {
			UserEntity user = (UserEntity)data;
			userEntity = user;
			// The status reply replaces DataManager.loginUserInfo wholesale, so the current
			// session token is copied onto it first.
			user.token = DataManager.loginUserInfo.token;
			DataManager.loginUserInfo = userEntity;
			lblName.text = user.nickname;		
			lbluserId.text = user.invite_code;
			// crown_position picks the text: 0 gives none, 1 gives before and 2 gives after.
			if (user.userStatus.crown_position == 0) {
				crowPosition = TextDefine.TEXT_NONE_POSITION;
			}
			if (user.userStatus.crown_position == 1) {
				crowPosition = TextDefine.TEXT_BEFORE_POSITION;
			}
			if (user.userStatus.crown_position == 2) {
				crowPosition = TextDefine.TEXT_AFTER_POSITION;
			}
			// An empty crown name leaves the label blank; otherwise the name, a fixed separator
			// and the position text are joined.
			if (user.userStatus.crown_name == string.Empty) {
				lblcrowName.text = string.Empty;
			} else {
				lblcrowName.text = user.userStatus.crown_name + " を " + crowPosition;
			}
			lblTrophyCount.text = user.userStatus.owner_trophy.ToString ();
			lblLevel.text = user.userStatus.office_level.ToString ();
			// Friends show as count over maximum; for example, 12 and 50 give "12/50".
			lblFriend.text = user.userStatus.owner_friend + "/" + user.userStatus.owner_friend_max;
			lblFarmName.text = user.userStatus.farm_name + "牧場";
			profile.gameObject.SetActive (true);
			UpdateJockeyPattern (jockey, user.userStatus.jockey_pattern);
			UpdateJockeyArmPattern (jockey, user.userStatus.jockey_arm_pattern);
			UpdateJockeyColor (jockey, user.userStatus.jockey_bgcolor, user.userStatus.jockey_fcolor, user.userStatus.jockey_arm_bgcolor, user.userStatus.jockey_arm_fcolor);
		} else {

			// On error only the code is logged, and the labels stay as ClearData left them.
			Debug.Log ("Error: " + errorCode);
		}
	}

	void SendGiftCode ()
	{
		ModuleHandler.API.User.ReceiveGiftByCode (itGiftCode.value, OnSendGiftCode);
	}

	void OnSendGiftCode (string errorCode, string errorMessage, DataRow data)
	{
		// Redemption takes two steps: this reply carries a confirm_key, ConfirmAction sends it to
		// the Horse API, and ConfirmActionInfo shows the success message. An error at this first
		// step shows nothing.
		if (string.IsNullOrEmpty (errorCode) && data != null) {
			FriendEntity entity = (FriendEntity)data;
			ConfirmAction (entity.confirm_key);
		}
	}

	void ConfirmActionInfo (string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty (errorCode)) {
			MessageBoxCommon.Instance.Show (MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_SEND_GIF_CODE);
		} else {
			Debug.Log ("Error : " + errorCode);
		}
	}

	void ConfirmAction (string confirm_key)
	{
		ModuleHandler.API.Horse.ConfirmAction (confirm_key, ConfirmActionInfo);
	}

	public void OnClikUnLinkAcountSocial() {
		// Twitter logout runs only when the Facebook id string is empty and the Twitter one is
		// not; DataManager.Logout runs in every case.
		if (DataManager.loginUserInfo.facebook_id.ToString() != string.Empty) {
		} else if (DataManager.loginUserInfo.twitter_id.ToString() != string.Empty) {
			SA_Singleton <AndroidTwitterManager>.instance.LogOut();
		}
		DataManager.Logout ();
	}

	void OnRequestUnLink (string errorCode, string errMessage, DataRow data)
	{
		if (string.IsNullOrEmpty (errorCode)) {
			DataManager.Logout ();
		}
	}

	void SetAactiveJockey (bool isActive)
	{
		jockey.gameObject.SetActive (isActive);
	}

	public void OnClickEditOwnerName ()
	{
		// The 3D jockey is hidden while an edit panel is open and is shown again by the matching
		// close method.
		SetAactiveJockey (false);
		SetAactiveJockey (false);
		panelEditOwnerName.gameObject.SetActive (true);
		ScriptCameraPopup.Instance.AddToCamera (panelEditOwnerName.gameObject);
		panelEditOwnerName.ShowInfo ();
		// This key must match the one OnClickCloseEditName removes.
		ScriptBackButtonManager.AddBackFunction("EditOwnerName", OnClickCloseEditName);
	}

	public void OnClickEditFamilyName() {		
		SetAactiveJockey (false);
		panelEditFamilyName.gameObject.SetActive (true);
		ScriptCameraPopup.Instance.AddToCamera (panelEditFamilyName.gameObject);		
		panelEditFamilyName.ShowInfo ();
		ScriptBackButtonManager.AddBackFunction("EditFamily", OnClickCloseEditFamily);
	}

	public void OnClickCloseEditFamily() {
		SetAactiveJockey (true);
		ScriptBackButtonManager.Remove("EditFamily");
		panelEditFamilyName.gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff ();
		// Re-fetching the status puts the edited values on the labels.
		DisplayInfo ();
	}

	public void OnClickCloseEditName() {
		SetAactiveJockey (true);
		ScriptBackButtonManager.Remove("EditOwnerName");
		panelEditOwnerName.gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff ();
		DisplayInfo ();
	}

	public void OnClickClosePanelChangeJockey() {
		ScriptBackButtonManager.Remove("ChangeJockey");
		panelChangeJockeyColor.gameObject.SetActive (false);
		DisplayInfo ();
		ScriptCameraPopup.Instance.BlurOff ();
	}

	private void OnClickShowChangeJockey() {
		// The lambda calls OnClickClosePanelChangeJockey, which removes this same key.
		ScriptBackButtonManager.AddBackFunction ("ChangeJockey", () => {
			OnClickClosePanelChangeJockey();
		});		
		panelChangeJockeyColor.gameObject.SetActive (true);
		ScriptCameraPopup.Instance.AddToCamera(panelChangeJockeyColor.gameObject);
		panelChangeJockeyColor.ShowData ();
	}

	public void UpdateJockeyPattern(SkinnedMeshRenderer jockey, int closePattern) {
		if (jockey == null) {
			return;
		}
		Texture texture = null;
		// A pattern number above 0 names a texture file; for example, 3 loads
		// Textures/JockeyDecal/Clothes/3. A value of 0 or below passes null, which clears the
		// decal.
		if (closePattern > 0) {
			texture = ResourcesManager.Load ("Textures/JockeyDecal/Clothes/" + closePattern, true) as Texture;
		}
		jockey.materials [1].SetTexture ("_DecalTex1", texture);
	}

	public void UpdateJockeyArmPattern(SkinnedMeshRenderer jockey, int handPattern) {
		if (jockey == null) {
			return;
		}
		Texture texture = null;
		if (handPattern > 0) {
			texture = ResourcesManager.Load("Textures/JockeyDecal/Hands/" + handPattern, true) as Texture;
		}
		// The hands decal goes on material 0, while UpdateJockeyPattern puts the clothes decal on
		// material 1.
		jockey.materials [0].SetTexture ("_DecalTex1", texture);
	}

	public void UpdateJockeyColor(SkinnedMeshRenderer jockey, int bgColor, int jockey_fcolor, int jockey_arm_bgcolor, int jockey_arm_fcolor) {
		if (jockey == null) {
			return;
		}
		// Only the body background and body foreground indices are checked against BASE_COLORS; if
		// either is out of range, no colour changes at all.
		if (bgColor >= Define.BASE_COLORS.Length || jockey_fcolor >= Define.BASE_COLORS.Length) {
			return;
		}
		// On each material, _Color takes the background colour and _Color1 the foreground.
		jockey.materials [1].SetColor ("_Color", Define.BASE_COLORS [bgColor]);
		jockey.materials [0].SetColor ("_Color", Define.BASE_COLORS [jockey_arm_bgcolor]);
		jockey.materials [1].SetColor ("_Color1", Define.BASE_COLORS [jockey_fcolor]);
		jockey.materials [0].SetColor ("_Color1", Define.BASE_COLORS [jockey_arm_fcolor]);
	}

	public void updateBgcolor (int bgColor)
	{
		// These two methods touch only the body material and use the jockey field rather than a
		// parameter.
		jockey.materials [1].SetColor ("_Color", Define.BASE_COLORS [bgColor]);
	}

	public void UpdateFcolor (int fColor)
	{
		jockey.materials [1].SetColor ("_Color1", Define.BASE_COLORS [fColor]);
	}

	public void UpdateJockeyColorByType(SkinnedMeshRenderer jockey, int indexColor, int type)
	{
		if (jockey == null) {
			return;
		}
		// Example: type 2 (FCOLOR) with indexColor 5 stores 5 in the panel's FColor and in the
		// user's jockey_fcolor, tints the body-pattern swatch, and the call below then paints
		// BASE_COLORS[5] as the body foreground. A type outside 1 to 4 skips the switch but still
		// repaints.
		switch (type) {
		case (int)ShirtJockey.ARM_FCOLOR:
			PanelChangeJockeyColor.Instance.Jockey_Arm_Fcolor = indexColor;
			DataManager.loginUserInfo.userStatus.jockey_arm_fcolor = indexColor;
			PanelChangeJockeyColor.Instance.getArmPatternCol.color = Define.BASE_COLORS[indexColor];
			break;
		case (int)ShirtJockey.FCOLOR:
			PanelChangeJockeyColor.Instance.FColor = indexColor;
			DataManager.loginUserInfo.userStatus.jockey_fcolor = indexColor;
			PanelChangeJockeyColor.Instance.getBodyPatternCol.color = Define.BASE_COLORS[indexColor];
			break;
		case (int)ShirtJockey.ARM_BGCOLOR:
			PanelChangeJockeyColor.Instance.Jockey_Arm_Bgcolor = indexColor;
			DataManager.loginUserInfo.userStatus.jockey_arm_bgcolor = indexColor;
			PanelChangeJockeyColor.Instance.getbgHand.color = Define.BASE_COLORS[indexColor];
			break;
		case (int)ShirtJockey.BGCOLOR:
			PanelChangeJockeyColor.Instance.BgColor = indexColor;
			PanelChangeJockeyColor.Instance.getbgCoth.color = Define.BASE_COLORS[indexColor];
			DataManager.loginUserInfo.userStatus.jockey_bgcolor = indexColor;
			break;
		}
		// All four indices come from the panel's stored values, so the three colours that were not
		// chosen keep their current values.
		UpdateJockeyColor(jockey,PanelChangeJockeyColor.Instance.BgColor,
			PanelChangeJockeyColor.Instance.FColor, 
			PanelChangeJockeyColor.Instance.Jockey_Arm_Bgcolor,
			PanelChangeJockeyColor.Instance.Jockey_Arm_Fcolor);
	}

	private void ShowHistory() {
		ModuleHandler.API.User.OnRequestUserAnalyze(OnGetDataHistory);
	}

	private void OnGetDataHistory(string errcode, string messageCode, System.Collections.Generic.List<UserEntity> data) {
		// Check destroy obj
		if (instance == null) {
			return;
		}
		// Each entry overwrites the TotalRaceLife labels, so the last entry's numbers stay shown.
		// An entry with release_official_race builds a hidden battle-info object under profile and
		// shows the tab-2 button, while one without it hides the button. The last entry therefore
		// decides the button's visibility, and userBattleInfoTab points at the last object built.
		if (string.IsNullOrEmpty(errcode) && data != null) {
			listHistory = data;
			for (int i = 0; i < listHistory.Count; i++) {
				TotalRaceLife.Instance.ShowData (listHistory [i]);
				if (listHistory [i].release_official_race) {					
					GameObject obj = NGUITools.AddChild(profile.gameObject, ResourcesManager.Load("Prefabs/Profile/HorseOwnerBattleInfoObj", true) as GameObject);
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localRotation = Quaternion.identity;
					obj.transform.localScale = Vector3.one;
					AlwaysTopComponent.Set(obj);
					obj.transform.SetParent(profile);
					userBattleInfoTab = obj.GetComponent<UserBattleInfo>();
					userBattleInfoTab.gameObject.SetActive(false);
					userBattleInfoTab.ShowData(listHistory[i]);				
					//change tab
					tab2BtnManager.gameObject.SetActive(true);
				} else {
					tab2BtnManager.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Null until the first successful GetMyProfiles reply.
	/// </summary>
	public UserEntity getUserEntity {
		get{
			return userEntity;
		}
	}
}
