/*
 * Drives the main race camera as a state machine keyed by CameraState. SwitchCam moves Camera.main
 * and records the new state. Update runs per-state zoom and station changes each frame. LateUpdate
 * frames the preview camera, picks which horse to aim at, and rotates smoothly toward it. Numbered
 * station states map onto the camera and corner points held by CameraObject, and the camera cuts
 * to the next station when the leading horse comes within distanceDetect of that station's corner.
 * PathParams from CameraModel can override positions and states; without them the code falls back
 * to fixed points. The shared instance is created lazily by Instance, whose Init fills the cached
 * singletons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Camera control.
/// </summary>
public class CameraControl : CameraControllerBase
{
    /// <summary>
    /// Backing field for Instance; the lazy getter is the only place that assigns it.
    /// </summary>
    static CameraControl instance;

    /// <summary>
    /// Cached by Init. It stays null until Instance has run Init, so members that touch it depend
    /// on that order.
    /// </summary>
    protected CameraObject camObject;
    protected CameraModel camModel;

    /// <summary>
    /// The enum's integer value is passed as the Slerp damping in LookAt and LookAtCenter, so
    /// Medium (5) turns the camera by 5 * deltaTime of the remaining angle per frame.
    /// </summary>
    SpeedState speedLook = SpeedState.Medium;
    /// <summary>
    /// Turn id of the last LookAtCenter call; a repeat with the same id is ignored, so each station
    /// starts its center look at most once.
    /// </summary>
    int turnLookCenter;
    /// <summary>
    /// True while a LookAtCenter tween is running; LookAt does nothing meanwhile, so the two
    /// rotations do not compete.
    /// </summary>
    bool isLookingCenter = false;

    CameraState currentState = CameraState.None;
    /// <summary>
    /// Gates LookAt. It is cleared for Waiting, Replay, ReplaySlow and the result board, and set
    /// for StartRun, Victory and GoDigest.
    /// </summary>
    bool needSmooth = false;
    /// <summary>
    /// Seconds since the last SwitchCam, which resets it to 0. It does not advance while the game
    /// is paused.
    /// </summary>
    float timeCount = 0;

    /// <summary>
    /// Horse object the camera follows. When null, LookAt does nothing and SwitchCam aims at the
    /// first horse instead.
    /// </summary>
    private GameObject targetLookAt = null;

    /// <summary>
    /// Per-state mover taken from PathParam; SwitchCam attaches it to the main camera only when
    /// _cameraMovingStateCurrent equals the state just entered.
    /// </summary>
    private IMove _cameraMovingIMoveCurrent;
    private CameraState _cameraMovingStateCurrent = CameraState.None;
    /// <summary>
    /// Horse number of the current commentary target; comparing against it detects when the
    /// commentary names a different horse.
    /// </summary>
    private int _curTargetNumber;
    /// <summary>
    /// Params of the station last entered through SwitchCam's index branch. Switching to a state
    /// outside CameraPoints leaves the previous value in place.
    /// </summary>
    CamStationParams camStationParams;

    /// <summary>
    /// Index of the zoom point AdjustZoom last triggered, or -1 before any has been triggered.
    /// </summary>
    int curIdxAdvance = -1;
    /// <summary>
    /// Proximity radius for corners and zoom points. CanJumpNextStation overwrites it with a
    /// station's own value, and the new value carries over to later checks, including the
    /// stateAfterStart test in CheckToSwitchCam.
    /// </summary>
    int distanceDetect = 90;
    /// <summary>
    /// Countdown in seconds for a triggered zoom point; while it is positive, UpdateZoom does not
    /// apply the base FOV.
    /// </summary>
    float timeZoom = 0;
    /// <summary>
    /// Preview camera position captured by Init; the Waiting state restores it.
    /// </summary>
    private Vector3 cam2origin;
    /// <summary>
    /// Countdown set from a station's delayRotate; while it is positive, LookAt and the station's
    /// normal zoom are held back.
    /// </summary>
    private float delayRotate = 0;

    /// <summary>
    /// The numeric values are used directly as rotation damping factors, not as ordinals.
    /// </summary>
    private enum SpeedState
    {
        VerySlow = 3,
        Slow = 4,
        Medium = 5,
        QuiteFast = 6,
        Fast = 8,
    }

    public CameraState CameraMovingStateCurrent
    {
        get { return _cameraMovingStateCurrent; }
        set { _cameraMovingStateCurrent = value; }
    }

    /// <summary>
    /// SwitchCam stops the previous mover before it replaces this one.
    /// </summary>
    public IMove CameraMovingIMoveCurrent
    {
        get { return _cameraMovingIMoveCurrent; }
        set { _cameraMovingIMoveCurrent = value; }
    }

    /// <summary>
    /// Can be null. Most of the code below then falls back to fixed CameraPoints entries or default
    /// values.
    /// </summary>
    public PathParams PathParam
    {
        get { return camModel.pathParam; }
    }

    /// <summary>
    /// SwitchCam replaces this with the entered station's ParamsAdvance unless
    /// PathParam.useDefaultZoom is set.
    /// </summary>
    public ParamsAdvance ParamAdvance
    {
        get { return camModel.paramAdvance; }
        set { camModel.paramAdvance = value; }
    }

    /// <summary>
    /// In station states this is preferred over ParamAdvance whenever it is non-null.
    /// </summary>
    public ParamsAdvance ParamZoomByState
    {
        get { return camModel.paramZoomByState; }
    }

    /// <summary>
    /// Returns the path's goal when the path defines one, otherwise the goal from GoalManager.
    /// </summary>
    public GameObject Goal
    {
        get
        {
            // The check reads camModel and the return reads CameraModel.Instance; Init assigns
            // camModel from that same instance.
            if (camModel.pathParam != null  && camModel.pathParam.goal != null)
                return CameraModel.Instance.pathParam.goal;
            else
            {
                return GoalManager.Instance.Goal;
            }
        }
    }

    public static CameraControl Instance
    {
        get
        {
            if (instance == null)
            {
                // Lazily creates a host GameObject with this component on first access and runs
                // Init once, so cam2origin keeps the preview camera's position from that moment.
                instance = (new GameObject("CameraControl")).AddComponent<CameraControl>();
                instance.Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Must run before anything that reads camObject or camModel. Instance calls it exactly once,
    /// right after creating the component.
    /// </summary>
    void Init()
    {
        camObject = CameraObject.Instance;
        camModel = CameraModel.Instance;
        cam2origin = camObject.camPreview.transform.position;
    }

    /// <summary>
    /// Picks a start point for the main camera, then tweens the camera there over 7 seconds. During
    /// the tween it keeps aiming at the center horse and eases the FOV toward a value derived from
    /// the distance.
    /// </summary>
    public void SetupStartPosition()
    {
        Vector3 pos;
        Debug.Log("path param in cam " + PathParam);

        if (PathParam != null)
        {
            // Priority: the first point of the path's moving camera when that mover belongs to
            // StartRun, then posStart, then camera point 6.
            if (PathParam.cameraMoving != null && PathParam.stateCameraMoving == CameraState.StartRun)
            {
                pos = PathParam.cameraMoving.GetPosition(0);
            }
            else if (PathParam.posStart != null)
            {
                pos = PathParam.posStart.position;
            }
            else
            {
                pos = camObject.CameraPoints[6].transform.position;
            }
        }

        //use default cam6
        else
        {
            pos = camObject.CameraPoints[6].transform.position;
        }


        var target = GamePlay.Instance.GetCenterHorse();
        // The coefficient scales with how full the field is: count / HORSE_MAX_COUNT is clamped to
        // 0.65..1. For example, half the maximum horses gives 0.5, which clamps to 0.65, so coef =
        // 4.75 * 0.65 = 3.0875; a full field gives 4.75. The FOV is computed once, from the final
        // position.
        var fov = GetFovByCoef(from: target.Position, to: pos, coef: 4.75f * Mathf.Clamp( (float)GamePlay.Instance.Horses.Count/Define.HORSE_MAX_COUNT, 0.65f, 1 ) );
            iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", pos,
                                                            "time", 7,
                                                            "onUpdate", (Action<object>)((newX) =>
                                                            {
                                                                Camera.main.transform.LookAt(target.Position);
                                                                // This Lerp runs on every tween update, so the FOV
                                                                // approaches the target value gradually and need not
                                                                // reach it by the end.
                                                                Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fov, Time.deltaTime * 1.5f);
                                                            }),
                                                            "onComplete", (Action)(() =>
                                                            {
                                                                // Snaps to the exact point on completion in case the
                                                                // tween stopped short.
                                                                Camera.main.gameObject.transform.position = pos;
                                                            })));
    }
    /// <summary>
    /// Returns the corner the lead horse must approach before the camera cuts to state. The state
    /// index is clamped into both arrays, so an index past the end uses the last element; for
    /// example, index 9 with 7 corners picks corner 6. Station params can replace the corner
    /// through GetCorner.
    /// </summary>
    private Transform GetCornerToNextStation(CameraState state)
    {
        CamStationParams param = null;
        int index = (int)state;
        int i = Mathf.Clamp(index, 0, camObject.CameraPoints.Length - 1);
        param = camObject.CameraPoints[i].GetComponent<CamStationParams>();

        int j = Mathf.Clamp(index, 0, camObject.CornerPoints.Length - 1);
        Transform result = camObject.CornerPoints[j].transform;
        if (param != null)
        {
            result = param.GetCorner(result, PathParam);
        }
        return result;

    }

    /// <summary>
    /// Returns the camera point for state, or the position chosen by that station's params through
    /// GetStation when the point has a CamStationParams.
    /// </summary>
    private Transform GetStationOfState(CameraState state)
    {
        CamStationParams param = null;
        int i = (int)state;
        if (i >= 0 && i < camObject.CameraPoints.Length)
            param = camObject.CameraPoints[(int)state].GetComponent<CamStationParams>();

        Transform station = camObject.CameraPoints[(int)state].transform;
        if (param != null)
        {
            station = param.GetStation(PathParam);
        }
        return station;
    }

    /// <summary>
    /// Scans the zoom points for the first one within distanceDetect of the lead horse that is not
    /// already active. That point starts a timer taken from times. While the timer runs, the FOV
    /// eases toward fovs for the active point at speed 0.5. The points, times and fovs arrays are
    /// indexed in parallel.
    /// </summary>
    private void AdjustZoom(ParamsAdvance paramZoom)
    {
        for (int i = 0; i < paramZoom.points.Length; i++)
        {
            if (Vector3.Distance(paramZoom.points[i].position, GamePlay.Instance.GetFirseHorse().Position) < distanceDetect
                && curIdxAdvance != i)
            {
                curIdxAdvance = i;
                timeZoom = paramZoom.times[i];
                break;
            }
        }

        if (timeZoom > 0)
        {
            float newFOV = paramZoom.fovs[curIdxAdvance];
            AdjustFov(targetLookAt, newFOV, 0.5f);
            Debug.Log("zoom " + curIdxAdvance + " -> " + newFOV);
        }
    }

    public void Update()
    {
        // While paused, every timer below is frozen as well.
        if (GameManager.isPausing) return;

        timeCount += Time.deltaTime;
        timeZoom -= Time.deltaTime;
        // These counters keep falling below zero without limit; only their sign is ever tested.
        delayRotate -= Time.deltaTime;

        switch (currentState)
        {
            case CameraState.None:
                break;

            case CameraState.StartRun:

                // StartRun waits delayTime seconds (5 when it is unset) before checking corners,
                // and 2 seconds before applying zoom, whose base FOV defaults to 1.5.
                float delay = PathParam != null && PathParam.delayTime > 0 ? PathParam.delayTime : 5;
                if (timeCount > delay)
                {
                    CheckToSwitchCam();
                }
                if (timeCount > 2)
                {
                    UpdateZoom(ParamAdvance, PathParam != null && PathParam.fov > 0 ? PathParam.fov : 1.5f);
                }

                break;
            case CameraState.pos1:
            case CameraState.pos2:
            case CameraState.pos3:
            case CameraState.pos4:
            case CameraState.pos5:
            case CameraState.pos6:

                if (camStationParams != null)
                {
                    // Zoom window measured from station entry. For example, startZoom 3 and
                    // timeZoom 2 apply the station zoom from 3 s to 5 s; outside that window the
                    // normal zoom runs, held back while delayRotate is positive.
                    if (camStationParams.startZoom >= 0 && timeCount>= camStationParams.startZoom
                        && timeCount <= (camStationParams.startZoom + camStationParams.timeZoom))
                    {
                        AdjustFov(targetLookAt, camStationParams.zoom);
                        if(camStationParams.timeLookCenter > 0)
                        {
                            // Passing the state as the turn id means the center look starts once,
                            // even though the window covers many frames.
                            LookAtCenter(camStationParams.timeLookCenter, (int)currentState);
                        }
                    }
                    else
                    {
                        var param = ParamZoomByState;
                        if (param == null)
                            param = ParamAdvance;
                        if(delayRotate <= 0)
                        UpdateZoom(param, camStationParams.fov);
                    }
                }
                else
                {
                    UpdateZoom(ParamAdvance, 1.5f);
                }

                // Station params can return a larger step so the camera skips stations; the next
                // state is plain integer arithmetic on the enum.
                var step = 1;
                if (camStationParams != null)
                {
                    step = camStationParams.GetNextStep(currentState, CameraModel.Instance.pathParam);
                }

                // Cuts when the lead horse nears the next station's corner. SwitchCam can still
                // refuse the cut through CanGoToState, and then the state stays unchanged.
                if (CanJumpNextStation((CameraState)((int)currentState + step), GamePlay.Instance.GetFirseHorse()))
                {
                    SwitchCam((CameraState)((int)currentState + step));
                }


                break;
            case CameraState.posEnd:
                {
                    // Eases the line distance toward twice HORSE_DISTANCE a little on each frame.
                    GameManager.LineDistance = Mathf.Lerp(GameManager.LineDistance, Define.HORSE_DISTANCE * 2, Time.deltaTime);

                    HorseBase firstHorse = GamePlay.Instance.GetFirseHorse();

                    float distance = Vector3.Distance(Goal.transform.position, firstHorse.Position);

                    // Three bands by straight-line distance to the goal: under 20 cuts to Goal,
                    // under DISTANCE_LAST_BEFORE_GOAL is the approach, and anything farther is
                    // treated as the straight.
                    if (distance < 20)
                    {
                        SwitchCam(CameraState.Goal);
                    }
                    else if (distance < camModel.DISTANCE_LAST_BEFORE_GOAL)
                    {
                        // This test uses remaining race distance, not the straight-line distance
                        // above. ChangeState does not reset timeCount, so StartRun's delay check
                        // passes at once on the next frame.
                        if (DataManager.raceDistance - firstHorse.horseMovingDistance > camModel.DISTANCE_LAST_CORNER)
                        {//truoc khi loa phat tin ve dich, don nhan se quay lai thanh StartRun
                            ChangeState(CameraState.StartRun);
                        }
                        else
                        {//gan toi dich, loa chua phat tin ve dich
                            AdjustFov(targetLookAt, 2f, 1);
                        }
                        camModel.forwardLookAt = Mathf.Lerp(camModel.forwardLookAt, 0, Time.deltaTime * 1);
                    }
                    else
                    {
                        //ve thang
                        speedLook = SpeedState.Fast;
                        AdjustFov(targetLookAt, 1.5f);
                        camModel.forwardLookAt = Mathf.Lerp(camModel.forwardLookAt, 2, Time.deltaTime * 1);

                        // RateZoom is raised by 1 on each frame while it is at or below 1.
                        if (RateZoom <= 1)
                        {
                            RateZoom += 1;
                        }
                    }
                }
                break;

            case CameraState.Goal:

                // Clears the target once the view center lies within 0.5 units of the goal on the
                // horizontal plane, or once the followed horse has covered the full race distance.
                // With the target null, LookAt stops and the camera holds still.
                if (Goal != null)
                {
                    // Using the camera-to-goal distance as depth gives the point on the view's
                    // center ray at the goal's depth; its height is then dropped.
                    var targetCenter = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Vector3.Distance(Camera.main.transform.position, Goal.transform.position)));
                    Vector2 center = new Vector2(targetCenter.x, targetCenter.z);
                    Vector2 goal = new Vector2(Goal.transform.position.x, Goal.transform.position.z);

                    if (Vector2.Distance(center, goal) < 0.5f)
                    {
                        Debug.Log("goal is center");
                        targetLookAt = null;
                    }
                    else
                    {
                        if (targetLookAt != null && targetLookAt.GetComponent<HorseObject>() != null)
                        {
                            var horseScript = targetLookAt.GetComponent<HorseObject>().horseScript;
                            if (horseScript.horseMovingDistance >= DataManager.raceDistance)
                            {
                                Debug.Log("target reached goal");
                                targetLookAt = null;
                            }
                        }

                    }
                }
                break;
            case CameraState.Victory:
                // After half a second, eases the FOV toward the aspect-corrected value 0.25 at
                // speed 8.
                if (timeCount > 0.5f)
                {
                    var fov = CoefByAspect(0.25f);
                    AdjustFov(targetLookAt, fov, 8);
                }
                break;
            case CameraState.Result:
                speedLook = SpeedState.Medium;
                camObject.DisableFog();
                break;
            case CameraState.Replay:
                // These offsets are written every frame during a replay; soil tracks raise the
                // look point by 4.
                if (DataManager.groundType == PathParams.GroundType.Soil)
                {
                    camModel.forwardLookAt = 0;
                    camModel.topExtra = 4;
                }
                else
                {
                    camModel.forwardLookAt = 0;
                    camModel.topExtra = 0;
                }
                speedLook = SpeedState.Fast;
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// When the path names stateAfterStart, only that state is tested, using the current
    /// distanceDetect, and the switch is forced past CanGoToState. Otherwise pos1 through pos6 and
    /// then posEnd are tried in order, and the first match wins. Each CanJumpNextStation call can
    /// overwrite distanceDetect along the way. posEnd also requires the remaining race distance to
    /// be below DISTANCE_LAST_BEFORE_GOAL.
    /// </summary>
    private void CheckToSwitchCam()
    {
        var firstHorse = GamePlay.Instance.GetFirseHorse();

        if (PathParam != null && PathParam.stateAfterStart != CameraState.None)
        {
            if (Vector3.Distance(GetCornerToNextStation(PathParam.stateAfterStart).position, firstHorse.Position) < distanceDetect)
            {
                SwitchCam(PathParam.stateAfterStart, true);
            }
        }
        else if (CanJumpNextStation(CameraState.pos1, firstHorse))
        {
            SwitchCam(CameraState.pos1);
        }
        else if (CanJumpNextStation(CameraState.pos2, firstHorse))
        {
            SwitchCam(CameraState.pos2);
        }
        else if (CanJumpNextStation(CameraState.pos3, firstHorse))
        {
            SwitchCam(CameraState.pos3);

        }
        else if (CanJumpNextStation(CameraState.pos4, firstHorse))
        {
            SwitchCam(CameraState.pos4);
        }
        else if (CanJumpNextStation(CameraState.pos5, firstHorse))
        {
            SwitchCam(CameraState.pos5);
        }
        else if (CanJumpNextStation(CameraState.pos6, firstHorse))
        {
            SwitchCam(CameraState.pos6);
        }
        else if (CanJumpNextStation(CameraState.posEnd, firstHorse)
            && DataManager.raceDistance - firstHorse.horseMovingDistance < camModel.DISTANCE_LAST_BEFORE_GOAL)
        {
            SwitchCam(CameraState.posEnd);
        }
    }

    /// <summary>
    /// Besides answering, this stores the target station's distanceDetect in the shared field,
    /// which later checks also read.
    /// </summary>
    private bool CanJumpNextStation(CameraState state, HorseBase firstHorse)
    {
        Transform cornerStart = GetCornerToNextStation(state);
        int index = (int)state;
        if (index >= 0 && index < camObject.CameraPoints.Length)
        {
            CamStationParams param = camObject.CameraPoints[(int)state].GetComponent<CamStationParams>();
            if (param != null)
            {
                distanceDetect = param.distanceDetect;
            }
        }

        return Vector3.Distance(cornerStart.position, firstHorse.Position) < distanceDetect;
    }

    /// <summary>
    /// A running zoom-point timer takes priority; the given base FOV is applied only once timeZoom
    /// has run out.
    /// </summary>
    private void UpdateZoom(ParamsAdvance param, float fov)
    {
        if (param != null)
        {
            AdjustZoom(param);
        }

        if (timeZoom <= 0)
        {
            AdjustFov(targetLookAt, fov);
        }
    }



    /// <summary>
    /// LateUpdate runs after every Update in the frame, so it aims at horse positions already moved
    /// for this frame. It does nothing before the race reaches Start or when there are no horses.
    /// </summary>
    private void LateUpdate()
    {
        if (GamePlay.Instance.CurrentState < GameState.Start) return;
        if (GamePlay.Instance.Horses.Count == 0) return;

        UpdateTarget();
    }

    /// <summary>
    /// First frames the preview camera around the field, then chooses targetLookAt according to the
    /// menu option, and finally rotates the main camera toward it.
    /// </summary>
    private void UpdateTarget()
    {
        if (camObject.camPreview.enabled == true && currentState != CameraState.None)
        {
            var posFirstHorse = GamePlay.Instance.GetLastHorse().Position;
            // posFirstHorse holds the last horse's position; origin is the midpoint between the
            // last and first horses.
            Vector3 origin = (GamePlay.Instance.GetFirseHorse().Position - posFirstHorse) / 2 + posFirstHorse;

            if (currentState != CameraState.Result)
            {
                var distance = Vector3.Distance(GamePlay.Instance.GetFirseHorse().Position, posFirstHorse);

                // FOV = CoefFov2 * spread / distance, with the spread clamped to 25..45. For
                // example, a spread of 60 counts as 45 and a spread of 10 counts as 25; dividing
                // by the camera's distance keeps the field a similar size on screen.
                camObject.camPreview.fieldOfView = CoefFov2 * Mathf.Clamp(distance, 25, 45) / Vector3.Distance(origin, camObject.camPreview.transform.position);

                // Past the standard spread, the aim point slides toward the leader by 0.5 + excess
                // * 0.0025 / aspect. For example, an excess of 40 with aspect 2 gives 0.55 of the
                // way from the last horse.
                if (distance > camModel.DISTANCE_STANDARD_CAMERA_PREVIEW)
                {
                    origin = (GamePlay.Instance.GetFirseHorse().Position - posFirstHorse)
                        * (0.5f + (distance - camModel.DISTANCE_STANDARD_CAMERA_PREVIEW) * 0.0025f/ Camera.main.aspect) +posFirstHorse;
                    
                }
                camObject.camPreview.transform.LookAt(origin + new Vector3(0, GetTopLookAt(), 0));
            }
            else
            {
                if (GamePlay.Instance.Results.Count > 0)
                {
                    // Aims the preview 2 units above the winner, the horse whose number is first
                    // in Results. The third argument is used as the slerp damping.
                    SmootLookAt(camObject.camPreview, GamePlay.Instance.GetHorseByNumber(GamePlay.Instance.Results[0]).Position
                                                                + new Vector3(0, 2, 0), camModel.FOV_CAMERA_PREVIEW * Camera.main.aspect);
                }
                else
                {
                    SmootLookAt(camObject.camPreview, GamePlay.Instance.GetFirseHorse().Position
                                                                + new Vector3(0, 2, 0), camModel.FOV_CAMERA_PREVIEW * Camera.main.aspect);
                }

                camObject.camPreview.fieldOfView = CoefFov / Vector3.Distance(origin, camObject.camPreview.transform.position);
            }






        }

        if (MenuGamePlayManager.Instance.SelectionOption == MenuGamePlayManager.OptionState.AutoCamera)
        {
            // A positive rank set by MoveNextFocus overrides commentary. From Replay onward the
            // target is kept; these comparisons rely on the enum's ordering.
            if (camModel.CurHorseRankFocus > 0)
            {
                if (CurrentState < CameraState.Replay)
                    targetLookAt = GameBase.Instance.GetHorseByRank(camModel.CurHorseRankFocus).gameObject;
                LookAt(targetLookAt);
            }
            else
            {
                //duổi 1 khoang cuối thì quay về nhân vật    

                var firstHorse = GameBase.Instance.GetFirseHorse();
                // Near the finish, the camera follows the leader.
                if (DataManager.raceDistance - firstHorse.horseMovingDistance < camModel.DISTANCE_LAST_BEFORE_GOAL)
                {
                    if (CurrentState < CameraState.Replay)
                    {
                        targetLookAt = firstHorse.gameObject;
                        speedLook = SpeedState.Medium;
                    }
                    LookAt(targetLookAt);
                }
                else
                {
                    //quyết định nhân vật cam nhìn theo comment

                    if (GameModel.Instance.commentaries != null && GameModel.Instance.commentaries.Count > 0)
                    {

                        var firHorse = GameBase.Instance.GetFirseHorse();

                        // A gate_no of 0 means the leader; any other value is a horse number.
                        int idxCom = CommentaryManager.Instance.GetCurIndexByRealTime();
                        if (idxCom >= 0)
                        {
                            Commentary commen = GameModel.Instance.commentaries[idxCom];
                            if (commen.gate_no == 0)
                            {
                                targetLookAt = firHorse.gameObject;
                                _curTargetNumber = firHorse.horseNumber;
                            }
                            else
                            {
                                // The camera switches only when the named horse differs from the
                                // current target by more than 2 units of race distance.
                                // _curTargetNumber is updated either way, so a horse that was not
                                // switched to is not tried again until the commentary names
                                // another horse.
                                if (commen.gate_no != _curTargetNumber)
                                {
                                    _curTargetNumber = commen.gate_no;
                                    var nextHorse = GameBase.Instance.GetHorseByNumber(_curTargetNumber);
                                    if (targetLookAt == null)
                                    {
                                        speedLook = SpeedState.VerySlow;
                                        targetLookAt = nextHorse.gameObject;
                                    }
                                    else if (Math.Abs(nextHorse.horseMovingDistance - targetLookAt.GetComponent<HorseObject>().horseScript.horseMovingDistance) > 2f)
                                    {
                                        speedLook = SpeedState.VerySlow;
                                        targetLookAt = nextHorse.gameObject;
                                    }
                                }
                                else
                                {
                                    //wait slow here
                                    speedLook = SpeedState.Slow;
                                }
                            }
                        }
                        else
                        {
                            if (targetLookAt == null)
                            {
                                targetLookAt = firHorse.gameObject;
                                _curTargetNumber = firHorse.horseNumber;
                            }
                        }
                    }
                    else
                    {
                        // Without commentary the camera follows the leader, except in Goal, where
                        // the target Update cleared stays null.
                        if (CurrentState != CameraState.Goal)
                        {
                            var firHorse = GameBase.Instance.GetFirseHorse();
                            targetLookAt = firHorse.gameObject;
                        }
                    }
                }
            }
        }
        else if (MenuGamePlayManager.Instance.SelectionOption == MenuGamePlayManager.OptionState.AlwaysPlayer)
        {
            // Follows the horse whose id matches the player's horse.
            if (CurrentState < CameraState.Replay)
                targetLookAt = GamePlay.Instance.GetHorseById(GameModel.Instance.horsePlayer.horse_id).gameObject;
        }
        else if (MenuGamePlayManager.Instance.SelectionOption == MenuGamePlayManager.OptionState.AlwaysFirst)
        {

            if (CurrentState < CameraState.Replay)
                targetLookAt = GamePlay.Instance.GetFirseHorse().gameObject;
        }

        if (GamePlay.Instance.CurrentState >= GameState.Start)
        {
            LookAt(targetLookAt);
        }
    }


    /// <summary>
    /// Aim point = target + target's forward * forwardLookAt + an upward offset from GetTopLookAt.
    /// For example, forwardLookAt 2 aims 2 units ahead of the horse. The call does nothing while
    /// smoothing is off, a center look is running, or delayRotate is still positive.
    /// </summary>
    private void LookAt(GameObject target)
    {
        if (target != null && needSmooth == true && !isLookingCenter && delayRotate<=0)
        {
            int speed = (int)speedLook;
            SmootLookAt(target.transform.position + targetLookAt.transform.forward * camModel.forwardLookAt + new Vector3(0, GetTopLookAt(), 0), speed);
        }
    }

    /// <summary>
    /// A station whose params have need set is always allowed. Otherwise the state must appear in
    /// PathParam.states; with no path, or with no states list, the answer is false.
    /// </summary>
    private bool CanGoToState(CamStationParams station, CameraState state)
    {
        if (station == null || station.need == false)
        {
            //don't use param station, read state from pathParam
            if (PathParam != null)
            {
                if (PathParam.states != null && PathParam.states.Contains(state))
                {
                    return true;
                }
            }
        }
        else
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Sets the state without any of SwitchCam's side effects: the camera is not moved and
    /// timeCount is not reset.
    /// </summary>
    private void ChangeState(CameraState state)
    {
        currentState = state;
    }

    public void SwitchCam(CameraState state)
    {
        SwitchCam(state, false);
    }

    /// <summary>
    /// force skips both the CanGoToState check and the jumpNextStation redirect.
    /// </summary>
    public void SwitchCam(CameraState state, bool force)
    {
        int i = (int)state;
        // States whose value indexes CameraPoints are treated as camera stations; any other state
        // is handled by the switch in the else branch.
        if (i >= 0 && i < camObject.CameraPoints.Length)
        {
            camStationParams = camObject.CameraPoints[(int)state].GetComponent<CamStationParams>();
            Transform station = GetStationOfState(state);

            if (!force)
            {
                // A refused switch returns before currentState and timeCount are updated, so the
                // caller can try the same switch again on the next frame.
                if (!CanGoToState(camStationParams, state))
                    return;

                // Recurses into the next state, so a run of stations flagged jumpNextStation is
                // passed over. The redirect only applies to states below posEnd.
                if (camStationParams != null && camStationParams.jumpNextStation && state < CameraState.posEnd)
                {
                    SwitchCam(state + 1);
                    return;
                }
            }

            if (state == CameraState.posEnd)
            {

                // Entering posEnd hides the radar and horse icons when they are enabled.
                if (MenuGamePlayManager.Instance.ShowMap)
                {
                    RadaManager.Instance.gameObject.SetActive(false);
                    RadaManager.Instance.LapseObject.SetActive(false);
                }


                if (MenuGamePlayManager.Instance.ShowIconHorse)
                {
                    HorseIconManager.Instance.gameObject.SetActive(false);
                }


            }

            // Stops the previous mover before repositioning so it does not drag the camera away
            // from the new station.
            if (_cameraMovingIMoveCurrent != null)
            {
                _cameraMovingIMoveCurrent.Stop();
                camModel.forwardLookAt = camModel.baseForwardlookAt;
            }

            // Position priority: path posEnd or the station for posEnd, then the path's own moving
            // camera, then a per-state mover, then the station point.
            if (state == CameraState.posEnd)
            {
                if (PathParam != null && PathParam.posEnd != null)
                {
                    Camera.main.transform.position = PathParam.posEnd.position;
                }
                else
                {
                    Camera.main.transform.position = station.position;
                }
            }
            else if (PathParam != null && PathParam.stateCameraMoving == state && PathParam.cameraMoving != null)
            {
                Camera.main.transform.position = PathParam.cameraMoving.GetPosition(0);

            }
            else
            {
                if (PathParam != null)
                {
                    _cameraMovingIMoveCurrent = PathParam.GetIMoveFromCameraState(state);

                }
                else
                {
                    _cameraMovingIMoveCurrent = null;
                    _cameraMovingStateCurrent = CameraState.None;
                }



                if (_cameraMovingIMoveCurrent != null)
                {
                    //move cam
                    Camera.main.transform.position = _cameraMovingIMoveCurrent.GetPosition(0);
                    _cameraMovingStateCurrent = state;

                }
                else
                {
                    Camera.main.transform.position = station.position;
                }
            }

            // Aims immediately, without smoothing, so the cut lands already facing the action.
            if (targetLookAt != null)
            {
                Camera.main.transform.LookAt(targetLookAt.transform.position + new Vector3(0, camModel.topExtra, 0));
            }
            else
            {
                Camera.main.transform.LookAt(GameBase.Instance.GetFirseHorse().Position + new Vector3(0, camModel.topExtra, 0));
            }
            if (camStationParams != null)
                AdjustFov(targetLookAt, camStationParams.fov, 1, false);

            if (camStationParams != null)
            {
                if (PathParam != null && !PathParam.useDefaultZoom)
                {
                    ParamAdvance = camStationParams.GetComponent<ParamsAdvance>();
                }

                // A positive delayRotate makes the camera face along the station's forward and
                // hold that direction for the given number of seconds.
                delayRotate = camStationParams.delayRotate;
                if (delayRotate > 0)
                {
                    Camera.main.transform.forward = station.forward;
                }

                //force look at target
                if (camStationParams.targetLook != null)
                {
                    Camera.main.transform.LookAt(camStationParams.targetLook);
                }

            }
        }
        else
        {
            switch (state)
            {
                case CameraState.None:

                    break;
                case CameraState.StartGame:

                    break;
                // Resets to the pre-race view: smoothing off, camera tweened to its start point,
                // focus cleared, and the preview camera returned to its origin and hidden.
                case CameraState.Waiting:
                    needSmooth = false;

                    SetupStartPosition();

                    targetLookAt = null;
                    camModel.CurHorseRankFocus = 0;
                    camObject.camPreview.targetTexture = null;
                    camObject.camPreview.transform.position = cam2origin;
                    camObject.camPreview.enabled = false;

                    break;
                case CameraState.StartRun:
                    camModel.forwardLookAt = camModel.baseForwardlookAt;
                    needSmooth = true;

                    // The preview is shown after the path's delay through a coroutine.
                    if (PathParam != null && PathParam.autoDisplayCameraPreview)
                    {
                        StartCoroutine(ShowCamOverView(delay: PathParam.delayDisplayCameraPreview));
                    }

                    break;
                case CameraState.Goal:
                    // In portrait, each horse's saved state gets an offset of 5; in landscape it
                    // gets 0.
                    int offset = (Screen.width < Screen.height) ? 5 : 0;
                    SaveCurrentState(offset);
                    break;
                case CameraState.Replay:
                case CameraState.ReplaySlow:
                    // The replay FOV is scaled by aspect, 4.5 for slow replay and 6.5 otherwise.
                    // Both replay states start from camera point 6 facing the goal.
                    Camera.main.fieldOfView = CoefByAspect(state == CameraState.ReplaySlow ? 4.5f : 6.5f);
                    Camera.main.transform.position = camObject.CameraPoints[6].transform.position;
                    Camera.main.transform.LookAt(Goal.transform);

                    needSmooth = false;

                    break;
                case CameraState.Result:
                    // Restores normal time before the result board is shown.
                    Time.timeScale = 1;
                    EboardManager.Instance.ShowResultIno();
                    LookResultBoard();
                    break;
                case CameraState.Victory:
                    ShowWinner();
                    break;
            }
        }

        // Reached by both branches unless the index branch returned early; it records the state
        // and restarts the per-state timer.
        currentState = state;
        timeCount = 0;
        Debug.Log(state.ToString());

        // The path's moving camera runs only while its own state is current. forwardLookAt is 0
        // while a mover carries the camera and is restored otherwise.
        if (PathParam != null && PathParam.cameraMoving != null)
        {
            if (PathParam.stateCameraMoving == currentState)
            {
                PathParam.cameraMoving.SetMover(Camera.main.gameObject);
                camModel.forwardLookAt = 0;
            }
            else
            {
                PathParam.cameraMoving.Stop();
                camModel.forwardLookAt = camModel.baseForwardlookAt;
            }
        }

        if (PathParam != null && _cameraMovingIMoveCurrent != null && _cameraMovingStateCurrent == currentState)
        {
            _cameraMovingIMoveCurrent.SetMover(Camera.main.gameObject);
            camModel.forwardLookAt = 0;
        }

    }

    /// <summary>
    /// Places the main camera 100 units in front of the result board and lets the preview camera
    /// render into GoalInfo's texture over the full rect.
    /// </summary>
    private void LookResultBoard()
    {
        Camera.main.transform.position = camObject.resultBoard.transform.position - camObject.resultBoard.transform.forward.normalized * 100;
        camObject.camPreview.transform.position = Camera.main.transform.position;
        camObject.camPreview.enabled = true;

        camObject.camPreview.targetTexture = GoalInfo.Instance.renderTexture;
        camObject.camPreview.rect = new Rect(0, 0, 1, 1);
        targetLookAt = null;
        needSmooth = false;

        Camera.main.transform.LookAt(camObject.resultBoard.transform);
        Vector3 localscale = camObject.resultBoard.transform.localScale;
        // Multiplies local scales up the parent chain to estimate the board's world scale, then
        // uses half its height. For example, a combined y scale of 2 gives size 1 and a FOV of 11
        // adjusted by aspect.
        for (Transform parent = camObject.resultBoard.transform.parent; parent != null; parent = parent.parent)
        {
            localscale = Vector3.Scale(localscale, parent.localScale);
        }
        float size = localscale.y / 2;

        Camera.main.fieldOfView = CoefByAspect(11 * size);
    }

    IEnumerator ShowCamOverView(float delay)
    {
        yield return new WaitForSeconds(delay);

        camObject.ShowCameraOverView(true);
    }

    /// <summary>
    /// Checks the turn before forwarding with no rank range, which makes the look span the first
    /// and last horses.
    /// </summary>
    protected void LookAtCenter(float time, int turn)
    {
        if (turn == turnLookCenter) return;

        LookAtCenter(time, turn, null);
    }

    /// <summary>
    /// Tweens a dummy value from 0 to time over time seconds, used purely as a timer. Each update
    /// slerps toward the midpoint of the two horses, pushed ahead along the leader's forward and
    /// raised by topExtra. The horses are chosen once at the start, and isLookingCenter clears when
    /// the tween completes.
    /// </summary>
    protected void LookAtCenter(float time, int turn, int[] range)
    {
        if (turn == turnLookCenter) return;

        turnLookCenter = turn;
        isLookingCenter = true;



        HorseBase[] horses = new HorseBase[2] { range == null ? GameBase.Instance.GetFirseHorse() : GameBase.Instance.GetHorseByRank(range[0]),
                                                range == null ? GamePlay.Instance.GetLastHorse() : GameBase.Instance.GetHorseByRank(range[1]) };

        iTween.ValueTo(Camera.main.gameObject, iTween.Hash("from", 0,
                                                            "to", time,
                                                            "time", time,
                                                            "onUpdate", (Action<object>)((newX) =>
                                                            {
                                                                int speed = (int)speedLook;
                                                                SmootLookAt(GetCenterPoint(horses) + GamePlay.Instance.GetFirseHorse().Forward * camModel.forwardLookAt
                                                                                                + new Vector3(0, camModel.topExtra, 0), speed);
                                                            }),
                                                            "onComplete", (Action)(() =>
                                                            {
                                                                isLookingCenter = false;
                                                            })));
        Debug.Log("Look center");
    }

    /// <summary>
    /// Midpoint of range[0] and range[1]; the array must hold at least two horses.
    /// </summary>
    protected Vector3 GetCenterPoint(HorseBase[] range)
    {
        Vector3 last = range[1].Position;
        Vector3 origin = (range[0].Position - last) / 2 + last;
        return origin;
    }

    /// <summary>
    /// Cuts to the winner camera position aiming at the winner. The FOV is 7 / aspect, and
    /// forwardLookAt 5 makes later LookAt calls aim 5 units ahead.
    /// </summary>
    void ShowWinner()
    {
        needSmooth = true;
        Time.timeScale = 1;

        Camera.main.transform.position = CameraObject.Instance.WinnerPosCamera;
        targetLookAt = GamePlay.Instance.GetHorseByNumber(GamePlay.Instance.Results[0]).gameObject;
        Camera.main.transform.LookAt(targetLookAt.transform);
        Camera.main.fieldOfView = 7 / Camera.main.aspect;
        camModel.forwardLookAt = 5;
        camModel.topExtra = 2.15f;
    }

    private void SmootLookAt(Vector3 target, float damping)
    {
        SmootLookAt(Camera.main, target, damping);
    }

    /// <summary>
    /// Slerps by deltaTime * damping of the remaining angle. For example, damping 5 at 60 fps moves
    /// about 0.083 of the way per frame; once the product reaches 1, the camera snaps to the
    /// target.
    /// </summary>
    private void SmootLookAt(Camera cam, Vector3 target, float damping)
    {
        Quaternion rotation = Quaternion.LookRotation(target - cam.transform.position);
        cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, rotation, Time.deltaTime * damping);
    }

    private void SaveCurrentState(float offset)
    {
        foreach (var horse in GamePlay.Instance.Horses)
        {
            horse.SaveCurrentState(offset);
        }
    }

    /// <summary>
    /// Stops every iTween and any center look, jumps to camera point 6, then requests posEnd
    /// without force, so CanGoToState can refuse it. Afterwards it aims at the leader with
    /// smoothing on.
    /// </summary>
    public void GoDigest()
    {
        iTween.Stop();
        isLookingCenter = false;
        iTween.MoveTo(Camera.main.gameObject, camObject.CameraPoints[6].transform.position, 0);
        SwitchCam(CameraState.posEnd);
        targetLookAt = GameBase.Instance.GetFirseHorse().gameObject;
        Camera.main.transform.LookAt(GameBase.Instance.GetFirseHorse().Position + new Vector3(0, camModel.topExtra, 0));
        needSmooth = true;

    }
    /// <summary>
    /// Returns 0 without a target. Otherwise it starts at 1 and grows by fractions of the running
    /// result. For example, an enabled preview with rect height 0.25 gives 1 + 1 * 1.0 = 2;
    /// portrait race info with rate 0.2 then adds 2 * 0.45, giving 2.9.
    /// </summary>
    private float GetTopLookAt()
    {
        if (targetLookAt == null) return 0;

        float result = 1;
        if (camObject.camPreview.enabled)
        {
            result = result + (result * (0.75f + camObject.camPreview.rect.height));
        }

        if (MenuGamePlayManager.Instance.ShowRaceInfo)
        {
            if (Screen.width < Screen.height)
            {
                result = result + (result * (0.25f + RaceInfoInGamePlayManager.Instance.GetHeightRateOnScreenPorttrait()));
            }
        }

        return result;
    }

    /// <summary>
    /// Point on the view's center ray at the same distance from the camera as target.
    /// </summary>
    private Vector3 GetCenterByTarget(GameObject target)
    {
        Vector3 center = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Vector3.Distance(Camera.main.transform.position, target.transform.position)));
        return center;
    }

    /// <summary>
    /// Multiplies in landscape and divides in portrait, so similar values come out either way. For
    /// example, 0.25 with aspect 1.78 gives 0.445, and 0.25 with aspect 0.5625 gives about 0.444.
    /// </summary>
    private float CoefByAspect(float value)
    {
        if (Screen.width > Screen.height)
        {
            return value * Camera.main.aspect;
        }
        else
        {
            return value / Camera.main.aspect;
        }
    }

    public CameraState CurrentState
    {
        get { return currentState; }
    }
    /// <summary>
    /// Cycles the focused rank through 1..horse count and wraps. From 0 it goes to 1; with 8
    /// horses, 8 wraps back to 1.
    /// </summary>
    public void MoveNextFocus()
    {
        int focus = camModel.CurHorseRankFocus + 1;
        if (focus > GameBase.Instance.Horses.Count)
            focus = 1;
        camModel.CurHorseRankFocus = focus;
    }

    public int GetCurHorseFocusing()
    {
        return camModel.CurHorseRankFocus;
    }

    /// <summary>
    /// Rank 0 hands target choice back to the automatic rules in UpdateTarget.
    /// </summary>
    public void ResetSwipeToMove()
    {
        camModel.CurHorseRankFocus = 0;
    }

    /// <summary>
    /// FOV is inversely proportional to distance: doubling the distance between the two points
    /// halves the result.
    /// </summary>
    public float GetFovByCoef(Vector3 from, Vector3 to, float coef)
    {
        return coef * CoefFov / Vector3.Distance(from, to);
    }
}
