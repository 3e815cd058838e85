/*
 * Plays the cutscene shown after a horse's training and then returns to the Stables scene. The
 * server result arrives as a dictionary, either directly from Start or through Update when it was
 * preloaded, and goes to OnGetAfterTrainingData. That method parses it and starts a chain of
 * coroutines for the bonus reveals: favourite track, then partner count, then skills, then combos,
 * then an optional scenario event. It also stages the scene for the current track: it loads the
 * stage model, places the horses, and schedules iTween paths for the horses and the camera, plus
 * camera cuts to fixed cameras. State is shared through static DataManager fields, the bonus
 * totals held here, the scenario flags and Time.timeScale. Several routes call End, which runs
 * NextScene to clear the shared data and load the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System;
using System.IO;

/// <summary>
/// The end of the cutscene has several triggers: a 12-second Invoke, the skip button, the back
/// button, or a timed action after the scenario message box. Each trigger goes through End, so any
/// cleanup added there applies to all of them.
/// </summary>
public class ScriptTrainingAnimationManager : MonoBehaviour
{
	/// <summary>
	/// Awake sets this to false. When it is true, the fake partners, fixed bonus values and forced
	/// camera patterns below take the place of server data.
	/// </summary>
	[SerializeField]
	private bool isDebug = false;
	[SerializeField]
	private bool isFakeData = false;
	/// <summary>
	/// A value of -1 keeps the random camera pattern. A value from 0 to 3 forces that pattern on
	/// tracks 10, 13 and 14, and on track 9 only while isDebug is set. A value of 4 or 5 falls
	/// through to each switch's default case.
	/// </summary>
	[Range(-1, 5)]
	[SerializeField]
	private int randomIndex = -1;
	/// <summary>
	/// Number of fake partner horses that CreateFakeListPartner builds. They get partner ids 0 to
	/// n-1.
	/// </summary>
	[Range(0, 6)]
	[SerializeField]
	private int fakeListPartner = 0;
	/// <summary>
	/// Coat colour given to the fake selected horse and to every fake partner.
	/// </summary>
	[Range(0, 8)]
	[SerializeField]
	private int skinPartnerColorDebug = 0;
	/// <summary>
	/// Used only in debug mode, as the turn month. Track 15 reads the turn month to choose its
	/// pool: months 6 to 9 load the outdoor pool and all other months load the indoor one.
	/// </summary>
	[Range(0, 12)]
	[SerializeField]
	private int month = 6;

	/// <summary>
	/// Used when DataManager.TrainingTrack is 0. SpecificSetting overwrites it with any non-zero
	/// track id, then remaps 17 to 15.
	/// </summary>
	[SerializeField]
	private int trainingTrack;
	/// <summary>
	/// Set for each track and pattern in SpecificSetting. It divides OveralTime to give the path
	/// duration: for example, 10 / 0.5 + 1 = 21 seconds for the horses to travel the path.
	/// </summary>
	[SerializeField]
	private float speed;

	[SerializeField]
	private Camera directedCamera;
	[SerializeField]
	private UIButton skipButon;

	/// <summary>
	/// Index 0 is the player's horse, which the camera and SmoothLookAt always aim at. Indexes 1
	/// and above are partner slots. RemoveJockey replaces entries in this array, so cached
	/// references to a slot can go stale.
	/// </summary>
	[SerializeField]
	private Transform[] target;
	/// <summary>
	/// The object that SetHorsePath places at the start of the track path and moves along it.
	/// </summary>
	[SerializeField]
	private Transform horseGroup;

	//Stage
	[SerializeField]
	private ModelLoader ForestModel;
	[SerializeField]
	private ModelLoader TrackModel;
	[SerializeField]
	private ModelLoader SlopeModel;
	[SerializeField]
	private ModelLoader TreadmillModel;
	[SerializeField]
	private ModelLoader WaterTreadmillModel;
	[SerializeField]
	private ModelLoader PoolModel;
	[SerializeField]
	private ModelLoader PoolModelInside;
	/// <summary>
	/// Loaded and activated only for track 11, the starting-gate run.
	/// </summary>
	[SerializeField]
	private ModelLoader gateModel;

	/// <summary>
	/// Six bars in a fixed order: 0 speed, 1 stamina, 2 guts, 3 power, 4 gate, 5 temper. This is
	/// the order SetupBonusInfo uses.
	/// </summary>
	[SerializeField]
	private StatsBarController statsBars;
	/// <summary>
	/// Provides the grid of partner items. The favourite-track highlight and the collider toggle
	/// both read from it.
	/// </summary>
	[SerializeField]
	private ScriptTrainingPartnerManager partnersPanel;
	[SerializeField]
	private TrainingAbreastAnimationManager numberPartnerEffect;
	[SerializeField]
	private TrainingComboAnimationManager comboAnimation;
	[SerializeField]
	private TrainingGoodAtTrainingAnimationManager goodAtTraining;
	[SerializeField]
	private TrainingSkillActiveAnimationManager skillActionAnimation;
	[SerializeField]
	private TrainingTotalBonusManager totalBonus;
	/// <summary>
	/// Receives the scenario script, the skills and the horse, and reports back through
	/// AfterClickMessageBox once the player closes the event message.
	/// </summary>
	[SerializeField]
	private ScriptTrainingEventManager eventBonus;
	[SerializeField]
	private float doubleTapThreshHold = 0.3f;
	[SerializeField]
	private StartGateManager gate;
	[SerializeField]
	private UISprite TitleTrainingTrackName;
	[SerializeField]
	private Transform formationGroup;
	[SerializeField]
	private GUIButton pauseButton;
	/// <summary>
	/// Base duration, in seconds, from which the horse path time is derived for each track.
	/// </summary>
	[SerializeField]
	private float OveralTime = 10.0f;

	[SerializeField]
	private UILabel lbltextSkipvideo;

	//Stat Increase
	[Range(0, 15)]
	[SerializeField]
	private float param1 = 0f;
	[Range(0, 15)]
	[SerializeField]
	private float param2 = 0f;
	[Range(0, 15)]
	[SerializeField]
	private float param3 = 0f;

	/// <summary>
	/// Shows the new condition divided by 100. Start gives it a fixed colour.
	/// </summary>
	[SerializeField]
	private ColorNumber healthBonus;
	[SerializeField]
	private ColorNumber tiredBonus;
	[SerializeField]
	private UILabel healthBase;
	[SerializeField]
	private UILabel tiredBase;
	[SerializeField]
	private UISprite tiredIcon;
	[SerializeField]
	private UISprite trackIcon;
	/// <summary>
	/// Start sets up a colour calculator so the value is painted in three bands: 0, 1 to 9, and 10
	/// to 1100.
	/// </summary>
	[SerializeField]
	private ColorNumber injuryChance;

	/// <summary>
	/// Filled by tag in StartTrainingAnimationProcedure before any camera cut is scheduled.
	/// MoveCameraImmediate looks up cameras here by their GameObject name.
	/// </summary>
	GameObject[] StaticCameraArray;

	/// <summary>
	/// Replacement model that RemoveJockey instantiates over each active horse on the water and
	/// treadmill tracks.
	/// </summary>
	[SerializeField]
	private Transform horseNoJockeyPrefab;

	/// <summary>
	/// Surface textures that SpecificSetting applies to the "road" mesh: grass for track 9, dirt
	/// for 10, wood for 13 and polytrack for 14.
	/// </summary>
	[SerializeField]
	private Texture grassTexture;
	[SerializeField]
	private Texture dirtTexture;
	[SerializeField]
	private Texture woodTexture;
	[SerializeField]
	private Texture polyTexture;

	/// <summary>
	/// Set when the response carries a non-zero scenario id. While it is true, the skip button
	/// starts or cuts short the event instead of ending the scene. AfterClickEventMessageBox clears
	/// it.
	/// </summary>
	private bool isScenario = false;
	/// <summary>
	/// True when the scenario added at least one skill. After the message box it chooses between
	/// showing the new skill and showing the stat increase.
	/// </summary>
	private bool isSkillLearn = false;

	/// <summary>
	/// The five bonus fields hold percentage points above the neutral 100. SetupBonus fills them:
	/// for example, a facility bonus of 120 is stored as 20. The skip button sums them into the
	/// total it displays.
	/// </summary>
	private long favouriteBonus = 0;
	private long partnerBonus = 0;
	private long comboBonus = 0;
	private long facilityBonus = 0;
	private long skillBonus = 0;

	/// <summary>
	/// Start assigns NextScene here, and End invokes it.
	/// </summary>
	private end EndAction;
	/// <summary>
	/// Nothing in this class reads or writes this field beyond its initialiser.
	/// </summary>
	private float doubleTapTimer = 0f;
	private bool isLoadDone = false;
	/// <summary>
	/// The parsed server response. The bonus coroutines, the scenario flow and the video download
	/// all read it after OnGetAfterTrainingData sets it.
	/// </summary>
	private DoTrainingEntity entity;
	/// <summary>
	/// True while a scenario video is downloading, loading or playing. AfterVideo and the skip
	/// button clear it. The download callback and WriteFileSuccess check it, so clearing it makes
	/// them stop early.
	/// </summary>
	private bool doingPlayVideoFlow = false;
	/// <summary>
	/// The renderer of the object named "road". It is found after the track model loads, and
	/// SetTexture does nothing while it is still null.
	/// </summary>
	private MeshRenderer targetTexture;
	/// <summary>
	/// Optional label. When it is assigned, ShowCompatibleBonus writes the facility bonus into it.
	/// </summary>
	public UILabel DebugText;
	private string nextScene = "Stables";
	/// <summary>
	/// Sound channel ids returned by SoundList.playSe. InNextScene stops each one after the scene
	/// change.
	/// </summary>
	List<int> soundEffectChannelList = new List<int>();

	/// <summary>
	/// Runs before Start, so the track model's load callback is in place before SpecificSetting
	/// calls TrackModel.Load.
	/// </summary>
	void Awake()
	{
		// Both inspector flags are forced off here, so the debug block below is skipped and the
		// later isDebug and isFakeData checks take the normal path.
		isDebug = false;
		isFakeData = false;
		if (isDebug)
		{
			favouriteBonus = 10;
			partnerBonus = 30;
			comboBonus = 40;
			DataManager.loginUserInfo.turnEntity = new TurnEntity();
			DataManager.loginUserInfo.turnEntity.month = month;
			DataManager.loginUserInfo.turnEntity.week = 1;
		}
		TrackModel.onLoadCallback = OnLoadedModelTrack;
	}

	/// <summary>
	/// Ignores both arguments and searches the whole scene for an object named "road". If it isn't
	/// found, targetTexture stays null and surface textures are skipped.
	/// </summary>
	void OnLoadedModelTrack(bool status, GameObject obj)
	{
		GameObject trackObj = GameObject.Find("road");
		if (trackObj != null)
		{
			targetTexture = trackObj.gameObject.GetComponent<MeshRenderer>();
		}
	}

	/// <summary>
	/// Card id of a special partner, recorded during the combo reveal. It is used once to request
	/// tutorial recommendation text and is then reset to 0.
	/// </summary>
	private int card_id_for_serif = 0;

	/// <summary>
	/// Handles the preloaded path: when the result was fetched earlier, it is handed over on the
	/// first frame it appears. Both static fields are then cleared so the data is processed only
	/// once. Start handles the case without preloading.
	/// </summary>
	void Update()
	{
		if (DataManager.genericDictionary != null && DataManager.usePreLoad)
		{
			OnGetAfterTrainingData(string.Empty, string.Empty, DataManager.genericDictionary);
			DataManager.genericDictionary = null;
			DataManager.usePreLoad = false;
		}
	}

	/// <summary>
	/// Replaces DataManager.selectedHorse and DataManager.horseList with new entities. It runs only
	/// when isDebug is true and at least one fake partner is requested.
	/// </summary>
	private void CreateFakeListPartner()
	{
		if (fakeListPartner > 0 && isDebug)
		{
			DataManager.selectedHorse = new HorseEntity();
			DataManager.selectedHorse.color = skinPartnerColorDebug;
			DataManager.selectedHorse.ageEntities = new AgeEntity();
			DataManager.horseList = new List<HorseEntity>();
			for (int i = 0; i < fakeListPartner; i++)
			{
				HorseEntity item = new HorseEntity();
				item.color = skinPartnerColorDebug;
				item.horse_partner_id = i;
				DataManager.horseList.Add(item);

			}
		}
	}
	/// <summary>
	/// Order matters here. Fake partners must exist before SetupHorses reads the horse list. The
	/// static cameras must be collected before SpecificSetting schedules cuts to them. SetupHorses
	/// must run before SpecificSetting, because some tracks then hide the partners or replace
	/// horses through RemoveJockey.
	/// </summary>
	void StartTrainingAnimationProcedure()
	{
		ScriptLongLoadingManager.Instance.StopProlong();

		// Starts with the camera aimed at the player's horse. The timeline in SpecificSetting then
		// takes over with its own cuts and paths.
		directedCamera.GetComponent<SmoothLookAt>().enabled = true;
		directedCamera.transform.LookAt(target[0]);


		CreateFakeListPartner();

		StaticCameraArray = GameObject.FindGameObjectsWithTag("StaticCamera");

		SetupHorses(DataManager.horseList);

		SpecificSetting();
		SetPartnerList();
		SetBonusStats();

		// Fallback end of the cutscene after 12 seconds. TrainingEventProcedure cancels it when a
		// scenario event begins, and End and NextScene cancel every pending Invoke.
		Invoke("End", 12f);

		// The sprite names come from the track id: for example, track 9 gives "track9" for the
		// title and "9" for the icon.
		TitleTrainingTrackName.spriteName = "track" + DataManager.TrainingTrack;

		trackIcon.spriteName = DataManager.TrainingTrack.ToString();
		TitleTrainingTrackName.MakePixelPerfect();

		// Tracks 15, 16, 18 and 19 get no hoof sound and any looping effects are stopped. Other
		// tracks play the many-horse step sound when a selected horse exists, and the single step
		// otherwise. The channel is kept so it can be stopped on leaving.
		if (DataManager.TrainingTrack == 16 || DataManager.TrainingTrack == 15 ||
			DataManager.TrainingTrack == 18 || DataManager.TrainingTrack == 19)
		{
			SoundList.stopAllLoopSe();
		}
		else if (DataManager.selectedHorse != null)
		{
			soundEffectChannelList.Add(SoundList.playSe(SoundList.Se.HORSE_STEP_MANY, false));
		}
		else
		{
			soundEffectChannelList.Add(SoundList.playSe(SoundList.Se.HORSE_STEP_1, false));
		}
	}
	/// <summary>
	/// Lowers the music while the scene plays. InNextScene doubles it back. Because both steps
	/// floor the value, an odd value loses one step: for example, 7 becomes 3, then 6.
	/// </summary>
	void Start()
	{
		ScriptLongLoadingManager.Prolong();
		SaveGameSetting.ValueBGM = Mathf.FloorToInt(SaveGameSetting.ValueBGM / 2);
		SaveGameSetting.DispatchChangeSoundSetting();
		// Must be assigned before anything can call End, or End would find no action to run.
		EndAction = NextScene;


		if (isDebug)
		{
			StartTrainingAnimationProcedure();
		}

		if (isFakeData)
		{
			Utils.FakeServerData("Json/TrainingEvent", OnGetAfterTrainingData);
		}

		// Colour bands for the injury chance: exactly 0, then 1 to 9, then 10 to 1100.
		ColorCalculator calcObj = new ColorCalculator(ColorCalculator.CalcType.ANALOG);
		calcObj.addColor(0, "42b524");
		calcObj.addColor(1, 9, "ff7a00");
		calcObj.addColor(10, 1100, "c90000");
		injuryChance.setPaintColorCalculator(calcObj);
		healthBonus.setSimpleColor(Define.ColorHexValue.HEATH_AFTER);
		tiredBonus.setSimpleColor(Define.ColorHexValue.TIRED_AFTER);
		// Without preloading, the dictionary already in DataManager is used at once. If it is
		// null, OnGetAfterTrainingData shows an error and sends the player back to the Stables.
		if (!DataManager.usePreLoad && !isDebug)
		{
			OnGetAfterTrainingData(string.Empty, string.Empty, DataManager.genericDictionary);
		}

	}

	/// <summary>
	/// Passes the partner list to the panel only when one exists. The panel is left untouched for a
	/// solo training.
	/// </summary>
	void SetPartnerList()
	{
		if (DataManager.horseList != null)
		{
			partnersPanel.GetListPartner(DataManager.horseList);
		}
	}

	/// <summary>
	/// Returns without touching the bars when no bonus dictionary is stored. Otherwise it enables
	/// all bars first, so that SetupBonusInfo can disable the ones whose stat did not change. It
	/// runs again after a scenario with the updated parameters.
	/// </summary>
	void SetBonusStats()
	{
		IDictionary Bonus = DataManager.trainingBonus;

		if (Bonus == null)
			return;

		for (int i = 0; i < statsBars.childCount; i++)
		{
			statsBars.EnableBar(i);
		}
		SetupBonusInfo(Bonus);
	}

	/// <summary>
	/// Converts the bonus dictionary into a HorseEntity. A stat counts as changed when its rank
	/// string is non-empty. A changed stat's bar gets the new value followed by the current one. An
	/// unchanged stat's bar shows only the current value and is disabled. Condition and tiredness
	/// are then copied back into the selected horse, so later reads see the new values.
	/// </summary>
	void SetupBonusInfo(IDictionary Bonus)
	{
		HorseEntity horseStatChange = Utils.GetObject<HorseEntity>(Bonus);

		if (!string.IsNullOrEmpty(horseStatChange.speed_rank))
		{
			statsBars.SetValue(0, horseStatChange.speed, DataManager.selectedHorse.speed);
		}
		else
		{
			statsBars.SetValue(0, DataManager.selectedHorse.speed);
			statsBars.DisableBar(0);
		}

		if (!string.IsNullOrEmpty(horseStatChange.stamina_rank))
		{
			statsBars.SetValue(1, horseStatChange.stamina, DataManager.selectedHorse.stamina);

		}
		else
		{
			statsBars.SetValue(1, DataManager.selectedHorse.stamina);
			statsBars.DisableBar(1);
		}
		if (!string.IsNullOrEmpty(horseStatChange.power_rank))
		{
			statsBars.SetValue(3, horseStatChange.power, DataManager.selectedHorse.power);
		}
		else
		{
			statsBars.SetValue(3, DataManager.selectedHorse.power);
			statsBars.DisableBar(3);
		}

		if (!string.IsNullOrEmpty(horseStatChange.gate_rank))
		{
			statsBars.SetValue(4, horseStatChange.gate, DataManager.selectedHorse.gate);
		}
		else
		{
			statsBars.SetValue(4, DataManager.selectedHorse.gate);
			statsBars.DisableBar(4);
		}

		if (!string.IsNullOrEmpty(horseStatChange.guts_rank))
		{
			statsBars.SetValue(2, horseStatChange.guts, DataManager.selectedHorse.guts);

		}
		else
		{
			statsBars.SetValue(2, DataManager.selectedHorse.guts);
			statsBars.DisableBar(2);
		}

		if (!string.IsNullOrEmpty(horseStatChange.temper_rank))
		{
			statsBars.SetValue(5, horseStatChange.temper, DataManager.selectedHorse.temper);
		}
		else
		{
			statsBars.SetValue(5, DataManager.selectedHorse.temper);
			statsBars.DisableBar(5);
		}

		// Condition is stored in hundredths and displayed as a whole number: for example, 7050 /
		// 100 shows 70. The base label is written before the new value overwrites the field, so it
		// shows the old value.
		healthBase.text = (DataManager.selectedHorse.condition / 100) + "";

		if (Bonus.Contains(Define.HorseStatsJsonString.HEATH))
		{
			// The dictionary value must be a boxed long, because unboxing it as any other numeric
			// type throws InvalidCastException. Values above 10000 are capped: for example, 10400
			// becomes 10000 and is shown as 100.
			int TotalHealthBonus = (int)(((long)Bonus[Define.HorseStatsJsonString.HEATH]));
			if (TotalHealthBonus > 10000)
			{
				TotalHealthBonus = 10000;
			}
			healthBonus.setNumber(TotalHealthBonus / 100);
			DataManager.selectedHorse.condition = TotalHealthBonus;
		}

		int injuryChanceValue = DataManager.injuryChance;
		injuryChance.setNumber(injuryChanceValue);
		// The base label shows the tiredness from before the update. The bonus label then shows
		// the new absolute value, not the difference.
		tiredBase.text = DataManager.selectedHorse.tired + "";
		if (Bonus.Contains(Define.HorseStatsJsonString.TIRED))
		{
			int newTired = (int)(((long)Bonus[Define.HorseStatsJsonString.TIRED]));
			// Only the sign of the difference is used, to pick the icon: for example, 20 to 35
			// gives +15 and the up icon. A difference of 0 hides the icon.
			int tiredValue = newTired - DataManager.selectedHorse.tired;
			DataManager.selectedHorse.tired = newTired;
			tiredBonus.setNumber(newTired);

			if (tiredValue >= 0)
			{
				tiredIcon.spriteName = "upicon";
				if (tiredValue == 0)
				{
					tiredIcon.gameObject.SetActive(false);
				}
			}
			else
			{
				tiredIcon.spriteName = "downicon";
			}
		}
	}

	/// <summary>
	/// Same effect as End without the timer cleanup. It goes straight to NextScene.
	/// </summary>
	private void OnEndTraining()
	{
		NextScene();
	}

	/// <summary>
	/// Restores normal time, because the scenario runs at 0.01 and the pause button uses 0.2. It
	/// clears the shared collections in place, so any other holder of the same list or dictionary
	/// also sees them empty.
	/// </summary>
	void NextScene()
	{
		CancelInvoke();
		Time.timeScale = 1f;

		if (DataManager.horseList != null)
		{
			DataManager.horseList.Clear();
		}

		if (DataManager.trainingBonus != null)
		{
			DataManager.trainingBonus.Clear();
		}

		if (DataManager.genericDictionary != null)
		{
			DataManager.genericDictionary.Clear();
		}

		ScriptLongLoadingManager.Instance.LoadSceneQuick(nextScene, InNextScene);
	}

	/// <summary>
	/// Called by the loader once the next scene is in. It stops the recorded sound channels, turns
	/// off the fog that SpecificSetting enabled, and undoes the music halving from Start.
	/// </summary>
	private void InNextScene()
	{
		foreach (var soundEffect in soundEffectChannelList)
		{
			SoundList.stop(soundEffect);
		}
		RenderSettings.fog = false;
		SaveGameSetting.ValueBGM = Mathf.FloorToInt(SaveGameSetting.ValueBGM * 2);
		SaveGameSetting.DispatchChangeSoundSetting();
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Changes the main texture of the first shared material. Every renderer that uses that
	/// material picks up the change too.
	/// </summary>
	void SetTexture(Texture tex)
	{
		if (targetTexture != null)
		{
			targetTexture.sharedMaterials[0].mainTexture = tex;
		}
	}

	/// <summary>
	/// Callback for the training result, with the same signature as the API callback. A non-empty
	/// error code returns silently. A null dictionary shows an error box whose three actions all
	/// load the Stables.
	/// </summary>
	private void OnGetAfterTrainingData(string errorCode, string errorMessage, IDictionary data)
	{

		if (!string.IsNullOrEmpty(errorCode))
			return;

		if (data == null)
		{
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
										   TextDefine.DEFAULT_ERROR,
										   () => ScriptLongLoadingManager.Instance.LoadSceneQuick("Stables"),
										   () => ScriptLongLoadingManager.Instance.LoadSceneQuick("Stables"),
										   () => ScriptLongLoadingManager.Instance.LoadSceneQuick("Stables"));
			return;
		}

		entity = new DoTrainingEntity(data);
		// SetupBonus must run before the reveal chain starts, because bonusFavorite reads
		// facilityBonus when it computes the first total.
		SetupBonus(entity.bonus_list);
		// Waits 2.5 seconds, then reveals the bonuses in order: favourite track, then partner
		// count, then skills, then combos.
		ShowCompatibleBonus(entity.bonus_list, 2.5f);
		// Stored before SetupScenarioBonus, which replaces it with the scenario's parameters when
		// a scenario is present. StartTrainingAnimationProcedure then draws the bars from
		// whichever value is left.
		DataManager.trainingBonus = entity.training_params;
		SetupScenarioBonus(entity);
		StartTrainingAnimationProcedure();

		// Tutorial states below MISSION1_1 move forward in two tiers: up to NEXT_TURN_SECOND_END
		// they move to NEXT_TURN_FIRST, and up to NEXT_TURN_THIRD_END they move to
		// NEXT_TURN_SECOND.
		if (string.IsNullOrEmpty(errorCode) && TutorialControl.currentState < TutorialPharse.MISSION1_1)
		{
			if (TutorialControl.currentState <= TutorialPharse.NEXT_TURN_SECOND_END)
			{
				TutorialControl.Instance.SetTutorialState(TutorialPharse.NEXT_TURN_FIRST);
			}
			else if (TutorialControl.currentState <= TutorialPharse.NEXT_TURN_THIRD_END)
			{
				TutorialControl.Instance.SetTutorialState(TutorialPharse.NEXT_TURN_SECOND);
			}
		}

		// Turns off the collider on every partner item in the grid, so the items can't be tapped
		// during the cutscene.
		foreach (Transform child in partnersPanel.grid.transform)
		{
			child.GetComponent<BoxCollider>().enabled = false;
		}

		if (data != null)
		{
			DataManager.TrainedHorseID = DataManager.selectedHorse.horse_id;
		}
		else
		{
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
										  TextDefine.DEFAULT_ERROR);
		}
		ScriptLongLoadingManager.Instance.StopProlong();
		// The back key acts like the skip: it hides the skip button, ends the scene and removes
		// its own registration.
		ScriptBackButtonManager.AddLowestBackFunction(
			"Training",
			delegate
			{
				skipButon.gameObject.SetActive(false);
				End();
				ScriptBackButtonManager.Remove("Training");
			}
		);
	}

	/// <summary>
	/// Entry point of the reveal chain. Each stage starts the next one when it finishes, and the
	/// combo stage may finally start the scenario event.
	/// </summary>
	private void ShowCompatibleBonus(TrainingBonusEntity bonus, float delay)
	{
		if (DebugText != null)
		{
			DebugText.text = "facility_bonus: " + bonus.facility_bonus.ToString();
		}
		StartCoroutine(bonusFavorite(bonus, delay));
	}
	private void ShowTotalPartnerBonus(TrainingBonusEntity bonus, float delay)
	{
		StartCoroutine(bonusPartnerNumber(bonus, delay));
	}
	private void SetSKillEffectBonus(TrainingBonusEntity bonus, float delay)
	{
		StartCoroutine(bonusSkillEffect(bonus, delay));
	}
	private void SetComboBonus(TrainingBonusEntity bonus, float delay)
	{
		StartCoroutine(bonusCombo(bonus, delay));
	}

	/// <summary>
	/// Bonus values are percentages where 100 is neutral. Facility, favourite and partner bonuses
	/// are stored only when above 100. The skill bonus is stored whenever it differs from 100, so
	/// 90 becomes -10. Every combo entry adds its bonus minus 100: for example, 130 and 100 sum to
	/// 30.
	/// </summary>
	void SetupBonus(TrainingBonusEntity bonus)
	{
		if (isDebug)
		{
			return;
		}

		if (bonus.facility_bonus > 100)
		{
			facilityBonus = bonus.facility_bonus - 100;
		}

		if (bonus.skill_bonus != 100)
		{
			skillBonus = bonus.skill_bonus - 100;
		}

		if (bonus.racetrack_bonus.bonus > 100)
		{
			favouriteBonus = bonus.racetrack_bonus.bonus - 100;
		}

		if (bonus.partner_number_bonus > 100)
		{
			partnerBonus = bonus.partner_number_bonus - 100;
		}

		long combo = 0;
		foreach (var item in bonus.combo_bonus)
		{
			combo += item.bonus - 100;
		}
		comboBonus = combo;
	}

	/* Scenario */

	public void SetupScenarioBonus(DoTrainingEntity entity)
	{
		if (entity.scenarios_info.scenario_id != 0)
		{
			DataManager.trainingBonus = entity.scenarios_info.origin_update_params;
			eventBonus.SetScenarioScript(entity.scenarios_info.script_content);
			eventBonus.SetScenarioName(entity.scenarios_info.script_name);
			HorseEntity horseInfo = null;
			// Finds the partner whose horse_partner_id matches the scenario horse. If several
			// match, the last one wins. If none match, null is passed on.
			foreach (HorseEntity horse in DataManager.horseList)
			{
				if (horse.horse_partner_id == entity.scenarios_info.horse_id)
				{
					horseInfo = horse;
				}
			}

			isScenario = true;
			var addedSkillList = entity.added_skills;
			isSkillLearn = (addedSkillList.Count > 0);
			eventBonus.isSkillLearn = isSkillLearn;
			var horseAllSkillList = entity.all_skills;
			eventBonus.SetAllSkill(horseAllSkillList);
			// The old skill list is every current skill minus the ones just added: for example,
			// all skills {1, 2, 5} with added {5} gives {1, 2}.
			var horseOldAllSkillCompareList = new List<int>();
			foreach (HorseSkillEnity _horseSkill in horseAllSkillList)
			{
				horseOldAllSkillCompareList.Add(_horseSkill.id);
				if (addedSkillList.Count > 0 && addedSkillList.Contains(_horseSkill.id))
				{
					horseOldAllSkillCompareList.Remove(_horseSkill.id);
				}
			}
			eventBonus.SetOldSkills(horseOldAllSkillCompareList);

			var skillLvUpList = entity.level_up_skill;
			eventBonus.SetSkillLevelUp(skillLvUpList);
			// Closing the event's message box calls back into AfterClickEventMessageBox.
			eventBonus.AfterClickMessageBox = AfterClickEventMessageBox;
			eventBonus.SetHorseInfo(horseInfo);

		}
	}


	/// <summary>
	/// Runs only when the partner-count bonus is above 100. It loads the partner images, waits,
	/// plays the side-by-side effect for the partners plus the player's own horse, adds the bonus
	/// to the shown total, and starts the skill stage 2 seconds later. Without this bonus, the
	/// skill stage gets the same delay.
	/// </summary>
	IEnumerator bonusPartnerNumber(TrainingBonusEntity bonus, float delay)
	{
		long bonusValue = 0;
		if (isDebug || bonus.partner_number_bonus > 100)
		{
			for (int i = 0; i < DataManager.horseList.Count; i++)
			{
				comboAnimation.SetHorseImage(i, DataManager.horseList[i].img_url);
			}

			yield return new WaitForSeconds(delay);
			if (!isDebug)
			{
				bonusValue = bonus.partner_number_bonus - 100;
			}

			numberPartnerEffect.gameObject.SetActive(true);
			numberPartnerEffect.SetTrainingAbreastAnimation(DataManager.horseList.Count + 1);	// A partner number acording to total of your partner

			SetSKillEffectBonus(bonus, 1.0f + 1.0f);
			totalBonus.Show(totalBonus.TotalValue + bonusValue);
		}
		else
		{
			SetSKillEffectBonus(bonus, delay);
		}
	}

	/// <summary>
	/// Reveals the favourite-track bonus when it is above 100. It switches on the first child of
	/// each partner item whose horse id, card id or user card id appears in the bonus's partner
	/// list. It then shows the current total plus the facility and favourite bonuses: for example,
	/// 0 + 20 + (130 - 100) = 50. A total of 0 is not shown.
	/// </summary>
	IEnumerator bonusFavorite(TrainingBonusEntity bonus, float delay)
	{
		if (isDebug)
		{
			bonus = new TrainingBonusEntity();
		}
		TrainingBonusValueEntity bonusFavorite = bonus.racetrack_bonus;
		long result = 0;
		if (isDebug)
		{
			bonusFavorite.bonus = 130;
			bonusFavorite.partners = new List<int>() { 0, 2 };
		}
		if (bonusFavorite.bonus > 100)
		{
			result = bonusFavorite.bonus - 100;

			yield return new WaitForSeconds(delay);

			goodAtTraining.SetNumberPartner(bonusFavorite.partners.Count);

			ScriptPartnerHorseItemManager[] item = partnersPanel.grid.GetComponentsInChildren<ScriptPartnerHorseItemManager>();
			foreach (ScriptPartnerHorseItemManager parthera in item)
			{
				for (int i = 0; bonusFavorite.partners != null && i < bonusFavorite.partners.Count; i++)
				{
					int partnerID = int.Parse(bonusFavorite.partners[i].ToString());
					if (partnerID == parthera.entity.horse_id || partnerID == parthera.entity.card_id || partnerID == parthera.entity.user_card_id)
					{
						parthera.transform.GetChild(0).gameObject.SetActive(true);
					}
				}
			}
			goodAtTraining.GetComponent<Animator>().enabled = true;
		}

		result = totalBonus.TotalValue + facilityBonus + result;

		if (result > 0)
		{
			totalBonus.Show(result);
		}

		// Passes no delay, because this stage has already waited.
		ShowTotalPartnerBonus(bonus, 0f);

	}

	/// <summary>
	/// When the skill bonus differs from 100, it waits, highlights every skill listed as used, and
	/// adds the bonus to the total. The wait before the combo stage is 1 second plus 0.25 per used
	/// skill: for example, 3 skills give 1.75 seconds. With a neutral skill bonus, combos start at
	/// once.
	/// </summary>
	IEnumerator bonusSkillEffect(TrainingBonusEntity bonus, float delay)
	{
		long bonusValue = 100;
		float animationTime = 0;

		if (bonus.skill_bonus != 100)
		{
			bonusValue = bonus.skill_bonus - 100;

			yield return new WaitForSeconds(delay);
			if (entity.used_skills.Count > 0)
			{
				skillActionAnimation.SetSkillActive(entity.all_skills.FindAll(p => entity.used_skills.Contains(p.id)));
			}
			totalBonus.Show(totalBonus.TotalValue + bonusValue);
			animationTime = 1.0f + 0.25f * entity.used_skills.Count;

		}
		SetComboBonus(bonus, animationTime);
	}
	/// <summary>
	/// Adds each combo above 100 on top of the total captured after the wait. This local running
	/// sum is separate from the comboBonus field.
	/// </summary>
	IEnumerator bonusCombo(TrainingBonusEntity bonus, float delay)
	{
		yield return new WaitForSeconds(delay);
		long originalBonus = totalBonus.TotalValue;
		long comboBonus = 0;

		var isCallRecommended = true;
		if (isDebug)
		{
			bonus = new TrainingBonusEntity();
			bonus.combo_bonus.Add(new TrainingBonusValueEntity("Debug Combo1", 130, new List<int>() { 0 }));
			bonus.combo_bonus.Add(new TrainingBonusValueEntity("Debug Combo2", 150, new List<int>() { 1 }));
		}

		if (bonus.combo_bonus != null)
		{
			// Not cleared between combos, so every SetComboData call also receives the partner
			// indexes from the combos before it.
			List<int> comboIndex = new List<int>();
			bool started = false;
			foreach (var item in bonus.combo_bonus)
			{
				if (item.bonus > 100)
				{
					// The partner-count intro plays only before the first qualifying combo. It
					// waits 0.5 seconds plus 0.4 per partner: for example, 3 partners give 1.7
					// seconds.
					if (!started)
					{
						comboAnimation.SetPartnerNumber(DataManager.horseList.Count);
						yield return new WaitForSeconds(0.5f + DataManager.horseList.Count * 0.4f);
						started = true;
					}
					for (int i = 0; i < DataManager.horseList.Count; i++)
					{
						for (int j = 0; j < item.partners.Count; j++)
						{
							if (DataManager.horseList[i].horse_partner_id == item.partners[j])
							{
								comboIndex.Add(i);
							}
							// Records the card id of any special partner in the list. It is
							// checked once for each entry in the combo's partner list, so an empty
							// partner list records nothing.
							if (DataManager.horseList[i].is_special)
							{
								card_id_for_serif = DataManager.horseList[i].card_id;
							}
						}
					}

					var ch = SoundList.playSe(SoundList.Se.COMBO_BONUS);
					soundEffectChannelList.Add(ch);

					int result = (int)item.bonus - 100;
					comboBonus += result;
					Debug.Log("combo bonus" + result);
					comboAnimation.gameObject.SetActive(true);
					comboAnimation.labelComboTitle.text = item.name;
					comboAnimation.SetComboData(comboIndex, item.name);
					comboAnimation.SetEffectTotal(originalBonus + comboBonus);
					totalBonus.Show(originalBonus + comboBonus);
					// Each combo stays on screen for 3 seconds before the next one.
					yield return new WaitForSeconds(3f);
				}
			}
			// With no combos and no scenario, this pause of 1.2 seconds replaces the combo display
			// time.
			if (comboIndex.Count == 0 && !isScenario)
			{
				yield return new WaitForSeconds(1.2f);
			}

			// The tutorial recommendation is requested only at TRAINING_SECOND_END, only when a
			// combo was shown, and only when the recorded card id is above 1. The id is then
			// reset.
			if (isCallRecommended && TutorialControl.currentState == TutorialPharse.TRAINING_SECOND_END
				&& comboIndex.Count > 0 && card_id_for_serif > 1)
			{
				ModuleHandler.API.RecommendText.GetRecommendTextComboTutorial(card_id_for_serif, null);
				isCallRecommended = false;
				card_id_for_serif = 0;

			}
			if (partnerBonus + comboBonus > 0)
			{
				comboAnimation.StopComboAnimation();
			}
			// This is the only automatic start of the scenario event. When combo_bonus is null,
			// this whole block is skipped.
			if (isScenario || isDebug)
			{
				StartScenarioEvent();
			}
		}
	}

	/// <summary>
	/// Guarded by scenarioStarted so it runs once, even though the combo stage and the skip button
	/// can both start it. It cancels the 12-second End, waits, slows time to a crawl for the event,
	/// and plays the scenario video unless the quality setting is Fastest or there is no URL.
	/// </summary>
	IEnumerator TrainingEventProcedure()
	{
		if (scenarioStarted == false)
		{
			scenarioStarted = true;
			CancelInvoke("End");
			yield return new WaitForSeconds(1.5f);

			// At 0.01, scaled waits take 100 times longer in real time. This is why TimedAction
			// multiplies its delay by the time scale, and why the video wait counts in real time.
			Time.timeScale = timeScaleRatio;	//0.01
			eventBonus.AnimationStart();
			bool isFastSetting = (SaveGameSetting.CurrentQuality == SaveGameSetting.QualityType.Fastest);

			if (!isFastSetting && !string.IsNullOrEmpty(entity.scenarios_info.scenarios_video_url))
			{
				doingPlayVideoFlow = true;
				StartCoroutine(DownloadStreamingVideoAndLoad(entity.scenarios_info.scenarios_video_url));
			}
			else
			{
				AfterVideo();
			}
		}
	}

	/// <summary>
	/// Shared ending for the video, whether it finished, was skipped or never played: it removes
	/// the cut-in movie, shows the still picture and hides the status label.
	/// </summary>
	private void AfterVideo()
	{
		eventBonus.KillCutinMovie();
		eventBonus.ShowRarePicture();
		lbltextSkipvideo.gameObject.SetActive(false);

		doingPlayVideoFlow = false;
	}

	private float timeScaleRatio = 0.01f;
	private bool scenarioStarted = false;
	private Coroutine endTimedAction = null;
	/// <summary>
	/// Skins the player's horse at target[0]. It fills partner slots 1 to n from the list, stopping
	/// at the end of the target array. It applies the formation named after the total horse count:
	/// for example, 3 partners use "4". Leftover slots that have an Animation component are hidden.
	/// With a null list, only the hiding step runs.
	/// </summary>
	void SetupHorses(List<HorseEntity> horseList)
	{
		//Set own horse
		if (DataManager.selectedHorse != null)
		{
			var targetHorseTraining = target[0].GetComponent<ScriptHorseTraining>();
			targetHorseTraining.UpdateSkin(DataManager.selectedHorse);
			targetHorseTraining.UpdateJockey(DataManager.selectedHorse);
			// Each call picks a fresh random helmet colour, so calling this again changes the
			// colour.
			targetHorseTraining.UpdateJockeyHelmet(Define.BASE_COLORS[UnityEngine.Random.Range(0, Define.BASE_COLORS.Length)]);
			targetHorseTraining.UpdateBackCotton();
		}

		int i = 1;
		if (horseList != null)
		{
			SetUpFormation((horseList.Count + 1).ToString());

			for (; i <= horseList.Count && i < target.Length && i > 0; i++)
			{
				target[i].gameObject.SetActive(true);
				var current_target_horse = target[i].GetComponent<ScriptHorseTraining>();
				// Partner skins are applied a frame later through a coroutine, after the slot has
				// been activated.
				StartCoroutine(SetHorseData(current_target_horse, horseList[i - 1]));
			}

			for (; i < target.Length; i++)
			{
				if (target[i].GetComponent<Animation>() != null)
				{
					target[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for (; i < target.Length; i++)
			{
				if (target[i].GetComponent<Animation>() != null)
				{
					target[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Waits until the end of the frame, then skins the partner horse and gives it a random helmet
	/// colour.
	/// </summary>
	IEnumerator SetHorseData(ScriptHorseTraining horse, HorseEntity entity)
	{
		yield return new WaitForEndOfFrame();
		horse.UpdateSkin(entity);
		horse.UpdateJockey(entity);
		horse.UpdateFur(entity.horse_tail_pattern, entity.color);
		horse.UpdateJockeyHelmet(Define.BASE_COLORS[UnityEngine.Random.Range(0, Define.BASE_COLORS.Length)]);
		horse.UpdateBackCotton();
	}

	/// <summary>
	/// Copies the local positions of the children of the named formation onto the targets, index by
	/// index. It stops at whichever has fewer entries. The named child must exist under
	/// formationGroup.
	/// </summary>
	void SetUpFormation(string formationName)
	{
		var formation = formationGroup.FindChild(formationName);
		for (int i = 0; i < formation.childCount && i < target.Length; i++)
		{
			target[i].localPosition = formation.GetChild(i).localPosition;
		}
	}

	/// <summary>
	/// Chooses the stage for the track and schedules its timeline. Every delay passed to the camera
	/// and animation helpers counts from this call. Static camera names follow
	/// "StaticCamera{track},{n}". Camera paths are named "Camera" plus a number: track × 10 for the
	/// first pattern (for example "Camera90") and track × 10 + 1 for pattern 2.
	/// </summary>
	public void SpecificSetting()
	{
		if (DataManager.TrainingTrack != 0)
		{
			trainingTrack = DataManager.TrainingTrack;
		}

		// set track danger uses track 15
		if (trainingTrack == 17)
		{
			trainingTrack = 15;
		}

		// Drawn from 0 to 99. The surface tracks reduce it modulo 4 to pick a camera pattern: for
		// example, 57 % 4 = 1.
		int random = UnityEngine.Random.Range(0, 100);
		Debug.Log(trainingTrack + ":" + random);
		switch (trainingTrack)
		{
			case 9:
				RenderSettings.fogDensity = 0.005f;
				RenderSettings.fog = true;
				random = random % 4;
				TrackModel.Load();
				horseGroup.gameObject.SetActive(true);
				SetTexture(grassTexture);
				// On the grass track, randomIndex applies only in debug mode. Its default of -1
				// then lands in the default case, which repeats pattern 0.
				if (isDebug)
				{
					random = randomIndex;
				}
				switch (random)
				{
					case 0:
						Debug.Log("Grass patern 0");
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						directedCamera.transform.LookAt(target[0]);
						// Pattern 0 timeline: fixed camera 1 at 45° field of view from 0 seconds,
						// fixed camera 0 at 60° from 3.1 seconds, and from 6 seconds the camera
						// follows path track × 10 for 7 seconds.
						SetCameraStatic("StaticCamera" + trainingTrack + ",1", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",0", 3.1f, 60f, false);
						SetCameraPath(trainingTrack * 10, 6f, 7f);
						break;
					case 1:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",2", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",3", 3.4f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",4", 6f, 60f, true);
						break;
					case 2:
						speed = 0.75f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",5", 0f, 45f, false);
						// The same fixed camera is used again at 4 seconds with a 30° field of
						// view, which reads as a zoom-in.
						SetCameraStatic("StaticCamera" + trainingTrack + ",5", 4f, 30f, false);
						SetCameraPath(trainingTrack * 10 + 1, 6f, 4f);
						break;
					case 3:
						Debug.LogWarning("Grass patern 3");
						speed = 0.6f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",6", 0f, 60f, true);
						SetCameraStatic("StaticCamera" + trainingTrack + ",7", 7.5f, 45f, true);
						break;
					default:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						directedCamera.transform.LookAt(target[0]);
						SetCameraStatic("StaticCamera" + trainingTrack + ",1", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",0", 3.1f, 60f, false);
						SetCameraPath(trainingTrack * 10, 6f, 7f);
						break;
				}
				break;
			case 10:
				RenderSettings.fogDensity = 0.005f;
				RenderSettings.fog = true;
				TrackModel.Load();
				horseGroup.gameObject.SetActive(true);
				SetTexture(dirtTexture);
				random = random % 4;
				// On dirt, wood and polytrack, the override applies whenever randomIndex is not
				// -1. Values 4 and 5 reach a default that repeats pattern 1.
				if (randomIndex != -1)
				{
					random = randomIndex;
				}
				switch (random)
				{
					case 0:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						directedCamera.transform.LookAt(target[0]);
						SetCameraStatic("StaticCamera" + trainingTrack + ",1", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",0", 3.1f, 60f, false);
						SetCameraPath(trainingTrack * 10, 6f, 7f);
						break;
					case 1:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",2", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",3", 3.4f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",4", 6f, 60f, true);
						break;
					case 2:
						speed = 0.75f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",5", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",5", 4f, 30f, false);
						SetCameraPath(trainingTrack * 10 + 1, 6f, 4f);
						break;
					case 3:
						speed = 0.6f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",6", 0f, 60f, true);
						SetCameraStatic("StaticCamera" + trainingTrack + ",7", 7.5f, 45f, true);
						break;
					default:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",2", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",3", 3.4f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",4", 6f, 60f, true);
						break;
				}
				break;
			// Gate start. The horses are re-placed in the "gate" formation. They play start_run at
			// 0 seconds, idle at 4.5 seconds and run from 5 seconds. The gate opens at 4.7
			// seconds.
			case 11:
				TrackModel.Load();
				gateModel.gameObject.SetActive(true);
				gateModel.Load();

				RenderSettings.fogDensity = 0.004f;
				RenderSettings.fog = true;
				Debug.LogWarning("using default training option");
				horseGroup.gameObject.SetActive(true);
				directedCamera.GetComponent<SmoothLookAt>().target = target[0];
				SetupHorses(DataManager.horseList);
				SetUpFormation("gate");
				speed = 0.4f;
				SetHorseAnimation("start_run", 0f, 1);
				SetHorseAnimation("IdleTraining", 4.5f, 1);
				SetHorseAnimation("RunTraining", 5f, 0.9f);
				// A huge duration sets the group at the path start and barely moves it. The second
				// call at 5.1 seconds restarts the path at normal pace.
				SetHorsePath(trainingTrack, 999999, 0);
				SetHorsePath(trainingTrack, OveralTime / speed + 1, 5.1f);
				// A new empty object placed down the track, used as the look-at target for the
				// camera path.
				GameObject targetCamera = new GameObject();
				targetCamera.transform.position = new Vector3(11f, 0f, 600f);
				SetCameraStatic("StaticCamera" + trainingTrack + ",1", 0f, 60f, true);
				SetCameraPath(trainingTrack, 2, 0, targetCamera.transform);
				SetCameraStatic("StaticCamera" + trainingTrack + ",0", 3f, 60f, true);
				OpenGate(4.7f);
				SetCameraStatic("StaticCamera" + trainingTrack + ",1", 7f, 45f, true);
				break;
			case 13:
				TrackModel.Load();
				horseGroup.gameObject.SetActive(true);
				SetTexture(woodTexture);
				random = random % 4;
				if (randomIndex != -1)
				{
					random = randomIndex;
				}
				RenderSettings.fogDensity = 0.005f;
				RenderSettings.fog = true;
				switch (random)
				{
					case 0:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						directedCamera.transform.LookAt(target[0]);
						SetCameraStatic("StaticCamera" + trainingTrack + ",1", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",0", 3.1f, 60f, false);
						SetCameraPath(trainingTrack * 10, 6f, 7f);
						break;
					case 1:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",2", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",3", 3.4f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",4", 6f, 60f, true);
						break;
					case 2:
						speed = 0.75f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",5", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",5", 4f, 30f, false);
						SetCameraPath(trainingTrack * 10 + 1, 6f, 4f);
						break;
					case 3:
						speed = 0.6f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",6", 0f, 60f, true);
						SetCameraStatic("StaticCamera" + trainingTrack + ",7", 7.5f, 45f, true);
						break;
					default:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",2", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",3", 3.4f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",4", 6f, 60f, true);
						break;
				}
				break;
			case 14:
				TrackModel.Load();
				horseGroup.gameObject.SetActive(true);
				SetTexture(polyTexture);
				random = random % 4;
				if (randomIndex != -1)
				{
					random = randomIndex;
				}
				RenderSettings.fogDensity = 0.005f;
				RenderSettings.fog = true;
				switch (random)
				{
					case 0:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						directedCamera.transform.LookAt(target[0]);
						SetCameraStatic("StaticCamera" + trainingTrack + ",1", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",0", 3.1f, 60f, false);
						SetCameraPath(trainingTrack * 10, 6f, 7f);
						break;
					case 1:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",2", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",3", 3.4f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",4", 6f, 60f, true);
						break;
					case 2:
						speed = 0.75f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",5", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",5", 4f, 30f, false);
						SetCameraPath(trainingTrack * 10 + 1, 6f, 4f);
						break;
					case 3:
						speed = 0.6f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",6", 0f, 60f, true);
						SetCameraStatic("StaticCamera" + trainingTrack + ",7", 7.5f, 45f, true);
						break;
					default:
						speed = 0.5f;
						SetHorseAnimation("RunTraining");
						SetHorsePath(trainingTrack, OveralTime / speed + 1);
						SetCameraStatic("StaticCamera" + trainingTrack + ",2", 0f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",3", 3.4f, 45f, false);
						SetCameraStatic("StaticCamera" + trainingTrack + ",4", 6f, 60f, true);
						break;
				}
				break;
			case 12:
				SlopeModel.Load();
				horseGroup.gameObject.SetActive(true);
				RenderSettings.fogDensity = 0.01f;
				RenderSettings.fog = true;
				speed = 1.0f;
				SetHorseAnimation("RunTraining");
				// The slope's path time is (10 + 2) / 1 + 1 = 13 seconds. The camera follows its
				// path from 3 seconds for 7 seconds, then cuts to fixed camera 2 at 10 seconds.
				SetHorsePath(trainingTrack, (OveralTime + 2) / speed + 1);
				directedCamera.transform.LookAt(target[0]);
				SetCameraStatic("StaticCamera" + trainingTrack + ",1", 0f, 60f, true);
				SetCameraPath(trainingTrack, 7, 3, true);
				SetCameraStatic("StaticCamera" + trainingTrack + ",2", 10f, 30f, true);
				break;
			// Swimming track. Only the player's horse stays, turned 25°, and RemoveJockey swaps it
			// for the jockeyless model. At speed 0.2 the path takes 10 / 0.2 + 1 = 51 seconds,
			// longer than the 12-second end timer.
			case 15:
				if (DataManager.loginUserInfo.turnEntity.month >= 6 && DataManager.loginUserInfo.turnEntity.month <= 9)
				{
					PoolModel.Load();
				}
				else
				{
					PoolModelInside.Load();
				}
				horseGroup.gameObject.SetActive(true);
				for (var i = 1; i < target.Length; i++)
				{
					target[i].gameObject.SetActive(false);
				}
				target[0].localEulerAngles = new Vector3(0, 25, 0);
				RemoveJockey();
				Debug.LogWarning("using default training option");
				speed = 0.2f;
				SetHorseAnimation("SwimTraining", 0f, 1);
				SetHorsePath(trainingTrack, OveralTime / speed + 1);
				SetCameraPath(trainingTrack, 10, 0, true);
				break;
			// Water treadmill. It loads the treadmill model and the plain track, keeps only the
			// player's horse, removes the jockey and clears disposable particles. The path
			// duration passed is 0.
			case 19:
				WaterTreadmillModel.Load();
				horseGroup.gameObject.SetActive(true);
				TrackModel.Load();
				for (var i = 1; i < target.Length; i++)
				{
					target[i].gameObject.SetActive(false);
				}
				RemoveJockey();
				DisableWaterEffect();
				speed = 0.75f;
				SetHorseAnimation("trot", 0f, 1);
				SetHorsePath(trainingTrack, 0);
				SetCameraPath(trainingTrack, 7, 0, true);
				break;
			// Indoor pool. It reuses track 9's fixed camera 0 at a 70° field of view, then follows
			// the pool camera path for 10 seconds.
			case 16:
				PoolModelInside.Load();
				speed = 0.25f;
				SetHorseAnimation("SwimTraining", 0f, 0.2f);
				SetHorsePath(trainingTrack, 12);
				GameObject targetCameraObject = new GameObject();
				for (var i = 1; i < target.Length; i++)
				{
					target[i].gameObject.SetActive(false);
				}
				target[0].localEulerAngles = new Vector3(0, 40, 0);
				RemoveJockey();
				horseGroup.gameObject.SetActive(true);
				targetCameraObject.transform.position = new Vector3(-64f, 3.2f, 13.4f);
				SetCameraStatic("StaticCamera" + 9 + ",0", 0, 70, false);
				SetCameraPath(trainingTrack, 10, 0, true);
				break;
			// Dry treadmill. It uses the same layout as the water treadmill, with a galloping
			// animation and no extra track model.
			case 18:
				TreadmillModel.Load();
				horseGroup.gameObject.SetActive(true);
				Debug.LogWarning("using default training option");
				for (var i = 1; i < target.Length; i++)
				{
					target[i].gameObject.SetActive(false);
				}
				RemoveJockey();
				DisableWaterEffect();
				speed = 0.75f;
				SetHorseAnimation("galloping", 0f, 1);
				SetHorsePath(trainingTrack, 0);
				SetCameraPath(trainingTrack, 10, 0, true);
				break;
			// Forest. Only the player's horse stays, trotting along the path, with a single follow
			// camera.
			case 20:
				ForestModel.Load();
				horseGroup.gameObject.SetActive(true);
				directedCamera.GetComponent<SmoothLookAt>().target = target[0];
				SetupHorses(DataManager.horseList);
				for (var i = 1; i < target.Length; i++)
				{
					target[i].gameObject.SetActive(false);
				}
				speed = 0.45f;
				SetHorseAnimation("TrotTraining2", 0f, 1);
				SetHorsePath(trainingTrack, OveralTime / speed + 1);
				SetCameraStatic("StaticCamera" + trainingTrack + ",1", 0f, 60f, true);
				break;
			// Any other track uses a gate start: the camera path begins at once, the horses run
			// from 3 seconds and move from 2.95 seconds, the gate opens at 3 seconds, and the
			// camera cuts to fixed camera 1 at 3.9 seconds.
			default:
				Debug.LogWarning("using default training option");
				horseGroup.gameObject.SetActive(true);
				directedCamera.GetComponent<SmoothLookAt>().target = target[0];
				SetupHorses(DataManager.horseList);
				speed = 0.4f;
				SetHorseAnimation("RunTraining", 3);
				SetHorsePath(trainingTrack, OveralTime / speed + 1, 2.95f);
				SetCameraPath(trainingTrack, 2, 0, false);
				OpenGate(3);
				SetCameraStatic("StaticCamera" + trainingTrack + ",1", 3.9f, 45f, true);
				break;
		}
	}

	private void DisableWaterEffect()
	{
		Utils.DestroyDesposableParticles();
	}

	/// <summary>
	/// Taps in the first second after the level loads are ignored. If the scenario hasn't started,
	/// the tap starts it. Once it has started, the tap cuts the video short; that branch always
	/// runs because scenarioStarted is true. Without a scenario, the tap shows the summed bonus and
	/// ends the scene.
	/// </summary>
	public void OnClickSkipButton()
	{
		if (Time.timeSinceLevelLoad > 1f)
		{
			if (isScenario)
			{
				if (!scenarioStarted)
				{
					comboAnimation.StopComboAnimation();
					StartScenarioEvent();
					skipButon.gameObject.SetActive(false);
				}
				else if (eventBonus.video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING || scenarioStarted)
				{
					doingPlayVideoFlow = false;
					eventBonus.KillCutinMovie();
					eventBonus.ShowRarePicture();
					lbltextSkipvideo.gameObject.SetActive(false);
					skipButon.gameObject.SetActive(false);
				}
			}
			else
			{
				eventBonus.ShowEndAnimation();
				skipButon.gameObject.SetActive(false);
				if ((facilityBonus + skillBonus + comboBonus + partnerBonus + favouriteBonus) > 0)
				{
					totalBonus.Show(facilityBonus + skillBonus + comboBonus + partnerBonus + favouriteBonus);
				}
				totalBonus.StopReceiveValue();
				End();
			}
		}
	}

	/// <summary>
	/// Shared exit for the timer, skip, back key and timed action. It cancels pending Invokes,
	/// including the gate opening, and the timed End coroutine before running EndAction.
	/// </summary>
	private void End()
	{
		Debug.Log("END");
		CancelInvoke();
		if (endTimedAction != null)
		{
			StopCoroutine(endTimedAction);
			endTimedAction = null;
		}

		if (EndAction != null)
		{
			EndAction();
		}
	}

	/// <summary>
	/// Toggles between full speed and 0.2. Any other scale, such as the 0.01 of a scenario, goes
	/// back to 1.
	/// </summary>
	public void OnClickPause()
	{
		float pauseSpeed = 0.2f;
		if (Time.timeScale == 1f)
		{
			Time.timeScale = pauseSpeed;
		}
		else
		{
			Time.timeScale = 1f;
		}
	}
	delegate void end();

	/// <summary>
	/// Expects an iTween path named "Track{track}" with at least two points. The group jumps to the
	/// first point, faces the second, and moves linearly while turning along the path.
	/// </summary>
	void SetHorsePath(int track, float time)
	{
		Vector3[] path = iTweenPath.GetPath("Track" + track);
		horseGroup.transform.position = path[0];
		horseGroup.transform.LookAt(path[1]);
		iTween.MoveTo(horseGroup.gameObject, iTween.Hash("path", path, "time", time, "orienttopath", true, "easetype", iTween.EaseType.linear));
	}

	void SetHorsePath(int track, float time, float delayTime)
	{
		StartCoroutine(DelayStart(track, time, delayTime));
	}

	/// <summary>
	/// The wait is in scaled time, so pausing or slowing time also delays the horse start.
	/// </summary>
	IEnumerator DelayStart(int track, float time, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		SetHorsePath(track, time);
	}

	void SetCameraPathWithTarget(int track, float time, float delayTime, Transform target)
	{
		StartCoroutine(MoveCameraTarget(track, time, delayTime, target));
	}

	/// <summary>
	/// The overloads differ only in the camera target: the bool chooses whether to follow
	/// target[0], a Transform sets the target directly, and the shorter forms follow target[0].
	/// </summary>
	void SetCameraPath(int track, float time, float delayTime, bool isFollow)
	{
		StartCoroutine(MoveCamera(track, time, delayTime, isFollow));
	}

	void SetCameraPath(int track, float time, float delayTime, Transform target)
	{
		StartCoroutine(MoveCamera(track, time, delayTime, target));
	}

	void SetCameraPath(int track, float time, float delayTime)
	{
		StartCoroutine(MoveCamera(track, time, delayTime, true));
	}

	void SetCameraPath(int track, float time)
	{
		StartCoroutine(MoveCamera(track, time, 0, true));
	}

	/// <summary>
	/// Uses Invoke by method name, so the CancelInvoke in End or NextScene also cancels a gate that
	/// hasn't opened yet.
	/// </summary>
	void OpenGate(float timeDelay)
	{
		Invoke("DelayAcion", timeDelay);
	}

	/// <summary>
	/// Slows time to a tenth. OnClickPause then treats this as not paused and restores full speed.
	/// </summary>
	public void PauseAnimation()
	{
		Time.timeScale = 0.1f;
	}

	void ActiveScenario()
	{
	}

	private void DelayAcion()
	{
		gate.Open();
	}

	/// <summary>
	/// Undoes a fixed-camera cut by detaching every child of the camera's current parent. It then
	/// jumps to the start of "Camera{track}" and moves linearly. The tween is named "cameraItween"
	/// so that a later fixed-camera cut can stop it.
	/// </summary>
	IEnumerator MoveCamera(int track, float time, float delayTime, bool isFollow)
	{
		yield return new WaitForSeconds(delayTime);

		if (directedCamera.transform.parent != null)
		{
			directedCamera.transform.parent.DetachChildren();
		}

		Vector3[] cameraPath = iTweenPath.GetPath("Camera" + track);
		directedCamera.transform.position = cameraPath[0];
		directedCamera.transform.LookAt(target[0]);
		directedCamera.GetComponent<SmoothLookAt>().target = target[0];

		if (isFollow)
		{
			directedCamera.transform.LookAt(target[0]);
			directedCamera.GetComponent<SmoothLookAt>().enabled = true;
		}
		else
		{
			directedCamera.GetComponent<SmoothLookAt>().enabled = false;
			directedCamera.transform.localEulerAngles = Vector3.zero;
		}

		iTween.MoveTo(directedCamera.gameObject, iTween.Hash("path", cameraPath, "time", time, "name", "cameraItween", "easetype", iTween.EaseType.linear, "orientopath", false));
	}

	/// <summary>
	/// Like the bool overload, but aims at the given transform. A null transform turns SmoothLookAt
	/// off instead of retargeting it.
	/// </summary>
	IEnumerator MoveCamera(int track, float time, float delayTime, Transform tar)
	{
		yield return new WaitForSeconds(delayTime);



		if (directedCamera.transform.parent != null)
		{
			directedCamera.transform.parent.DetachChildren();
		}

		Vector3[] cameraPath = iTweenPath.GetPath("Camera" + track);
		directedCamera.transform.position = cameraPath[0];
		directedCamera.transform.LookAt(tar);
		if (tar != null)
		{
			directedCamera.transform.LookAt(tar);
			directedCamera.GetComponent<SmoothLookAt>().enabled = true;
			directedCamera.GetComponent<SmoothLookAt>().target = tar;
		}
		else
		{
			directedCamera.GetComponent<SmoothLookAt>().enabled = false;
			directedCamera.transform.LookAt(tar);
		}

		iTween.MoveTo(directedCamera.gameObject, iTween.Hash("path", cameraPath, "time", time, "name", "cameraItween", "easetype", iTween.EaseType.linear, "orientopath", false));
	}

	/// <summary>
	/// Moves along the camera path with SmoothLookAt off, so the camera keeps the orientation it
	/// had after looking at the target once at the start.
	/// </summary>
	IEnumerator MoveCameraTarget(int track, float time, float delayTime, Transform tg)
	{
		yield return new WaitForSeconds(delayTime);

		if (directedCamera.transform.parent != null)
		{
			directedCamera.transform.parent.DetachChildren();
		}

		directedCamera.GetComponent<SmoothLookAt>().enabled = false;

		Vector3[] cameraPath = iTweenPath.GetPath("Camera" + track);
		directedCamera.transform.position = cameraPath[0];
		directedCamera.transform.LookAt(tg);

		iTween.MoveTo(directedCamera.gameObject, iTween.Hash("path", cameraPath, "time", time, "name", "cameraItween", "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Schedules a cut to the named fixed camera after the delay. A field of view of 0 or less
	/// keeps the current one.
	/// </summary>
	void SetCameraStatic(string cameraName, float delayTime, float FOV, bool isFollow)
	{
		StartCoroutine(MoveCameraImmediate(cameraName, delayTime, FOV, isFollow));
	}

	/// <summary>
	/// Requests the result from the server for the selected horse and track, sending
	/// TrainingDifficulty plus one. The response is handled by OnGetAfterTrainingData.
	/// </summary>
	void GetAfterTrainingData()
	{
		LoadingManager.SetCustomBlackness(0f);
		if (DataManager.selectedHorse != null && !isDebug)
		{
			ModuleHandler.API.Training.GetAfterTrainingData(DataManager.selectedHorse.horse_id,
														   DataManager.TrainingTrack,
														   DataManager.TrainingDifficulty + 1,
														   OnGetAfterTrainingData);
		}
		else
		{
			Debug.Log("No SelectedHorse data");
		}
	}

	void StartScenarioEvent()
	{
		StartCoroutine(TrainingEventProcedure());
	}

	/// <summary>
	/// Plays the clip on every active target that has an Animation. It then randomises each horse's
	/// speed around 1 and its start time, so the horses don't move in lockstep.
	/// </summary>
	private void SetHorseAnimation(string name)
	{
		foreach (Transform t in target)
		{
			if (t && t.gameObject.activeSelf && t.GetComponentInChildren<Animation>())
			{
				t.GetComponentInChildren<Animation>().Play(name);
			}
		}

		SetAnimationSpeed(name, 1);
	}

	/// <summary>
	/// The factor compounds from horse to horse, because amount is multiplied in place. For
	/// example, 1 becomes 1.05 and then 0.99. The sprite animation runs at 40 × amount frames per
	/// second, e.g. 42 at 1.05. A random start of 0 to 2 seconds staggers the gaits.
	/// </summary>
	void SetAnimationSpeed(string name, float amount)
	{
		foreach (Transform t in target)
		{
			if (t && t.gameObject.activeSelf && t.GetComponentInChildren<Animation>())
			{
				amount *= UnityEngine.Random.Range(0.9f, 1.1f);
				t.GetComponentInChildren<UI2DSpriteAnimation>().framesPerSecond = (int)(40 * amount);
				t.GetComponentInChildren<Animation>()[name].speed = amount;
				t.GetComponentInChildren<Animation>()[name].time = UnityEngine.Random.Range(0f, 2f);
			}
		}
	}

	void SetHorseAnimation(string name, float delayTime)
	{
		StartCoroutine(SetAnimationDelay(name, delayTime, 1));
	}

	void SetHorseAnimation(string name, float delayTime, float speed)
	{
		StartCoroutine(SetAnimationDelay(name, delayTime, speed));
	}

	/// <summary>
	/// Runs after the scenario message box. It re-enables skip and clears isScenario, so the next
	/// skip ends the scene. It then shows either the stat increase at once or the new skill after
	/// 1.35 seconds, and schedules End 6 seconds later. Only the End coroutine is stored, so End
	/// can stop it.
	/// </summary>
	public void AfterClickEventMessageBox()
	{
		skipButon.gameObject.SetActive(true);
		isScenario = false;
		if (TutorialControl.currentState == TutorialPharse.TRAINING_THIRD_END)
		{
			ModuleHandler.API.RecommendText.GetRecommendTextEventTutorial(null);
		}
		if (!isSkillLearn)
		{
			ShowStatsIncreaseEvent();
		}
		else
		{
			StartCoroutine(TimedAction(ShowNewSkill, 1.35f));
		}
		endTimedAction = StartCoroutine(TimedAction(End, 6.0f));
	}

	/// <summary>
	/// The delay is multiplied by the current time scale so it lasts about the same in real time:
	/// at 0.01, 6 becomes a scaled wait of 0.06, which is 6 real seconds. A different scale later
	/// changes the real duration.
	/// </summary>
	private IEnumerator TimedAction(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay * Time.timeScale);
		if (action != null && gameObject != null)
		{
			action();
		}
	}

	private void ShowNewSkill()
	{
		eventBonus.ShowNewSkill();
	}

	/// <summary>
	/// Copies each stat the scenario changed into the selected horse, keeping the horse's existing
	/// cap data. It then redraws the bars from training_params against these updated values.
	/// </summary>
	private void ShowStatsIncreaseEvent()
	{
		var increasedHorseData = Utils.GetObject<HorseEntity>(entity.scenarios_info.origin_update_params);
		DataManager.trainingBonus = entity.training_params;

		// NOTICE: now capValue and capRankText will retain it's original value since this info is not core in the return value

		if (!string.IsNullOrEmpty(increasedHorseData.speed_rank))
		{
			CopyHorseStatsValueWithoutCAP(DataManager.selectedHorse.speed, increasedHorseData.speed);
			DataManager.selectedHorse.speed = increasedHorseData.speed;
		}

		if (!string.IsNullOrEmpty(increasedHorseData.stamina_rank))
		{
			CopyHorseStatsValueWithoutCAP(DataManager.selectedHorse.stamina, increasedHorseData.stamina);
			DataManager.selectedHorse.stamina = increasedHorseData.stamina;
		}

		if (!string.IsNullOrEmpty(increasedHorseData.power_rank))
		{
			CopyHorseStatsValueWithoutCAP(DataManager.selectedHorse.power, increasedHorseData.power);
			DataManager.selectedHorse.power = increasedHorseData.power;
		}

		if (!string.IsNullOrEmpty(increasedHorseData.gate_rank))
		{
			CopyHorseStatsValueWithoutCAP(DataManager.selectedHorse.gate, increasedHorseData.gate);
			DataManager.selectedHorse.gate = increasedHorseData.gate;
		}

		if (!string.IsNullOrEmpty(increasedHorseData.guts_rank))
		{
			CopyHorseStatsValueWithoutCAP(DataManager.selectedHorse.guts, increasedHorseData.guts);
			DataManager.selectedHorse.guts = increasedHorseData.guts;
		}

		if (!string.IsNullOrEmpty(increasedHorseData.temper_rank))
		{
			CopyHorseStatsValueWithoutCAP(DataManager.selectedHorse.temper, increasedHorseData.temper);
			DataManager.selectedHorse.temper = increasedHorseData.temper;
		}

		SetBonusStats();
	}

	/// <summary>
	/// Copies the cap fields from the current stat onto the incoming one, so the caps survive when
	/// the incoming object replaces it. Nothing happens if either is null.
	/// </summary>
	private void CopyHorseStatsValueWithoutCAP(StatsEntity copyTo, StatsEntity copyFrom)
	{
		if (copyTo != null && copyFrom != null)
		{
			copyFrom.capRankText = copyTo.capRankText;
			copyFrom.capValue = copyTo.capValue;
		}
	}

	/// <summary>
	/// Replaces each active horse with a jockeyless instance that has the same parent, scale,
	/// rotation and local position. The old horse is destroyed and its slot in the target array now
	/// points at the new object. SetupHorses(null) then re-skins the new target[0] and hides the
	/// unused slots.
	/// </summary>
	void RemoveJockey()
	{
		for (var id = 0; id < target.Length; id++)
		{
			if (target[id].gameObject.activeSelf)
			{
				Transform noJockey = GameObject.Instantiate(horseNoJockeyPrefab) as Transform;
				noJockey.parent = target[id].parent;
				noJockey.localScale = target[id].localScale;
				noJockey.localRotation = target[id].localRotation;
				noJockey.localPosition = target[id].localPosition;
				Destroy(target[id].gameObject);
				target[id] = noJockey;
			}
		}
		SetupHorses(null);
	}

	/// <summary>
	/// After the scaled delay, plays the clip and sets its speed. SetHorseAnimation has already
	/// randomised the speed once; this call randomises it again around the requested speed and
	/// picks new start times.
	/// </summary>
	IEnumerator SetAnimationDelay(string name, float time, float speed)
	{
		yield return new WaitForSeconds(time);
		SetHorseAnimation(name);
		SetAnimationSpeed(name, speed);
	}
	IEnumerator MoveCameraImmediate(string cameraName, float delayTime, float FOV, bool isFollow)
	{
		// Stopping the named camera tween first keeps a running camera path from dragging the
		// camera away from the fixed spot.
		yield return new WaitForSeconds(delayTime);
		iTween.StopByName("cameraItween");
		if (FOV > 0)
		{
			directedCamera.fieldOfView = FOV;
		}
		// The name must match a camera collected into StaticCameraArray. Array.Find returns null
		// when nothing matches. The camera becomes a child of that camera, at its origin.
		GameObject pos = Array.Find(StaticCameraArray, delegate (GameObject x) { return x.name == cameraName; });
		directedCamera.transform.parent = pos.transform;
		directedCamera.transform.localPosition = Vector3.zero;

		directedCamera.GetComponent<SmoothLookAt>().target = target[0];

		if (isFollow)
		{
			directedCamera.transform.LookAt(target[0]);
			directedCamera.GetComponent<SmoothLookAt>().enabled = true;
		}
		else
		{
			// Without follow, the camera's local rotation is reset to zero, so it faces exactly
			// the way the fixed camera faces.
			directedCamera.transform.localEulerAngles = Vector3.zero;
			directedCamera.GetComponent<SmoothLookAt>().enabled = false;
		}
	}

	/// <summary>
	/// Downloads the video and shows progress in the skip label. If the flow is still wanted, it
	/// writes the bytes under persistentDataPath/Data using the last segment of the URL, for
	/// example ".../clip.mp4" gives "/clip.mp4". It then loads the movie by that name and waits for
	/// it in WriteFileSuccess. Any failure shows the skip prompt instead.
	/// </summary>
	IEnumerator DownloadStreamingVideoAndLoad(string strURL)
	{

		strURL = Utils.ConvertUrl(strURL.Trim());
		WWW www = new WWW(strURL);
		while (!www.isDone && www.progress < 1)
		{
			yield return null;
			SetTextForSkipVideoLbl(string.Format(TextDefine.TEXT_DOWNLOADING, Mathf.RoundToInt(www.progress * 100f)));
		}
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			// If the flow was abandoned while downloading, the bytes are dropped and nothing is
			// written.
			if (doingPlayVideoFlow)
			{
				if (!Directory.Exists(Application.persistentDataPath + "/Data"))
				{
					Directory.CreateDirectory(Application.persistentDataPath + "/Data");
				}
				string write_path = Application.persistentDataPath + "/Data" + strURL.Substring(strURL.LastIndexOf("/"));
				string url_path = strURL.Substring(strURL.LastIndexOf("/"));
				Utils.WriteByteToFileAync(write_path, www.bytes, (bool isSuccess) =>
				 {
					 if (isSuccess)
					 {
						 // Checked again because the file write finishes asynchronously and the
						 // player may have skipped in the meantime.
						 if (doingPlayVideoFlow)
						 {
							 eventBonus.LoadCutinMovie(url_path);
							 SetTextForSkipVideoLbl(TextDefine.TEXT_LOADING);
							 StartCoroutine(WriteFileSuccess(eventBonus.video));
						 }
					 }
					 else
					 {
						 SetTextForSkipVideoLbl(TextDefine.TEXT_SKIP_VIDEO);
					 }
				 }, false);
			}
		}
		else
		{
			Debug.LogWarning(www.error);
			SetTextForSkipVideoLbl(TextDefine.TEXT_SKIP_VIDEO);
		}
		www.Dispose();
		www = null;
	}

	/// <summary>
	/// Polls the player for up to 10 seconds of real time, which is unaffected by the slowed time
	/// scale. It stops early if the flow was abandoned. On READY it hides the label and plays the
	/// video, with AfterVideo as the finish callback. On ERROR it shows the skip prompt.
	/// </summary>
	IEnumerator WriteFileSuccess(MediaPlayerCtrl video)
	{
		yield return null;
		float time = Time.realtimeSinceStartup + 10f; //10 seconds loading countdown
		while (time >= Time.realtimeSinceStartup)
		{
			yield return new WaitForEndOfFrame();
			if (!doingPlayVideoFlow)
			{
				break;
			}
			if (video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
			{
				continue;
			}
			else if (video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
			{
				lbltextSkipvideo.gameObject.SetActive(false);
				eventBonus.PlayCutinMovie(AfterVideo);
				break;
			}
			else if (video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
			{
				SetTextForSkipVideoLbl(TextDefine.TEXT_SKIP_VIDEO);
				break;
			}
		}
		// Reached only after a full timeout, because every break leaves the deadline in the
		// future. If the video still isn't playing, the skip prompt is shown.
		if (time < Time.realtimeSinceStartup)
		{
			if (video.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)  //check again but never get READY state
			{
				SetTextForSkipVideoLbl(TextDefine.TEXT_SKIP_VIDEO);
			}
		}
	}

	/// <summary>
	/// Every status message also brings back the skip button, so the player can always leave a slow
	/// or failed video.
	/// </summary>
	private void SetTextForSkipVideoLbl(string text)
	{
		lbltextSkipvideo.gameObject.SetActive(true);
		lbltextSkipvideo.text = text;
		skipButon.gameObject.SetActive(true);
	}
}
