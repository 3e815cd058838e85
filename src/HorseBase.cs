/*
 * Simulates one race horse along precomputed paths. Per-second speeds derived from race data
 * advance it along the main path until it passes raceDistance plus ExtraDistance; after that it
 * runs a time-based walk along the extra path until racingTime2 seconds have passed. Each Move
 * call runs the animation state machine when autoAnimation is set, advances distance and
 * timeCount, and starts sideways lane changes by predicting collisions with horses found through
 * GameBase queries. It then grounds the position with a downward raycast. The lane is held twice,
 * as horseLine (lane number) and offsetRight (world offset), and the two are advanced together.
 * SetObject must come before any member that touches horseObject, and InitPosStart sets the ground
 * layer mask used by SetGroundPosition.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class HorseBase
{
    /// <summary>
    /// Converts animation clip frame counts into seconds for animationTime; for example, 22 frames
    /// gives 22/30 ≈ 0.733 s.
    /// </summary>
    private const int FPS = 30;

    public HorseObject horseObject;
    public HorseResultData horseData;

    public GameObject gameObject;
    public int horseId;
    /// <summary>
    /// Distance per second for each whole second of the run, indexed by truncated timeCount;
    /// CalculateSpeeds replaces these defaults.
    /// </summary>
    public float[] horseSpeeds = new float[] { 1, 1, 1 };
    public int currentRanking = 1;
    public int horseNumber;
    /// <summary>
    /// Lane number as a float, where lane 1 sits at zero sideways offset; it takes fractional
    /// values during a lane change.
    /// </summary>
    public float horseLine;
    /// <summary>
    /// Lane at which the current sideways move stops; compared through GetLineOffset against
    /// offsetRight.
    /// </summary>
    public float targetLine;
    /// <summary>
    /// Distance covered on the main path; dividing it by the path length gives the path fraction
    /// passed to GetPointOnPath.
    /// </summary>
    public float horseMovingDistance;
    public float horseSpeed = 1;
    private int speedIndex = -1;
    public GameObject dirtyEffect;
    public bool isStopGame;
    /// <summary>
    /// Despite its name, this holds seconds spent on the extra path, which Move2 divides by
    /// racingTime2 to get the path fraction.
    /// </summary>
    private float horseMovingPercent2;
    public bool isMoveInside;
    public bool isMoveToRightLine;
    /// <summary>
    /// Sideways world distance from lane 1; when settled it equals (horseLine - 1) * LineDistance,
    /// and Move1 clamps it to the range 0 to GetLineOffset(20).
    /// </summary>
    private float offsetRight;
    /// <summary>
    /// Multiplier for sideways speed: 0.75 for ordinary lane changes and 1.5 when giving way in
    /// IsNeedRunAway.
    /// </summary>
    private float rightSpeed = 0.75f;
    /// <summary>
    /// Size and sign of the lane step in progress; 0 means no lane change is under way, and only
    /// then does Move1 look for a new one.
    /// </summary>
    private float moveDirect;
    private float savedMovingPercent;
    private float savedTimeCount;
    private float timeCount;
    /// <summary>
    /// Seconds needed to walk the whole extra path after the goal.
    /// </summary>
    private float racingTime2 = 26.5f;
    private int[] racePlayDatas;
    /// <summary>
    /// Base wait in seconds between push animations.
    /// </summary>
    private float timeBetweenPushs = 1;

    /// <summary>
    /// A value of -1 means not captured yet; Move1 records the lane near TimeDigest, otherwise Jump
    /// computes it from the goal rank.
    /// </summary>
    private float lineDigest = -1;
    private float offsetDigest = -1;
    /// <summary>
    /// Ensures gameControl.OnGoal fires once per run.
    /// </summary>
    private bool switchMove;
    /// <summary>
    /// Side on which lanes extend: true adds Right * offsetRight to the path point, false subtracts
    /// it.
    /// </summary>
    private bool focusLeft = true;

    public bool autoAnimation = true;
    private HorseAnimationState animationState;
    /// <summary>
    /// Countdown in seconds that holds the current animation state before UpdateAnimation may move
    /// on; it is decreased by Time.deltaTime.
    /// </summary>
    private float animationTime;
    private float lastPushTime;

    //for collision, find out interactive horse
    private HorseBase horseInteractive;

    //pre-compute to jump
    private float movingDistanceDigest;

    /// <summary>
    /// Stays 0 until InitPosStart sets it to the Ground layer bit, so ground raycasts before that
    /// hit no layer.
    /// </summary>
    private int layerMask;

    private GameBase gameControl;

    /// <summary>
    /// Lane and ranking start at the gate number; for example, gate 3 gives horseLine 3 and
    /// offsetRight = 2 * LineDistance.
    /// </summary>
    public HorseBase(GameBase game, HorseResultData horseEntity)
    {
        gameControl = game;
        horseData = horseEntity;
        horseId = horseEntity.horse_id;
        horseNumber = horseData.gate_no;
        horseLine = horseData.gate_no;
        this.targetLine = this.horseLine;

        currentRanking = horseNumber;

        offsetRight = GetLineOffset(horseLine);

        // Random.Range with ints returns 6 to 9, and 40 divided by an int is integer division, so
        // the result is 6, 5, 5 or 4 seconds.
        timeBetweenPushs = 40 / UnityEngine.Random.Range(6, 10);
    }

    private Animation Anim { get { return horseObject.Anim; } }

    /// <summary>
    /// Stops or resumes the clip named after the stored animationState.
    /// </summary>
    public void Pause(bool pause)
    {
        if (pause)
        {
            Anim.Stop(animationState.ToString());
        }
        else
            Anim.Play(animationState.ToString());
    }

    /// <summary>
    /// Links the view and this script both ways; Anim, Position, Forward and Right all read
    /// horseObject, so this must run first.
    /// </summary>
    public void SetObject(HorseObject obj)
    {
        gameObject = obj.gameObject;
        this.horseObject = obj;
        horseObject.horseScript = this;

        gameObject.name = "Horse" + horseNumber;
        horseObject.UpdateSkin(horseData);
        UpdateNumber();
        Debug.Log("anim ----------------------------" + Anim);
    }

    public void SetFrame(int frame)
    {
        UpdateJockey(frame);
    }

    /// <summary>
    /// Places the horse on the start line for its lane. When the selection path does not follow the
    /// common drift, the side is flipped and the lane order reversed, so horse 1 gets lane
    /// HORSE_MAX_COUNT.
    /// </summary>
    public void InitPosStart()
    {
        this.horseLine = horseNumber;
        if (GameBase.Instance != null)
        {
            focusLeft = PathManager.Instance.focusLeft;
            PathParams selectionPath = PathManager.Instance.SelectionPath;
            if (selectionPath != null && !selectionPath.driftFollowCommon)
            {
                focusLeft = !focusLeft;
                horseLine = Define.HORSE_MAX_COUNT - horseNumber + 1;
            }
        }

        // Forward is set before Right is read below, because Right comes from the transform's
        // orientation.
        Forward = PathManager.pathMain.Direction;
        var posStart = PathManager.pathMain.GetPointOnPath(0);
        if (focusLeft)
            posStart += Right * (GameManager.LineDistance * (horseLine - 1));
        else
            posStart -= Right * (GameManager.LineDistance * (horseLine - 1));
        Position = posStart;
        // The mask must be set before SetGroundPosition raycasts on the next call.
        layerMask = 1 << LayerMask.NameToLayer("Ground");

        SetGroundPosition(posStart);

        // Resets lane target, ranking and all run progress, so the horse can be restarted from the
        // line.
        this.targetLine = horseLine;
        currentRanking = horseNumber;
        offsetRight = GetLineOffset(horseLine);

        horseMovingDistance = 0;
        horseMovingPercent2 = 0;
        timeCount = 0;
        isStopGame = false;
        switchMove = false;
        autoAnimation = true;
    }

    /// <summary>
    /// Returns one fixed resource path with no random choice.
    /// </summary>
    public string RandomPrefab()
    {
        return string.Format("Prefabs/Horse/HorsePlayer");
    }

    /// <summary>
    /// Uses a playback speed derived from the current horseSpeed through AniSpeed.
    /// </summary>
    public void ChangeAnimation(HorseAnimationState state)
    {
        ChangeAnimation(state, AniSpeed());
    }

    /// <summary>
    /// Stores the state and sets clip speed: idle becomes one of three random idle clips at
    /// 0.65–0.95, run and push clips get 1.25 × speed, others 1.05 × speed. For example, horseSpeed
    /// 20 gives AniSpeed ≈ 1.21 and run_low at ≈ 1.52.
    /// </summary>
    public void ChangeAnimation(HorseAnimationState state, float speed)
    {
        // Stored first so the idle case below can overwrite it with the chosen variant, which is
        // the name then played.
        this.animationState = state;
        switch (state)
        {
            case HorseAnimationState.idle:
                int raw = UnityEngine.Random.Range(0, 3);
                switch (raw)
                {
                    case 0: animationState = HorseAnimationState.idle_1; break;
                    case 1: animationState = HorseAnimationState.idle_2; break;
                    case 2: animationState = HorseAnimationState.idle_3; break;
                }
                Anim[animationState.ToString()].speed = UnityEngine.Random.Range(0.65f, 0.95f);
                break;
            case HorseAnimationState.run_normal_high:
            case HorseAnimationState.run_low:
            case HorseAnimationState.push1:
            case HorseAnimationState.push2:
                Anim[animationState.ToString()].speed = 1.25f * speed;
                break;
            default:
                Anim[animationState.ToString()].speed = 1.05f * speed;
                break;
        }

        Anim.Play(animationState.ToString());
    }

    /// <summary>
    /// Starts the win sequence when leading, 0 to 50 units before raceDistance, more than 3 units
    /// ahead of rank 2, and no countdown is pending.
    /// </summary>
    private bool CheckVictory()
    {
        if (this.currentRanking == 1
            && DataManager.raceDistance - this.horseMovingDistance < 50 && DataManager.raceDistance - this.horseMovingDistance > 0
            && horseMovingDistance - GameBase.Instance.GetHorseByRank(2).horseMovingDistance > 3
            && this.animationTime <= 0)
        {
            this.animationTime = 22f / FPS;
            ChangeAnimation(HorseAnimationState.before_win);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Steps the animation state machine once per frame. Path curvature is measured as the
    /// horizontal angle between a short chord at the current fraction and one 0.005 further ahead:
    /// 2.5° or more starts a turn clip, and below 2° ends it.
    /// </summary>
    private void UpdateAnimation()
    {
        if (this.animationTime > 0)
            this.animationTime -= UnityEngine.Time.deltaTime;

        // The fraction here uses raceDistance alone, while Move1 divides by raceDistance plus
        // ExtraDistance.
        var v1 = this.horseMovingDistance / DataManager.raceDistance;

        var dir1 = PathManager.pathMain.GetPointOnPath(v1 + .001f) - PathManager.pathMain.GetPointOnPath(v1);
        var dir2 = PathManager.pathMain.GetPointOnPath(v1 + .006f) - PathManager.pathMain.GetPointOnPath(v1 + .005f);
        // Flattens both chords, so slopes do not count as turning.
        dir1.y = dir2.y = 0;
        var angle = (Vector3.Angle(dir1, dir2));

        switch (this.animationState)
        {
            case HorseAnimationState.idle:
            case HorseAnimationState.idle_1:
            case HorseAnimationState.idle_2:
            case HorseAnimationState.idle_3:
                ChangeAnimation(HorseAnimationState.start_run);

                // 0.167 s is about 5 frames of start_run before StartRun picks a gallop.
                this.animationTime = 0.167f;
                break;
            case HorseAnimationState.start_run:
                if (this.animationTime <= 0)
                    StartRun();
                break;
            case HorseAnimationState.run_normal_high:
            case HorseAnimationState.run_quick_hand_high:
                // Requires more than 10% of the race to have passed, so early path curvature does
                // not trigger a turn.
                if (angle >= 2.5f
                    && v1 > 0.1f
                    && this.animationTime <= 0)
                {
                    animationTime = 22f / FPS;
                    ChangeAnimation(focusLeft ? HorseAnimationState.before_turn_left_high : HorseAnimationState.before_turn_right_high);
                    return;
                }
                else if (this.horseMovingDistance > (DataManager.raceDistance) - 500
                  && this.horseMovingDistance < (DataManager.raceDistance))
                {
                    this.animationTime = 11f / FPS;
                    ChangeAnimation(HorseAnimationState.run_high_to_low);
                }
                // Once the countdown has run below zero, it is reset to 0.5 s, so the ≤ 0 checks
                // above pass at most every half second.
                if (animationTime < 0)
                    animationTime = 15f / FPS;
                break;
            case HorseAnimationState.run_high_to_low:
                if (this.animationTime <= 0)
                {
                    this.animationTime = 11f / FPS;
                    ChangeAnimation(HorseAnimationState.run_low);
                }
                break;
            case HorseAnimationState.run_low:
                if (angle >= 2.5f
                    && v1 > 0.1f
                    && this.animationTime <= 0)
                {
                    animationTime = 22f / FPS;
                    ChangeAnimation(focusLeft ? HorseAnimationState.before_turn_left_low : HorseAnimationState.before_turn_right_low);
                    return;
                }
                else if (this.horseMovingDistance > (DataManager.raceDistance) - 350 * UnityEngine.Random.Range(1f, 1.1f) && this.horseMovingDistance < (DataManager.raceDistance))
                {
                    // Only horses ranked better than the last four may push here; with 12 horses
                    // that means ranks 1–7.
                    if (this.currentRanking < GameBase.Instance.Horses.Count - 4)
                    {
                        // The required gap grows with rank: Lerp(0.5, rank, 0.25) gives 0.625 for
                        // rank 1 and 1.625 for rank 5, each multiplied by timeBetweenPushs.
                        if ((this.horseMovingDistance < DataManager.raceDistance - 50) &&
                            (UnityEngine.Time.timeSinceLevelLoad - this.lastPushTime) > this.timeBetweenPushs * UnityEngine.Mathf.Lerp(.5f, this.currentRanking, .25f)
                            && this.animationTime <= 0)
                        {
                            animationTime = 33f / FPS;
                            lastPushTime = Time.timeSinceLevelLoad;
                            ChangeAnimation(HorseAnimationState.push1);
                            return;
                        }
                    }
                }
                else if (this.horseMovingDistance > (DataManager.raceDistance) - 500
                  && (UnityEngine.Time.timeSinceLevelLoad - this.lastPushTime) > this.timeBetweenPushs
                  && this.horseMovingDistance < (DataManager.raceDistance)
                  && this.animationTime <= 0)
                {
                    this.animationTime = 67f / FPS;
                    lastPushTime = UnityEngine.Time.timeSinceLevelLoad;
                    ChangeAnimation(HorseAnimationState.push2);
                    return;
                }
                if (animationTime < 0)
                    animationTime = 15f / FPS;
                break;
            case HorseAnimationState.push1:
                // push1 runs for 33 frames and then chains into push2 for 69 frames.
                if (this.animationTime <= 0)
                {
                    animationTime = 69f / FPS;
                    ChangeAnimation(HorseAnimationState.push2);
                }
                break;
            case HorseAnimationState.push2:
                // Within 350 units of the finish, the horse stays in push2 and does not return to
                // run_low.
                if (this.animationTime <= 0
                    && this.horseMovingDistance < (DataManager.raceDistance) - 350)
                    ChangeAnimation(HorseAnimationState.run_low);
                break;
            case HorseAnimationState.before_turn_left_high:
            case HorseAnimationState.before_turn_right_high:
                if (this.animationTime <= 0)
                {
                    animationTime = 0;
                    ChangeAnimation(focusLeft ? HorseAnimationState.turn_left_high : HorseAnimationState.turn_right_high);
                }
                break;
            case HorseAnimationState.before_turn_left_low:
            case HorseAnimationState.before_turn_right_low:
                if (this.animationTime <= 0)
                {
                    animationTime = 0;
                    ChangeAnimation(focusLeft ? HorseAnimationState.turn_left_low : HorseAnimationState.turn_right_low);
                }
                break;
            case HorseAnimationState.turn_left_high:
            case HorseAnimationState.turn_right_high:
                // Exiting below 2° while entry needs 2.5° keeps a bend of about 2° from toggling
                // every frame.
                if (angle < 2)
                {
                    animationTime = 22f / FPS;
                    ChangeAnimation(focusLeft ? HorseAnimationState.after_turn_left_high : HorseAnimationState.after_turn_right_high);
                }
                break;
            case HorseAnimationState.turn_left_low:
            case HorseAnimationState.turn_right_low:
                if (angle < 2)
                {
                    animationTime = 22f / FPS;
                    ChangeAnimation(focusLeft ? HorseAnimationState.after_turn_left_low : HorseAnimationState.after_turn_right_low);
                }
                break;
            case HorseAnimationState.after_turn_left_high:
            case HorseAnimationState.after_turn_right_high:
            case HorseAnimationState.after_turn_left_low:
            case HorseAnimationState.after_turn_right_low:
                if (this.animationTime <= 0)
                {
                    animationTime = 0;
                    // After a high turn the horse picks one of the two high gallops at random;
                    // after a low turn it goes back to run_low.
                    bool isHigh = animationState == HorseAnimationState.after_turn_left_high
                        || animationState == HorseAnimationState.after_turn_right_high;
                    ChangeAnimation(!isHigh ? HorseAnimationState.run_low :
                        UnityEngine.Random.Range(0, 2) == 0 ? HorseAnimationState.run_normal_high : HorseAnimationState.run_quick_hand_high);
                }

                break;
            case HorseAnimationState.before_win:
                if (this.animationTime <= 0)
                {
                    // The win sequence lasts 22, 44 and 34 frames, then returns to run_low.
                    this.animationTime = 44f / FPS;
                    ChangeAnimation(HorseAnimationState.win);
                }
                break;
            case HorseAnimationState.win:
                if (this.animationTime <= 0)
                {
                    this.animationTime = 34f / FPS;
                    ChangeAnimation(HorseAnimationState.after_win);
                }
                break;
            case HorseAnimationState.after_win:
                if (this.animationTime <= 0)
                {
                    this.animationTime = 0;
                    ChangeAnimation(HorseAnimationState.run_low);
                }
                break;
        }
    }

    /// <summary>
    /// Scales the clip to ground speed: 16.5 gives 1.0, 10 gives 0.61 clamped up to 0.95, and 30
    /// gives 1.82 clamped down to 1.40.
    /// </summary>
    private float AniSpeed()
    {
        float vel = this.horseSpeed / 16.5f;
        return UnityEngine.Mathf.Clamp(vel, 0.95f, 1.40f);
    }

    public void UpdateRank(int rank)
    {
        this.currentRanking = rank;
    }

    private void UpdateSpeed()
    {
        // For example, timeCount 2.7 gives index 2; past the end of the array, the last speed is
        // kept.
        speedIndex = (int)Math.Truncate(timeCount);
        if (speedIndex > horseSpeeds.Length - 1)
            speedIndex = horseSpeeds.Length - 1;
        horseSpeed = horseSpeeds[speedIndex];
    }

    /// <summary>
    /// Each frame runs animation, then follows the main path while distance is below raceDistance +
    /// ExtraDistance, and switches to Move2 afterward. timeCount advances only on the main path, so
    /// speed lookup stops at the goal.
    /// </summary>
    public void Move(float deltaTime)
    {
        if (autoAnimation)
            UpdateAnimation();

        if (DataManager.raceDistance + PathManager.pathMain.ExtraDistance - this.horseMovingDistance > 0)
        {
            timeCount += deltaTime;
            Move1(deltaTime);
        }
        else
        {
            if (!switchMove)
            {
                switchMove = true;
                gameControl.OnGoal(this);
            }
            Move2(deltaTime);
        }

        if (DataManager.groundType == PathParams.GroundType.Soil)
            GenDirtyEffect(deltaTime);    
    }

    /// <summary>
    /// Advances distance by deltaTime × horseSpeed and applies sideways motion. The first check
    /// that passes, in the order right, left, run away, then move inside, starts a lane change.
    /// Offset and lane then advance together, and the horse is placed on the path at its offset.
    /// </summary>
    private void Move1(float deltaTime)
    {
        float totalDistance = DataManager.raceDistance + PathManager.pathMain.ExtraDistance;
        UpdateSpeed();
        horseMovingDistance += deltaTime * horseSpeed;

        //xu ly di chuyen ngang
        if (moveDirect == 0)
        {
            if (IsNeedMoveToRightLine())
            {
                rightSpeed = .75f;
                isMoveToRightLine = true;
                isMoveInside = false;
                moveDirect = .5f;
                // When a colliding horse was found, the target is half a lane outside that horse's
                // lane rather than this horse's own.
                if (this.horseInteractive == null)
                    this.targetLine = horseLine + moveDirect;
                else
                    this.targetLine = horseInteractive.horseLine + moveDirect;
            }
            else if (IsNeedMoveToLeftLine())
            {
                rightSpeed = .75f;
                isMoveToRightLine = false;
                isMoveInside = true;
                // Lane 1 has no room further inside, so the move turns into a 0.75-lane step
                // outward.
                if (horseLine > 1)
                    moveDirect = -.25f;
                else
                {
                    moveDirect = .75f;
                    isMoveToRightLine = true;
                    isMoveInside = false;
                }
                this.targetLine = horseLine + moveDirect;
            }
            else if (IsNeedRunAway())
            {
                rightSpeed = 1.5f;
                isMoveToRightLine = true;
                isMoveInside = false;
                moveDirect = .5f;
                if (this.horseInteractive == null)
                    this.targetLine = horseLine + moveDirect;
                else
                    this.targetLine = horseInteractive.horseLine + moveDirect;
            }
            else if (horseMovingDistance < DataManager.raceDistance - 300 && CanMoveInside(.5f))
            {
                rightSpeed = .75f;
                isMoveInside = true;
                isMoveToRightLine = false;
                moveDirect = -.5f;
                this.targetLine = horseLine + moveDirect;
            }
        }
        else
        {
            //neu move sang trai, gap ngua khac thi quay ve
            if (this.isMoveInside && HasHorsesMovingOverLine(this.horseLine))
            {
                // Leaves horseLine fractional where the move stopped; the next frame may choose a
                // new move from there.
                isMoveInside = false;
                moveDirect = 0;
            }
        }

        // Offset grows in world units and the lane by the same amount divided by LineDistance; for
        // example, dt 0.1, rightSpeed 0.75 and moveDirect 0.5 add 0.0375 to offsetRight.
        offsetRight += deltaTime * rightSpeed * moveDirect;
        horseLine += deltaTime * rightSpeed * moveDirect / GameManager.LineDistance;
        if (offsetRight < 0)
            offsetRight = 0;

        if (offsetRight > GetLineOffset(20))
            offsetRight = GetLineOffset(20);

        // The move ends once the offset reaches or passes the target offset in its direction. The
        // lane snaps to the target rounded to one decimal, while the offset only eases toward it
        // by a Time.deltaTime fraction.
        if (isMoveInside && offsetRight <= GetLineOffset(this.targetLine)
            || isMoveToRightLine && offsetRight >= GetLineOffset(this.targetLine))
        {
            moveDirect = 0;
            horseLine = (float)Math.Round(this.targetLine, 1);
            offsetRight = Mathf.Lerp(offsetRight, GetLineOffset(this.targetLine), Time.deltaTime);
            isMoveInside = false;
            isMoveToRightLine = false;
            this.horseInteractive = null;
        }

        var v1 = horseMovingDistance / totalDistance;
        var posOnPath = PathManager.pathMain.GetPointOnPath(v1);
        // Past 95% of the path, the previous facing is kept.
        if (v1 <= 0.95f)
            Forward = PathManager.pathMain.GetPointOnPath(v1 + 0.005f) - posOnPath;

        if (focusLeft)
            posOnPath += Right * offsetRight;
        else
            posOnPath -= Right * offsetRight;

        SetGroundPosition(posOnPath);

        // Records the lane and offset once, on the first frame within 0.25 s of TimeDigest, for
        // Jump to reuse.
        if (Mathf.Abs(timeCount - GameBase.Instance.TimeDigest) < 0.25f && lineDigest == -1)
        {
            lineDigest = horseLine;
            offsetDigest = offsetRight;
        }
    }

    /// <summary>
    /// Walks the extra path by time; for example, 13.25 s of 26.5 puts the horse halfway. Facing
    /// updates only after 2.5 s and outside replay, and once time runs out isStopGame is set and
    /// the last position holds.
    /// </summary>
    private void Move2(float deltaTime)
    {
        //xu ly run away
        this.horseMovingPercent2 += deltaTime;
        if (this.horseMovingPercent2 <= this.racingTime2)
        {
            var posOnPath = PathManager.pathExtra.GetPointOnPath(this.horseMovingPercent2 / this.racingTime2);

            if (CameraControl.Instance.CurrentState != CameraState.Replay && this.horseMovingPercent2 > 2.5f)
                Forward = PathManager.pathExtra.GetPointOnPath(this.horseMovingPercent2 / this.racingTime2 + 0.005f) - posOnPath;

            if (focusLeft)
                posOnPath += Right * offsetRight;
            else
                posOnPath -= Right * offsetRight;

            SetGroundPosition(posOnPath);
        }
        else
        {
            isStopGame = true;
        }
    }

    private bool CanMoveInside(float target)
    {
        // For a 0.5-lane step the horse must be at lane 1.5 or higher, and no other lane move may
        // be in progress.
        if (horseLine - target < 1 || this.isMoveInside || this.isMoveToRightLine)
            return false;

        // Checks horses on the destination lane that are further inside than this horse, with a 2
        // s prediction.
        var horses = GameBase.Instance.GetHorsesByLine(horseLine - target).FindAll(o => o.horseLine < this.horseLine);
        bool flag = true;
        foreach (var o in horses)
            if (this.PredictCollide(this, o, 2))
            {
                return false;
            }
        return flag;
    }

    /// <summary>
    /// Looks for horses ahead that are not already moving outward and are predicted within 2.5
    /// units over 3 s; the first one found is kept so Move1 can aim half a lane outside it.
    /// </summary>
    private bool IsNeedMoveToRightLine()
    {
        var horses = GameBase.Instance.GetHorsesByLeftLine(horseLine).FindAll(o => !o.Equals(this) && !o.isMoveToRightLine && o.horseMovingDistance > horseMovingDistance);
        horseInteractive = null;
        foreach (var o in horses)
            if (PredictCollide(this, o, 3))
            {
                this.horseInteractive = o;
                return true;
            }
        return false;
    }

    /// <summary>
    /// Same check against horses found by GetHorsesByRightLine, including ones already moving; lane
    /// 1 or a move in progress rules it out.
    /// </summary>
    private bool IsNeedMoveToLeftLine()
    {
        if (horseLine <= 1 || this.isMoveToRightLine || this.isMoveInside)
            return false;
        horseInteractive = null;
        var horses = GameBase.Instance.GetHorsesByRightLine(horseLine).FindAll(o => !o.Equals(this) && o.horseMovingDistance > horseMovingDistance);
        foreach (var o in horses)
            if (PredictCollide(this, o, 3))
            {
                this.horseInteractive = o;
                return true;
            }
        return false;
    }

    private bool IsNeedRunAway()
    {
        // Finds horses further inside that are moving outward toward this lane; a predicted close
        // approach within 2 s makes this horse step out faster.
        var horses = GameBase.Instance.GetHorsesByTargetLine(horseLine).FindAll(o => !o.Equals(this) && o.isMoveToRightLine && o.horseLine < this.horseLine);
        horseInteractive = null;
        foreach (var o in horses)
            if (PredictCollide(o, this, 2))
            {
                horseInteractive = o;
                return true;
            }
        return false;
    }

    /// <summary>
    /// A null or empty result both count as no horse.
    /// </summary>
    private bool HasHorsesMovingOverLine(float horseLine)
    {
        var horses = GameBase.Instance.HasHorsesMovingOverLine(horseLine);
        if (horses != null && horses.Count > 0)
            return true;
        return false;
    }

    //Thuat toan du doan kha nang xay ra va cham
    private bool PredictCollide(HorseBase horse1, HorseBase horse2, float timePredict)
    {
        // Projects both horses' distances forward from this horse's timeCount in 1 s steps, the
        // last step possibly shorter, splitting a step at a whole-second mark where speed changes.
        // For example, from 2.4 the first step adds speed[2]×0.6 + speed[3]×0.4. A gap under 2.5
        // units counts as a collision.
        float startTime, endTime, secondMark, prevVel1, prevVel2, curVel1, curVel2;
        float dist1 = 0, dist2 = 0;

        endTime = timeCount;
        curVel1 = horse1.horseSpeed;
        curVel2 = horse2.horseSpeed;

        while (timePredict > 0)
        {
            float len = 1;
            if (timePredict < 1)
                len = timePredict;

            timePredict -= 1;
            prevVel1 = curVel1;
            prevVel2 = curVel2;
            startTime = endTime;
            endTime += len;
            secondMark = (float)Math.Truncate(endTime);
            // When the second mark is past either horse's speed array, that step adds no distance.
            if ((int)secondMark < horse1.horseSpeeds.Length && (int)secondMark < horse2.horseSpeeds.Length)
                if (secondMark > startTime)
                {
                    curVel1 = horse1.horseSpeeds[(int)secondMark];
                    curVel2 = horse2.horseSpeeds[(int)secondMark];
                    dist1 += prevVel1 * (secondMark - startTime) + (endTime - secondMark) * curVel1;
                    dist2 += prevVel2 * (secondMark - startTime) + (endTime - secondMark) * curVel2;
                }
                else
                {
                    dist1 += prevVel1 * (endTime - startTime);
                    dist2 += prevVel2 * (endTime - startTime);
                }
        }
        dist1 += horse1.horseMovingDistance;
        dist2 += horse2.horseMovingDistance;
        return Mathf.Abs(dist2 - dist1) < 2.5f;
    }

    /// <summary>
    /// Creates the dust effect once, behind and slightly above the horse, then cycles it visible
    /// for 2.5 s and hidden for 0.1 s.
    /// </summary>
    public void GenDirtyEffect(float deltaTime)
    {
        if (dirtyEffect == null)
        {
            dirtyEffect = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Dust_Storm", true)) as GameObject;
            dirtyEffect.transform.parent = horseObject.gameObject.transform;
            dirtyEffect.transform.localPosition = new Vector3(0, .3f, -2f);
            this.showDirtyCountdown = 2.5f;
        }
        if (this.showDirtyCountdown > 0)
        {
            this.showDirtyCountdown -= deltaTime;
            if (this.showDirtyCountdown <= 0)
            {
                dirtyEffect.SetActive(false);
                this.hideDirtyCountdown = .1f;
            }

        }

        if (this.hideDirtyCountdown > 0)
        {
            this.hideDirtyCountdown -= deltaTime;
            if (this.hideDirtyCountdown <= 0)
            {
                dirtyEffect.SetActive(true);
                this.showDirtyCountdown = 2.5f;
            }
        }
    }

    private float showDirtyCountdown = 0, hideDirtyCountdown = 0;

    #region --------------------------------------Pos & Forward & Right

    public Vector3 Position
    {
        set
        {
            horseObject.transform.position = value;
        }

        get
        {
            return horseObject.transform.position;
        }
    }

    public Vector3 Forward
    {
        set { horseObject.transform.forward = value; }
        get { return horseObject.transform.forward; }
    }

    public Vector3 Right
    {
        get
        {
            return horseObject.transform.right;
        }
    }

    /// <summary>
    /// Casts down up to 100 units from the given point and, on a Ground hit, lifts y to 0.01 above
    /// it; without a hit the given y is used unchanged.
    /// </summary>
    public void SetGroundPosition(Vector3 pos)
    {
        RaycastHit hit;
        var length = 100;
        if (Physics.Raycast(pos, -Vector3.up, out hit, length, layerMask))
        {
            pos.y = hit.point.y + 0.01f;
        }
        Position = pos;
    }

    /// <summary>
    /// Lane 1 gives 0 and lane 3 gives 2 × LineDistance; fractional lanes map linearly.
    /// </summary>
    public float GetLineOffset(float line)
    {
        return (line - 1) * GameManager.LineDistance;
    }
    #endregion
    /// <summary>
    /// race_data holds cumulative distances per second scaled by 100, so [0, 1650, 3400] gives
    /// speeds [16.5, 17.5]. It then precomputes the distance at TimeDigest for Jump: 1.5 gives 16.5
    /// + 17.5 × 0.5 = 25.25. At least two entries are needed.
    /// </summary>
    public void CalculateSpeeds(List<int> race_data)
    {
        horseSpeeds = new float[race_data.Count - 1];

        for (int i = 0; i < horseSpeeds.Length; i++)
        {
            int dist1 = race_data[i];
            int dist2 = race_data[i + 1];
            horseSpeeds[i] = (dist2 - dist1) / 100f;
        }

        var timeDigest = GameBase.Instance.TimeDigest;
        speedIndex = (int)Math.Truncate(timeDigest);
        if (speedIndex > horseSpeeds.Length - 1)
            speedIndex = horseSpeeds.Length - 1;

        movingDistanceDigest = Convert.ToInt32(race_data[speedIndex]) / 100f + horseSpeeds[speedIndex] * (timeDigest - speedIndex);
    }

    public void SaveCurrentState(float offset)
    {
        // Stores distance plus the given offset and the time, for StartReplay to restore.
        this.savedMovingPercent = this.horseMovingDistance + offset;
        this.savedTimeCount = timeCount;
    }

    /// <summary>
    /// A positive posReplay places the horse that many units before raceDistance; otherwise the
    /// saved state is restored. The replay then begins with the extra-path timer cleared.
    /// </summary>
    public void StartReplay(float posReplay)
    {
        if (posReplay > 0)
        {
            horseMovingDistance = DataManager.raceDistance - posReplay;
        }
        else
            horseMovingDistance = this.savedMovingPercent;
        horseMovingPercent2 = 0;
        timeCount = this.savedTimeCount;

        var posOnPath = PathManager.pathMain.GetPointOnPath(horseMovingDistance / DataManager.raceDistance);
        Forward = PathManager.pathMain.GetPointOnPath(horseMovingDistance / DataManager.raceDistance + 0.005f) - posOnPath;
        posOnPath += horseObject.transform.right * (focusLeft ? offsetRight : -offsetRight);
        Position = posOnPath;

        animationState = HorseAnimationState.run_normal_high;
        // Sets the clip speed by lowercased name without playing it.
        Anim[(animationState.ToString().ToLower())].speed = 1.05f;

        isStopGame = true;
    }

    public void ShowHeadPoint(bool show, Color color)
    {
        horseObject.ShowHeadPoint(show, color);
    }

    private void UpdateJockey(int frame)
    {
        // The frame number is shifted down by one before the colour lookup.
        this.horseObject.UpdateJockeyHelmet(Utils.GetColorByFrame(frame - 1));
        horseObject.UpdateJockey(this.horseData);
    }

    private void UpdateNumber()
    {
        horseObject.UpdateBackCotton();
        horseObject.UpdateNumber(horseNumber);
    }

    public void ShowName(bool show)
    {
        if (show)
        {
            var child = this.horseObject.transform.FindChild("Text1");
            child.GetComponent<TextMesh>().text = horseData.name;
            // Points the text along the camera-to-horse direction.
            child.transform.forward = (this.horseObject.transform.position - Camera.main.transform.position).normalized;
        }
        else
            this.horseObject.transform.FindChild("Text1").GetComponent<TextMesh>().text = string.Empty;
    }

    /// <summary>
    /// Skips to nextTime using the distance CalculateSpeeds computed for TimeDigest. Without a
    /// recorded lane, rank 1 takes lane 1 and other ranks start half a lane outside the previous
    /// goal rank's horse. It then scans lanes 1.0, 1.5, 2.0 and so on for the first one with no
    /// horse within 4 units.
    /// </summary>
    public void Jump(float nextTime)
    {
        this.timeCount = nextTime;
        this.horseMovingDistance = movingDistanceDigest;
        moveDirect = 0;

        bool overlap = false;
        if (lineDigest == -1)
        {
            if (horseData.goal_rank == 1)
                lineDigest = 1;
            else
            {
                HorseBase last = GameBase.Instance.GetHorseByGoalRank(horseData.goal_rank - 1);
                lineDigest = last.horseLine + .5f;
                for (int i = 1; i < this.horseData.goal_rank; i++)
                {
                    float target = .5f * i + .5f;
                    // This is an exact float match; lanes settled by Move1 are rounded to one
                    // decimal, so they usually equal these half-lane values.
                    var horses = GameBase.Instance.Horses.FindAll(o => o.horseLine == target);
                    overlap = false;
                    if (horses != null)
                    {
                        foreach (var o in horses)
                            if (Mathf.Abs(o.horseMovingDistance - horseMovingDistance) < 4f)
                            {
                                overlap = true;
                            }
                        if (!overlap)
                        {
                            lineDigest = target;
                            break;
                        }
                    }
                }

            }

            offsetDigest = GetLineOffset(lineDigest);
            Debug.Log(horseNumber + ": rank " + horseData.goal_rank + "->" + lineDigest);
        }
        horseLine = lineDigest;
        targetLine = horseLine;
        offsetRight = offsetDigest;
        StartRun();
        // Moving with zero time places the horse at its new lane and distance without advancing
        // it.
        Move1(0);
    }

    private void StartRun()
    {
        // Picks one of three gallop clips at random.
        var raw = UnityEngine.Random.Range(0, 3);
        switch (raw)
        {
            case 0: ChangeAnimation(HorseAnimationState.run_low); break;
            case 1: ChangeAnimation(HorseAnimationState.run_normal_high); break;
            case 2: ChangeAnimation(HorseAnimationState.run_quick_hand_high); break;
        }
    }
}
