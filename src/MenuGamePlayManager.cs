/*
 * A settings menu that slides in from the right. Its Show* flags are stored in PlayerPrefs through
 * reflection. Start loads or sets defaults and replays them by clicking the matching checkboxes.
 * Checkbox handlers wait until activated, which is set 5.5 s later, and then push each flag to its
 * overlay manager. Update drives the remaining-distance label and hides overlays during victory,
 * replay and result camera states. Orientation changes move this menu and lay out the other
 * managers again.
 */
using UnityEngine;
using System.Collections;
public class MenuGamePlayManager : MonoBehaviour {
	public enum OptionState {
		None,
		AutoCamera,
		AlwaysPlayer,
		AlwaysFirst
	}
	
	/// <summary>
	/// The first selected option wins, checked in the order opt1, opt2, opt3.
	/// </summary>
	public OptionState SelectionOption {
		get {
			if (opt1.Value)
				return OptionState.AutoCamera;
			
			if (opt2.Value)
				return OptionState.AlwaysPlayer;
			
			if (opt3.Value)
				return OptionState.AlwaysFirst;

			return OptionState.None;
		}
	}
	
	/// <summary>
	/// Only whether this key exists is checked; the stored value is not read.
	/// </summary>
	private const string KEY_SAVE_SETTING = "FirstTime";
	[SerializeField]
	private UISprite backGround;
	[SerializeField]
	private GUIButton bt1;
	[SerializeField]
	private GUIButton bt2;
	[SerializeField]
	private GUIButton bt3;
	
	[SerializeField]
	private SwitchControl chkName;
	[SerializeField]
	private SwitchControl chk2;
	[SerializeField]
	private SwitchControl chk3;			
	[SerializeField]
	private SwitchControl chk4;
	[SerializeField]
	private SwitchControl chk5;
	[SerializeField]
	private SwitchControl chk6;
    [SerializeField]
	private SwitchControl chk7;    
	[SerializeField]
    private SwitchControl chk8;
	
	[SerializeField]
	private OptionControl opt1;
	[SerializeField]
	private OptionControl opt2;
	[SerializeField]
	private OptionControl opt3;
	
    [SerializeField]
	private UILabelCustom lblDistanceRemain;
	
	public static MenuGamePlayManager Instance;
    private bool isShowing;
    private Camera uicam;
    private bool activated = false;
	
    public bool Activated {
		get {
            return activated;
		}
	}
    
	void Awake () {
		Instance = this;
	}
	
	IEnumerator Start () {
        uicam = transform.root.GetComponentInChildren<Camera>();
        Vector3 center = uicam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0.0f));
		gameObject.transform.position = center;
        Debug.Log(" W:" + Screen.width + " H: " + Screen.height + " center " + center + " -> " + uicam.transform.InverseTransformPoint(center));
		// The menu starts at the right edge and is pushed a further half width plus margin to the
		// right, which keeps it off screen.
		transform.localPosition += new Vector3(GetWidthSize() / 2, 0, 0);
		if (PlayerPrefs.HasKey(KEY_SAVE_SETTING)) {
			this.GetData();
		}
		else {
			ShowRaceInfo = true;
			ShowHorseName = false;
			ShowIconHorse = true;
			ShowDistanceRemain = true;
			ShowMap = false;
			ShowCommentaries = true;
			ShowHeadPoint = true;
			PlayerPrefs.SetInt(KEY_SAVE_SETTING, 1);
		}
		
		// Clicks every checkbox whose flag is true. The click handlers wait until activated is set
		// before acting.
		ForceClick();
        yield return new WaitForSeconds(5.5f);
        activated = true;
		opt1.UpdateState(true);
	}
	
	void OnGUI() {
    }
	
	void Update () {
		if (GameManager.isPausing)
			return;
		if (GamePlay.Instance.CurrentState == GameState.WaitForStart || GamePlay.Instance.CurrentState == GameState.EndGame)
			return;
		
		if (ShowDistanceRemain) {
			int distRemain = Mathf.FloorToInt(GamePlay.Instance.GetDistanceRemain());
			// The label shows 残り, the number and m while the distance is 0 or more and the state
			// value is below 5. It clears below -5 or past state 4. From -5 to -1 it keeps its
			// last text.
			if (distRemain >= 0 && (int)GamePlay.Instance.CurrentState < 5) {
				lblDistanceRemain.color = Color.yellow;
				lblDistanceRemain.text1 = "残り";
				lblDistanceRemain.text2 = distRemain.ToString();
				lblDistanceRemain.text3 = "m";
			}
			else if(distRemain < -5 || (int)GamePlay.Instance.CurrentState > 4){
				distRemain = 0;
				lblDistanceRemain.Clear();
			}
		}
		else {
			lblDistanceRemain.Clear();
		}
		
		// In the victory, replay and result camera states, race info is hidden and commentary
		// moves to the wider landscape anchor.
		if (CameraControl.Instance.CurrentState == CameraState.Victory || CameraControl.Instance.CurrentState == CameraState.Replay
			|| CameraControl.Instance.CurrentState == CameraState.Result) {
			if (ShowRaceInfo && RaceInfoInGamePlayManager.Instance.gameObject.activeSelf) {
				RaceInfoInGamePlayManager.Instance.gameObject.SetActive(false);
				CommentaryManager.Instance.AdjustPosition(true);
			}
		}
		
		// Replay and result also hide commentary, icons and the map with its lapse object.
		if (CameraControl.Instance.CurrentState == CameraState.Replay || CameraControl.Instance.CurrentState == CameraState.Result) {
			if (ShowCommentaries && CommentaryManager.Instance.gameObject.activeSelf)
				CommentaryManager.Instance.gameObject.SetActive(false);
			if (ShowIconHorse && HorseIconManager.Instance.gameObject.activeSelf)
				HorseIconManager.Instance.gameObject.SetActive(false);
			if (ShowMap && RadaManager.Instance.gameObject.activeSelf) {
				RadaManager.Instance.gameObject.SetActive(false);
				RadaManager.Instance.LapseObject.SetActive(false);
			}
		}
	}
	
	void FixedUpdate() {
		
	}
	
	public void UsePortraitLayout(bool portrait) {
		if(portrait)
			Screen.orientation = ScreenOrientation.Portrait;
		else 
			Screen.orientation = ScreenOrientation.Landscape;
		
        StartCoroutine(UpdateChildren(portrait));		
	}

    IEnumerator UpdateChildren(bool portrait) {
        if (Application.platform == RuntimePlatform.Android) {
            // On Android the layout waits 0.25 s (scaled by timeScale) before reading Screen
            // sizes; other platforms wait one frame.
            yield return new WaitForSeconds(0.25f * Time.timeScale);
        }
        else
            yield return 0;
        Vector3 center = uicam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0.0f));
        transform.position = center;
        
        // When open the menu sits at local zero; when closed it sits one GetWidthSize to the
        // right.
        if (isShowing) {
            FixedAspectUICamera.Instance.ApplyAspect(uicam);
            transform.localPosition = Vector3.zero;
        }
        else
            transform.localPosition = new Vector3(GetWidthSize(), 0, 0);
        if (ShowRaceInfo){
			RaceInfoInGamePlayManager.Instance.UsePortraitLayout(portrait, true);
			CameraObject.Instance.AdjustViewRect(portrait);
		}
		if (ShowCommentaries)
			CommentaryManager.Instance.UsePortraitLayout(portrait, true);
		if (Instance.ShowRaceInfo)
			RadaManager.Instance.AdjustPosition(portrait, RaceInfoInGamePlayManager.Instance.GetHeightRateOnScreenPorttrait());

		RadaManager.Instance.UsePortraitLayout(portrait);
		HorseIconManager.Instance.UsePortraitLayout(portrait);
    }
    
    /// <summary>
    /// Pauses the game while open and continues it on close. The callback runs after the 0.5 s
    /// slide, but isShowing changes at once.
    /// </summary>
    public void Show(bool show, System.Action calBack) {
        if (show) {
            FixedAspectUICamera.Instance.ApplyAspect(uicam);
            GameBase.Instance.Pause();
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.5f * Time.timeScale, "islocal", true, "onComplete", (System.Action)(() => {
                if (calBack != null)
                    calBack();
            })));
        }
        else {            
            FixedAspectUICamera.Instance.Reset(uicam);
            GameBase.Instance.Continue();
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(GetWidthSize(), 0, 0), "time", 0.5f * Time.timeScale, "islocal", true, 
				"onComplete", (System.Action)(() => {
					if (calBack != null)
                    calBack();
				})));
        }
        isShowing = show;
    }

	private void ForceClick() {
		if (ShowHorseName) {
			chkName.PerformClick();
        }
		if (ShowIconHorse) {
            chk2.PerformClick();
        }
		if (ShowCommentaries) {
            chk3.PerformClick();
        }
		if (ShowRaceInfo) {
            chk4.PerformClick();
        }		
		if (ShowHeadPoint) {
			chk5.PerformClick();
        }
		if (ShowMap) {
            chk6.PerformClick();
        }
		if (ShowDistanceRemain) {
            chk7.PerformClick();
        }
		// chk8 is shown only when screen recording is supported.
		if (FENVELIX.Singleton<ScreenRecord>.Instance.IsSupported) {
            chk8.gameObject.SetActive(true);
			if (EnableScreenRecord)
				chk8.PerformClick();
		}
		else 
			chk8.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only the checkbox handlers are removed in OnDisable.
	/// </summary>
	void OnEnable() {        
        bt1.onClick += OnReplayClick;
        bt2.onClick += OnGoDigestClick;
        bt3.onClick += OnGoLookResult;
		
		chkName.Click += OnCheckBoxClick;
		chk2.Click += OnCheckBoxClick;
		chk3.Click += OnCheckBoxClick;
		chk4.Click += OnCheckBoxClick;
		chk5.Click += OnCheckBoxClick;
		chk6.Click += OnCheckBoxClick;
		chk7.Click += OnCheckBoxClick;
		chk8.Click += OnCheckBoxClick;
	}
	
	void OnDisable() {
		chkName.Click -= OnCheckBoxClick;
		chk2.Click -= OnCheckBoxClick;
		chk3.Click -= OnCheckBoxClick;
		chk4.Click -= OnCheckBoxClick;
		chk5.Click -= OnCheckBoxClick;
		chk6.Click -= OnCheckBoxClick;
		chk7.Click -= OnCheckBoxClick;
		chk8.Click -= OnCheckBoxClick;
	}
	
	private void OnReplayClick() {
        SoundList.stopAll();
		GamePlay.Instance.ReStart();
        RaceInfoInGamePlayManager.Instance.gameObject.SetActive(true);
		CommentaryManager.Instance.gameObject.SetActive(true);
		HorseIconManager.Instance.gameObject.SetActive(true);
		RadaManager.Instance.gameObject.SetActive(true);
		RadaManager.Instance.gameObject.SetActive(true);
		HorseIconManager.Instance.gameObject.SetActive(true);
		RadaManager.Instance.Clear();			
		RaceSettingManager.Instance.ButtonMenu.PerformClick();		
    }
	
	private void OnGoDigestClick() {		
		if ((int)GamePlay.Instance.CurrentState <= 4)
			GamePlay.Instance.GotoLastPahrse();
		RaceSettingManager.Instance.ButtonMenu.PerformClick();		
    }
	
	private void OnGoLookResult() {
		iTween.MoveTo(Camera.main.gameObject, GoalInfo.Instance.transform.position, 0);
		iTween.Stop();
		GamePlay.Instance.ChangeState(GameState.Result);
		CameraObject.Instance.ShowCameraOverView(false);
		RaceSettingManager.Instance.ButtonMenu.PerformClick();	
    }
	
	/// <summary>
	/// Defers through a coroutine so clicks made before activation are applied later.
	/// </summary>
	private void OnCheckBoxClick(SwitchControl sender, System.EventArgs arg) {
		StartCoroutine(_OnCheckBoxClick(sender, arg));
	}
	
	/// <summary>
	/// Each branch stores the flag and passes it to its manager. All Show* flags are then saved.
	/// </summary>
	private IEnumerator _OnCheckBoxClick(SwitchControl sender, System.EventArgs arg) {
		while (!activated) {
			yield return new WaitForFixedUpdate();
		}
		if (sender.Equals(chkName)) {
			ShowHorseName = sender.Value;
			HorseNameManager.Instance.Enable(sender.Value);
		}
		else if(sender.Equals(chk2)) {
			ShowIconHorse = sender.Value;
			HorseIconManager.Instance.ShowIcon(sender.Value);
        }
        else if (sender.Equals(chk3)) {
			ShowCommentaries = sender.Value;
			CommentaryManager.Instance.Show(sender.Value);
		}
		else if (sender.Equals(chk4)) {
			ShowRaceInfo = sender.Value;
			RaceInfoInGamePlayManager.Instance.Show(sender.Value);
		}
        else if (sender.Equals(chk5)) {
            ShowHeadPoint = sender.Value;            
            GameBase.Instance.ShowHorseHeadPoint(ShowHeadPoint);
		}
        else if (sender.Equals(chk6)) {
			ShowMap = sender.Value;
			RadaManager.Instance.ShowMap(sender.Value);
		}
		else if (sender.Equals(chk7))
			ShowDistanceRemain = sender.Value;
		else if (sender.Equals(chk8)) {
			EnableScreenRecord = sender.Value;
			RaceRecordManager.Instance.SetEnable(EnableScreenRecord);
		}

        SaveData();
    }
    
	/// <summary>
	/// Stores every bool property whose name starts with Show as "True" or "False", under the
	/// property's name.
	/// </summary>
	private void SaveData() {
		foreach (System.Reflection.PropertyInfo info in this.GetType().GetProperties()) {
			if (info.PropertyType.Name == "Boolean") {
				if (info.Name.StartsWith("Show"))
					PlayerPrefs.SetString(info.Name, info.GetValue(this, null).ToString());
			}
		}
	}
	
	private void GetData() {
		foreach (System.Reflection.PropertyInfo info in this.GetType().GetProperties()) {
			if (info.PropertyType.Name == "Boolean") {
				if (info.Name.StartsWith("Show")) {
					string r = PlayerPrefs.GetString(info.Name);
					// A missing key gives an empty string, which becomes false.
					info.SetValue(this, System.Convert.ChangeType(r == "True" ? true : false, info.PropertyType), null); // Convert from string to boolean.
				}
			}
		}
	}
    
	public bool GetIsShowing() {
		return this.isShowing;
	}
	public bool ShowHorseName {get;set;}
	public bool ShowCommentaries {get;set;}
	public bool ShowRaceInfo {get;set;}
	public bool ShowHeadPoint {get;set;}
	public bool ShowDistanceRemain {get;set;}
	public bool ShowMap {get;set;}
	public bool ShowIconHorse {get;set;}
	public bool EnableScreenRecord {get;set;}
	
	/// <summary>
	/// Background width times x scale plus 50 margin: width 300 at scale 1 gives 350.
	/// </summary>
	private float GetWidthSize() {
		return backGround.width * transform.localScale.x + 50;
	}
}
