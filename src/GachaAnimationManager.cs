/*
 * Plays a gacha reveal scene. It loads a horse model for each result, picks a result animation
 * from the reward rank and rank-up count, and removes itself when that animation ends. Show must
 * run first: it moves the object, calls GachaResultSetting to load the horses and set grType, and
 * hides the UI root. The public animation methods then drive the horses, gate, camera and cut-in,
 * and the horse speed changes rely on HorseAnimationSet having stored the playing states. Update
 * polls the animator every frame and calls Hide once the result state for the current grType and
 * rankUp has finished; a double tap also calls Hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaAnimationManager : MonoBehaviour
{
    /// <summary>
    /// Local result bands. GachaResultSetting maps both RANKS.UR and RANKS.SCR onto UR.
    /// </summary>
    public enum GachaResultType
    {
        N,
        R,
        SR,
        UR
    };

    /// <summary>
    /// Sets the size of horseAnimArr and nowPlayingHorseAnim, and HorseAnimationSet clamps
    /// gachaRenNum to it.
    /// </summary>
    private const int MAX_HORSE = 10;

    [SerializeField]
    private Animator gachaAnimator;
    [SerializeField]
    private ModelLoader gateModel;
    [SerializeField]
    private ModelLoader roadModel;
    [SerializeField]
    private Texture mainRoadTexture;
    [SerializeField]
    private GameObject[] horseObjectPosArr;
    [SerializeField]
    private GameObject supperHorse;

    private Animation[] horseAnimArr = new Animation[MAX_HORSE];

    /// <summary>
    /// Holds the states started by HorseAnimationSet, so the cut-in methods can change their speed
    /// while they play.
    /// </summary>
    private AnimationState[] nowPlayingHorseAnim = new AnimationState[MAX_HORSE];

    private int gachaRenNum;

    private int gachaRealityNum;

    /// <summary>
    /// Selects the result animation variant. The N and R branches handle 0, 1 and 2, while SR
    /// treats every nonzero value alike.
    /// </summary>
    private int rankUp;

    private GachaResultType grType;

    private event System.Action onHideGachaAnimation;
    public void SetHideEvent(System.Action onHideEvent)
    {
        // Handlers accumulate with +=, so calling SetHideEvent twice makes both run when Hide
        // fires.
        onHideGachaAnimation += onHideEvent;
    }
    public int GachaRenNum
    {
        get
        {
            return gachaRenNum;
        }
        set
        {
            gachaRenNum = value;
        }
    }

    public int GachaRealityNum
    {
        get
        {
            return gachaRealityNum;
        }
        set
        {
            gachaRealityNum = value;
        }
    }

    public int RankUp
    {
        get
        {
            return rankUp;
        }
        set
        {
            rankUp = value;
        }
    }


    public Animation[] HorseAnimationArray
    {
        get
        {
            return horseAnimArr;
        }
    }

    private void GachaResultSetting()
    {

        List<HorseEntity> gachaResultHorseEntityList = GachaManagerNew.Instance.GetListHorseResult;

        // Sorts by master in descending order (y is compared with x), so the highest master lands
        // in slot 0, the supperHorse position.
        gachaResultHorseEntityList.Sort(
        (x, y) =>
        {
            return y.master.CompareTo(x.master);
        }
        );


        // Slot 0 is always supperHorse. A multi pull adds every horseObjectPosArr entry after it
        // and a single pull only the first, which gives a single pull two slots.
        List<GameObject> objectTransformPos = new List<GameObject>();
        objectTransformPos.Add(supperHorse);
        if (gachaRenNum > 1)
        {
            objectTransformPos.AddRange(horseObjectPosArr);
        }
        else
        {
            objectTransformPos.Add(horseObjectPosArr[0]);
        }

        if (gachaResultHorseEntityList.Count > objectTransformPos.Count)
        {
            Debug.LogWarning("number of horse Data more is more than 10, please confirm with server");
        }

        // Loads each result horse under its slot's transform and stores its Animation at the same
        // index for HorseAnimationSet.
        for (int id = 0; id < gachaResultHorseEntityList.Count; id++)
        {
            HorseObject horseObject = HorseLoader.LoadHorsePlayer(objectTransformPos[id].transform);
            Animation horseObjectAnim = horseObject.GetComponentInChildren<Animation>();
            horseAnimArr[id] = horseObjectAnim;
            horseObject.UpdateSkin(gachaResultHorseEntityList[id]);
            horseObject.UpdateJockey(gachaResultHorseEntityList[id]);
        }

        // Reads gachaRealityNum as a RANKS value. SCR shares the UR animations, and any unlisted
        // value falls back to N.
        switch ((RANKS)gachaRealityNum)
        {
            case RANKS.N:
                grType = GachaResultType.N;
                break;

            case RANKS.R:
                grType = GachaResultType.R;
                break;

            case RANKS.SR:
                grType = GachaResultType.SR;
                break;

            case RANKS.UR:
                grType = GachaResultType.UR;
                break;

            case RANKS.SCR:
                grType = GachaResultType.UR;
                break;

            default:
                grType = GachaResultType.N;
                break;
        }
    }

    void Awake()
    {
        // The callback is set in Awake so it is in place before the road model reports its load.
        roadModel.onLoadCallback = OnLoadedRoad;
    }

    private void OnLoadedRoad(bool result, GameObject obj)
    {
        if (result)
        {
            // Looks up "road" by name across the scene, not inside obj. If no such object is
            // found, the texture is left unchanged.
            GameObject roadObj = GameObject.Find("road");
            if (roadObj != null)
            {
                roadObj.GetComponent<MeshRenderer>().material.mainTexture = mainRoadTexture;
            }
        }
    }

    // Use this for initialization
    void Start()
    {


    }

    void Update()
    {
        // Builds the name of the state the animator should be in, which must match the states
        // entered through the triggers in GotoGachaResult.
        string gachaResultAnimName = "Gacha_Result_N_0";

        #region checkRankUp

        if (rankUp == 1)
        {
            gachaResultAnimName = "Gacha_Result_N_1";
        }
        else if (rankUp == 2)
        {
            gachaResultAnimName = "Gacha_Result_N_2";
        }
        #endregion

        // UR ignores rankUp and waits on "Gacha_Result_UR_part3".
        if (grType == GachaResultType.UR)
        {
            gachaResultAnimName = "Gacha_Result_UR_part3";
        }
        else if (grType == GachaResultType.R)
        {
            if (rankUp == 0)
            {
                gachaResultAnimName = "Gacha_Result_R_0";
            }
            else if (rankUp == 1)
            {
                gachaResultAnimName = "Gacha_Result_R_1";
            }
            else if (rankUp == 2)
            {
                gachaResultAnimName = "Gacha_Result_R_2";
            }
        }
        else if (grType == GachaResultType.SR)
        {
            gachaResultAnimName = (rankUp == 0) ? "Gacha_Result_SR_0" : "Gacha_Result_SR_1";
        }

        if (gachaAnimator.GetCurrentAnimatorStateInfo(0).IsName(gachaResultAnimName))
        {
            // A normalizedTime above 1 means the state has played through once. Hide then
            // deactivates the object, which stops Update, so Hide runs only once from here.
            if (gachaAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
            {
                Hide();
            }
        }

    }

    /// <summary>
    /// Returns the name of the first state in anim that is playing, or null when none is.
    /// </summary>
    static string getAnimName(Animation anim)
    {
        foreach (AnimationState state in anim)
        {
            if (anim.IsPlaying(state.name))
            {
                return state.name;
            }
        }
        return null;
    }

    public void HorseAnimationSet(string horseAnim)
    {
        // The clamp is written back to gachaRenNum, so the later cut-in loops also stop at
        // MAX_HORSE.
        if (gachaRenNum > MAX_HORSE)
        {
            gachaRenNum = MAX_HORSE;
        }
        for (int horseID = 0; horseID < gachaRenNum; horseID++)
        {
            horseAnimArr[horseID].Play(horseAnim);
            // Scales the state's current speed, so a second call with the same clip compounds it:
            // 1.2, then 1.44.
            horseAnimArr[horseID][horseAnim].speed *= 1.2f;
            nowPlayingHorseAnim[horseID] = horseAnimArr[horseID][horseAnim];
        }

        // The footstep sound depends on the number of result horses, not on gachaRenNum.
        if (GachaManagerNew.Instance.GetListHorseResult.Count > 1)
        {
            SoundList.playSe(SoundList.Se.HORSE_STEP_MANY);
        }
        else
        {
            SoundList.playSe(SoundList.Se.HORSE_STEP_1);
        }
    }

    public void GachaCameraShake()
    {
        gachaAnimator.SetTrigger("CameraShake");
    }

    public void GateOpenAnimation()
    {
        gateModel.Get<ModelGate>().PlayAnimation("start");
        SoundList.playSe(SoundList.Se.GATE_OPEN);
    }

    public void GotoGachaResult()
    {

        Debug.Log("rare " + grType.ToString());

        // Trigger names follow the same grType and rankUp split as Update. SR uses Result_SR_1 for
        // any nonzero rankUp, and a rankUp outside 0 to 2 fires no trigger for N or R.
        switch (grType)
        {
            case GachaResultType.N:
                if (rankUp == 0)
                {
                    gachaAnimator.SetTrigger("Result_N_0");
                }
                else if (rankUp == 1)
                {
                    gachaAnimator.SetTrigger("Result_N_1");
                }
                else if (rankUp == 2)
                {
                    gachaAnimator.SetTrigger("Result_N_2");
                }
                break;
            case GachaResultType.R:
                if (rankUp == 0)
                {
                    gachaAnimator.SetTrigger("Result_R_0");
                }
                else if (rankUp == 1)
                {
                    gachaAnimator.SetTrigger("Result_R_1");
                }
                else if (rankUp == 2)
                {
                    gachaAnimator.SetTrigger("Result_R_2");
                }
                break;
            case GachaResultType.SR:
                if (rankUp == 0)
                {
                    gachaAnimator.SetTrigger("Result_SR_0");
                }
                else
                {
                    gachaAnimator.SetTrigger("Result_SR_1");
                }
                break;
            case GachaResultType.UR:
                gachaAnimator.SetTrigger("Result_UR");
                break;
        }
    }

    public void CutinAnimationStart()
    {
        // Starts the movie only if it is not already playing; the trigger and the slowdown happen
        // either way.
        if (!GachaManagerNew.Instance.IsCutinPlaying)
        {
            GachaManagerNew.Instance.PlayCutinMovie();
        }
        gachaAnimator.SetTrigger("CutinStart");
        for (int horseID = 0; horseID < GachaRenNum; horseID++)
        {
            // Slows each horse recorded by HorseAnimationSet to 0.1, and entries are only set
            // there.
            nowPlayingHorseAnim[horseID].speed = 0.1f;
        }
    }

    public void CutinAnimationEnd()
    {
        float horseAnimSpeed = 1;

        string getCutinEndAnimName = "CutinEnd";
        // While the movie still plays, the end call fires CutinStart again and keeps the horses at
        // 0.1. Otherwise it fires CutinEnd and sets the speed to 1, not the 1.2-scaled speed that
        // HorseAnimationSet set.
        if (GachaManagerNew.Instance.IsCutinPlaying)
        {
            getCutinEndAnimName = "CutinStart";
            horseAnimSpeed = 0.1f;
        }

        gachaAnimator.SetTrigger(getCutinEndAnimName);
        for (int horseID = 0; horseID < GachaRenNum; horseID++)
        {
            nowPlayingHorseAnim[horseID].speed = horseAnimSpeed;
        }
    }



    public void Show()
    {
        // Places the scene at z 2000 in local space before the horses are loaded.
        transform.localPosition = new Vector3(0, 0, 2000);
        GachaResultSetting();
        // The UI root stays hidden while the scene plays, and Hide shows it again.
        UIRoot.Instance.gameObject.SetActive(false);
    }

    public void Hide()
    {
        // Sounds stop and the UI returns before ShowResult. Deactivation then unsubscribes the
        // double tap through OnDisable, and only after that do the hide handlers run and the
        // object get destroyed.
        SoundList.stopAll();
        UIRoot.Instance.gameObject.SetActive(true);
        GachaManagerNew.Instance.ShowResult();
        gameObject.SetActive(false);
        if (onHideGachaAnimation != null)
        {
            onHideGachaAnimation();
        }
        Destroy(gameObject);
    }

    void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable, so the static event keeps no handler
        // for a disabled or destroyed object.
        FingerGestures.OnDoubleTap += OnTapClose;
    }

    void OnDisable()
    {
        FingerGestures.OnDoubleTap -= OnTapClose;
    }

    public void OnTapClose(Vector2 fingerPos)
    {
        Hide();
    }
}
