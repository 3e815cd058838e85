/*
 * Runs the retirement sequence for DataManager.selectedHorse as a state machine over RetireState.
 * Start builds placeholder runners and the start gate, collects up to two past races, fills the
 * text labels and then enters Scene1. ChangeState resets timeCount and the time scale and launches
 * the coroutine for the new state, while Update and LateUpdate advance horses, timed transitions
 * and camera work each frame. The flow goes Scene1, Run1 (a replay of the first stored race while
 * paragrap2 scrolls), Run2 (the text can be dragged or swiped), then Scene2 to Scene5, ending in
 * GameManager.endSceneCallBack. Taps, buttons and timers all move forward through OnNextSceneClick
 * or ChangeState, so coroutines recheck curState after waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//------------------------------------------------------------------ 
//<システム名> 競馬クラシック 
//<ファイル名> RetireManager.cs
//<概  要> 引退年のマネージャ
//-------------------------------------------------------------------

/// <summary>
/// inner state in retire
/// </summary>
//==================================
//   Class: RetireManager
//   <summary>
//   retire state
//   </summary>
//==================================
public class RetireManager : GameBase 
{
	public static RetireManager Instance;
	[SerializeField]
	private GameObject horseRetire1;
	[SerializeField]
	private GameObject horseRetire2;
	/// <summary>
	/// Filled from a story event by OnReceiveStoryEvent and hidden once the first replay has
	/// loaded.
	/// </summary>
	[SerializeField]
	private UILabel paragrap1;
	/// <summary>
	/// Representative-race text that scrolls during Run1 and can then be dragged or swiped within
	/// the bounds that GetClipPanel computes.
	/// </summary>
	[SerializeField]
	private UILabel paragrap2;
	/// <summary>
	/// Receives the career summary built by GenerateTextAchivement and scrolls during Scene2.
	/// </summary>
	[SerializeField]
	private UILabel paragrap3; // mieu tam tru achievement
	[SerializeField]
	private GameObject planeNoiseEffect;
	[SerializeField]
	private Light directLight;
	[SerializeField]
	private Light spotLight;
    [SerializeField]
	private GUIButton btName;
	[SerializeField]
	private GUIButton btNext;
	/// <summary>
	/// Scene3 moves the main camera to camPos2, aims it at camMen, and walks horseRetire2 toward
	/// camMen.
	/// </summary>
	[SerializeField]
	private Transform camPos2;
	[SerializeField]
	private Transform camMen;
	/// <summary>
	/// Reparented under the UI camera in Scene3 to play a retire animation, and destroyed in
	/// Scene5.
	/// </summary>
	[SerializeField]
	private GameObject effectText;
	[SerializeField]
	private UILabel trophyNameLabel;

	/// <summary>
	/// Current step of the sequence. ChangeState is the normal way to set it, because it also
	/// resets timeCount and Time.timeScale.
	/// </summary>
	public RetireState curState;
	private StartGateManager startGate;
	private SepiaToneEffect sepiaEffect;
	private FlashScript flashScript;
	private HorseRetire horseScript1;
	private HorseRetire horseScript2;
	/// <summary>
	/// True during the black fade of Scene3, so UpdateCamera does not turn the spotlight while the
	/// scene is being rearranged.
	/// </summary>
	private bool isFading;
	/// <summary>
	/// True while the race-history request from StartRun1 is pending; UpdateGame holds the horses
	/// still in Run1 until it clears.
	/// </summary>
	private bool isLoading;
	private Animator retireTextAnimator;
    
	/// <summary>
	/// Seconds since the last ChangeState, measured in scaled time. Holding the mouse (timeScale 2)
	/// therefore makes timed transitions arrive sooner in real time.
	/// </summary>
	private float timeCount;
	/// <summary>
	/// Past races to replay: the representative race, then the retired race. Each is added only if
	/// present with race_id above zero, so the list holds zero to two entries.
	/// </summary>
	private List<RaceRetire> lstViewHistory = new List<RaceRetire>();
	/// <summary>
	/// Direction of the Scene2 sideways camera drift. It is set to -1 once the walking horse is
	/// centred, which stops the drift.
	/// </summary>
	private int directSpd = 1;
    /// <summary>
    /// Lower and upper local-y bounds for paragrap2 while dragging or swiping. GetClipPanel sets
    /// them on entering Run2; both are 0 before that.
    /// </summary>
    private float heightPanel;
    private float topPanel;

	/// <summary>
	/// Gets the start gate.
	/// </summary>
	/// <value>The start gate.</value>
	public GameObject StartGate
	{
		get
		{
			// Valid only after SetStartGate has run in Start; before that startGate is null.
			return startGate.gameObject;
		}
	}

	protected override void Init()
	{
		Instance = this;
		gameModel = RetireModel.Instance;
		// Both buttons advance the sequence through the same handler that a tap uses.
		btNext.onClick = OnNextSceneClick;
		btName.onClick = OnNextSceneClick;
	}

	void OnEnable()
	{
		// Registering all of the FingerGestures events
		FingerGestures.OnTap += FingerGestures_OnTap;
		FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
		FingerGestures.OnSwipe += FingerGestures_OnSwipe;
	}

	void OnDisable()
	{
		FingerGestures.OnTap -= FingerGestures_OnTap;
		FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
		FingerGestures.OnSwipe -= FingerGestures_OnSwipe;
	}

    void FingerGestures_OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (curState == RetireState.Run1) return;

        // Swipes are ignored in Run1, for horizontal directions, and while a previous swipe tween
        // is still running on paragrap2.
        if (direction == FingerGestures.SwipeDirection.Left ||  (direction == FingerGestures.SwipeDirection.Right) || iTween.IsMoving(paragrap2.gameObject)) { return; }
        // The 0-to-1 value tween only drives a per-frame callback. Each update moves the label by
        // deltaTime times the swipe velocity, up or down, clamped to [-heightPanel, topPanel], and
        // tweening stops once a bound is reached. Example: velocity 600 at 60 fps moves the label
        // about 10 units a frame.
        iTween.ValueTo(paragrap2.gameObject, iTween.Hash("from", 0, "to", 1
                                                             , "time", 1f * Time.timeScale
                                                             , "onUpdate", (Action<object>)((newX) =>
        {
            if (direction == FingerGestures.SwipeDirection.Up && paragrap2.transform.localPosition.y < topPanel
                || direction == FingerGestures.SwipeDirection.Down && paragrap2.transform.localPosition.y > -heightPanel)
            {
                Vector3 lc = new Vector3(paragrap2.transform.localPosition.x,
                                    Mathf.Clamp(paragrap2.transform.localPosition.y + (direction == FingerGestures.SwipeDirection.Up ? 1 : -1) * Time.deltaTime * velocity, -heightPanel, topPanel), 0f);
                paragrap2.transform.localPosition = lc;
                Debug.Log("pos: " +  paragrap2.transform.localPosition.y);
            }
            else
            {
                iTween.Stop();
            }

        })
                                                             , "onComplete", (Action)(() =>
        {
            return;
        })));
    }

    void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
    }

    void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        // Moves paragrap2 by the raw vertical drag delta, only when there is room in that
        // direction, and clamps it into [-heightPanel, topPanel]. The two-argument Vector3 sets z
        // to 0.
        if (curState == RetireState.Run1) return;

        Debug.Log("panel " + heightPanel + " " + paragrap2.transform.localPosition + " delta: " + delta);
        if (delta.y > 0 && paragrap2.transform.localPosition.y < topPanel
            || delta.y < 0 && paragrap2.transform.localPosition.y > -heightPanel)
        {
            Vector3 lc = new Vector3(paragrap2.transform.localPosition.x,
                                Mathf.Clamp(paragrap2.transform.localPosition.y + delta.y, -heightPanel, topPanel));
            paragrap2.transform.localPosition = lc;

        }
    }

    void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{

	}

	void FingerGestures_OnTap(Vector2 fingerPos)
	{
		// A tap anywhere advances like the Next button, except during Run1.
		if (curState == RetireState.Run1) return;
		OnNextSceneClick();
	}

	private IEnumerator Start()
	{
		// Order matters here. SetupGame creates the placeholder horse list and grabs the sepia
		// effect before the gate and horses are built. GetTimeLine must fill lstViewHistory before
		// ChangeState(Scene1) decides whether Run1 has anything to replay. The loading overlay
		// stays up until half a second after Scene1 starts.
		yield return new WaitForSeconds(0.5f);
		LoadingRaceManager.Instance.Show("Loading");
		SetupGame();
		SetStartGate();
		yield return StartCoroutine(GenHorses());
		SetHorseIntoGate();
		GetTimeLine();
		// horseScript1 walks in Scene2 and horseScript2 approaches the camera in Scene3; only the
		// second shows its canvas.
		horseScript1 = HorseLoader.LoadHorseRetire(horseRetire1.transform);
		horseScript2 = HorseLoader.LoadHorseRetire(horseRetire2.transform);
		horseScript1.ShowCanvas(false);
		horseScript2.ShowCanvas(true);
		ChangeState(RetireState.Scene1);
		yield return new WaitForSeconds(0.5f);
		LoadingRaceManager.Instance.Hide();
	}

	private void GetTimeLine()
	{
		// Builds lstViewHistory and puts the representative-race text in paragrap2. The label's
		// centre goes half its height plus 50 units below btNext, then paragrap3 is filled.
		// Example: with btNext at y 300 and a label 400 high, the centre lands at y 50.
		if (DataManager.selectedHorse.history.representive_race != null && DataManager.selectedHorse.history.representive_race.race_id > 0)
		{
			lstViewHistory.Add(DataManager.selectedHorse.history.representive_race);
		}
		if (DataManager.selectedHorse.history.retired_race != null && DataManager.selectedHorse.history.retired_race.race_id > 0)
		{
			lstViewHistory.Add(DataManager.selectedHorse.history.retired_race);
		}
        paragrap2.text = DataManager.selectedHorse.history.ToRepresentive();
        paragrap2.topAnchor.absolute = 0;
        paragrap2.transform.localPosition = new Vector3(paragrap2.transform.localPosition.x, btNext.transform.localPosition.y - 50f - paragrap2.height / 2, 0f);
		GenerateTextAchivement();
       
        Debug.Log("xxxx " + lstViewHistory.Count);
	}
    
    void GetClipPanel()
    {
        // Called on entering Run2, after the Run1 scroll, so topPanel is wherever that scroll left
        // the label. If the label is taller than the view, heightPanel becomes label height minus
        // view height minus topPanel plus half the clip softness; otherwise it is view height
        // minus half the softness. Example: view 500, label 900, top 300, softness 10 gives 105,
        // so dragging ranges over y -105 to 300.
        UIPanel panel = paragrap2.GetComponentInParent<UIPanel>();
        topPanel = paragrap2.transform.localPosition.y;
        heightPanel = panel.GetViewSize().y;
        if (panel.GetViewSize().y < paragrap2.height)
        {
            
            heightPanel = paragrap2.height - heightPanel - topPanel + panel.clipSoftness.y/2;
        }
        else
        {
            heightPanel -= panel.clipSoftness.y/2;
        }

    }

	void PresentText(UILabel text, int pading, float time)
	{
		// Detaches the top anchor target so the anchor no longer pins the label. It then tweens
		// the label upward, linearly and in local space, over the given time. The distance is the
		// panel view height (at least the label's own height) minus 10 minus pading. Example: view
		// 600, label 400, pading -100 moves it up 690 units.
		text.topAnchor.target = null;
		UIPanel panel = text.transform.parent.GetComponent<UIPanel>();
		float panelSize = panel.GetViewSize().y;
		Debug.Log("panel " + panelSize);
		if (panelSize < text.height)
		{
			panelSize = text.height;
		}
		
		iTween.MoveTo(text.gameObject, iTween.Hash("position", text.transform.localPosition + new Vector3(0f, panelSize - 10f - pading, 0f), "time", time, "easetype", iTween.EaseType.linear, "islocal", true));
	}
	
  
    // Update is called once per frame
	private void Update()
	{
		// Holding the mouse doubles Time.timeScale to fast-forward, and release restores 1;
		// ChangeState and OnNextSceneClick also reset it to 1.
		timeCount += Time.deltaTime;
		UpdateGame();
		if ((Input.GetMouseButtonDown(0)))
		{
			if (Time.timeScale != 2f)
			{
				Time.timeScale = 2f;
			}
		}
		else if ((Input.GetMouseButtonUp(0)))
		{
			Time.timeScale = 1f;
		}
	}

	private void LateUpdate()
	{
		// Camera work runs after the movement done in Update, so it follows this frame's
		// positions.
		UpdateCamera();
	}

	/// <summary>
	/// Updates the game.
	/// </summary>
	private void UpdateGame()
	{
		// Horses advance only in these states. Outside Run1 they move just for the first 3 seconds
		// after each state change, then stand still.
		switch (curState)
		{
            case RetireState.Run1:
                // While StartRun1 waits for race history the horses stay put, though timeCount
                // keeps counting toward the Run1 limit.
                if (isLoading) return;
                foreach (HorseBase item in horses)
                {
                    item.Move(Time.deltaTime);
                }
                // Run1 ends when the Scene1 scroll duration has passed, advancing to the next
                // RetireState value.
                if (timeCount >= TimeNeedToScrollText(RetireState.Scene1))
                {
                    ChangeState(curState + 1);
                }
                break;
            // These Run states have no timed exit; they wait for a tap or a button.
            case RetireState.Run2:
            case RetireState.Run3:
            case RetireState.Run4:
            case RetireState.Run5:
            case RetireState.Run6:
            case RetireState.Run7:
            case RetireState.Run8:
                if (timeCount < 3f)
                {
                    foreach (HorseBase item in horses)
                    {
                        item.Move(Time.deltaTime);
                    }
                }
                break;
			// Scene2 lasts 12 seconds of scaled time, matching the default TimeNeedToScrollText
			// used for the paragrap3 scroll; Scene3 lasts 25.
			case RetireState.Scene2:
				spotLight.transform.LookAt(horseRetire1.transform);
				if (timeCount >= 12f)
				{
					ChangeState(RetireState.Scene3);
				}
				else
				{
					if (timeCount < 3f)
					{
						foreach (HorseBase item in horses)
						{
							item.Move(Time.deltaTime);
						}
					}
				}
				break;
			case RetireState.Scene3:
				if (timeCount >= 25f)
				{
					ChangeState(RetireState.Scene4);
				}
				else
				{
					if (timeCount < 3f)
					{
						foreach (HorseBase item in horses)
						{
							item.Move(Time.deltaTime);
						}
					}
				}
				break;
			// Scene4 and Scene5 have no timer; Scene4 waits for OnNextSceneClick or its Flow
			// check.
			case RetireState.Scene4:
			case RetireState.Scene5:
				if (timeCount < 3f)
				{
					foreach (HorseBase item in horses)
					{
						item.Move(Time.deltaTime);
					}
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Changes the state.
	/// </summary>
	/// <param name="state">State.</param>
	public void ChangeState(RetireState state)
	{
		// Every transition zeroes timeCount and the time scale before starting the new state's
		// coroutine. StartCoroutine runs a coroutine up to its first yield immediately, so
		// StartScene1 re-enters ChangeState for Run1 within this call. The Run3 to Run8 cases
		// recurse straight to Scene2.
		Debug.Log("stt " + state);
		curState = state;
		timeCount = 0f;
		Time.timeScale = 1f;
		switch (state)
		{
		
			case RetireState.Scene1:
				StartCoroutine(StartScene1());
				break;
            case RetireState.Run1:
                SoundList.stopAll();
                // With no stored race there is nothing to replay, so the sequence skips to Scene2.
                if (lstViewHistory != null && lstViewHistory.Count > 0)
                {
                    StartCoroutine(StartRun1());
                }
                else
                {
                    ChangeState(RetireState.Scene2);
                }
                break;
            case RetireState.Run2:
                SoundList.stopAll();
                // Fixes the scroll bounds now that the Run1 scroll has finished.
                GetClipPanel();
                break;
			case RetireState.Run3:
			case RetireState.Run4:
			case RetireState.Run5:
			case RetireState.Run6:
			case RetireState.Run7:
            case RetireState.Run8:
                ChangeState(RetireState.Scene2);
                break;
			case RetireState.Scene2:
				StartCoroutine(StartScene2());
				break;
			case RetireState.Scene3:
				StartCoroutine(StartScene3());
				break;

			case RetireState.Scene4:
				StartCoroutine(StartScene4());
				break;
			case RetireState.Scene5:
				StartCoroutine(StartScene5());
				break;
		}
	}

	private float TimeNeedToScrollText(RetireState state)
	{
		// Only Scene1 gets a computed length. With two stored races it is 15 seconds; otherwise it
		// is 15 times the label height over 640, clamped to 1 to 1.5. Example: one race and an
		// 800-high label give 15 × 1.25 = 18.75 seconds. Every other state gets 12.
		switch (state)
		{

			case RetireState.Scene1:
                return 15f * (lstViewHistory.Count > 1 ? 1f : Mathf.Clamp(paragrap2.height / 640f, 1f, 1.5f));
				
			default:
				break;
		}
		return 12f;
	}

	/// <summary>
	/// Starts the scene1.
	/// </summary>
	/// <returns>The scene1.</returns>
	private IEnumerator StartScene1()
	{
		Camera.main.cullingMask = 549;
		Time.timeScale = 1f;
		btNext.gameObject.SetActive(true);
		
        // The scroll and Run1 start in the same frame with the same duration, so the text finishes
        // moving as Run1 times out.
        PresentText(paragrap2, -100, TimeNeedToScrollText(RetireState.Scene1));
        ChangeState(RetireState.Run1);

        yield return 0;
	}


	/// <summary>
	/// start story 2
	/// </summary>
	private IEnumerator StartRun1()
	{
		// While the screen is black, the first stored race's history is fetched with Run1 movement
		// held by isLoading. The callback then re-enables the horses the result needs, lifts the
		// fade, turns on the noise plane and sepia filter, and moves the camera to pos2. The
		// sounds after the request play on their own schedule.
		SoundList.playBgm(SoundList.Bgm.BIRTH_FOAL, true, false);
		SoundList.playSe(SoundList.Se.GATE_OPEN, false);
		isLoading = true;
		SceneFadeInOut.Instance.FadeToBlack();
		string raceId = lstViewHistory[0].race_id.ToString();
		GameManager.GetRaceHistoryByID(raceId, (obj) =>
			{
				GetHorsesToShow();
                SceneFadeInOut.Instance.FadeToClear();
				paragrap1.enabled = false;
				directLight.intensity = 1f;
				planeNoiseEffect.SetActive(true);
				sepiaEffect.enabled = true;
				CameraRetire.Instance.SwitchCam(CameraState.pos2);
				isLoading = false;
			});

		yield return new WaitForSeconds(0.2f);
		SoundList.playSe(SoundList.Se.HORSE_STEP_MANY, false);
		yield return new WaitForSeconds(1f);
        
    }

    private IEnumerator StartRun2()
    {
        SoundList.playBgm(SoundList.Bgm.CELEMONY, true, false);

        isLoading = true;
        planeNoiseEffect.SetActive(false);
        SceneFadeInOut.Instance.FadeToBlack();
        // Range with int bounds excludes 6, so every horse starts its replay at one of 300, 450 …
        // 1050.
        int rand = UnityEngine.Random.Range(0, 6);
        foreach (HorseBase horse in horses)
        {
            horse.StartReplay(300 + rand*150);
        }


        SceneFadeInOut.Instance.FadeToClear();
        planeNoiseEffect.SetActive(true);
        CameraRetire.Instance.SwitchCam(CameraState.pos4);
        isLoading = false;
        yield return new WaitForSeconds(1f);

    }

    private IEnumerator StartRun3()
	{
		// Follows the StartRun1 pattern for the third stored race, replaying from 70 and cutting
		// to posEnd.
		isLoading = true;
		planeNoiseEffect.SetActive(false);
		SceneFadeInOut.Instance.FadeToBlack();
		string raceId = lstViewHistory[2].race_id.ToString();
		GameManager.GetRaceHistoryByID(raceId, (obj) =>
			{
				GetHorsesToShow();
				foreach (HorseBase horse in horses)
				{
					horse.StartReplay(70f);
				}
				
				SceneFadeInOut.Instance.FadeToClear();
				planeNoiseEffect.SetActive(true);
                CameraRetire.Instance.SwitchCam(CameraState.posEnd);
				isLoading = false;
			});
		yield return new WaitForSeconds(1f);


	}

    private IEnumerator StartRun4()
    {
        // Follows the same pattern for the fourth stored race, replaying from 200.
        isLoading = true;
        planeNoiseEffect.SetActive(false);
        SceneFadeInOut.Instance.FadeToBlack();
        string raceId = lstViewHistory[3].race_id.ToString();
        GameManager.GetRaceHistoryByID(raceId, (obj) =>
        {
            GetHorsesToShow();
            foreach (HorseBase horse in horses)
            {
                horse.StartReplay(200f);
            }

            SceneFadeInOut.Instance.FadeToClear();
            planeNoiseEffect.SetActive(true);
             CameraRetire.Instance.SwitchCam(CameraState.posEnd);
            isLoading = false;
        });
        yield return new WaitForSeconds(1f);


    }

    private void GetHorsesToShow()
	{
		// Re-enables every horse object first.
		for (int i = horses.Count -1; i >= 0; i--)
		{
			horses[i].gameObject.SetActive(true);
		}
		// When there are more objects than entries in gameModel.listHorse, the surplus is
		// deactivated from the highest index down, skipping the selected horse. Example: 18
		// objects and 12 entries disable the last six other horses, after which speeds are
		// recalculated.
		int horseNeedDisable = horses.Count - gameModel.listHorse.Count;
		if (horseNeedDisable > 0)
		{
            
			for (int i = horses.Count -1; i >= 0; i--)
			{
                if (horseNeedDisable == 0) break;
				if (horses[i].horseId != DataManager.selectedHorse.horse_id) 
				{
					horses[i].gameObject.SetActive(false);
					horseNeedDisable--;
				}
			}
		}
		CalculateHorseSpeeds();
	}

	/// <summary>
	/// receive condition data
	/// </summary>
	/// <returns>The scene2.</returns>
	private IEnumerator StartScene2()
	{
        // Horses whose Flow is past STORY_1 skip this scene at once. curState is already Scene2,
        // so OnNextSceneClick moves on to Scene3.
        if (DataManager.selectedHorse.Flow > RetireFlow.STORY_1)
        {
            OnNextSceneClick();
        }
        else
        {
            SceneFadeInOut.Instance.FadeToBlack();
            yield return new WaitForSeconds(0.5f);
            paragrap2.gameObject.SetActive(false);
            directLight.intensity = 0.05f;
            planeNoiseEffect.SetActive(false);
            if (sepiaEffect != null)
            {
                sepiaEffect.enabled = false;
            }
            // Before the walk begins, the camera is turned to face backward with a narrow
            // 25-degree view. UpdateCamera then drifts it until the horse is centred.
            Camera.main.transform.rotation = Quaternion.Euler(0, -180, 0);
            Camera.main.fieldOfView = 25f;
            horseScript1.StartWalk(15, 0.85f);
            CameraRetire.Instance.SwitchCam(CameraState.pos1);
            flashScript = FlashScript.Instance;
            // The flash effect is parented under the UI root's camera at y 400 with unit scale so
            // it displays as UI.
            flashScript.transform.parent = FindObjectOfType<UIRoot>().GetComponentInChildren<Camera>().transform;
            flashScript.transform.localPosition = new Vector3(0f, 400f, 0f);
            flashScript.transform.localScale = new Vector3(1f, 1f, 1f);
            SceneFadeInOut.Instance.FadeToClear();

            PresentText(paragrap3, -20, TimeNeedToScrollText(RetireState.Scene2));
        }
		yield return 0;
	}

	/// <summary>
	/// Starts the scene3.
	/// </summary>
	/// <returns>The scene3.</returns>
	private IEnumerator StartScene3()
	{
        // Horses whose Flow is past STORY_1 skip to Scene4 the same way.
        if (DataManager.selectedHorse.Flow > RetireFlow.STORY_1)
        {
            OnNextSceneClick();
        }
        else {
            Time.timeScale = 1f;
            SceneFadeInOut.Instance.FadeToBlack();
            horseScript1.DesTroyStaff();
            if (flashScript != null)
            {
                Destroy(flashScript.gameObject);
            }
            // isFading keeps UpdateCamera from aiming the spotlight during the three-second black
            // screen.
            this.isFading = true;
            directLight.intensity = 0.05f;
            planeNoiseEffect.SetActive(false);
            yield return new WaitForSeconds(3f);
            paragrap1.enabled = false;
            paragrap2.enabled = false;
            if (sepiaEffect != null)
            {
                sepiaEffect.enabled = false;
            }
            Debug.Log("cam 2" + camPos2);
            Camera.main.transform.parent = null;
            Camera.main.transform.position = camPos2.transform.position;
            Camera.main.transform.LookAt(camMen.transform);
            Destroy(horseRetire1);

            SceneFadeInOut.Instance.FadeToClear();
            this.isFading = false;
            Camera.main.fieldOfView = 13.5f;
            // The player may have advanced during the wait, so UI meant for Scene3 appears only if
            // the state is still Scene3.
            if (curState == RetireState.Scene3)
            {


                btName.gameObject.SetActive(true);
                // A fixed name is shown when no horse is selected.
                btName.GetComponentInChildren<UILabel>().text = DataManager.selectedHorse != null ? DataManager.selectedHorse.name : "ケセラセラチャンプ";
            }


            // horseRetire2 turns to face camMen and walks 96% of the way toward it over 30
            // seconds, at ground height 0. Example: starting 50 units away, it stops 2 units
            // short.
            horseRetire2.transform.forward = (camMen.transform.position - horseRetire2.transform.position).normalized;
            Vector3 postTo = horseRetire2.transform.position + (camMen.transform.position - horseRetire2.transform.position) * 0.96f;
            iTween.MoveTo(horseRetire2, new Vector3(postTo.x, 0, postTo.z), 30f);
            yield return new WaitForSeconds(7.5f);
            if (curState == RetireState.Scene3)
            {
                effectText.transform.parent = FindObjectOfType<UIRoot>().GetComponentInChildren<Camera>().transform;
                effectText.transform.localPosition = new Vector3(0f, 400f, 0f);
                effectText.transform.localScale = new Vector3(1f, 1f, 1f);
                retireTextAnimator = effectText.GetComponent<Animator>();
                // The trigger depends on the horse. A trophy name selects the title animation and
                // fills trophyNameLabel; otherwise Normal rarity gets the normal animation and any
                // other rarity the rare one.
                if (DataManager.selectedHorse.history.tropy != null && !string.IsNullOrEmpty(DataManager.selectedHorse.history.tropy.trophy_name))
                {
                    trophyNameLabel.text = DataManager.selectedHorse.history.tropy.trophy_name;
                    retireTextAnimator.SetTrigger("retire_getTitle");
                }
                else if (DataManager.selectedHorse.Rarity == HorseEntity.RarityType.Normal)
                {
                    retireTextAnimator.SetTrigger("retire_normal");
                }
                else
                {
                    retireTextAnimator.SetTrigger("retire_rare");
                }
            }

            yield return new WaitForSeconds(10f);
            // Ten seconds later the horse settles into idle, whatever the current state.
            horseScript2.ChangeAnimation(HorseRetire.HorseRetireState.idle);
        }
		
	}

	/// <summary>
	/// Starts the scene4.
	/// </summary>
	/// <returns>The scene4.</returns>
	private IEnumerator StartScene4()
	{
        // Past NAVI_END there is nothing for Scene4 to show, so it moves straight to Scene5.
        if (DataManager.selectedHorse.Flow > RetireFlow.NAVI_END)
        {
            OnNextSceneClick();
        }
		yield return 0;
	}

	/// <summary>
	/// Starts the scene5.
	/// </summary>
	/// <returns>The scene5.</returns>
	private IEnumerator StartScene5()
	{
		// Final step. After a one-second black it hides the text and buttons and drops the effect.
		// It then clears the model's horse and race lists, forces garbage collection, and hands
		// control to GameManager.endSceneCallBack when one is set.
		SceneFadeInOut.Instance.FadeToBlack();
		yield return new WaitForSeconds(1f);
		SceneFadeInOut.Instance.FadeToClear();
		curState = RetireState.Scene5;
		paragrap3.enabled = false;
		btName.gameObject.SetActive(false);
		btNext.SetEnable(false);
		if (effectText != null)
		{
			Destroy(effectText);
		}
		gameModel.listHorse = null;
		gameModel.listRaceData = null;
		GC.Collect();
		if (GameManager.endSceneCallBack != null)
		{
			GameManager.endSceneCallBack();
		}
	}

	/// <summary>
	/// events when next button click
	/// </summary>
	public void OnNextSceneClick()
	{
        Debug.Log("click ");
		// Advancing resets fast-forward first. Any Run state jumps to Scene2 and each Scene step
		// moves one on; Scene1 and Scene5 have no case, so clicks there only reset the time scale.
		Time.timeScale = 1f;
		switch (curState)
		{
            case RetireState.Run1:
			case RetireState.Run2:
			case RetireState.Run3:
			case RetireState.Run4:
			case RetireState.Run5:
			case RetireState.Run6:
			case RetireState.Run7:
            case RetireState.Run8:
                ChangeState(RetireState.Scene2);
                break;
			case RetireState.Scene2:
				ChangeState(RetireState.Scene3);
				break;
			case RetireState.Scene3:
				ChangeState(RetireState.Scene4);
				break;
			case RetireState.Scene4:
				ChangeState(RetireState.Scene5);
				break;
		}
	}

	/// <summary>
	/// Updates the camera.
	/// </summary>
	private void UpdateCamera()
	{
		switch (curState)
		{
            // Run1 to Run4 keep horseRetire1 framed using different FOV factors.
            case RetireState.Run1:
                CameraRetireController.Instance.AdjustFov(horseRetire1, 2.5f);
                break;
            case RetireState.Run2:
                CameraRetireController.Instance.AdjustFov(horseRetire1, 1.5f);
                break;
            case RetireState.Run3:
                CameraRetireController.Instance.AdjustFov(horseRetire1, 3.5f);
                break;
            case RetireState.Run4:
                CameraRetireController.Instance.AdjustFov(horseRetire1, 2.5f);
                break;
            case RetireState.Scene2:
				// The camera is left alone whenever the horse is not walking.
				if (!horseScript1.IsMoving)
				{
					return;
				}
				if (horseScript1.isCenterScreen())
				{
					// Once the horse reaches screen centre, the camera is parented to it so it
					// rides along, and the sideways drift stops.
					Camera.main.transform.parent = horseScript1.transform;
					directSpd = -1;
				}
				if (directSpd > 0)
				{
					Camera.main.transform.Translate(Vector3.right * Time.deltaTime * directSpd);
				}
				break;
			case RetireState.Scene3:
				if (!isFading)
				{
					spotLight.transform.LookAt(horseRetire2.transform);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Setups the game.
	/// </summary>
	private void SetupGame()
	{
		// Sets up a blank race with Define.HORSE_MAX_COUNT placeholder entries numbered from 1 for
		// both horse_id and gate_no, on grass, before the gate and horses are generated.
		// GetComponent returns null when the main camera has no sepia effect, which the null
		// checks in Scene2 and Scene3 allow for.
		DataManager.selectedRace = new RaceEntity();
		gameModel.listHorse = new List<HorseResultData>();
		for (int i = 0; i < Define.HORSE_MAX_COUNT; i++)
		{
			HorseResultData hd = new HorseResultData();
			hd.horse_id = i + 1;
			hd.gate_no = i + 1;
			gameModel.listHorse.Add(hd);
		}
		DataManager.groundType = PathParams.GroundType.Grass;
		sepiaEffect = Camera.main.GetComponent<SepiaToneEffect>();
	}

	/// <summary>
	/// Sets the start gate.
	/// </summary>
	private void SetStartGate()
	{
		// Uses the shared gate singleton and lays it on the main path against the Ground layer.
		startGate = StartGateManager.Instance;
		startGate.InitByPathControl(PathManager.pathMain, LayerMask.NameToLayer("Ground"));
	}

	/// <summary>
	/// run anim and sound
	/// </summary>
	/// <returns>The run.</returns>
	private IEnumerator StartRun()
	{
		// Opens the gate with its sound, then plays one step sound 0.2 seconds later.
		SoundList.playSe(SoundList.Se.GATE_OPEN, false);
		startGate.Open();
		yield return new WaitForSeconds(0.2f);
		SoundList.playSe(SoundList.Se.HORSE_STEP_1, false);

    }

	/// <summary>
	/// Raises the receive story event event.
	/// </summary>
	/// <param name="errCode">Error code.</param>
	/// <param name="errMessage">Error message.</param>
	/// <param name="data">Data.</param>
	private void OnReceiveStoryEvent(string errCode, string errMessage, DataRow data)
	{

		// On success, the first navi entry's text parameter goes into paragrap1, with literal
		// backslash-n sequences turned into line breaks, and the sequence starts at Scene1. A
		// non-empty error code does nothing.
		if (string.IsNullOrEmpty(errCode))
		{
			EventEntity eventEntity = (EventEntity)data;
			paragrap1.text = eventEntity.naviEntities[0].parameters["text"].ToString().Replace("\\n", "\n");
			ChangeState(RetireState.Scene1);
		}
	}

    private void GenerateTextAchivement()
    {
        HorseEntity horse = DataManager.selectedHorse;
        // Builds the career card line by line: name, sire, dam, races and wins, prize money, then
        // one "(grade)  name" line per graded win. A trophy line is added when a trophy name is
        // set. Example: 10 races with 3 wins show as 10戦3勝・.
        string text = horse.name + "\n父 :   " + horse.titi_name + "\n母 :   " + horse.haha_name + "\n通算成績 :   " + horse.race_count.ToString() + "戦" + horse.race_win.ToString() + "勝・\n獲得賞金 :   " + horse.history.print_winning_money + "\n主な勝鞍 :   \n";
        for (int i = 0; i < horse.history.lstGrade.Count; i++)
        {
            RaceGrade grade = horse.history.lstGrade[i];
            text = text + string.Format("({0})  {1}", grade.race_grade, grade.race_name) + "\n";
        }

        if (horse.history.tropy != null && horse.history.tropy.trophy_name != null && horse.history.tropy.trophy_name != string.Empty)
        {
            text += string.Format("{0}   :  {1}", horse.history.tropy.trophy_name, horse.history.tropy.trophy_rank.ToString());
        }
        paragrap3.text = text;
        paragrap3.topAnchor.absolute = 0;
    }
}
