/*
 * Edits a jockey's outfit, which is a body pattern number, a sleeve pattern number and four color
 * indexes, previewed on a skinned mesh and saved to the server. ShowData loads the six working
 * fields from the logged-in user's status and paints the preview and swatches. The pattern and
 * color lists fill tables with items, and those items write back through Instance and the public
 * properties. OnClickOk sends the six values; on success the selected horse is updated and a
 * confirm call closes the panel through ProfileManager. The menu, pattern list and color list are
 * shown one at a time, and each list registers a back-button key that its close handler removes.
 */
using UnityEngine;
using System.Collections.Generic;


public class PanelChangeJockeyColor : MonoBehaviour
{

	[SerializeField]private UITable uiTable;
	[SerializeField]private  GameObject goMenu;
	[SerializeField]private GameObject goColor;

	[SerializeField]private GameObject goPattern;
	[SerializeField]private SkinnedMeshRenderer jockey;
	[SerializeField]private UITable tableColor;
	[SerializeField]private GUIButton btnShowPTCoth;
	[SerializeField]private GUIButton btnShowPTHand;
	[SerializeField]private GUIButton btnShowBGCoth;
	[SerializeField]private GUIButton btnShowBGHand;
	[SerializeField]private UISprite bgCoth;
	[SerializeField]private UISprite bgHand;
	[SerializeField]private UILabel selectedBodyPatternName;
	[SerializeField]private UISprite selectedBodyPatternColor;
	[SerializeField]private UILabel selectedSleevePatternName;
	[SerializeField]private UISprite selectedSleevePatternColor;

	/// <summary>
	/// These are exclusive upper bounds for item loops that start at 1: 24 gives items 1 to 23, 18
	/// gives 1 to 17, and 15 gives colors 1 to 14.
	/// </summary>
	private const int maxjockeyarmpattern = 24;
	private const int maxjockeypattern = 18;
	private const int maxColor = 15;

	private int jockey_pattern;
	private int jockey_arm_pattern;
	private int bgColor;
	private int fColor;
	private int jockey_arm_bgcolor;
	private int jockey_arm_fcolor;
	/// <summary>
	/// Assigned in Start, so it stays null until this panel's first frame; list items reach the
	/// working values through it.
	/// </summary>
	public static PanelChangeJockeyColor Instance;
	// Use this for initialization
	void Start ()
	{
		Instance = this;
	}
	/// <summary>
	/// Reloads from userStatus on every call, so any picks not yet saved are replaced by the stored
	/// outfit.
	/// </summary>
	public  void ShowData(){
		ProfileManager.Instance.UpdateJockeyPattern (jockey, DataManager.loginUserInfo.userStatus.jockey_pattern);
		ProfileManager.Instance.UpdateJockeyArmPattern (jockey, DataManager.loginUserInfo.userStatus.jockey_arm_pattern);
		ProfileManager.Instance.UpdateJockeyColor (jockey, DataManager.loginUserInfo.userStatus.jockey_bgcolor, DataManager.loginUserInfo.userStatus.jockey_fcolor, DataManager.loginUserInfo.userStatus.jockey_arm_bgcolor, DataManager.loginUserInfo.userStatus.jockey_arm_fcolor);
		jockey_pattern =DataManager.loginUserInfo.userStatus.jockey_pattern;
		jockey_arm_pattern = DataManager.loginUserInfo.userStatus.jockey_arm_pattern;
		BgColor = DataManager.loginUserInfo.userStatus.jockey_bgcolor;
		FColor =  DataManager.loginUserInfo.userStatus.jockey_fcolor;
		Jockey_Arm_Bgcolor = DataManager.loginUserInfo.userStatus.jockey_arm_bgcolor;
		Jockey_Arm_Fcolor = DataManager.loginUserInfo.userStatus.jockey_arm_fcolor;

		// Pattern numbers are shifted to zero-based name indexes and clamped at 0, so patterns 0
		// and 1 both show the first name, and pattern 5 shows entry 4.
		int a = jockey_pattern - 1;
		a = a < 0 ? 0 : a;
		int b = jockey_arm_pattern - 1;
		b = b < 0 ? 0 : b;
		selectedBodyPatternName.text = TextDefine.Jockey_Shirth[a];
		selectedSleevePatternName.text = TextDefine.Jockey_Hand[b];
		// Color values index BASE_COLORS directly with no clamp, so each stored color must lie
		// within that array.
		selectedBodyPatternColor.color = Define.BASE_COLORS [FColor];
		selectedSleevePatternColor.color = Define.BASE_COLORS[Jockey_Arm_Fcolor];
		bgHand.color = Define.BASE_COLORS[Jockey_Arm_Bgcolor];
		bgCoth.color = Define.BASE_COLORS [BgColor];
	}
	void Awake(){
		// Each button opens the color list with its own type code; see CreateObjectColor.
		btnShowPTCoth.onClick=ShowColorCoth;
		btnShowPTHand.onClick=ShowColorHand;
		btnShowBGCoth.onClick=ShowColorBgCoth;
		btnShowBGHand.onClick=ShowColorBgHand;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
	public SkinnedMeshRenderer Jockey {
		get {
			return jockey;
		}
	}

	// Show pattern
	private void ShowPattern () {
		// Clears the table before refilling it. The last argument passes the current sleeve
		// pattern to the shirt previews.
		Utils.DestroyAllChilren (uiTable.transform);
		goPattern.gameObject.SetActive (true);
		for (int i = 1; i < maxjockeyarmpattern; ++i) {
			PatternItem.CreateShirt (uiTable.transform, i,true, DataManager.loginUserInfo.userStatus,jockey_arm_pattern);
			uiTable.repositionNow = true;
		}
		goMenu.gameObject.SetActive(false);
		goColor.gameObject.SetActive(false);
	
		// Registered under the key ChangePattern, which OnClickClosePattern removes.
		ScriptBackButtonManager.AddBackFunction("ChangePattern",OnClickClosePattern );
	}
	private void ShowHand () {
		Utils.DestroyAllChilren (uiTable.transform);
		goPattern.gameObject.SetActive (true);
		for (int i = 1; i < maxjockeypattern ; ++i) {
			// Passes the current body pattern so the sleeve previews are drawn with it.
			PatternItem.CreateHand(uiTable.transform, i,false, DataManager.loginUserInfo.userStatus,jockey_pattern);
			uiTable.repositionNow = true;
		}
		goMenu.gameObject.SetActive(false);
		goColor.gameObject.SetActive(false);
		ScriptBackButtonManager.AddBackFunction("ChangePattern",OnClickClosePattern );
	}
	void ShowColorHand () {
		CreateObjectColor(1);
	}
	void ShowColorCoth () {
		CreateObjectColor(2);
	}	
	
	void ShowColorBgHand () {
		CreateObjectColor(3);
	}
	void ShowColorBgCoth () {
		CreateObjectColor(4);
	}
	/// <summary>
	/// type is passed to every item and records which button opened the list: 1 for the
	/// sleeve-pattern button, 2 body pattern, 3 sleeve background, 4 body background. The loop
	/// starts at 1, so color 0 is never offered.
	/// </summary>
	private void  CreateObjectColor(int type){
		Utils.DestroyAllChilren (tableColor.transform);

		for (int i = 1; i < maxColor; ++i) {
			ColorItem.CreateItemColor (tableColor.transform, i, type);
		}
		goColor.gameObject.SetActive (true);
		goMenu.gameObject.SetActive (false);
		goPattern.gameObject.SetActive (false);
		tableColor.repositionNow = true;
		ScriptBackButtonManager.AddBackFunction("ChangeColor",OnClickCloseColor );
		
	}
	public void ShowMenu () {
		goMenu.gameObject.SetActive (true);
	
	}
	public void OnClickOk () {
		RequestChangeColor ();
	}
	
	
	/// <summary>
	/// Returns to the menu. The key removed must match the one CreateObjectColor registered.
	/// </summary>
	public void OnClickCloseColor () {
		goMenu.gameObject.SetActive (true);
		goColor.gameObject.SetActive (false);
		ScriptBackButtonManager.Remove("ChangeColor");	
	}
	public void OnClickClosePattern () {
		goMenu.gameObject.SetActive (true);
		goPattern.gameObject.SetActive (false);
		ScriptBackButtonManager.Remove("ChangePattern");
	}
	
	private void RequestChangeColor () {
		
		// Sends the working values, which list items may have changed through the properties since
		// ShowData.
		ModuleHandler.API.User.RequestChangeJockeyColor (jockey_pattern, jockey_arm_pattern, BgColor, FColor, Jockey_Arm_Bgcolor, Jockey_Arm_Fcolor, OnChangColorJockey);
		
	}
	
	/// <summary>
	/// On success the same six values are copied into the selected horse, when one exists, and the
	/// returned confirm_key is confirmed before the panel closes. On failure the server message is
	/// shown and the panel stays open.
	/// </summary>
	private void OnChangColorJockey(string errCode, string messageCode, DataRow data){
		if (string.IsNullOrEmpty (errCode)) {
			JockeySkillEntity info = (JockeySkillEntity)data;
			if (DataManager.selectedHorse != null) {
				DataManager.selectedHorse.jockey_pattern = jockey_pattern;
				DataManager.selectedHorse.jockey_arm_pattern = jockey_arm_pattern;
				DataManager.selectedHorse.jockey_bgcolor = BgColor;
				DataManager.selectedHorse.jockey_fcolor = FColor;
				DataManager.selectedHorse.jockey_arm_bgcolor = Jockey_Arm_Bgcolor;
				DataManager.selectedHorse.jockey_arm_fcolor = Jockey_Arm_Fcolor;
			}
			ConfirmAction (info.confirm_key);
		} else {
			MessageBoxCommon.Instance.Show (MessageBoxCommon.MessageType.YES, messageCode);
		}
	}
	
	private void ConfirmAction (string confirm_key) {
		ModuleHandler.API.Horse.ConfirmAction (confirm_key, ConfirmActionInfo);
	}
	
	/// <summary>
	/// The panel closes only after a confirmed change, through ProfileManager.
	/// </summary>
	private void ConfirmActionInfo (string errorCode, string errorMessage, DataRow data) {
		if (string.IsNullOrEmpty (errorCode)) {

			ProfileManager.Instance.OnClickClosePanelChangeJockey();
			
		} else {
			MessageBoxCommon.Instance.Show (MessageBoxCommon.MessageType.YES, errorMessage);
		}
	}

	#region member variable
	/// <summary>
	/// The setters store values without range checks; PatternItem writes 0 here when the first item
	/// in a list is picked.
	/// </summary>
	public int Jockey_Pattern {
		get {
			return jockey_pattern;
		}
		set {
			jockey_pattern = value;
		}
	}

	public int Jockey_Arm_Pattern {
		get {
			return jockey_arm_pattern;
		}
		set {
			jockey_arm_pattern = value;
		}
	}

	public int BgColor {
		get {
			return bgColor;
		}
		set {
			bgColor = value;
		}
	}

	public int FColor {
		get {
			return fColor;
		}
		set {
			fColor = value;
		}
	}

	public int Jockey_Arm_Bgcolor {
		get {
			return jockey_arm_bgcolor;
		}
		set {
			jockey_arm_bgcolor = value;
		}
	}

	public int Jockey_Arm_Fcolor {
		get {
			return jockey_arm_fcolor;
		}
		set {
			jockey_arm_fcolor = value;
		}
	}

	/// <summary>
	/// List items read these to repaint the summary after a pick; PatternItem sets the name labels.
	/// </summary>
	public UISprite getbgCoth{
		get{return bgCoth;}
	}
	public UISprite getbgHand{
		get{return bgHand;}
	}
	public UISprite getBodyPatternCol{
		get{return selectedBodyPatternColor;}
	}
	public UISprite getArmPatternCol{
		get{return selectedSleevePatternColor;}
	}
	public UILabel getBodyPatternName{
		get{return selectedBodyPatternName;}
	}
	public UILabel getArmPatternName{
		get{return selectedSleevePatternName;}
	}
	#endregion
}
