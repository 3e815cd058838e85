/*
 * Runs one horse race scene as a timed state machine. Start builds the goal line, horses and start
 * gate, then stays paused until the loading screen's finish button calls ReStart, which resets
 * timers, camera and commentary and enters Waitting. Update advances three clocks on each unpaused
 * frame and moves through StartGame, Playing, Victory, Replay, ReplaySlowMotion, Result and
 * EndGame, with each state ending after a fixed span of scaled game time. ChangeState resets the
 * state clock and applies each state's camera, sound and time-scale effects. A double tap jumps
 * ahead through the same states.
 */
using Meta.APP.Constants;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Dictionary = System.Collections.Generic.Dictionary<string, object>;

public class GamePlay : GameBase
{
    /// <summary>
    /// Physics layer name used both for the start gate's ground mask and for the downward raycast
    /// that places the goal line.
    /// </summary>
    private const string GROUND_LAYER = "Ground";

    /// <summary>
    /// World length of one goal-line texture repeat; SetLineGoal shifts the stretched mesh back by
    /// this value times its z scale.
    /// </summary>
    private const float GoalLineTextureLength = 5f;

    /// <summary>
    /// Set in Init so other components can reach the running race.
    /// </summary>
    public static GamePlay Instance;

    GameState currentState;

    /// <summary>
    /// Seconds of scaled game time since the last ChangeState; Update measures each state's
    /// duration against it.
    /// </summary>
    float timeState;

    /// <summary>
    /// Seconds since ReStart; GotoLastPahrse overwrites it with the digest time the horses jump to.
    /// </summary>
    float timeCount;

    /// <summary>
    /// Race clock counted at ten units per second from the first commentary's time, so a negative
    /// start delays the gate; for example, -30 gives about three seconds of waiting.
    /// </summary>
    float timeComment;

    GameObject lineGoal;

    StartGateManager startGate;

    /// <summary>
    /// Seconds into Playing after which the start gate is hidden on each frame.
    /// </summary>
    float TIMER_HIDE_GATE = 35f;

    public GameState CurrentState
    {
        get
        {
            return currentState;
        }
    }

    protected override void Init()
    {
        // Registers the singleton and caches the shared game model; the orientation ends as
        // portrait because the second assignment is the one that stays.
        Instance = this;
        gameModel = GameModel.Instance;
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        Screen.orientation = ScreenOrientation.Portrait;

        Debug.Log("Awake Child");
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops a disabled object from still
        // receiving double taps.
        FingerGestures.OnDoubleTap += FingerGestures_OnDoubleTap;
    }

    void OnDisable()
    {
        FingerGestures.OnDoubleTap -= FingerGestures_OnDoubleTap;
    }

    void FingerGestures_OnDoubleTap(Vector2 fingerPos)
    {
        // Taps on the race settings menu, or while the gameplay menu is showing, belong to the UI
        // and do not skip ahead.
        if (RaceSettingManager.Instance.CheckTapOnMenu(fingerPos) ||
            MenuGamePlayManager.Instance.GetIsShowing())
            return;
        DoubleTap();
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // Order matters: horses must exist before their head points and speeds are set, and the
        // start gate must be set before ReStart calls startGate.Show.
        SetupGame();
        yield return StartCoroutine(GenHorses());
        ShowHorseHeadPoint(true);
        CalculateHorseSpeeds();
        SetStartGate();
        // While paused, Update returns early until the finish button's callback runs ReStart,
        // which clears the flag.
        GameManager.isPausing = true;

        // Check button
        LoadingRaceManager.Instance.ShowButtonFinish(() => {
            SceneLoader.Instance.Hide();
            ReStart();
        });
    }

    public void ReStart()
    {
        // Restores normal speed after Result (0.7) or slow motion (0.05), so a restart runs in
        // real time.
        Time.timeScale = 1f;
        GameManager.isPausing = false;
        GameManager.LineDistance = Define.HORSE_DISTANCE;
        SetHorseIntoGate();
        Results.Clear();
        CameraControl.Instance.RateZoom = 0f;

        // Stops and forgets any camera mover left from the previous run so it cannot keep steering
        // the camera.
        if (CameraControl.Instance.CameraMovingIMoveCurrent != null)
        {
            CameraControl.Instance.CameraMovingIMoveCurrent.Stop();
            CameraControl.Instance.CameraMovingIMoveCurrent.StopAllCoroutines();
            CameraControl.Instance.CameraMovingIMoveCurrent = null;
            CameraControl.Instance.CameraMovingStateCurrent = CameraState.None;
        }

        CommentaryManager.Instance.ResetAllCommentaryText();

        // With no commentary entries, timeComment keeps its previous value, and that value decides
        // how long Waitting lasts.
        if (gameModel.commentaries.Count > 0)
        {
            timeComment = gameModel.commentaries[0].time;
        }
        timeCount = 0;
		startGate.Show();

        if (CameraObject.Instance != null && CameraObject.Instance.camPreview.enabled)
            CameraObject.Instance.ShowCameraOverView(false);

        // ChangeState ignores a repeat of the current state, so calling this while already in
        // Waitting skips the camera switch and the goal-line hiding.
        ChangeState(GameState.Waitting);

        SoundList.playSe(SoundList.Se.FUN_VOICE_1, true);
    }

    void SetupGame()
    {
        Results.Clear();
        SetLineGoal();
    }

    void SetStartGate()
    {
        startGate = StartGateManager.Instance;
        bool focusLeft = PathManager.Instance.focusLeft;
        startGate.InitByPathControl(PathManager.pathMain, LayerMask.NameToLayer(GROUND_LAYER));
        // When a selection path has driftFollowCommon off, the first side flag passed to SetName
        // is flipped; otherwise both flags follow focusLeft.
        if (PathManager.Instance.SelectionPath != null && 
            !PathManager.Instance.SelectionPath.driftFollowCommon)
        {
            startGate.SetName(DataManager.selectedRace, !focusLeft, focusLeft);
        }
        else
        {
            startGate.SetName(DataManager.selectedRace, focusLeft, focusLeft);
        }
    }

    void SetLineGoal()
    {
        RaycastHit rh;
        int layer = 1 << LayerMask.NameToLayer(GROUND_LAYER);

        // There is one goal-line object per ground type, indexed by its integer value.
        lineGoal = SceneLoader.Instance.lineGoals[(int)DataManager.groundType];


        Vector3 lineGoalPos = PathManager.pathMain.DestinationOrigin;

        // Casts up to 100 units down from the main path's end. On a hit the line sits
        // LineGoalUpVal above the ground there; otherwise it keeps the path end's height. In both
        // cases it takes the goal object's x and z.
        if (Physics.Raycast(lineGoalPos, -Vector3.up, out rh, 100f, layer))
        {
            lineGoalPos = GoalManager.Instance.Goal.transform.position;
            lineGoalPos.y = rh.point.y + GoalManager.Instance.LineGoalUpVal;
        }
        else
        {
            float y = lineGoalPos.y;
            lineGoalPos = GoalManager.Instance.Goal.transform.position;
            lineGoalPos.y = y;
        }

        lineGoal.transform.position = lineGoalPos;
        // Faces the goal's direction, or the reverse direction when lineGoalForward is set.
        lineGoal.transform.forward = 
            GoalManager.Instance.Goal.transform.forward * (GoalManager.Instance.lineGoalForward ? -1 : 1);

        // scale
        float scaleZ = GoalManager.Instance.GetLineGoalScale((int)DataManager.groundType);
        // A scale of zero or less leaves the mesh as authored.
        if (scaleZ > 0f)
        {
            var t = lineGoal.GetComponentInChildren<MeshRenderer>();
            if (t != null)
            {
                var trans = t.transform;
                Vector3 sc = trans.localScale;
                Vector3 pos = trans.localPosition;

                sc.z = scaleZ;
                // Moves the mesh back in step with its stretch; for example, scaleZ 2 gives a z
                // scale of 2 and a local z of -10.
                pos.z = scaleZ * -GoalLineTextureLength;

                trans.localScale = sc;
                trans.localPosition = pos;
            }
        }
    }

    void Update()
    {
        if (GameManager.isPausing)
            return;

        if (currentState == GameState.None)
            return;

        // All three clocks use scaled delta time, so slow motion also slows state timing.
        timeState += Time.deltaTime;
        timeCount += Time.deltaTime;
        timeComment += Time.deltaTime * 10f;

        if (currentState == GameState.Waitting)
        {
            // Rounding lets the start happen once the clock is within half a unit of zero, for
            // example at -0.4.
            if (Mathf.RoundToInt(timeComment) >= 0)
            {
                ChangeState(GameState.StartGame);
            }
        }

        // StartGame has no case here; the StartRun coroutine moves it on to Playing.
        switch (currentState)
        {
            case GameState.Playing:

                if (timeState > TIMER_HIDE_GATE && startGate != null)
                {
                    startGate.Hide();
                }

                // Once every horse has stopped, ranks and movement freeze.
                if (!CheckFinishGame())
                {
                    UpdateGame();
                }

                // The race ends when six horses have finished; with fewer than six runners, it
                // ends when all of them have.
                if (Results.Count >= 6 || Results.Count == horses.Count)
                {
                    ChangeState(GameState.Victory);
                }

                break;


            case GameState.Victory:

                // Horses keep running for ten seconds under the victory camera before the replay.
                if (timeState >= 10f)
                {
                    ChangeState(GameState.Replay);
                }
                else
                {
                    UpdateGame();
                }

                break;
            case GameState.Replay:

                if (timeState >= 3f)
                {
                    ChangeState(GameState.ReplaySlowMotion);
                }
                else
                {
                    MoveHorses();
                }

                break;
            case GameState.ReplaySlowMotion:

                // At the 0.05 time scale set on entry, one second of game time takes about twenty
                // real seconds.
                if (timeState >= 1f)
                {
                    ChangeState(GameState.Result);
                }
                else
                {
                    MoveHorses();
                }

                break;
            case GameState.Result:

                // At the 0.7 time scale set by Result, eight game seconds last roughly 11.4 real
                // seconds.
                if (timeState >= 8f)
                {
                    ChangeState(GameState.EndGame);
                }
                else
                {
                    MoveHorses();
                }

                break;
            case GameState.EndGame:

                if (timeState > 1f)
                {
                    if (GameManager.isDebugMode)
                    {
                        Application.LoadLevel("RaceHistory");
                        GameManager.isDebugMode = false;
                    }
                    else
                    {
                        GameManager.LoadScene(Scene.RaceResultFinal, null);
                    }

                    FixedAspectUICamera.Instance.ShowBorder = true;

                    // Pushing the clock back to -10 keeps this block from loading the scene again
                    // on the next frames; it would take eleven more game seconds to fire.
                    timeState = -10f;
                }

                break;
        }
	}

    void DoubleTap()
    {
		// Each tap advances one step. From Waitting, or while the camera is still before posEnd,
		// it jumps to the digest; at posEnd, or once any horse has finished, it goes to Result;
		// later states move to the next one. StartGame, EndGame and None ignore taps.
		if (currentState == GameState.Waitting)
			GotoLastPahrse();
        else if (currentState == GameState.Playing)
        {
            if (CameraControl.Instance.CurrentState < CameraState.posEnd)
            {
                GotoLastPahrse();
            }
            else if (CameraControl.Instance.CurrentState == CameraState.posEnd ||
                     Results.Count > 0)
            {
                ChangeState(GameState.Result);
            }
        }
        else if (currentState == GameState.Victory)
        {
            ChangeState(GameState.Replay);
        }
        else if (currentState == GameState.Replay)
        {
            ChangeState(GameState.ReplaySlowMotion);
        }
        else if (currentState == GameState.ReplaySlowMotion)
        {
            ChangeState(GameState.Result);
        }
        else if (currentState == GameState.Result)
        {
            ChangeState(GameState.EndGame);
        }
    }

    void FixedUpdate()
    {
    }

    bool CheckFinishGame()
    {
        // Returns true only when every horse has isStopGame set; an empty horse list also counts
        // as finished.
        bool isFinish = true;

        foreach (var t in horses)
        {
            if (!t.isStopGame)
            {
                isFinish = false;
                break;
            }
        }

        return isFinish;
    }

    public void ChangeState(GameState state)
    {
        // Re-entering the current state does nothing, so entry actions run once per change.
        if (currentState == state)
            return;

        timeState = 0f;
        currentState = state;

        switch (currentState)
        {
            case GameState.Waitting:
                CameraControl.Instance.SwitchCam(CameraState.Waiting);
                lineGoal.SetActive(false);
                break;

            case GameState.StartGame:
                // The coroutine opens the gate and moves on to Playing 0.4 s later.
                StartCoroutine(StartRun());
                break;

            case GameState.Playing:
                CameraControl.Instance.SwitchCam(CameraState.StartRun);
                break;

            case GameState.EndGame:
                SoundList.stopAll();
                SceneFadeInOut.Instance.fadeSpeed = 100f;
                SceneFadeInOut.Instance.FadeToBlack();
                Screen.orientation = ScreenOrientation.Portrait;
                Time.timeScale = 1f;
                // Counts the race for the player's selected horse, and counts a win when its id
                // matches the horse ranked first at the goal.
                if (DataManager.selectedHorse != null)
                {
                    DataManager.selectedHorse.race_count++;
                    if (DataManager.selectedHorse.horse_id == GetHorseByGoalRank(1).horseId)
                    {
                        DataManager.selectedHorse.win_count++;
                    }
                }

                break;

            case GameState.Result:
				
				RaceRecordManager.Instance.FinishRecord();
                // Races whose world type is above LOCAL skip the result camera and replay and end
                // at once through a nested ChangeState.
                if (DataManager.selectedRace.World > RaceTrackType.LOCAL)
                {
                    ChangeState(GameState.EndGame);
                }
                else
                {
                    // Slows time to 0.7 and restarts each horse's replay with argument 300 for the
                    // result view.
                    Time.timeScale = 0.7f;
                    CameraControl.Instance.SwitchCam(CameraState.Result);

                    foreach (var t in horses)
                        t.StartReplay(300);

                    RaceSettingManager.Instance.HideButtonMenu();
                    HorseNameManager.Instance.Enable(false);
                }

                break;

            case GameState.Victory:

                foreach (var t in horses)
                {
                    t.ChangeAnimation(HorseAnimationState.run_normal_after_race);
                    t.autoAnimation = false;
                }

                CameraControl.Instance.SwitchCam(CameraState.Victory);
                break;

            case GameState.Replay:
                lineGoal.SetActive(true);
                CameraControl.Instance.SwitchCam(CameraState.Replay);

                foreach (var t in horses)
                {
                    t.StartReplay(0);
                }

                break;

            case GameState.ReplaySlowMotion:
                // Without a replay, this goes straight to Result and returns before the 0.05 time
                // scale is set.
                if (!NeedReplay)
                {
                    ChangeState(GameState.Result);
                    return;
                }
                CameraControl.Instance.SwitchCam(CameraState.ReplaySlow);

                foreach (var t in horses)
                {
                    t.StartReplay(0);
                }

                Time.timeScale = 0.05f;
                break;
        }
    }

    IEnumerator StartRun()
    {
        SoundList.playSe(SoundList.Se.GATE_OPEN, false);
        startGate.Open();
        yield return new WaitForSeconds(0.4f);

        // Racing starts 0.4 s after the gate opens, and the looping hoof sound starts 0.25 s later
        // at half volume.
        ChangeState(GameState.Playing);

        yield return new WaitForSeconds(0.25f);
        int sound = SoundList.playSe(SoundList.Se.HORSE_STEP_RACE, true);
        SoundList.SetVolume(sound, 0.5f);
    }

    void UpdateGame()
    {
        MoveHorses();

        //Change rank
        for (int i = 0; i < horses.Count - 1; i++)
        {
            // Pairwise pass over unfinished horses: when two horses' distances and ranking numbers
            // are in opposite order, they trade ranks, so the horse that has run further gets the
            // smaller number. Equal distances never swap, and finished horses keep their rank.
            if (Results.Contains(horses[i].horseNumber))
                continue;
            
            for (int j = (i + 1); j < horses.Count; j++)
            {
                if (Results.Contains(horses[j].horseNumber))
                	continue;
				
                if ((horses[i].horseMovingDistance < horses[j].horseMovingDistance && horses[i].currentRanking < horses[j].currentRanking) ||
                    (horses[i].horseMovingDistance > horses[j].horseMovingDistance && horses[i].currentRanking > horses[j].currentRanking))
                {
                    SwapRank(horses[i], horses[j]);
                }
            }
        }

        // near goal
        float distanceToGoal = DataManager.raceDistance - GetFirseHorse().horseMovingDistance;
        // Within 600 units of the race distance the crowd sound rises, with volume 1 - d/600
        // clamped to 0.1..1; d = 300 gives 0.5, and d = 570 gives 0.1.
        if (distanceToGoal < 600f)
        {
            var sound = SoundList.playSe(SoundList.Se.FUN_VOICE_MANY, true);
            SoundList.SetVolume(sound, Mathf.Clamp(1f - distanceToGoal / 600f, 0.1f, 1f));
        }
    }

    void MoveHorses()
    {
        for (int i = 0; i < horses.Count; i++)
        {
            horses[i].Move(Time.deltaTime);
        }
    }

    void SwapRank(HorseBase horse1, HorseBase horse2)
    {
        // Swaps the two ranks by sum and difference without a temporary; with ranks 2 and 5,
        // horse1 becomes 7, horse2 becomes 7-5=2, then horse1 becomes 7-2=5.
        horse1.currentRanking += horse2.currentRanking;
        horse2.currentRanking = horse1.currentRanking - horse2.currentRanking;
        horse1.currentRanking = horse1.currentRanking - horse2.currentRanking;
    }

    public float TimeRunInPlay
    {
        // Returns the race clock in its tenths-of-a-second units, not in seconds.
        get { return timeComment; }
    }

    public void GotoLastPahrse()
    {
        // Jumps the race to the digest time and keeps timeComment at ten times timeCount, as
        // Update does.
        timeCount = TimeDigest;
        timeComment = timeCount * 10f;

        for (int i = 0; i < horses.Count; i++)
        {
            // Horses are moved in goal-rank order, starting with rank 1.
            HorseBase tmp = GetHorseByGoalRank(i + 1);
            tmp.Jump(timeCount);
        }

        startGate.Hide();

        CameraControl.Instance.GoDigest();
        CameraObject.Instance.ShowCameraOverView(false);
        // Sets the state directly instead of through ChangeState, so timeState is not reset and
        // the Playing camera switch does not run; the digest camera set above stays.
        currentState = GameState.Playing;
        Camera.main.fieldOfView = 2.0f;
        Debug.Log("time comment " + GameManager.totalTime + "   " + timeComment);
        // Stops all sounds, then restarts the crowd and hoof loops so nothing from the skipped
        // part keeps playing.
        SoundList.stopAll();
        SoundList.playSe(SoundList.Se.FUN_VOICE_1, true);
        int sound = SoundList.playSe(SoundList.Se.HORSE_STEP_RACE, true);
        SoundList.SetVolume(sound, 0.5f);
    }

    public float GetDistanceRemain()
    {
        // Distance left for the leading horse, or 0 when there is none.
        HorseBase horse = GetFirseHorse();
        if (horse != null)
        {
            return (DataManager.raceDistance - horse.horseMovingDistance);
        }
        return 0f;
    }
}
