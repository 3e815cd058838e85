/*
 * Plays the gacha draw scene and then shows the drawn horses. Show picks a lineup-size animator
 * trigger and loads one horse per slot, sorted from GachaManagerNew's result list.
 * GateOpenAnimation then loads the first result onto supperHorse as a running horse and hides the
 * lineup, and PlayNextHorse swaps in later results. horseCurrent, set on those paths, chooses the
 * rarity effect, the animator result trigger and whether a cut-in video plays; Hide finally passes
 * the result at horseIndex to the card animation manager. The download region saves the cut-in
 * clip to persistent storage and polls the player, with isLoadingVideo shared as a cancel flag
 * with CloseMovie.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaAnimation_RaceHorse_Manager : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Upper bound on lineup size; gachaRenNum is clamped to it, and it sizes both animation
    /// arrays.
    /// </summary>
    private const int MAX_HORSE = 18;

    [SerializeField]
    private ModelLoader gateModel;

    [SerializeField]
    private ModelLoader roadModel;

    [SerializeField]
    private Texture mainRoadTexture;

    /// <summary>
    /// Extra lineup slots, used only when more than one horse is drawn; each slot's child 1 holds
    /// rank marker objects that GachaResultSetting enables by rank.
    /// </summary>
    [SerializeField]
    private GameObject[] horseObjectPosArr;

    /// <summary>
    /// Parent of the single running horse shown after the gate opens; PlayNextHorse destroys its
    /// child 1 before loading the next model under it.
    /// </summary>
    [SerializeField]
    private GameObject supperHorse;

    [SerializeField]
    private GameObject horseAnimation;

    /// <summary>
    /// Rarity effect objects; ShowEffect turns on the one for horseCurrent.Rank and turns off the
    /// other three.
    /// </summary>
    [SerializeField]
    private GameObject rareSCR;
    [SerializeField]
    private GameObject rareUR;
    [SerializeField]
    private GameObject rareSR;
    [SerializeField]
    private GameObject rareR;

    [SerializeField]
    private UILabel lblCutinLoadingStatus;

    public UISprite skipSceneBtn;
    public UITexture bgTranparent;
    public Animator gachaAnimator;

    /// <summary>
    /// Number of horses drawn, set through GachaRenNum before Show; values above MAX_HORSE are
    /// clamped where it is used.
    /// </summary>
    private int gachaRenNum;
    private int gachaRealityNum;
    private int rankUp;

    /// <summary>
    /// Lineup slots in draw order: horseAnimation first, then horseObjectPosArr, so slot i holds
    /// the i-th sorted result.
    /// </summary>
    private List<GameObject> horsesPos = new List<GameObject>();
    private string AniamtionName = "run_normal_high";

    private Animation[] horseAnimArr = new Animation[MAX_HORSE];
    /// <summary>
    /// Clip states kept so CutinAnimationStart can slow slot 0 while the cut-in plays.
    /// </summary>
    private AnimationState[] nowPlayingHorseAnim = new AnimationState[MAX_HORSE];
    /// <summary>
    /// Index into the result list of the horse whose card UpdateShowHorseInfo shows.
    /// </summary>
    public int horseIndex = 0;

    /// <summary>
    /// Assigned in Start, so it stays null until this component's first frame.
    /// </summary>
    public static GachaAnimation_RaceHorse_Manager Instance;

    #endregion Variables

    #region UNITY FUNCTIONS

    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each call adds another handler to onHideGachaAnimation; handlers are never removed here.
    /// </summary>
    public void SetHideEvent(Action onHideEvent)
    {
        onHideGachaAnimation += onHideEvent;
    }

    private event Action onHideGachaAnimation;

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

    /// <summary>
    /// Picks the animator layout by count and fills the lineup: 3 to 10 gives GachaAnimNum10, 11 to
    /// 18 gives GachaAnimNum18, and 0, 1 or 2 gives GachaAnimNum1; a count of 25 is first clamped
    /// to 18 and so takes GachaAnimNum18.
    /// </summary>
    private void GachaResultSetting()
    {
        if (gachaRenNum > MAX_HORSE)
        {
            gachaRenNum = MAX_HORSE;
        }

        if (gachaRenNum >= 3 && gachaRenNum <= 10)
        {
            gachaAnimator.SetTrigger("GachaAnimNum10");
        }
        else if (gachaRenNum >= 11 && gachaRenNum <= MAX_HORSE)
        {
            gachaAnimator.SetTrigger("GachaAnimNum18");
        }
        else
        {
            gachaAnimator.SetTrigger("GachaAnimNum1");
        }

        // Copied so that sorting does not reorder GachaManagerNew's own list, which other methods
        // index by position.
        List<HorseEntity> horseDataSortList = new List<HorseEntity>(GachaManagerNew.Instance.GetListHorseResult);
        // Comparing y to x sorts by master in descending order.
        horseDataSortList.Sort((x, y) => y.master.CompareTo(x.master));
        // horseAnimation is always slot 0; the other slots are appended only for multi-horse
        // draws.
        horsesPos.Add(horseAnimation);
        if (gachaRenNum > 1)
        {
            horsesPos.AddRange(horseObjectPosArr);
        }

        if (horseDataSortList.Count > horsesPos.Count)
        {
            Debug.LogWarning("number of horse Data more is more than 10, please confirm with server");
        }

        for (int i = 0; i < gachaRenNum; i++)
        {
            var test = HorseLoader.LoadHorsePlayer(horsesPos[i].transform, HorseAnimationState.idle_3);
            var modelHorse = test.gameObject.transform.GetComponentInChildren<ModelHorse>();

            // Jockey and accessory objects are hidden for BREED_ONLY_GACHA cards and shown for
            // every other card type.
            foreach (var obj in modelHorse.listJockeyAndAccessoryInHorseRace)
            {
                obj.SetActive(horseDataSortList[i].CardType != Define.CARD_TYPE.BREED_ONLY_GACHA);
            }

            // Adds the horse_Effects prefab under the slot at a fixed local offset.
            var HorsePlayerGachaEffect = LoadHorseEffect(horsesPos[i].transform);
            var HorsePlayerGachaAnim = test.GetComponentInChildren<Animation>();
            // Stored by slot index so HorseAnimationSet can start the same clip on every loaded
            // horse.
            horseAnimArr[i] = HorsePlayerGachaAnim;

            test.UpdateSkin(horseDataSortList[i]);

            // Rank marker children under the slot's child 1: UR uses child 0, SR child 1, R child
            // 2 and SCR child 3; other ranks enable none.
            if (horseDataSortList[i].Rank == RANKS.R)
            {
                horsesPos[i].transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(true);
            }
            else if (horseDataSortList[i].Rank == RANKS.SR)
            {
                horsesPos[i].transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
            }
            else if (horseDataSortList[i].Rank == RANKS.UR)
            {
                horsesPos[i].transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
            }
            if (horseDataSortList[i].Rank == RANKS.SCR)
            {
                horsesPos[i].transform.GetChild(1).transform.GetChild(3).gameObject.SetActive(true);
            }
            // Every filled slot is scaled 1.8 times, whatever the rank.
            horsesPos[i].transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
        }
    }

    /// <summary>
    /// Replaces the running horse with the result at index, using the unsorted list order, then
    /// starts its run clip, sets horseCurrent and refreshes the rarity effect; index must lie
    /// inside the result list.
    /// </summary>
    public void PlayNextHorse(int index)
    {
        // DestroyImmediate removes the old model at once rather than at frame end, before the new
        // model is loaded under the same parent.
        DestroyImmediate(supperHorse.transform.GetChild(1).gameObject);
        var test = HorseLoader.LoadHorsePlayer(supperHorse.transform);
        var modelHorse = test.gameObject.transform.GetComponentInChildren<ModelHorse>();

        foreach (var obj in modelHorse.listJockeyAndAccessoryInHorseRace)
        {
            obj.SetActive(GachaManagerNew.Instance.GetListHorseResult[index].CardType != Define.CARD_TYPE.BREED_ONLY_GACHA);
        }

        var HorsePlayerGachaAnim = test.GetComponentInChildren<Animation>();
        horseAnimArr[0] = HorsePlayerGachaAnim;

        test.UpdateSkin(GachaManagerNew.Instance.GetListHorseResult[index]);

        horseAnimArr[0].Play(AniamtionName);
        nowPlayingHorseAnim[0] = horseAnimArr[0][AniamtionName];
        // Multiplies the clip state's current speed by 1.2, so the run plays faster than authored.
        nowPlayingHorseAnim[0].speed *= 1.2f;
        horseCurrent = GachaManagerNew.Instance.GetListHorseResult[index];
        ShowEffect();
    }

    /// <summary>
    /// Ranks other than R, SR, UR and SCR leave the effect objects as they are.
    /// </summary>
    public void ShowEffect()
    {
        if (horseCurrent.Rank == RANKS.R)
        {
            rareR.gameObject.SetActive(true);
            rareSR.gameObject.SetActive(false);
            rareUR.gameObject.SetActive(false);
            rareSCR.gameObject.SetActive(false);
        }
        else if (horseCurrent.Rank == RANKS.SR)
        {
            rareR.gameObject.SetActive(false);
            rareSR.gameObject.SetActive(true);
            rareUR.gameObject.SetActive(false);
            rareSCR.gameObject.SetActive(false);
        }
        else if (horseCurrent.Rank == RANKS.UR)
        {
            rareR.gameObject.SetActive(false);
            rareSR.gameObject.SetActive(false);
            rareUR.gameObject.SetActive(true);
            rareSCR.gameObject.SetActive(false);
        }
        else if (horseCurrent.Rank == RANKS.SCR)
        {
            rareR.gameObject.SetActive(false);
            rareSR.gameObject.SetActive(false);
            rareUR.gameObject.SetActive(false);
            rareSCR.gameObject.SetActive(true);
        }
    }

    void Awake()
    {
        // Set in Awake so the callback is in place before the road model reports its load.
        roadModel.onLoadCallback = OnLoadedRoad;
    }

    void OnLoadedRoad(bool result, GameObject obj)
    {
        if (result)
        {
            // Looks up the road by scene object name, not from obj, and swaps its material texture
            // only if found.
            GameObject road = GameObject.Find("road");
            if (road != null)
            {
                road.GetComponent<MeshRenderer>().material.mainTexture = mainRoadTexture;
            }
        }
    }

    /// <summary>
    /// Returns the name of the first playing state found while iterating anim, or null when no
    /// state is playing.
    /// </summary>
    private static string getAnimName(Animation anim)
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

    /// <summary>
    /// Starts horseAnim on the first gachaRenNum slots; GachaResultSetting must have filled
    /// horseAnimArr first. Each call multiplies the state's current speed by 1.2.
    /// </summary>
    public void HorseAnimationSet(string horseAnim)
    {
        if (gachaRenNum > MAX_HORSE)
        {
            gachaRenNum = MAX_HORSE;
        }
        for (int i = 0; i < gachaRenNum; i++)
        {
            horseAnimArr[i].Play(horseAnim);
            horseAnimArr[i][horseAnim].speed *= 1.2f;
            nowPlayingHorseAnim[i] = horseAnimArr[i][horseAnim];
        }
    }

    public void GachaCameraShake()
    {
        gachaAnimator.SetTrigger("CameraShake");
    }

    /// <summary>
    /// horseCurrent is set to result 0 before the coroutine starts, so the rarity effect and the
    /// video steps that follow see the first horse.
    /// </summary>
    public void GateOpenAnimation()
    {
        gateModel.Get<ModelGate>().PlayAnimation("start");
        SoundList.playSe(SoundList.Se.GATE_OPEN, false);
        horseCurrent = GachaManagerNew.Instance.GetListHorseResult[0];
        StartCoroutine(ShowHorseRun());
    }

    /// <summary>
    /// After 0.5 s loads result 0 onto supperHorse, starts its run and effect, then hides every
    /// lineup slot so only the running horse stays visible.
    /// </summary>
    IEnumerator ShowHorseRun()
    {
        yield return new WaitForSeconds(0.5f);
        var horseSkin = HorseLoader.LoadHorsePlayer(supperHorse.transform);
        var modelHorse = horseSkin.gameObject.transform.GetComponentInChildren<ModelHorse>();
        foreach (var obj in modelHorse.listJockeyAndAccessoryInHorseRace)
        {
            obj.SetActive(GachaManagerNew.Instance.GetListHorseResult[0].CardType != Define.CARD_TYPE.BREED_ONLY_GACHA);
        }

        var HorsePlayerGachaAnim = horseSkin.GetComponentInChildren<Animation>();

        horseSkin.UpdateSkin(GachaManagerNew.Instance.GetListHorseResult[0]);

        horseAnimArr[0] = HorsePlayerGachaAnim;
        horseAnimArr[0].Play(AniamtionName);
        nowPlayingHorseAnim[0] = horseAnimArr[0][AniamtionName];
        nowPlayingHorseAnim[0].speed *= 1.2f;
        ShowEffect();

        for (int i = 0; i < horsesPos.Count; i++)
        {
            horsesPos[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both coroutines run side by side: the rarity trigger fires after 0.8 s and the video check
    /// after 1.5 s.
    /// </summary>
    public void ActiveFadeEffect()
    {
        StartCoroutine(CheckPlayVideo());
        StartCoroutine(DelayShowEffect());
    }

    IEnumerator DelayShowEffect()
    {
        yield return new WaitForSeconds(0.8f);
        string effTriggerUnderSR = "GachaResult_underSR";
        string effTriggerUR = "GachaResult_UR";

        // Rarity maps to GachaResultType as N=1 through SCR=5; N, R and SR share the under-SR
        // trigger, UR and SCR share the UR trigger, and any other value sets none.
        switch ((GachaResultType)horseCurrent.rarity)
        {
            case GachaResultType.N:
                gachaAnimator.SetTrigger(effTriggerUnderSR);
                break;
            case GachaResultType.R:
                gachaAnimator.SetTrigger(effTriggerUnderSR);
                break;
            case GachaResultType.SR:
                gachaAnimator.SetTrigger(effTriggerUnderSR);
                break;
            case GachaResultType.UR:
                gachaAnimator.SetTrigger(effTriggerUR);
                break;
            case GachaResultType.SCR:
                gachaAnimator.SetTrigger(effTriggerUR);
                break;
            default:
                break;
        }
    }

    IEnumerator CheckPlayVideo()
    {
        yield return new WaitForSeconds(1.5f);
        // At minimum quality the video URL is cleared, so UpdateShowHorseInfo skips the CutinEnd
        // trigger, and the card is shown at once.
        if (SaveGameSetting.CurrentQuality == SaveGameSetting.QUALITY_MIN)
        {
            horseCurrent.card_video_url = string.Empty;
            Hide();
            yield break;
        }
        else
        {
            // isHorseMovie lets the animator branch to the cut-in; with no URL the card is shown
            // straight away.
            gachaAnimator.SetBool("isHorseMovie", horseCurrent.card_video_url != string.Empty);

            if (horseCurrent.card_video_url == string.Empty)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Above minimum quality, shows the backdrop and a skip button wired to CloseMovie, starts the
    /// cut-in only if it is not already playing, and slows the running horse to 0.1 speed;
    /// nowPlayingHorseAnim[0] must already be set by a run path.
    /// </summary>
    public void CutinAnimationStart()
    {
        if (SaveGameSetting.CurrentQuality != SaveGameSetting.QUALITY_MIN)
        {
            bgTranparent.gameObject.SetActive(true);
            skipSceneBtn.gameObject.SetActive(true);
            skipSceneBtn.GetComponent<GUIButton>().onClick = CloseMovie;

            if (!GachaManagerNew.Instance.IsCutinPlaying)
            {
                GachaManagerNew.Instance.PlayCutinMovie();
            }

            nowPlayingHorseAnim[0].speed = 0.1f;
        }
        else
        {
            CloseMovie();
        }
    }

    void CloseMovie()
    {
        // Clearing the flag stops the download loop and the post-write loading step.
        isLoadingVideo = false;
        lblCutinLoadingStatus.GetComponent<TweenPosition>().enabled = false;
        Hide();
        GachaManagerNew.Instance.KillCutinMovie();
        skipSceneBtn.gameObject.SetActive(false);
        lblCutinLoadingStatus.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns early while the clip is still loading, playing or ready, so only a stopped or failed
    /// player ends the cut-in here.
    /// </summary>
    public void CutinAnimationEnd()
    {
        if (isLoadingVideo
            || GachaManagerNew.Instance.cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING
            || GachaManagerNew.Instance.cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
        {
            return;
        }
        Hide();
        GachaManagerNew.Instance.KillCutinMovie();
        skipSceneBtn.gameObject.SetActive(false);
        lblCutinLoadingStatus.gameObject.SetActive(false);
    }

    public void Show()
    {
        // Moves the rig to z = 2000 before building the lineup; each call appends the slots to
        // horsesPos again.
        transform.localPosition = new Vector3(0, 0, 2000);
        GachaResultSetting();
    }

    public void Hide()
    {
        // The card is shown after a 0.3 s delay in UpdateShowHorseInfo.
        StartCoroutine(UpdateShowHorseInfo());
    }

    IEnumerator UpdateShowHorseInfo()
    {
        yield return new WaitForSeconds(0.3f);
        // CutinEnd is sent only when a video URL remains, so minimum-quality runs with a cleared
        // URL skip it.
        if (horseCurrent.card_video_url != string.Empty)
        {
            gachaAnimator.SetTrigger("CutinEnd");
        }
        GachaAnim_RaceHorse_CardAnimManager.Instance.ShowHoreResult(GachaManagerNew.Instance.GetListHorseResult[horseIndex]);
        GachaManagerNew.Instance.KillCutinMovie();
    }

    void OnEnable()
    {
        // While enabled, a double tap anywhere ends the whole animation through DestroyAnimation.
        FingerGestures.OnDoubleTap += OnTapClose;
    }

    void OnDisable()
    {
        FingerGestures.OnDoubleTap -= OnTapClose;
    }

    public void OnTapClose(Vector2 fingerPos)
    {
        DestroyAnimation();
    }

    /// <summary>
    /// Destroy takes effect at frame end, so the steps after it still run: the UI root is restored,
    /// the result list is built from the unsorted results and the gacha top is hidden.
    /// </summary>
    public void DestroyAnimation()
    {
        Destroy(gameObject);
        UIRoot.Instance.gameObject.SetActive(true);
        GachaManagerNew.Instance.GetGachaResult.CreateListResutlt(GachaManagerNew.Instance.GetListHorseResult);
        GachaManagerNew.Instance.GetGachaTop.gameObject.SetActive(false);
        GachaManagerNew.Instance.KillCutinMovie();
    }

    #endregion UNITY FUNCTIONS

    private GameObject LoadHorseEffect(Transform parent)
    {
        // The prefab is loaded through ResourcesManager, and its clone is parented so the local
        // position and scale below are relative to the slot.
        GameObject objectModel = Instantiate(ResourcesManager.Load("Prefabs/horse_Effects", true)) as GameObject;
        objectModel.transform.parent = parent;
        objectModel.transform.localPosition = new Vector3(0, 1.8f, 0.6f);
        objectModel.transform.localScale = new Vector3(1, 1, 1);

        return objectModel;
    }

    public void ActiveLoadingStatusLabel()
    {
        lblCutinLoadingStatus.gameObject.SetActive(true);
        skipSceneBtn.gameObject.SetActive(true);
        lblCutinLoadingStatus.GetComponent<TweenPosition>().ResetToBeginning();
        lblCutinLoadingStatus.GetComponent<TweenPosition>().ignoreTimeScale = true;
        lblCutinLoadingStatus.GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// Values start at 1 so the integer rarity casts straight across: N=1, R=2, SR=3, UR=4, SCR=5.
    /// </summary>
    public enum GachaResultType
    {
        N = 1,
        R,
        SR,
        UR,
        SCR
    }


    #region Download video

    public bool IsLoadingVideo
    {
        get
        {
            return isLoadingVideo;
        }
        set
        {
            isLoadingVideo = value;
        }
    }

    private HorseEntity horseCurrent;
    private bool isShowCard = false;
    public GameObject cardHorseObject;
    private GachaResultType grType;
    private bool isLoadingVideo = false;

    /// <summary>
    /// The flag is raised before the coroutine starts; clearing it later, as CloseMovie does,
    /// cancels the load.
    /// </summary>
    public void DownloadStreamingVideo(HorseEntity horse)
    {
        isLoadingVideo = true;
        StartCoroutine(DownloadStreamingVideoAndLoad(horse));
    }

    IEnumerator DownloadStreamingVideoAndLoad(HorseEntity horse)
    {
        string strURL = Utils.ConvertUrl(horse.card_video_url.Trim());
        WWW www = new WWW(strURL);
        // Polls each frame and shows the percentage while the label is active, for example
        // progress 0.42 is shown as 42.
        while (!www.isDone && www.progress < 1)
        {
            yield return null;
            if (lblCutinLoadingStatus.isActiveAndEnabled)
            {
                lblCutinLoadingStatus.text = string.Format(TextDefine.TEXT_DOWNLOADING, Mathf.RoundToInt(www.progress * 100));
                skipSceneBtn.gameObject.SetActive(true);
            }
            // Cancelled from outside, so the coroutine ends without saving.
            if (!isLoadingVideo)
            {
                yield break;
            }
        }
        // Waits until the request finishes before reading error and bytes.
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            if (!Directory.Exists(Application.persistentDataPath + "/Data"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Data");
            }

            // File name is user_card_id followed by the last URL segment: id 123 with a URL ending
            // "/clip.mp4" takes Substring "/clip.mp4", Remove drops the slash, and the result is
            // "/123clip.mp4".
            string url_path = "/" + horse.user_card_id + strURL.Substring(strURL.LastIndexOf("/")).Remove(0, 1);
            string write_path = Application.persistentDataPath + "/Data" + url_path;

            // The write is asynchronous; only on success is the relative path handed to
            // WriteFileSuccess, and a failure shows the skip text.
            Utils.WriteByteToFileAync(write_path, www.bytes, (bool isSuccess) =>
            {
                if (isSuccess)
                {
                    StartCoroutine(WriteFileSuccess(url_path));
                }
                else
                {
                    lblCutinLoadingStatus.text = TextDefine.TEXT_SKIP_VIDEO;
                }
            }, false);
        }
        else
        {
            Debug.LogWarning(www.error);
            lblCutinLoadingStatus.text = TextDefine.TEXT_SKIP_VIDEO;
        }
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Does nothing if the load was cancelled. Otherwise loads the clip and polls the player each
    /// frame for up to 10 s of real time, which keeps counting under a zero timeScale. READY hides
    /// the label; ERROR clears the loading flag. After the loop, a timeout or error shows the skip
    /// text.
    /// </summary>
    IEnumerator WriteFileSuccess(string url_path)
    {
        if (isLoadingVideo)
        {
            GachaManagerNew.Instance.LoadCutinMovie(url_path);
            lblCutinLoadingStatus.text = TextDefine.TEXT_LOADING;
            float time = Time.realtimeSinceStartup + 10f;
            while (time > Time.realtimeSinceStartup)
            {
                yield return null;
                if (GachaManagerNew.Instance.cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
                {
                    lblCutinLoadingStatus.gameObject.SetActive(false);
                    break;
                }
                if (GachaManagerNew.Instance.cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
                {
                    lblCutinLoadingStatus.text = TextDefine.TEXT_SKIP_VIDEO;
                    isLoadingVideo = false;
                    break;
                }
            }

            if (time <= Time.realtimeSinceStartup || GachaManagerNew.Instance.cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
            {
                lblCutinLoadingStatus.text = TextDefine.TEXT_SKIP_VIDEO;
            }
        }
    }

    #endregion Download video
}
