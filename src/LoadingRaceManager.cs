/*
 * Drives the race loading screen. Instance finds or builds a prefab, chosen by
 * DataManager.isFromBattle, under the UI camera. ShowInfoRace fills labels, sprites and background
 * textures from a RaceEntity, choosing a domestic layout or a foreign-nation layout (non-empty
 * bg_nation_url) with battle and tournament variants. It starts delayed coroutines that reveal the
 * info panel, switch off the long-loading overlay and activate a line effect. Update cycles
 * horseObjects as a frame animation while the screen is shown or prolonged. Hide destroys the
 * object and dismisses the long-loading overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// With this attribute Start and Update also run in the editor, not only in play mode.
/// </summary>
[ExecuteInEditMode]
public class LoadingRaceManager : MonoBehaviour {

	private static LoadingRaceManager instance;
    public static LoadingRaceManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The prefab name is read only when no instance is cached, so changing
                // isFromBattle later has no effect until this object is destroyed.
                string objName = DataManager.isFromBattle ? "LoadingBattleRaceManager" :  "LoadingRaceManager";
                GameObject tmp = GameObject.Find(objName);
                if (tmp == null)
                {
                    tmp = (GameObject)Instantiate(ResourcesManager.Load("Prefabs/Loading/" + objName, true));
                    tmp.name = objName;
                    tmp.transform.parent = UIRoot.Instance.GetComponentInChildren<Camera>().transform;
                    tmp.transform.localPosition = Vector3.zero;
                    tmp.transform.localScale = new Vector3(1, 1, 1);
                }
                instance = tmp.GetComponent<LoadingRaceManager>();
            }
            return instance;
        }
    }

	[SerializeField]
	UILabel lblTip ;
	[SerializeField]
	UILabel lblGrade;
	[SerializeField]
	UILabel lblKm;
	[SerializeField]
	UILabel lblName;
	[SerializeField]
	UILabel lblChangpoin;
	[SerializeField]
	public UISprite groundIcon;
	[SerializeField]
	public UISprite weatherIcon;
	[SerializeField]
	UIPanel panelInfo;
	[SerializeField]
	UILabel lblWeatherCondition;
	[SerializeField]
	UILabel lblTrackCondition;
	[SerializeField]
	private UITexture	backGroundMain;
	[SerializeField]
	private	UITexture	backGroundRace;
    [SerializeField]
    private UISprite horseShoeSprite;
    [SerializeField]
    private UISprite raceGradeSprite;
	[SerializeField]
	private UISprite raceGradeForeignSprite;
	[SerializeField]
	private UISprite horseShoeForeignSprite;
	[SerializeField]
	private GameObject effectLineWorksG1G3;
	[SerializeField]
	private GameObject			effectLineWorksOpen;
	[SerializeField]
	private GameObject			effectLineWorksNotOpen;
	[SerializeField]
	private GameObject			raceIcon;
	[SerializeField]
	private GameObject			raceForeignIcon;
	[SerializeField]
	private UIProgressBar		loadingProgress;
	[SerializeField]
	private	UILabel				present;
	[SerializeField]
	private	UILabel				lblTipTitle;
	[SerializeField]
	private	GameObject			panelProgress;
	[SerializeField]
	private	GameObject			tipObj;
	[SerializeField]
	private	GUIButton			btFinish;
	[SerializeField]
	private	UISprite 			raceSlope;
	[SerializeField]
	private	UISprite			raceTurn;

	[SerializeField]
	private Transform			tournamentIconObj;
	[SerializeField]
	private UISprite			tournamentIcon;
    [SerializeField]
    private UISprite[] bgForeignNationSprites;
    [SerializeField]
    private UISprite bgTextTournament;
    [SerializeField]
    private GameObject bglock;

    /// <summary>
    /// Gets the present.
    /// </summary>
    /// <value>The present.</value>
    public	UILabel GetPresent
	{
		get
		{
			return present;
		}
	}

    /// <summary>
    /// Gets the loading progress.
    /// </summary>
    /// <value>The loading progress.</value>
	public	UIProgressBar GetLoadingProgress
	{
		get
		{
			return loadingProgress;
		}
	}

	/// <summary>
	/// Static, so the value is shared across instances and survives Hide.
	/// </summary>
	private	static Color customBlackness;

    private const string SpriteNameFinal = "text_img_final";
    private const string SpriteNameSemiFinal = "text_img_semifinal";
    private const string SpriteNameQuarterFinal = "text_img_quarterfinals";
    private const string SpriteNameNormal = "text_img_qualify";

    public bool isProlong = false;
    float prolongTimer = 0f;
    /// <summary>
    /// StartProlong loads this many seconds into prolongTimer; Update counts it down.
    /// </summary>
    float maximumProlongTime = 10f;

    public bool isShow = false;


    float deltaTime = 0;

	int currentIndex = 0;

	private RaceEntity raceData;

	public List<Transform> horseObjects = new List<Transform>();

	public UILabel lblLoading;

    string Icon_OfficialRace = "raceGrade_OfficialRace";
    /// <summary>
    /// Target width in pixels for the resized grade sprite in the battle layout.
    /// </summary>
    int iconWitds = 164;
    /// <summary>
    /// Seconds between a successful background load and hiding bglock.
    /// </summary>
    float timeOutActive = 0.5f;
    int rIndex = 0;

    // use for force hide loading.
	public static bool canHide = true;

    // Use this for initialization
    void Start()
	{		
		// Start always shows the first tip, so DataManager.listTips must hold at least one entry.
		lblTip.text = DataManager.listTips [0].content;
		lblTipTitle.text = DataManager.listTips [0].title;
        if (FENVELIX.Singleton<SceneManager>.Instance.currentScene == "HorseInformationDetail") {
            SoundList.playBgm(SoundList.Bgm.CELEMONY, true, false);
        }
        else {
            SoundList.stopBgm();
        }
        // Backgrounds only widen to the camera width and are never shrunk below their set width.
        int cameraWidthSize = (int)Utils.GetSizeOfScreen(this.GetComponentInParent<Camera>()).x;
        if (cameraWidthSize > backGroundMain.width) backGroundMain.width = cameraWidthSize;
        if (cameraWidthSize > backGroundRace.width) backGroundRace.width = cameraWidthSize;

        // Tournament tint: on the last layer the background is blue, on the layer before it red,
        // otherwise gray; with total_layer 4, layer 4 is blue, 3 red, and 1 or 2 gray.
        if (DataManager.isFromTournament && DataManager.CurrentTournamentTime != null) {
            if (DataManager.CurrentTournamentTime.roundEntity.current_layer 
                == DataManager.CurrentTournamentTime.roundEntity.total_layer) {
                backGroundRace.color = Color.blue;
            }
            else if(DataManager.CurrentTournamentTime.roundEntity.current_layer 
                == (DataManager.CurrentTournamentTime.roundEntity.total_layer - 1)) {
                backGroundRace.color = Color.red;
           }
            else {
                backGroundRace.color = Color.gray;
            }
        }
    }

    private void OnEnable() {
        // The tap handler is attached only while enabled and removed on disable, so a disabled or
        // destroyed screen no longer receives taps.
        FingerGestures.OnTap += OnTapClose;
    }

    private void OnDisable() {
        FingerGestures.OnTap -= OnTapClose;
    }

    public void OnTapClose(Vector2 fingerPos) {
        // Random.Range with ints excludes the upper bound, so the index stays inside listTips; the
        // same tip can come up twice in a row.
        rIndex = UnityEngine.Random.Range(0, DataManager.listTips.Count);
        lblTip.text = DataManager.listTips[rIndex].content;
        lblTipTitle.text = DataManager.listTips[rIndex].title;
    }

	IEnumerator ShowEffect()
	{
		// raceData is read after the 2-second wait, so it reflects whatever ShowInfoRace stored by
		// then.
		yield return new WaitForSeconds (2f);
		// Grades 9–11 and 6–8 each pick their own effect object; every other grade falls to the
		// third.
		if (raceData.race_grade == 11 || raceData.race_grade == 10 || raceData.race_grade == 9) {
			effectLineWorksG1G3.gameObject.SetActive (true);
		} else if (raceData.race_grade == 6 || raceData.race_grade == 7 || raceData.race_grade == 8) {
			effectLineWorksOpen.gameObject.SetActive (true);
		} else {
			effectLineWorksNotOpen.gameObject.SetActive (true);
		}
	}

	public void Show(string message)
    {
        isShow = true;
       
		lblLoading.text = message;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        isShow = false;
        // DestroyImmediate removes the object now, so the cached instance compares equal to null
        // and the next Instance access builds a new one.
        DestroyImmediate(gameObject);
        ScriptLongLoadingManager.Instance.Dissapear();

    }

	/// <summary>
	/// Sets the custom blackness. BlackColor(0,0,0) = 0.875, Not Blacks = 0.9
	/// </summary>
	/// <param name="blackness">Blackness.</param>
	public static void SetCustomBlackness(float blackness)
	{
        Color newBLackness = Color.black;
        newBLackness.a = blackness;
        customBlackness = newBLackness;
        // Uses the static field directly, so a screen must already exist before this is called.
        if (instance.backGroundMain != null) instance.backGroundMain.color = customBlackness;
	}
	// Update is called once per frame
	void Update()
	{
        // Animation runs while shown, while prolonged, or while prolongTimer is still positive.
        if (!isShow && !isProlong && prolongTimer <= 0)
		{
			return;
		}

        deltaTime -= Time.deltaTime;
        prolongTimer -= Time.deltaTime;

        // Every 0.02 seconds the visible horse frame moves to the next one and wraps; with 8
        // frames, index 7 goes back to 0. horseObjects must not be empty.
        if (deltaTime < 0)
        {
            deltaTime = .02f;
            horseObjects[currentIndex].gameObject.SetActive(false);
            currentIndex = (currentIndex < horseObjects.Count - 1) ? currentIndex + 1 : 0;
            horseObjects[currentIndex].gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Starts the prolong.
	/// Time prolong = 10s
	/// </summary>
	public void StartProlong()
	{
        isProlong = true;
        // The timer is reset to the full 10 seconds on each call.
        prolongTimer = maximumProlongTime;
	}

	/// <summary>
	/// stop prolong with hide loading
	/// </summary>
	public void StopProlong()
	{
        isProlong = false;
        prolongTimer = 0f;
        Hide();
    }

	/// <summary>
	/// Callback for the foreign background load: on success it applies the texture and starts the
	/// bglock timer; on failure nothing changes and bglock stays visible.
	/// </summary>
	private void LoadImageCallback(Texture2D texture, bool isSuccess, string message)
	{
		if (isSuccess) {
			StartCoroutine(TimOutBackground());
			backGroundMain.mainTexture = texture;
			backGroundMain.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			backGroundMain.MakePixelPerfect();
		}
	}

	IEnumerator TimOutBackground()
	{
		yield return new WaitForSeconds(timeOutActive);
		bglock.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the info race.
	/// </summary>
	/// <param name="selectedRace">Selected race.</param>
	public void ShowInfoRace(RaceEntity selectedRace)
	{
		raceData = selectedRace;
		panelInfo.enabled = true;
		tipObj.SetActive(true);
		raceIcon.SetActive (true);
		backGroundMain.enabled = true;

       // An empty or null bg_nation_url selects the domestic layout; any value selects the foreign
       // layout and loads that image.
       bool isHaveForeignBg = !string.IsNullOrEmpty(selectedRace.bg_nation_url);

		StartCoroutine (ShowEffect ());
     
		if (selectedRace.race_name != null) {
			int currentGradeIndex = 0;
			// Grades 1–3 map to background indexes 1–3; any other grade gets 0, the normal
			// texture.
			switch (selectedRace.race_grade) 
			{
			case (int)RaceGradeType.grade_1: currentGradeIndex = 1; break;
			case (int)RaceGradeType.grade_2: currentGradeIndex = 2; break;
			case (int)RaceGradeType.grade_3: currentGradeIndex = 3; break;

			default: break;
			}

			backGroundRace.mainTexture = GetTextureGradeFromPath (currentGradeIndex);

			// This path runs outside battles and only when the foreign icon objects are assigned;
			// otherwise the battle path below is used.
			if (!DataManager.isFromBattle && raceForeignIcon != null && raceGradeForeignSprite != null && horseShoeForeignSprite != null) {
				if (!isHaveForeignBg) {
					raceGradeSprite.spriteName = selectedRace.raceIconTitleSpriteName;
				    horseShoeSprite.spriteName = selectedRace.raceIconBackgroundSpriteName;			
					backGroundRace.enabled = true;
					tipObj.SetActive(true);
					raceIcon.SetActive(true);
					raceForeignIcon.SetActive(false);
					backGroundRace.gameObject.SetActive(true);
                    ShowBgForeignNationSprites(false);
                }
                else {
                    raceGradeForeignSprite.spriteName = selectedRace.raceIconTitleSpriteName;		
					horseShoeForeignSprite.spriteName = selectedRace.raceIconBackgroundSpriteName;
                    backGroundMain.keepAspectRatio = UIWidget.AspectRatioSource.Free;

                    // load backgroundUrl
                    ModuleHandler.CacheImage.Load(backGroundMain, selectedRace.bg_nation_url, 1280, true);

                    backGroundMain.MakePixelPerfect();
					backGroundRace.enabled = false;
					tipObj.SetActive(false);
					raceIcon.SetActive(false);
					raceForeignIcon.SetActive(true);
					backGroundRace.gameObject.SetActive(false);
                    ShowBgForeignNationSprites(true);
                }
			}
            else                       
            {
                if (!isHaveForeignBg) {
				    raceGradeSprite.gameObject.SetActive(true);
                    raceForeignIcon.gameObject.SetActive(false);
                    // The grade sprite shows the free-battle or official-race text depending on
                    // the mode chosen in BattleRaceManager.
                    string textIcon = (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.FREE_BATTLE) ?
			            TextDefine.FREE_BATTLE :
			            TextDefine.OFFICIAL_RACE;
				      raceGradeSprite.spriteName = textIcon;
					raceGradeSprite.MakePixelPerfect();
					// Scales the sprite to width 164 keeping its aspect, with int division before
					// rounding: a native 200×50 sprite becomes 164×41 (50*164/200 = 41).
					raceGradeSprite.height = Mathf.RoundToInt(raceGradeSprite.height * iconWitds / raceGradeSprite.width);
					raceGradeSprite.width = iconWitds;
					tipObj.SetActive(true);
					backGroundRace.gameObject.SetActive(true);
                    ShowBgForeignNationSprites(false);
                    if(bglock != null)
                      bglock.gameObject.SetActive(false);
                }
                else {
					raceGradeForeignSprite.spriteName =
						(FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.FREE_BATTLE) ?
					    TextDefine.FREE_BATTLE :
					    TextDefine.OFFICIAL_RACE;

                    // tournament
                    if (DataManager.CurrentTournamentTime != null && DataManager.isFromTournament) {
                        raceGradeForeignSprite.spriteName = TextDefine.ICON_TOURNAMENT;
                        bgTextTournament.gameObject.SetActive(true);
                        if (DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Final) {
                            bgTextTournament.spriteName = SpriteNameFinal;
                        }
                        else if (DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Semi) {
                            bgTextTournament.spriteName = SpriteNameSemiFinal;
                        }
                        else if (DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Quarter) {
                            bgTextTournament.spriteName = SpriteNameQuarterFinal;
                        }
                        else if (DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Other) {
                            bgTextTournament.spriteName = SpriteNameNormal;
                        }
                    }
                    else {
                        bgTextTournament.gameObject.SetActive(false);
                    }
                                            
					Utils.MakePixelPerfect(raceGradeSprite, 90);
					raceForeignIcon.gameObject.SetActive(true);
					raceGradeSprite.gameObject.SetActive(false);
					// load backgroundUrl
					ModuleHandler.CacheImage.Load(null, selectedRace.bg_nation_url, LoadImageCallback, 1280, false);
					backGroundRace.enabled = false;
					tipObj.SetActive(false);
					raceIcon.SetActive(false);
					raceForeignIcon.SetActive(true);
					backGroundRace.gameObject.SetActive(false);
                    ShowBgForeignNationSprites(true);
                }

			}


			// Ground types other than grass and dirt keep whatever sprite the icon already had.
			if (selectedRace.Race_ground == Define.RaceGroundType.grass) {
				groundIcon.spriteName = TextDefine.SPRITE_NAME_GRASS;
			} else if (selectedRace.Race_ground == Define.RaceGroundType.dirt) {
				groundIcon.spriteName = TextDefine.SPRITE_NAME_DIRT;
			}

			groundIcon.MakePixelPerfect ();
			if(!DataManager.isFromBattle && !DataManager.isFromTournament)
				raceGradeSprite.MakePixelPerfect ();
			horseShoeSprite.MakePixelPerfect ();
			
			Debug.Log ("race entities: " + selectedRace.track + "|" + selectedRace.race_grade_name + "|" + selectedRace.race_distance
			           + "|" + selectedRace.race_name + "|" + selectedRace.weather);		

			lblName.text = selectedRace.track;
			lblGrade.text = selectedRace.race_grade_name;
			lblKm.text = selectedRace.race_distance + "m";
			lblChangpoin.text = selectedRace.race_name;
			lblTrackCondition.text = selectedRace.turf_ground;

			// An empty weather sprite name hides the weather icon; the condition label then keeps
			// its previous text.
			if (selectedRace.weatherSpriteName != string.Empty) {
				weatherIcon.spriteName = selectedRace.weatherSpriteName;
				lblWeatherCondition.text = selectedRace.weather_condition;
				weatherIcon.MakePixelPerfect ();
			} else {
				weatherIcon.gameObject.SetActive(false);
			}

            // tournamant icon
            if (DataManager.CurrentTournamentTime != null && DataManager.isFromTournament) {
                if (!isHaveForeignBg) {
                    tournamentIconObj.gameObject.SetActive(true);
                    if (DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Final) {
                        raceIcon.gameObject.SetActive(false);
                        tournamentIcon.spriteName = SpriteNameFinal;
                    }
                    else if (DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Semi) {
                        raceIcon.gameObject.SetActive(false);
                        tournamentIcon.spriteName = SpriteNameSemiFinal;
                    }
                    else if (DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Quarter) {
                        raceIcon.gameObject.SetActive(false);
                        tournamentIcon.spriteName = SpriteNameQuarterFinal;
                    }
                    else if (DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Other) {
                        raceIcon.gameObject.SetActive(false);
                        tournamentIcon.spriteName = SpriteNameNormal;
                    }
                    else {
                        tournamentIconObj.gameObject.SetActive(false);
                    }
                }
                else {
                    tournamentIconObj.gameObject.SetActive(false);
                }
            }
            else {
                tournamentIconObj.gameObject.SetActive(false);
            }
        }	
		// The panel reveal and the title sound run even when race_name is null.
		StartCoroutine(AlphaPanel());
		PlaySoundRaceTitle (selectedRace);

		raceSlope.spriteName = raceData.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF;
        // Turn direction is checked left, then right, then straight; when none is set it falls
        // back to the straight sprite.
        raceTurn.spriteName = raceData.is_left_turn ? TextDefine.SPRITE_NAME_LEFT :
                                raceData.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT :
                                raceData.is_straight_turn ? TextDefine.SPRITE_NAME_STRAIGHT :
                                TextDefine.SPRITE_NAME_STRAIGHT;
		// Battles without a foreign background replace the grade texture chosen earlier with the
		// normal one.
		if (DataManager.isFromBattle && !isHaveForeignBg) {
			backGroundRace.gameObject.SetActive (true);
			backGroundRace.mainTexture = GetTextureGradeFromPath (0);
		}

        // Runs last, so it overrides earlier textures: Final uses index 1, Semi 3, Quarter 2 and
        // Other 0.
        if(DataManager.CurrentTournamentTime != null && DataManager.isFromTournament && !isHaveForeignBg) {
            backGroundRace.gameObject.SetActive(true);
            if(DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Final) {
                backGroundRace.mainTexture = GetTextureGradeFromPath(1);
            }
            else if(DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Semi) {
                backGroundRace.mainTexture = GetTextureGradeFromPath(3);
            }
            else if(DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Quarter) {
                backGroundRace.mainTexture = GetTextureGradeFromPath(2);
            }
            else if(DataManager.TournamentType == TournamentResultListEntity.ROUNDTYPE.Other) {
                backGroundRace.mainTexture = GetTextureGradeFromPath(0);
            }
        }
    }

	IEnumerator AlphaPanel ()
	{
		yield return new WaitForSeconds (.3f);
		panelInfo.alpha = 1;
		// The long-loading overlay is switched off only after the info panel becomes fully opaque.
		ScriptLongLoadingManager.Instance.LoadingOff ();
	}
    private void ShowBgForeignNationSprites(bool isShow) {
        for(int i = 0; i < bgForeignNationSprites.Length; i++) {
            bgForeignNationSprites[i].gameObject.SetActive(isShow);
        }
    }

	private void PlaySoundRaceTitle(RaceEntity pRaceData)
	{
		if (pRaceData != null) {
			SoundList.PlaySoundBeforeRace(pRaceData.race_grade, pRaceData.world);
		}
	}

	/// <summary>
	/// Replaces the progress panel with the finish button, wires its click to callBack, then calls
	/// DisableBlockInputForced on the long-loading overlay.
	/// </summary>
	public void ShowButtonFinish(Action callBack)
	{
		panelProgress.SetActive (false);
		btFinish.gameObject.SetActive (true);
		btFinish.onClick = callBack;
		ScriptLongLoadingManager.Instance.DisableBlockInputForced ();
	}

	private Texture GetTextureGradeFromPath(int index)
	{
		// Index 1, 2 or 3 picks the G1, G2 or G3 texture; any other index keeps the normal one.
		string path = "Textures/LoadingRace/RaceLoading_RaceGradeBg_Normal";
		switch (index) {
		case 1:
			path = "Textures/LoadingRace/RaceLoading_RaceGradeBg_G1";
			break;

		case 2:
			path = "Textures/LoadingRace/RaceLoading_RaceGradeBg_G2";
			break;

		case 3:
			path = "Textures/LoadingRace/RaceLoading_RaceGradeBg_G3";
			break;

		default: break;
		}
		return ResourcesManager.Load(path, true) as Texture;
	}
}
