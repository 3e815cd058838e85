/*
 * Runs the gacha screen. It requests every gacha from the server, builds a horizontally scrolling
 * menu with one item per gacha, and for the selected entry (onChooseMenu, an index into listGacha
 * and into the menu grid) sets up the draw buttons, prices, title sprite, banner background and a
 * carousel of highlighted horses (currentIndex into horseRecommend). A draw request goes straight
 * to the server when the set costs nothing, otherwise through the confirm popup; the response
 * fills listHorseResult and the price/retry fields, is confirmed with the server, and only then
 * does ConfirmActionInfo start the draw animation and deduct points from the locally held user
 * status. If the server reports a pending set, or a cached response is being restored after a
 * crash, the menu is skipped and the results are built directly. Update keeps the menu layout and
 * both arrow pairs in step every frame and, once the tutorial is complete, slides in a random
 * best-card-owner banner on a randomized timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GachaManagerNew : MonoBehaviour
{
	//Objects in ScrollView
	[SerializeField] UIScrollView scrollViewOfMenu;
	[SerializeField] UIGrid gridOfListGachaMenu;
	[SerializeField] GameObject leftArrowObj;
	[SerializeField] GameObject rightArrowObj;
    [SerializeField] GameObject leftArrowObj1;
    [SerializeField] GameObject rightArrowObj1;
	[SerializeField] GameObject listHorseInGachaBtn;
    [SerializeField] GameObject simulationBtn;
    [SerializeField] GUIButton onceGachaBtn;
    [SerializeField] GUIButton oncePaidGachaBtn;
    [SerializeField] GUIButton tenGachaBtn;

    /// <summary>
    /// Holds the first non-empty card video URL of the latest result, or empty when none has one;
    /// set after a draw or a restore.
    /// </summary>
    private string movieUrl = string.Empty;

    //Objects in Start of drawing gacha
	[SerializeField] GameObject gachaHorseInfoObj;
	[SerializeField] UIGrid HorseRecommedGrid;
    [SerializeField] GameObject gachaTop;
	[SerializeField] GachaResultManagerNew gachaResult;
	[SerializeField] Transform pagingPanelObj;
	[SerializeField] Paging pageObj;
	[SerializeField] Camera mainCamera;
	[SerializeField] GameObject gachaNormal;
	[SerializeField] GameObject gachaSpecial;
	[SerializeField] GachaResultItem gachaResultAll;
	[SerializeField] GameObject mainMenuObject;
	[SerializeField] MeshRenderer horseAvatarResult;
	[SerializeField] Animator gachaBgAnimator;
	[SerializeField] UISprite gachaTitleSprite;
	[SerializeField] UIRoot uiRoot;
    [SerializeField] Camera cutinCamera;
    [SerializeField] UITexture backGroundGacha;
	[SerializeField] GameObject gachaTitle;
    [SerializeField] GameObject menuBg;

	/// <summary>
	/// Video player for the cut-in movie; loaded by LoadCutinMovie, shown by _PlayCutinMovie and
	/// unloaded by KillCutinMovie.
	/// </summary>
	public MediaPlayerCtrl cutinVideo;
	/// <summary>
	/// These three lists receive the draw-animation textures in BeforeLoadGacha, and
	/// CheckAllImagesOfAnimationsReady tests them.
	/// </summary>
	[SerializeField] List<UITexture> lineTextureObjects;
	[SerializeField] List<UITexture> normalTextureObjects;
	[SerializeField] List<UITexture> rareTextureObjects;

    //Best Card owner
    [SerializeField] GameObject bestCardOwnerObj;
    [SerializeField] GameObject bestCardOwnerNameObj;
    [SerializeField] GameObject bestCardHorseNameObj;
    [SerializeField] GameObject bestCardGachaNameObj;
    [SerializeField] GameObject bestCardHorseRarity;
    [SerializeField] GameObject bestCardHorseImage;
    [SerializeField] GameObject bestCardbackgroundOwnerObj;
    [SerializeField] GameObject bestCardbackgroundOwnerObj2;

    // Gacha Has Horse Highlight 
    [SerializeField] GameObject HorseRecommend;

    //Gacha message
    [SerializeField] GameObject TopMenu;
    [SerializeField] TickerItem tickerItem;

    [SerializeField] UITexture minRarityTexture;

    //Popup Omake
    [SerializeField] GameObject PopupOmake;
    [SerializeField] UITable gridItemOmake;
    [SerializeField] GUIButton btnbackground;
    [SerializeField] UIScrollView scrollItemOmakeObj;
    [SerializeField] UILabel lblOmakeDescription;

    // High light
    [SerializeField] GameObject HighlightDescriptionObj;
    [SerializeField] GameObject HorseSkillDataObj;
    [SerializeField] UILabel lblHighlightDescription;
    [SerializeField] GUIButton btnHighlightbackground;

	/// <summary>
	/// Assigned in Start, so it refers to the most recently started instance.
	/// </summary>
	public static GachaManagerNew Instance;
	/// <summary>
	/// Selected gacha; used both as an index into listGacha and as a sibling index in the menu
	/// grid, so both must stay in the same order.
	/// </summary>
	public int onChooseMenu = 0;
    protected GachaHorseImageURLEntity horseImages;
    private List<HorseEntity> listHorseResult = new List<HorseEntity>();
	/// <summary>
	/// Index of the highlighted horse shown in the recommend carousel; reset to 0 by
	/// ShowCardReCommmend.
	/// </summary>
	public int currentIndex;
	private int onChooseGachaSet = 0;
	private int countCenter = 0;
	/// <summary>
	/// Mirrors currentIndex and drives only the visibility of the carousel arrows.
	/// </summary>
	private int indexlineUp = 0;
	private float timer = 0;

	GachaAnimation_RaceHorse_Manager gachaAnimationManager;

    private List<HorseEntity> horseRecommend = new List<HorseEntity>();
	protected List<GameObject> listMenuItem = new List<GameObject>();
    protected List<GachaEntity> listGacha = new List<GachaEntity>();
    protected List<BestCardOwnerEntity> listBestCard = new List<BestCardOwnerEntity>();
	/// <summary>
	/// Vertical drop applied per world unit of horizontal offset in OnSwipeGachaMenu.
	/// </summary>
	private float distance = 35f;
	public bool isloadImage = true;
	private const string GACHA_TITLE_NAME_NORMAL = "text_Gacha_Normal";
	private const string GACHA_TITLE_NAME_RARE = "text_Gacha_Rare";
    private const string GACHA_TITLE_NAME_LUNCH = "text_Gacha_Lunchtime";
    private const string GACHA_TITLE_NAME_BREED = "text_Gacha_Breed";
    private const string GACHA_TITLE_NAME_PAID = "text_Gacha_LimitedRare";
	private const string GACHA_SET_ONE = "btn_text_Gacha1";
	private const string GACHA_SET_TEN = "btn_text_Gacha10";


	/// <summary>
	/// Base number of seconds between best-card banners; a random 1 to 5 seconds is added to it
	/// each cycle.
	/// </summary>
	private const float FIXED_TIME_TO_SHOW_BEST_CARD = 6.0f;
    /// <summary>
    /// Scale of the centred menu item; Dragging interpolates from 1 up to this.
    /// </summary>
    private Vector3 largerScale = new Vector3(1.2f, 1.2f, 1.2f);

    // Animation
    private Animator gachaAnimator;
    private Animation[] horseAnimationArray;
    private float animationTime = 0;
    [SerializeField] List<GameObject> listGacha_Effect = new List<GameObject>();

	/// <summary>
	/// True after the single draw button, false after the ten draw button; picks the analytics
	/// token in OnGetDrawGachaInfo.
	/// </summary>
	private bool checkPressOnceGacha = false;

	private PlayMovieWithoutSound playMovie;

    private int _nextPrice;
    private bool _isRetry;
    public GachaEntity currentGacha;
    public GachaSetEntity currentGachaSet;
    private int _buyTime;
    private bool _penddingTime;
    private int _remainBuyTime;
    private int currentPrice;
    public string POINT = "POINT";
    public string TICKET = "TICKET";

    public bool isSelectMenu = false;

    private GachaResultEntity gachaResultData;

    private bool _canPlayGacha;

    List<GachaRecommend_New> listChildrenInRecommend = new List<GachaRecommend_New>();
    List<GameObject> listChildrenInRecommendObject = new List<GameObject>();

    public bool isShowGachaDrawConfirmPopupManager = false;

    /// <summary>
    /// Countdown to the next best-card banner, decremented in Update; BestCardOwnerAnimationPlay
    /// also reads it while it waits.
    /// </summary>
    private float time = FIXED_TIME_TO_SHOW_BEST_CARD;

    private void Start()
    {
        // Set before anything else so callbacks that go through GachaManagerNew.Instance find this
        // object.
        Instance = this;
        backGroundGacha.gameObject.SetActive(false);

        // The back handler returns to the previous scene and removes its own registration so it
        // cannot fire twice.
        ScriptBackButtonManager.AddLowestBackFunction("GachaMain", () =>
        {
            SceneManager.Instance.LoadLastScene();
            ScriptBackButtonManager.Remove("GachaMain");
        });
        // Either rebuilds the results from a cached response or shows the menu; the scroll view
        // hooks are wired afterwards in LateStart.
        RestoreFromCrash();
        StartCoroutine(LateStart());
        DataManager.recentWebview = null;
    }

    private IEnumerator LateStart()
    {
        // The scroll view's centering component may not exist yet during Start, so this waits for
        // it before wiring the centre callback.
        yield return new WaitUntil(()=> scrollViewOfMenu.centerOnChild);
        scrollViewOfMenu.centerOnChild.onCenter = this.OnChooseItem;
        scrollViewOfMenu.centerOnChild.Recenter();
        // This runs after the assignment made in ShowGachaTop, so Dragging replaces OnDragging
        // until ShowGachaTopFromDrawGacha sets OnDragging again.
        scrollViewOfMenu.onDragging = Dragging;
    }

    /// <summary>
    /// Scales each menu item by how close it is to the centre and selects an item once it is nearly
    /// centred, without snapping the scroll view.
    /// </summary>
    private void Dragging()
    {
        for (int i = 0; i < gridOfListGachaMenu.GetChildList().Count; i++)
        {
            Vector3 newScale = Vector3.one;
            // Distance in cells between item i and the centre. Example: cellWidth 200 and scroll x
            // -180 give |200 - 180| / 200 = 0.1 for item 1.
            float lerpValue = Mathf.Abs(gridOfListGachaMenu.cellWidth * i + scrollViewOfMenu.transform.localPosition.x) / gridOfListGachaMenu.cellWidth;

            if (lerpValue >= 0f && lerpValue <= 1f)
            {
                // Within one cell the scale grows linearly toward largerScale; for 0.1 that is 1 +
                // 0.2 * 0.9 = 1.18. Items further away return to scale 1.
                newScale = Vector3.one + (largerScale - Vector3.one) * (1 - lerpValue);
            }
            gridOfListGachaMenu.GetChild(i).localScale = newScale;


            // At 0.1 or less the item counts as centred and becomes the selection, but only when
            // it is not already selected, so the menu is not rebuilt every frame.
            if (lerpValue <= 0.1f)
            {
                if (onChooseMenu != i)
                {
                    OnChooseItemWithoutChangeGachaMenuView(gridOfListGachaMenu.GetChild(i).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// When a crash restore is in progress, the cached play response is parsed and the screen goes
    /// straight to the results instead of the menu.
    /// </summary>
    private void RestoreFromCrash()
    {

        if (CacheResponseData.Instance.isRestoring)
        {
            // Parses the stored JSON through the same handler as a live play request, so the
            // callback receives a GachaResultEntity.
            ModuleHandler.API.Gacha.OnGetPlayGachaBase(CacheResponseData.Instance.jsonResponse, (errorCode, errorMessage, data) =>
            {
                GachaResultEntity gachaResult = data as GachaResultEntity;

                gachaTop.gameObject.SetActive(false);
                listHorseResult = gachaResult.listHorseResult;
                movieUrl = FindVideoUrl(listHorseResult);

                this.NextPrice = gachaResult.next_price;
                this.IsRetry = false;
                this.BuyTime = gachaResult.buy_times;
                this.RemainBuyTime = gachaResult.remain_buy_times;
                this.GetGachaResultEntity = gachaResult;

                this.gachaResult.CreateListResutlt(gachaResult.listHorseResult);
                // Tells the cache the restore is finished, so the next start takes the normal
                // path.
                CacheResponseData.Instance.FinishRestore();
            });
        }
        else
        {
            ShowGachaTop();
        }
    }


    /// <summary>
    /// Resets to the first gacha and asks the server for the list; the draw buttons stay hidden
    /// until the response arrives.
    /// </summary>
    public void ShowGachaTop()
    {
        // Hidden until OnGetAllGachaBaseInfo and ShowDrawGachaButton decide which of them apply to
        // the selected gacha.
        onceGachaBtn.SetActive(false);
        oncePaidGachaBtn.SetActive(false);
        tenGachaBtn.SetActive(false);
        onChooseMenu = 0;
        scrollViewOfMenu.onDragging = OnDragging;
        OnSwipeGachaMenu();
        OnDragging();
        GetGachaData();
        onceGachaBtn.onClick = OnOnceGachaBtnPress;
        oncePaidGachaBtn.onClick = OnOnceGachaBtnPress;
        tenGachaBtn.onClick = OnTenGachaBtnPress;
        leftArrowObj.GetComponent<GUIButton>().onClick = this.OnChooseLeftArrowBtnPress;
        rightArrowObj.GetComponent<GUIButton>().onClick = this.OnChooseRightArrowBtnPress;
        gachaHorseInfoObj.SetActive(false);
        mainMenuObject.SetActive(true);
    }

    /// <summary>
    /// Called when a gacha's time runs out. It hides the buttons only if that gacha is on screen,
    /// and marks it unplayable so later calls to ShowGacha and ShowDrawGachaButton keep its buttons
    /// hidden.
    /// </summary>
    public void OnGachaTimeOut( GachaEntity gacha )
    {
        if( currentGacha == gacha )
        {
            onceGachaBtn.SetActive(false);
            oncePaidGachaBtn.SetActive(false);
            tenGachaBtn.SetActive(false);
        }
        gacha.can_play = false;
    }

    /// <summary>
    /// Same setup as ShowGachaTop, but keeps onChooseMenu so the player comes back to the gacha
    /// they drew from, and clears NextPrice.
    /// </summary>
    public void ShowGachaTopFromDrawGacha()
    {
        onceGachaBtn.SetActive(false);
        oncePaidGachaBtn.SetActive(false);
        tenGachaBtn.SetActive(false);
        scrollViewOfMenu.onDragging = OnDragging;
        OnSwipeGachaMenu();
        OnDragging();
        GetGachaData();
        onceGachaBtn.onClick = OnOnceGachaBtnPress;
        oncePaidGachaBtn.onClick = OnOnceGachaBtnPress;
        tenGachaBtn.onClick = OnTenGachaBtnPress;
        leftArrowObj.GetComponent<GUIButton>().onClick = this.OnChooseLeftArrowBtnPress;
        rightArrowObj.GetComponent<GUIButton>().onClick = this.OnChooseRightArrowBtnPress;
        gachaHorseInfoObj.SetActive(false);
        mainMenuObject.SetActive(true);
        this.NextPrice = 0;
    }

	/// <summary>
	/// The menu layout and both arrow pairs are refreshed every frame; the best-card timer runs
	/// only once the tutorial is complete.
	/// </summary>
	void Update()
	{
		OnSwipeGachaMenu();
		CheckArrows();
        checkArrowCardHightlight();
        if( TutorialControl.currentState != TutorialPharse.COMPLETE ) {
            return;
        }
        if( time <= 0 ) {
            //Reset time
            float additonalTime = UnityEngine.Random.Range(1f, 5f);
            // Example: a random 2.5 gives time = 8.5; the coroutine started next reads this value.
            time = FIXED_TIME_TO_SHOW_BEST_CARD + additonalTime;
            StartCoroutine(BestCardOwnerAnimationPlay());
        } else {
            time -= Time.deltaTime;
        }
	}

    /// <summary>
    /// Shows one banner cycle. Traced with time = 8.5: it waits 8.5 - 6 = 2.5 s and moves in; by
    /// then Update has lowered time to about 6.0, so it waits 5.5 s and moves out at about 8.0 s,
    /// just before the next cycle starts at 8.5 s.
    /// </summary>
    private IEnumerator BestCardOwnerAnimationPlay()
    {
        // With no best-card data nothing is shown, although the timer keeps cycling.
        if (listBestCard.Count > 0) {
            SetDataForBestCardOwner();
            yield return new WaitForSeconds(time - FIXED_TIME_TO_SHOW_BEST_CARD);
            BestCardOwnerAnimationMoveStart();
            float waitingTime = time - 0.5f;
            yield return new WaitForSeconds(waitingTime);
            BestCardOwnerAnimationMoveEnd();
        }
    }

    /// <summary>
    /// Restarts the fade from its first frame, then springs the banner to local y 700 and calls
    /// OnCompleteMove on this object when it arrives.
    /// </summary>
    private void BestCardOwnerAnimationMoveStart()
    {
        bestCardOwnerObj.GetComponent<TweenAlpha>().ResetToBeginning();
        bestCardOwnerObj.GetComponent<TweenAlpha>().PlayForward();
        // The duration is multiplied by Time.timeScale.
        iTween.MoveTo(bestCardOwnerObj, iTween.Hash("position", new Vector3(0, 700, 0),   
                                                    "time", 0.5f * Time.timeScale,
                                                    "islocal", true,
                                                    "easetype", iTween.EaseType.spring,
                                                 "oncomplete", "OnCompleteMove",
                                                    "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// Springs the banner further up to local y 1100, with no completion callback.
    /// </summary>
    private void BestCardOwnerAnimationMoveEnd()
    {
        iTween.MoveTo(bestCardOwnerObj, iTween.Hash("position", new Vector3(0, 1100, 0),
                                                    "time", 0.5f * Time.timeScale,
                                                    "islocal", true,
                                                    "easetype", iTween.EaseType.spring));
    }

    private void SetDataForBestCardOwner()
    {
        // Random.Range with integers excludes the upper bound, so any index from 0 to Count - 1
        // can be picked.
        BestCardOwnerEntity bestCardOwner = listBestCard[UnityEngine.Random.Range(0, listBestCard.Count)];
        if (bestCardOwner != null) {
            // Loaded without scene caching, so the texture previously on the card image is
            // released before the new one is set.
            LoadImageTexture(null, bestCardHorseImage.GetComponent<UITexture>(), bestCardOwner.card_url, null, false);
            bestCardOwnerNameObj.GetComponent<UILabel>().text = bestCardOwner.owner_name;
            bestCardHorseNameObj.GetComponent<UILabel>().text = bestCardOwner.horse_name;
            // With no gacha name, that label is hidden and the two remaining labels sit evenly at
            // +15 and -15; otherwise both move down (to 2 and -28) to leave room for the third
            // line.
            if (bestCardOwner.gacha_name == null || bestCardOwner.gacha_name == string.Empty) {
                bestCardGachaNameObj.SetActive(false);
                bestCardHorseNameObj.transform.localPosition = new Vector3(-66, 15, 0);
                bestCardOwnerNameObj.transform.localPosition = new Vector3(-66, -15, 0);
            } else {
                bestCardGachaNameObj.SetActive(true);
                bestCardGachaNameObj.GetComponent<UILabel>().text = bestCardOwner.gacha_name;
                bestCardHorseNameObj.transform.localPosition = new Vector3(-66, 2, 0);
                bestCardOwnerNameObj.transform.localPosition = new Vector3(-66, -28, 0);
            }

            bestCardHorseRarity.GetComponent<UISprite>().spriteName = HorseEntity.GetRankSprite(bestCardOwner.card_rarity);
        }
    }
    /// <summary>
    /// iTween oncomplete target for the move-in; gives the second background a fixed partly
    /// transparent white tint.
    /// </summary>
    private void OnCompleteMove()
    {
        bestCardbackgroundOwnerObj2.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0.53333336f);
    }

	/// <summary>
	/// The response is handled by OnGetAllGachaBaseInfo.
	/// </summary>
	public void GetGachaData()
	{
        ModuleHandler.API.Gacha.GetAllGachaBase(OnGetAllGachaBaseInfo);
	}

    /// <summary>
    /// Loads an image through the image cache and assigns it to the material, the UI texture or
    /// both. On a failed load nothing is assigned and the callback is not invoked.
    /// </summary>
    public void LoadImageTexture(Material mat, UITexture tex, string url, Action callback, bool isCacheInScene = true)
    {
        ModuleHandler.CacheImage.Load(null, url, (texture, status, message) =>
        {
            if (status)
            {
                if (mat != null)
                {
                    // When the texture is not kept in the scene cache, the texture already
                    // assigned is released before it is replaced.
                    if (!isCacheInScene)
                    {
                        Utils.ReleaseTexture(mat);
                    }
                    mat.mainTexture = texture;
                }

                if (tex != null)
                {
                    if (!isCacheInScene)
                    {
                        Utils.ReleaseTexture(tex);
                    }
                    tex.mainTexture = texture;
                }

                if (callback != null)
                {
                    callback();
                }
            }
        }, 0, isCacheInScene);
    }

    /// <summary>
    /// Handles the gacha list. It either builds the menu, or, if a set is pending, requests that
    /// pending play and goes to the results. With an empty list during the gacha tutorial, it moves
    /// the tutorial on and leaves the scene.
    /// </summary>
    private void OnGetAllGachaBaseInfo(string errorCode, string errorMessage, DataRow data)
	{
        int buyTime = 0;
        string gachaSet = string.Empty;
        int gachaId = 0;
        if (string.IsNullOrEmpty(errorCode)) {
			AllGachaEntity gachas = data as AllGachaEntity;
            horseImages = gachas.img_animation;
            
            //List Normal Gacha Object
            listGacha = gachas.gachas;

            // Find gacha status in pending
            _penddingTime = false;
            // The break leaves only the inner loop, so if several gachas have a pending set, the
            // last one scanned is the one used.
            if (listGacha != null && listGacha.Count > 0) {
                for (int i = 0; i < listGacha.Count; i++) {
                    for (int k = 0; k < listGacha[i].gachaSet.Count; k++) {
                        if (listGacha[i].gachaSet[k].pendding_times == true)
                        {
                            gachaId = listGacha[i].gacha_id;
                            buyTime = listGacha[i].gachaSet[k].buy_times;
                            _penddingTime = listGacha[i].gachaSet[k].pendding_times;
                            gachaSet = listGacha[i].gachaSet[k].gacha_set;
                            currentGachaSet = listGacha[i].gachaSet[k];
                            currentGacha = listGacha[i];
                            break;
                        }
                    }
                }
                // With no pending set, the menu is built, the selected gacha is shown, and the
                // buttons are settled one frame later.
                if (!_penddingTime)
                {
                    gachaTop.gameObject.SetActive(true);
                    InitListGachaMenu(listGacha.Count);
                    ShowGacha();
                    StartCoroutine(ShowDrawGachaButton());
                }
                else
                {
                    gachaTop.gameObject.SetActive(false);
                    // The pending play response goes to OnGetDrawGachaRetry, which builds the
                    // results without a confirm step.
                    ModuleHandler.API.Gacha.GetPlayGachaBasePending(gachaId, gachaSet, buyTime, OnGetDrawGachaRetry);
                }
            } else if (TutorialControl.currentState == TutorialPharse.HORSE_GACHA) {
                TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_BREED);
                AutoFade.ForceLoadLevel("ListCarryHorse");
            }

            ScriptLongLoadingManager.Instance.StopProlong();

            //List Best Card Owner!!!
            listBestCard = gachas.best_card_owner;
        } else {
            Debug.Log("Error when get gacha data: " + errorCode);
        }
	}

    /// <summary>
    /// Waits to the end of the frame and then sets which draw buttons are visible for the selected
    /// gacha.
    /// </summary>
    private IEnumerator ShowDrawGachaButton()
    {
        yield return new WaitForEndOfFrame();

        // A single set shows one draw button, the paid variant for DR_COIN_PAID; two or more sets
        // show the single and ten draw buttons together.
        if (listGacha[onChooseMenu].gachaSet.Count == 1)
        {
            tenGachaBtn.SetActive(false);
            if (listGacha[onChooseMenu].SuperGacha == SuperGacha.DR_COIN_PAID)
            {
                oncePaidGachaBtn.SetActive(true);
                onceGachaBtn.SetActive(false);
            }
            else
            {
                oncePaidGachaBtn.SetActive(false);
                onceGachaBtn.SetActive(true);
            }
        }
        else
        {
            tenGachaBtn.SetActive(true);
            onceGachaBtn.SetActive(true);
            oncePaidGachaBtn.SetActive(false);
        }

        // An unplayable gacha overrides the choice above and hides every draw button.
        if( !listGacha[onChooseMenu].can_play ) {
            onceGachaBtn.SetActive(false);
            oncePaidGachaBtn.SetActive(false);
            tenGachaBtn.SetActive(false);
        }
    }

    /// <summary>
    /// True only when every texture in the three animation lists has been assigned; empty lists
    /// count as ready.
    /// </summary>
    private bool CheckAllImagesOfAnimationsReady()
    {
        for (int i = 0; i < lineTextureObjects.Count; i++)
        {
            if (lineTextureObjects[i].mainTexture == null)
            {
                return false;
            }
        }
        for (int i = 0; i < normalTextureObjects.Count; i++)
        {
            if (normalTextureObjects[i].mainTexture == null)
            {
                return false;
            }
        }
        for (int i = 0; i < rareTextureObjects.Count; i++)
        {
            if (rareTextureObjects[i].mainTexture == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Result of a pending play. Unlike OnGetDrawGachaInfo it sends no analytics, skips the server
    /// confirm and does not update RemainBuyTime. Errors are dropped without any change.
    /// </summary>
    private void OnGetDrawGachaRetry(string errorCode, string errorMessage, DataRow data)
    {
        if (!string.IsNullOrEmpty(errorCode)) {
            return;
        }

        listHorseResult.Clear();
        GachaResultEntity gachaResult = data as GachaResultEntity;

        listHorseResult = gachaResult.listHorseResult;
        this.NextPrice = gachaResult.next_price;
        this.IsRetry = gachaResult.retry;
        this.BuyTime = gachaResult.buy_times;

        this.GetGachaResultEntity = gachaResult;

        this.gachaResult.CreateListResutlt(listHorseResult);
    }

    /// <summary>
    /// Sets the pay-type icon from each set's img_item: set 0 on the single button and set 1 on the
    /// ten button when there are two or more sets.
    /// </summary>
    private void CheckPayType()
    {
        if (listGacha[onChooseMenu].gachaSet.Count > 1) {
            LoadImageButton(onceGachaBtn.GetComponent<PriceItem>().GetIconPayType, listGacha[onChooseMenu].gachaSet[0].img_item);
            LoadImageButton(tenGachaBtn.GetComponent<PriceItem>().GetIconPayType, listGacha[onChooseMenu].gachaSet[1].img_item);
        } else {
            LoadImageButton(onceGachaBtn.GetComponent<PriceItem>().GetIconPayType, listGacha[onChooseMenu].gachaSet[0].img_item);
        }
    }

    /// <summary>
    /// Loads the animation textures that the newly selected gacha type needs and releases those
    /// used by the previous selection; it also shows or hides the banner background.
    /// </summary>
    private void BeforeLoadGacha(GachaEntity last, GachaEntity current)
    {
        if (current.SuperGacha == SuperGacha.SPECIAL) {
            for (int i = 0; i < lineTextureObjects.Count; i++) {
                LoadImageTexture(null, lineTextureObjects[i], horseImages.lineImg[0], null, false);
            }
            for (int i = 0; i < rareTextureObjects.Count; i++) {
                // Rare textures are assigned in reverse order: with 3 objects, object 0 gets
                // rareImg[2] and object 2 gets rareImg[0].
                LoadImageTexture(null, rareTextureObjects[i], horseImages.rareImg[rareTextureObjects.Count - i - 1], null, false);
            }
        }
        // last is null on the first call, so nothing is released then.
        if (last != null && last.SuperGacha == SuperGacha.SPECIAL) {
            for (int i = 0; i < lineTextureObjects.Count; i++) {
                Utils.ReleaseTexture(lineTextureObjects[i]);
            }
            for (int i = 0; i < rareTextureObjects.Count; i++) {
                Utils.ReleaseTexture(rareTextureObjects[i]);
            }
        }
        if (current.SuperGacha == SuperGacha.NORMAL) {
            for (int i = 0; i < normalTextureObjects.Count; i++) {
                LoadImageTexture(null, normalTextureObjects[i], horseImages.normalImg[i], null, false);
            }
        }
        if (last != null && last.SuperGacha == SuperGacha.NORMAL) {
            for (int i = 0; i < normalTextureObjects.Count; i++) {
                Utils.ReleaseTexture(normalTextureObjects[i]);
            }
        }

        // The banner is shown only when the gacha uses one and gives a non-empty image; otherwise
        // its texture is released and it is hidden.
        if (current.using_banner && !string.IsNullOrEmpty(current.img_banner)) {
            LoadImageTexture(null, backGroundGacha, current.img_banner, null, false);
            backGroundGacha.gameObject.SetActive(true);
        } else {
            Utils.ReleaseTexture(backGroundGacha);
            backGroundGacha.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Applies the selected gacha to the whole screen: menu position, textures, buttons and prices,
    /// highlight carousel, backdrop, title, ticker and tutorial prompt. isChangeGachaMenuView is
    /// false while dragging, so the scroll view is not snapped under the finger.
    /// </summary>
    public void ShowGacha( bool isChangeGachaMenuView = true )
    {
        // A gacha id stored for the banner (ShowBreedingSimulation stores one) selects the
        // matching entry once and is then cleared. An id with no match leaves the selection
        // unchanged.
        if (!string.IsNullOrEmpty(DataManager.gachaIDForBannerParam)) {
            for (int i = 0; i < listGacha.Count; i++) {
                if (DataManager.gachaIDForBannerParam == listGacha[i].gacha_id.ToString()) {
                    onChooseMenu = i;
                    break;
                }
            }
            DataManager.gachaIDForBannerParam = string.Empty;
        }
        if (isChangeGachaMenuView) {
            ChangeGachaMenuView(onChooseMenu);
        }

        // Must run before currentGacha is reassigned, because it uses the old value to release the
        // previous textures.
        BeforeLoadGacha(currentGacha, listGacha[onChooseMenu]);

        currentGacha = listGacha[onChooseMenu];

        GachaEntity gacha = listGacha[onChooseMenu];

        // The button names get the gacha id appended, so each gacha's buttons have distinct names.
        onceGachaBtn.SetButtonNameCustom(TextDefine.EventItemNaming.button_gacha_normal + gacha.gacha_id);
        oncePaidGachaBtn.SetButtonNameCustom(TextDefine.EventItemNaming.button_gacha_normal + gacha.gacha_id);
        tenGachaBtn.SetButtonNameCustom(TextDefine.EventItemNaming.button_gacha_set + gacha.gacha_id);

        // Only counts of 1 or 2 sets are handled; any other count leaves the buttons as they were.
        if ( listGacha[onChooseMenu].gachaSet.Count == 1) {
            if( listGacha[onChooseMenu].SuperGacha == SuperGacha.DR_COIN_PAID ) {
                oncePaidGachaBtn.gameObject.SetActive(true);
                onceGachaBtn.gameObject.SetActive(false);
                tenGachaBtn.gameObject.SetActive(false);

                // A price above 0 shows the number with its unit; 0 or less shows the free text
                // and hides the unit.
                if (listGacha[onChooseMenu].gachaSet[0].current_price > 0)
                {
                    oncePaidGachaBtn.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(true);
                    oncePaidGachaBtn.GetComponent<PriceItem>().GetPrice.text = listGacha[onChooseMenu].gachaSet[0].current_price.ToString();
                }
                else
                {
                    oncePaidGachaBtn.GetComponent<PriceItem>().GetPrice.text = TextDefine.TEXT_FREE;
                    oncePaidGachaBtn.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(false);
                }
                // The lone button is centred.
                oncePaidGachaBtn.transform.localPosition = Vector3.zero;
                int a = int.Parse(listGacha[onChooseMenu].gachaSet[0].gacha_set.ToString());
                LoadImageButton(oncePaidGachaBtn.GetComponent<PriceItem>().GetBtnTextGacha, listGacha[onChooseMenu].gachaSet[0].img_price);
            } else {
                oncePaidGachaBtn.gameObject.SetActive(false);
                onceGachaBtn.gameObject.SetActive(true);
                tenGachaBtn.gameObject.SetActive(false);
                CheckPayType();

                if (listGacha[onChooseMenu].gachaSet[0].current_price > 0)
                {
                    onceGachaBtn.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(true);
                    onceGachaBtn.GetComponent<PriceItem>().GetPrice.text = listGacha[onChooseMenu].gachaSet[0].current_price.ToString();
                }
                else
                {
                    onceGachaBtn.GetComponent<PriceItem>().GetPrice.text = TextDefine.TEXT_FREE;
                    onceGachaBtn.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(false);
                }
                onceGachaBtn.transform.localPosition = Vector3.zero;
                int a = int.Parse(listGacha[onChooseMenu].gachaSet[0].gacha_set.ToString());
                LoadImageButton(onceGachaBtn.GetComponent<PriceItem>().GetBtnTextGacha, listGacha[onChooseMenu].gachaSet[0].img_price);
            }
		}        
		else if (listGacha[onChooseMenu].gachaSet.Count == 2)
		{
            CheckPayType();
            // With two sets, the single button moves left to x -165 so that both buttons fit.
            onceGachaBtn.transform.localPosition = new Vector3(-165, 0, 0); 
            tenGachaBtn.gameObject.SetActive(true);
			onceGachaBtn.gameObject.SetActive(true);
            oncePaidGachaBtn.SetActive(false);

            if (listGacha[onChooseMenu].gachaSet[0].current_price > 0)
            {
                onceGachaBtn.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(true);
                onceGachaBtn.GetComponent<PriceItem>().GetPrice.text =  listGacha[onChooseMenu].gachaSet[0].current_price.ToString();
            }
            else if(listGacha[onChooseMenu].gachaSet[0].current_price <= 0)
            {
                onceGachaBtn.GetComponent<PriceItem>().GetPrice.text = TextDefine.TEXT_FREE;
                onceGachaBtn.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(false);
            }

            if (listGacha[onChooseMenu].gachaSet[1].current_price > 0)
            {
                tenGachaBtn.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(true);
                tenGachaBtn.GetComponent<PriceItem>().GetPrice.text = listGacha[onChooseMenu].gachaSet[1].current_price.ToString();
            }
            else if (listGacha[onChooseMenu].gachaSet[1].current_price <= 0)
            {
                tenGachaBtn.GetComponent<PriceItem>().GetPrice.text = TextDefine.TEXT_FREE;
                tenGachaBtn.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(false);
            }

            LoadImageButton(onceGachaBtn.GetComponent<PriceItem>().GetBtnTextGacha, listGacha[onChooseMenu].gachaSet[0].img_price);
            LoadImageButton(tenGachaBtn.GetComponent<PriceItem>().GetBtnTextGacha, listGacha[onChooseMenu].gachaSet[1].img_price);
        }

        // Unplayable gachas hide all draw buttons after the price setup.
        if ( !listGacha[onChooseMenu].can_play ) {
            onceGachaBtn.SetActive(false);
            oncePaidGachaBtn.SetActive(false);
            tenGachaBtn.SetActive(false);
        }

        ShowCardReCommmend(listGacha[onChooseMenu].listHorseHighLight);
        ShowGachaSpecialOrNormal(listGacha[onChooseMenu]);

		// The tutorial prompt appears only if the play button registered for it exists.
		if (TutorialControl.currentState == TutorialPharse.HORSE_GACHA && TutorialButton.Instance(ButtonID.GACHA_PLAY)) {
			TutorialControl.Instance.ShowTutorial(TutorialPharse.HORSE_GACHA);
		}

		gachaTitle.gameObject.SetActive(listGacha[onChooseMenu].using_title);
		gachaTitle.GetComponent<UISprite>().enabled = listGacha[onChooseMenu].using_title;

        // A message is shown as a ticker only after the tutorial. While a message is shown, the
        // horse-list button is hidden and the minimum-rarity image is loaded if one is given.
        if( listGacha[onChooseMenu].message != null && TutorialControl.currentState == TutorialPharse.COMPLETE ) {
            TopMenu.SetActive(true);
			// Passes true when the message's animation value is 2.
			tickerItem.StartSliderGacha(listGacha[onChooseMenu].message.content, (listGacha[onChooseMenu].message.animation == 2));
            listHorseInGachaBtn.SetActive(false);

			if (listGacha[onChooseMenu].min_rarity != string.Empty) {
				LoadImageTexture(null, this.minRarityTexture, listGacha[onChooseMenu].min_rarity, () => {
					// Made visible only after its texture has loaded.
					this.minRarityTexture.gameObject.SetActive(true);
				});
			} else {
				this.minRarityTexture.gameObject.SetActive(false);
			}
        } else {
            TopMenu.SetActive(false);
            if (TutorialControl.currentState == TutorialPharse.COMPLETE) {
                listHorseInGachaBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Rebuilds the menu with one prefab instance per gacha, in list order, so each item's sibling
    /// index equals its listGacha index.
    /// </summary>
    private void InitListGachaMenu(int menuNum)
    {
        listMenuItem.Clear();
        // Destroys the old items so that sibling indexes start again at 0.
        Utils.DestroyAllChilren(gridOfListGachaMenu.transform);
        for (int i = 0; i < menuNum; i++)
        {
            GameObject item = Instantiate(ResourcesManager.Load("Prefabs/Gacha/GachaMenuObject")) as GameObject;
            item.name = "GachaMenuObject" + i;

            item.transform.parent = gridOfListGachaMenu.transform;
            item.transform.localScale = Vector3.one;

            GachaMenuObjectManager menu = item.GetComponent<GachaMenuObjectManager>();
            menu.DisplayData(listGacha[i], item);

            listMenuItem.Add(item);
        }
    }

    /// <summary>
    /// Places each item one cell apart on x and drops and tilts it in proportion to its distance
    /// from the world origin. Example: world x 0.5 gives y -17.5 and a 2.5 degree tilt.
    /// </summary>
    public void OnSwipeGachaMenu()
    {
        for (int i = 0; i < listMenuItem.Count; i++)
		{
			float absolutePosition = Mathf.Abs(listMenuItem[i].transform.position.x);
            listMenuItem[i].transform.localPosition = new Vector3(gridOfListGachaMenu.cellWidth * i, -(distance * absolutePosition), 0);
            
            // Items left of the selection tilt one way and the others tilt the opposite way.
            if (i < onChooseMenu)
			{
				listMenuItem[i].transform.localEulerAngles = new Vector3(0, 0, absolutePosition * 5);
			} else 
			{
				listMenuItem[i].transform.localEulerAngles = new Vector3(0, 0, -absolutePosition * 5);
			}
        }
    }

    /// <summary>
    /// Centre callback from the scroll view. Re-centring the selected item only snaps the view; a
    /// new item plays the swipe sound and is fully shown.
    /// </summary>
    public void OnChooseItem(GameObject target)
	{
        if ( target == null || target.transform == null) {
            return;
        }
		int res = target.transform.GetSiblingIndex();

        if (onChooseMenu == res) {
            ChangeGachaMenuView(onChooseMenu);
            return;
        }
		SoundList.playSe(SoundList.Se.SWIPE);
        onChooseMenu = res;
		ShowGacha();
    }

    /// <summary>
    /// Same selection as OnChooseItem but leaves the scroll position alone, and does nothing when
    /// the item is already selected; used while dragging.
    /// </summary>
    public void OnChooseItemWithoutChangeGachaMenuView(GameObject target)
    {
        if (target == null || target.transform == null) {
            return;
        }

        int res = target.transform.GetSiblingIndex();
        if (onChooseMenu == res) {
            return;
        }
        SoundList.playSe(SoundList.Se.SWIPE);
        onChooseMenu = res;
        ShowGacha(false);
    }

    private void OnDragging()
    {
        OnSwipeGachaMenu();
    }

	/// <summary>
	/// The right arrow shows unless the last item is selected, and the left arrow shows from the
	/// second item on. With no items both are hidden.
	/// </summary>
	private void CheckArrows()
	{
		if(onChooseMenu < listMenuItem.Count - 1)
		{
			rightArrowObj.GetComponent<UISprite>().enabled = true;
		}
		else if(onChooseMenu >= listMenuItem.Count - 1)
		{
			rightArrowObj.GetComponent<UISprite>().enabled = false;
		}

		if (onChooseMenu >= 1)
		{
			leftArrowObj.GetComponent<UISprite>().enabled = true;
		}
		else if (onChooseMenu <= 1)
		{
			leftArrowObj.GetComponent<UISprite>().enabled = false;
		}
	}

	/// <summary>
	/// Set 0 is the single draw.
	/// </summary>
	private void OnOnceGachaBtnPress()
	{
		checkPressOnceGacha = true;
		CheckDrawGacha(0);
	}

	/// <summary>
	/// Set 1 is the ten draw; this assumes the selected gacha has at least two sets.
	/// </summary>
	private void OnTenGachaBtnPress()
	{
		checkPressOnceGacha = false;
		int curCoin = 0;
		curCoin = listGacha[onChooseMenu].gachaSet[1].current_price;
		CheckDrawGacha(1);
    }

    /// <summary>
    /// Free sets (price 0 or less) are drawn at once using the set's buy_times; priced sets open
    /// the confirm popup and raise the flag that blocks carousel swipes.
    /// </summary>
    public void CheckDrawGacha(int index)
    {
		int curCoin = 0;
		curCoin = listGacha[onChooseMenu].gachaSet[index].current_price;
        currentGachaSet = listGacha[onChooseMenu].gachaSet[index];
        if (curCoin <= 0)
        {
            DrawGacha(listGacha[onChooseMenu].gacha_id, listGacha[onChooseMenu].gachaSet[index].gacha_set, currentGachaSet.buy_times);
        }
        else
        {
            GachaDrawConfirmPopupManager.Instance.gameObject.SetActive(true);
            GachaDrawConfirmPopupManager.Instance.Display(DataManager.loginUserInfo.userStatus, listGacha[onChooseMenu], listGacha[onChooseMenu].gachaSet[index]);
            isShowGachaDrawConfirmPopupManager = true;
        }
    }

	/// <summary>
	/// Variant for an explicit gacha index. It draws free sets with buy time 0 and does not update
	/// currentGachaSet or the popup flag.
	/// </summary>
	public void CheckDrawGacha(int index, int indexGacha)
	{
		int curCoin = 0;
		curCoin = listGacha[indexGacha].gachaSet[index].current_price;
		if (curCoin <= 0)
		{
			DrawGacha(listGacha[indexGacha].gacha_id, listGacha[indexGacha].gachaSet[index].gacha_set, 0);
		}
		else
		{
			GachaDrawConfirmPopupManager.Instance.gameObject.SetActive(true);
			GachaDrawConfirmPopupManager.Instance.Display(DataManager.loginUserInfo.userStatus, listGacha[indexGacha], listGacha[indexGacha].gachaSet[index]);
		}
    }

    /// <summary>
    /// Passes the values straight to DrawGacha.
    /// </summary>
    public void CheckDrawGacha(int gacha_id, string gacha_set, int buyTime)
    {
        DrawGacha(gacha_id, gacha_set, buyTime);
    }

    /// <summary>
    /// Snaps the menu so that item onChooseCenter sits in the centre. Example: index 2 with
    /// cellWidth 300 puts the panel at x -600 with clip offset 600.
    /// </summary>
    private void ChangeGachaMenuView(int onChooseCenter)
	{
		for (int i = 0; i < gridOfListGachaMenu.GetChildList().Count; i++)
		{
			if (onChooseMenu == i)
			{
                Vector3 newScale = largerScale;
                gridOfListGachaMenu.GetChild(i).localScale = newScale;
				// The selected item's timer is placed at x -65 and the others at -80.
				gridOfListGachaMenu.GetChild(i).GetComponent<GachaMenuObjectManager>().SetPositionTimer(-65, 50);
                if(scrollViewOfMenu.GetComponent<SpringPanel>() != null)
                {
                    // Stops a running spring so it cannot pull the panel away from the position
                    // set below.
                    scrollViewOfMenu.GetComponent<SpringPanel>().enabled = false;
                }
			}
			else
			{
				gridOfListGachaMenu.GetChild(i).localScale = Vector3.one;
				gridOfListGachaMenu.GetChild(i).GetComponent<GachaMenuObjectManager>().SetPositionTimer(-80, 50);
			}
		}

		// Position and clip offset move in opposite directions by the same amount, which keeps the
		// clipped area over the same item.
		scrollViewOfMenu.transform.localPosition = new Vector3(-onChooseCenter * gridOfListGachaMenu.cellWidth, -60, 0);
		scrollViewOfMenu.GetComponent<UIPanel>().clipOffset = new Vector2(onChooseCenter * gridOfListGachaMenu.cellWidth, 0);
	}

	/// <summary>
	/// Both arrow handlers stay within 0 and Count - 1 and rebuild the screen for the new gacha.
	/// </summary>
	void OnChooseLeftArrowBtnPress()
	{
		if (onChooseMenu > 0)
		{
			onChooseMenu--;
            ShowGacha();
		}
	}

	void OnChooseRightArrowBtnPress()
	{
		if (onChooseMenu < listGacha.Count - 1)
		{
			onChooseMenu++;
            ShowGacha();
		}
	}

	void HideAllGachaEffect()
	{
		for (int i = 0; i < listGacha_Effect.Count; i++)
		{
			listGacha_Effect[i].SetActive(false);
		}
	}

	/// <summary>
	/// RETRY gachas and pending sets send the buy time; other gachas use the call without it. Both
	/// responses go to OnGetDrawGachaInfo with the confirm step.
	/// </summary>
	public void DrawGacha(int gachaID, string kindGachaSet, int buytime)
	{
        if (listGacha[onChooseMenu].SuperGacha == SuperGacha.RETRY || _penddingTime) {
			ModuleHandler.API.Gacha.GetPlayGachaBase(gachaID, kindGachaSet, buytime, (e, m, d) => OnGetDrawGachaInfo(e, m, d));
		}
		else
		{
			ModuleHandler.API.Gacha.GetPlayGachaBase(gachaID, kindGachaSet, (e, m, d) => OnGetDrawGachaInfo(e, m, d));
		}
	}

	/// <summary>
	/// Returns the first card video URL that is not empty, or an empty string for an empty list or
	/// when every URL is empty.
	/// </summary>
	private string FindVideoUrl(List<HorseEntity> horseEntity)
	{
		for (int i = 0; i < horseEntity.Count; i++)
		{
			if (horseEntity[i].card_video_url != string.Empty)
			{
				return horseEntity[i].card_video_url;
			}
		}
		return string.Empty;
	}

    /// <summary>
    /// Handles a draw response. Errors return with nothing changed. On success the old results are
    /// cleared, analytics are sent, the result fields are stored, and the draw is confirmed; the
    /// animation starts from ConfirmActionInfo.
    /// </summary>
    private void OnGetDrawGachaInfo(string errorCode, string errorMessage, DataRow data, bool checkConfirm = true)
	{
        if (!string.IsNullOrEmpty(errorCode)) {
            return;
        }

        listHorseResult.Clear();
        GachaManagerNew.Instance.GetGachaResultAll.RemoveAllItem();

        // The tutorial draw sends its own token and moves the tutorial on. Phases other than the
        // gacha tutorial and COMPLETE send no token.
        if (TutorialControl.currentState == TutorialPharse.HORSE_GACHA ) {
			TutorialControl.Instance.NextStep();
            AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_GACHA);
            GAWrapper.SendToken(GAToken.token.TUTORIAL_GACHA);
        } else if (TutorialControl.currentState == TutorialPharse.COMPLETE) {
            if (checkPressOnceGacha) {
                AdjustWrapper.SendToken(AdjustToken.token.GACHA_1);
                GAWrapper.SendToken(GAToken.token.GACHA_1);
            } else {
                AdjustWrapper.SendToken(AdjustToken.token.GACHA_10);
                GAWrapper.SendToken(GAToken.token.GACHA_10);
            }
        }

        GachaResultEntity gachaResult = data as GachaResultEntity;

        listHorseResult = gachaResult.listHorseResult;
		movieUrl = FindVideoUrl(listHorseResult);

        this.NextPrice = gachaResult.next_price;
        this.IsRetry = gachaResult.retry;
        this.BuyTime = gachaResult.buy_times;
        this.RemainBuyTime = gachaResult.remain_buy_times;

        this.GetGachaResultEntity = gachaResult;
        // Without confirmation, ConfirmActionInfo is called directly with a null error code, which
        // it treats as success.
        if (checkConfirm)
        {
            ConfirmAction(gachaResult.confirm_key);
        }
        else
        {
            ConfirmActionInfo(null, null, null, false);
        }
        // Runs when the response arrives, not after the confirm call completes.
        MainMenuManager.Instance.UpdateBadgeNumber();
    }

	public bool IsCutinPlaying
	{
		get
		{
			return cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
		}
	}

	/// <summary>
	/// Hides the player unless the video is already READY, shows the loading label, and hands over
	/// to the coroutine that waits for the video.
	/// </summary>
	public void PlayCutinMovie()
	{
		if (cutinVideo.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
		{
			cutinCamera.gameObject.SetActive(false);
			cutinVideo.gameObject.SetActive(false);
		}

        GachaAnimation_RaceHorse_Manager.Instance.ActiveLoadingStatusLabel();
		StartCoroutine(_PlayCutinMovie());
	}

	/// <summary>
	/// After one second, if the animation manager is still loading a video, it waits frame by frame
	/// for READY, then shows camera and player and starts playback with OnEnd as the end callback.
	/// If nothing is loading by then, it does nothing.
	/// </summary>
	private IEnumerator _PlayCutinMovie()
	{
		yield return new WaitForSeconds(1.0f);
		if (GachaAnimation_RaceHorse_Manager.Instance.IsLoadingVideo)
		{
			while (cutinVideo.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
			{
				yield return null;
			}

			if (cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
			{
                cutinCamera.gameObject.SetActive(true);
                cutinVideo.gameObject.SetActive(true);
				playMovie = new PlayMovieWithoutSound(cutinVideo, OnEnd);
                // Clearing this flag lets the animation manager know the video has left the
                // loading state.
                GachaAnimation_RaceHorse_Manager.Instance.IsLoadingVideo = false;
			}
		}
	}

	/// <summary>
	/// Playback end: tells the animation manager first, then tears down the player.
	/// gachaAnimationManager is assigned in LoadGachaAnimation.
	/// </summary>
	private void OnEnd()
	{
		gachaAnimationManager.CutinAnimationEnd();
        KillCutinMovie();
	}

	public void KillCutinMovie()
	{
		if (playMovie != null)
		{
			playMovie.StopMovie();
		}
        // Clears the end callback before unloading, so it is not invoked again on a stopped movie.
        cutinVideo.OnEnd = null;
		cutinVideo.UnLoad();
		cutinVideo.gameObject.SetActive(false);
        cutinCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// The player object is turned on so it can load, but its camera stays off until
	/// _PlayCutinMovie finds it READY.
	/// </summary>
	public void LoadCutinMovie(string url)
	{
		cutinVideo.gameObject.SetActive(true);
        cutinCamera.gameObject.SetActive(false);
		cutinVideo.Load(url);
	}

	public void ConfirmAction(string confirm_key)
	{
		// The response goes to ConfirmActionInfo, with the user status update left at its default.
		ModuleHandler.API.Horse.ConfirmAction(confirm_key, (e, m, d) => ConfirmActionInfo(e, m, d));
	}

	/// <summary>
	/// After a successful confirm it starts the draw animation for the best result, refreshes the
	/// user's assets, and deducts the price from the locally held points.
	/// </summary>
	private void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data, bool updateUserStatus = true)
	{
		if (string.IsNullOrEmpty(errorCode))
        {
            HideAllGachaEffect();
			if (listGacha[onChooseMenu].SuperGacha == SuperGacha.LUNCH)
			{
				// A lunch gacha can be bought only once, so its entity is marked not buyable.
				DataManager.lunchGachaEntity.can_buy = false;
			}

            if (listHorseResult.Count > 0)
            {
                backGroundGacha.gameObject.SetActive(false);
                // Starts at 1 and changes only when a strictly higher rarity appears, so the first
                // horse with the top rarity decides rankup. Example: rarities 2, 4, 4 with
                // rankup_star 3 on the second give maxStars 4 and rankup 2.
                int maxStars = 1;
				int rankup = 0;
				for (int i = 0; i < listHorseResult.Count; i++)
				{
					if (listHorseResult[i].rarity > maxStars)
					{
						maxStars = listHorseResult[i].rarity;
						//上から何番目のレア馬か（0始まり）
						//レアリティがC以外は通常だとrankup_star-1（1~）になっているおはず。
						rankup = listHorseResult[i].rankup_star - 1;
					}
                }
                StartCoroutine(LoadGachaAnimation(maxStars, rankup));
            }

            ModuleHandler.API.User.GetUserAssets(null);

            // <Amount of point will be used> '=' <Amount of point>s + <Amount of point extent>
            if ( DataManager.loginUserInfo.userStatus.charge_point >= CurrentPrice) {
                int pointRemain = DataManager.loginUserInfo.userStatus.charge_point - CurrentPrice;
                DataManager.loginUserInfo.userStatus.charge_point = pointRemain;

                // Only have one way to buy with paid coint and it doesn't not include free coin
                if( currentGacha.SuperGacha == SuperGacha.DR_COIN_PAID )
                {
                    int currentPaidPoint = DataManager.loginUserInfo.userStatus.charge_point_paid - CurrentPrice;
                    DataManager.loginUserInfo.userStatus.charge_point_paid = currentPaidPoint;
                }else if ( DataManager.loginUserInfo.userStatus.charge_point_free >= CurrentPrice) {
                    int pointFreeRemain = DataManager.loginUserInfo.userStatus.charge_point_free - CurrentPrice;

                    DataManager.loginUserInfo.userStatus.charge_point_free = pointFreeRemain;
                }
                else
                {
                    // Free points are used first and the rest comes from paid points. Example:
                    // price 50 with 30 free leaves free at 0 and takes 20 from paid.
                    int pointExtendRemain = CurrentPrice - DataManager.loginUserInfo.userStatus.charge_point_free ;

                    DataManager.loginUserInfo.userStatus.charge_point_paid -= pointExtendRemain;
                    DataManager.loginUserInfo.userStatus.charge_point_free = 0;
                } 
            }
        }
    }

	public void BackToGachaMainMenu()
	{
        GachaDrawConfirmPopupManager.Instance.Hide();
	}

    /// <summary>
    /// Opens the selected gacha's web page, and only when a gacha exists.
    /// </summary>
    public void ShowListHorseInGacha()
    {
        if( listGacha.Count > 0) {
            WebViewManager.Instance.Show(listGacha[onChooseMenu].webview_url);
        }
    }

    /// <summary>
    /// Requests detail data for the highlighted horse currently shown in the carousel.
    /// </summary>
    public void ShowCardSimpleViewGacha() {
        if( horseRecommend.Count > 0 ) {
            CardSimpleViewGacha.Instance.RequestServerByHorseId(horseRecommend[currentIndex].card_id, horseRecommend[currentIndex].user_card_id, DataManager.loginUserInfo.id);
        }
    }

    /// <summary>
    /// Stores the gacha id so ShowGacha reselects it on return, stores the highlighted horse, and
    /// opens the breeding simulation scene.
    /// </summary>
    public void ShowBreedingSimulation( ) {
        if (horseRecommend.Count > 0) {
            DataManager.gachaIDForBannerParam = listGacha[onChooseMenu].gacha_id.ToString();
            DataManager.selectedHorse = horseRecommend[currentIndex];
            DataManager.isShowBreedingSimulation = true;
            AutoFade.LoadLevelQuick("Mating_New");
        }
    }

    /// <summary>
    /// Activates only the effect whose index is the highlighted horse's Rank minus 1 (Rank 3 shows
    /// effect 2), when currentIndex is in range, and resets every Xffect under each effect.
    /// </summary>
    public void ResetEditSceneOfXffect()
    {
        for (int i = 0; i < listGacha_Effect.Count; i++) {
            if (horseRecommend != null && horseRecommend.Count > currentIndex) {
                listGacha_Effect[i].SetActive(i == ((int)horseRecommend[currentIndex].Rank - 1));
            }
            Xft.XffectComponent[] tokiXft = listGacha_Effect[i].GetComponentsInChildren<Xft.XffectComponent>();
            foreach (Xft.XffectComponent xff in tokiXft) {
                xff.ResetEditScene();
            }
        }
    }

    /// <summary>
    /// Displays the list only when it has entries; an error code or an empty list shows nothing.
    /// </summary>
    private void OnReceiveListHorseInGacha(string errorCode, string errorMessage, List<HorseGachaEntity> listData)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            if (listData.Count > 0)
            {
                ListHorseInGachaManager.Instance.Display(listData);
            }
            else
            {
                Debug.Log("List Horse Null");
            }
        }
    }

    /// <summary>
    /// Creates the draw animation object if it cannot find it, starts the first result's video
    /// download early, passes the result count and rarity data to the animation manager, and hides
    /// the UI root.
    /// </summary>
    public IEnumerator LoadGachaAnimation(int realityNum, int rankUp)
    {
        UnityEngine.GameObject obj = GameObject.Find("GachaAnimation");
        if (obj == null)
        {
            obj = Instantiate(ResourcesManager.Load("Prefabs/Gacha/GachaAnimation_Racehorse")) as GameObject;
            obj.name = "GachaAnimation_Racehorse";
            obj.transform.localScale = new Vector3(1, 1, 1);
            // Waits one frame after instantiation before the manager is used.
            yield return 0;
        }
        //先に動画URLが取れているならダウンロード開始指示する。
        if( !string.IsNullOrEmpty(listHorseResult[0].card_video_url)) {
            obj.GetComponent<GachaAnimation_RaceHorse_Manager>().DownloadStreamingVideo(listHorseResult[0]);
        }
        gachaAnimationManager = obj.GetComponent<GachaAnimation_RaceHorse_Manager>();
        gachaAnimator = gachaAnimationManager.gameObject.GetComponent<Animator>();
        gachaAnimationManager.GachaRenNum = listHorseResult.Count;
        // Example: rarity 4 with rankup 2 passes 2 as the base rarity and 2 as the rank-up.
        gachaAnimationManager.GachaRealityNum = realityNum - rankUp;
        gachaAnimationManager.RankUp = rankUp;
        gachaAnimationManager.Show();
        horseAnimationArray = gachaAnimationManager.HorseAnimationArray;
		uiRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the result list from the horses of the latest draw.
    /// </summary>
    public void ShowResult()
    {
        gachaResult.CreateListResutlt(listHorseResult);
    }

    public void DisableFilterTexture()
    {
    }

    /// <summary>
    /// Moves the carousel to horse index. Each cell updates itself, the effect for that horse's
    /// rank is turned on, the grid slides, and the page indicator and avatar layout follow.
    /// </summary>
    public void ChangeView(int index)
    {

        listChildrenInRecommend.ForEach(p => p.ChangeView(index));
        
        for (int i = 0; i < listGacha_Effect.Count; i++) {
            // Only the effect at index Rank - 1 stays active; the others are turned off and all
            // are reset.
            listGacha_Effect[i].SetActive(i == ((int)horseRecommend[index].Rank - 1));
            Xft.XffectComponent[] tokiXft = listGacha_Effect[i].GetComponentsInChildren<Xft.XffectComponent>();
            foreach (Xft.XffectComponent xff in tokiXft) {
                xff.ResetEditScene();
            }
        }

        // Slides the grid left by one cell per index over half a second.
        iTween.MoveTo(HorseRecommedGrid.gameObject, iTween.Hash("x", -HorseRecommedGrid.cellWidth * index,
        "islocal", true,
        "time", 0.5,
        "looptype", "none",
        "easetype", iTween.EaseType.easeOutCubic));

        if (horseRecommend.Count > 1) {
            // The page number counts down: with 4 horses, index 0 is page 3 and index 3 is page 0.
            pageObj.SetCurrentPage((horseRecommend.Count - index - 1));
        }

        AnimationInHorseRecommend(index);
    }

    /// <summary>
    /// Places each carousel avatar relative to the selected one. The selected avatar is centred and
    /// upright; lower indexes sit horizontalDistance to the right, 15 lower and tilted +2; higher
    /// ones sit on the left, tilted -2.
    /// </summary>
    private void AnimationInHorseRecommend(int idx)
    {
        float avatarPositionYFor9E = 285f;
        float horizontalDistance = 54f;

		pagingPanelObj.localPosition = new Vector3(0, 315, 0);
		simulationBtn.transform.localPosition = new Vector3(190, simulationBtn.transform.localPosition.y, simulationBtn.transform.localPosition.z);
		// Breed gachas use a higher row, wider spacing and different positions for the paging
		// panel and simulation button.
		if (listGacha[onChooseMenu].SuperGacha == SuperGacha.BREED_GACHA)
		{
			avatarPositionYFor9E = 315f;
			horizontalDistance = 164f;

			pagingPanelObj.localPosition = new Vector3(0, 340, 0);
			simulationBtn.transform.localPosition = new Vector3(150, simulationBtn.transform.localPosition.y, simulationBtn.transform.localPosition.z);
		}

        // Skipped while this object is inactive or before any carousel cells exist.
        if (this.gameObject != null && this.gameObject.activeInHierarchy && listChildrenInRecommend != null && listChildrenInRecommend.Count > 0)
        {
            for (int i = 0; i < listChildrenInRecommend.Count; i++)
            {
                if (listChildrenInRecommend[i] != null)
                {
                    if (listChildrenInRecommend[i].GetIndex() == idx)
                    {
						listChildrenInRecommend[i].horseAvatarBG.transform.localPosition = new Vector3(0, avatarPositionYFor9E, 0);
                        listChildrenInRecommend[i].horseAvatarBG.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
					else if (listChildrenInRecommend[i].GetIndex() < idx)
					{
						listChildrenInRecommend[i].horseAvatarBG.transform.localPosition = new Vector3(horizontalDistance, avatarPositionYFor9E - 15, 0);
						listChildrenInRecommend[i].horseAvatarBG.transform.localEulerAngles = new Vector3(0, 0, 2);
					}
					else if (listChildrenInRecommend[i].GetIndex() > idx)
					{
						listChildrenInRecommend[i].horseAvatarBG.transform.localPosition = new Vector3(-horizontalDistance, avatarPositionYFor9E - 15, 0);
						listChildrenInRecommend[i].horseAvatarBG.transform.localEulerAngles = new Vector3(0, 0, -2);
					}
                }
            }
        }
    }

    /// <summary>
    /// Subscribing in OnEnable and removing in OnDisable keeps the two paired while the object is
    /// toggled.
    /// </summary>
    private void OnDisable()
    {
        FingerGestures.OnSwipe -= OnSwipe;
    }

    private void OnEnable()
    {
        FingerGestures.OnSwipe += OnSwipe;
    }

    /// <summary>
    /// Swipes move the carousel only while it is visible and no confirm popup, horse info,
    /// highlight description or bonus popup is open, and only for swipes starting above 44% of the
    /// screen height.
    /// </summary>
    private void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (HorseRecommend.activeInHierarchy && !isShowGachaDrawConfirmPopupManager)
        {
            if (!gachaHorseInfoObj.gameObject.activeSelf && startPos.y < Screen.height * 1f && startPos.y > Screen.height * 0.44f && !HighlightDescriptionObj.activeInHierarchy && !PopupOmake.activeInHierarchy)
            {
                // A left swipe goes to the next horse; any other direction, including up or down,
                // goes to the previous one.
                if (direction == FingerGestures.SwipeDirection.Left)
                {
                    SwipeLeft();
                }
                else
                {
                    SwipeRight();
                }
            }
        }
    }

	/// <summary>
	/// Goes to the next horse when there are at least two. Past the end it clamps back to the last
	/// index and changes nothing else.
	/// </summary>
	private void SwipeLeft()
	{
        if (horseRecommend.Count > 1) {
            currentIndex++;
            indexlineUp = currentIndex;
            if (currentIndex < horseRecommend.Count) {
                CreateNewHorseHightlight(false);
                ChangeView(currentIndex);
                SoundList.playSe(SoundList.Se.SWIPE);
            } else if (currentIndex >= horseRecommend.Count) {
                currentIndex = (horseRecommend.Count - 1);
            }
        }
	}

	/// <summary>
	/// Goes to the previous horse unless the first one is already shown, passing isRight false so
	/// the carousel recycles cells toward the front.
	/// </summary>
	private void SwipeRight()
	{
        if (currentIndex > 0) {
            currentIndex--;
            indexlineUp = currentIndex;
            CreateNewHorseHightlight(false, false);
            ChangeView(currentIndex);
            SoundList.playSe(SoundList.Se.SWIPE);
        }
	}

    public float GetHorseHighlightCellWidth()
    {
        return HorseRecommedGrid.cellWidth;
    }

    /// <summary>
    /// Removes every child except the first. DestroyImmediate is needed because childCount must
    /// fall inside the loop; a deferred destroy would never end it.
    /// </summary>
    private void EnableDisableHorseRecommendGameobjectInGrid(Transform parent)
    {
        while (parent.childCount > 1)
        {
            DestroyImmediate(parent.GetChild(1).gameObject);
        }
    }

    /// <summary>
    /// Maintains a window of at most three cells around currentIndex. isCreatNew sets up cell 0 for
    /// horse 0 by creating it or reusing the first existing cell. Later calls add cells on the
    /// first swipe, and with more than three horses they move the cell at the far end to the other
    /// side.
    /// </summary>
    private void CreateNewHorseHightlight(bool isCreatNew, bool isRight = true)
    {
        if (horseRecommend.Count > 0) {
            if (isCreatNew) {
                if(HorseRecommedGrid.GetChildList().Count <= 0)
                {
                    GachaRecommend_New gridItem = GachaRecommend_New.ShowHorseHighlight(HorseRecommedGrid.transform, horseRecommend[0], 0);
					listChildrenInRecommend.Add(gridItem);
					HorseRecommedGrid.repositionNow = true;
                }
                else
                {
                    GachaRecommend_New gridItem = HorseRecommedGrid.GetChild(0).GetComponent<GachaRecommend_New>();
                    gridItem.ResetDataAndChangePosition(horseRecommend[0], 0);
					listChildrenInRecommend.Add(gridItem);
                    HorseRecommedGrid.repositionNow = true;
                    EnableDisableHorseRecommendGameobjectInGrid(HorseRecommedGrid.transform);
                }
            } else {
				// After the first swipe, currentIndex is 1: two horses add one cell, three or more
				// add cells for horses 1 and 2.
				if (listChildrenInRecommend.Count == 1) {
                    if (horseRecommend.Count == 2) {
                        GachaRecommend_New gridItem1 = GachaRecommend_New.ShowHorseHighlight(HorseRecommedGrid.transform, horseRecommend[currentIndex], currentIndex);
                        listChildrenInRecommend.Add(gridItem1);
                        HorseRecommedGrid.repositionNow = true;
                    } else if (horseRecommend.Count >= 3) {
						GachaRecommend_New gridItem1 = GachaRecommend_New.ShowHorseHighlight(HorseRecommedGrid.transform, horseRecommend[currentIndex], currentIndex);
						listChildrenInRecommend.Add(gridItem1);
						GachaRecommend_New gridItem2 = GachaRecommend_New.ShowHorseHighlight(HorseRecommedGrid.transform, horseRecommend[currentIndex + 1], currentIndex + 1);
						listChildrenInRecommend.Add(gridItem2);
                        HorseRecommedGrid.repositionNow = true;
                    }
                } else {
                    if (horseRecommend.Count > 3) {
						// Moving back (isRight false) reuses the last cell for currentIndex - 1 at
						// the front. Example with 5 horses and cells 1, 2, 3 at index 2: cell 3
						// becomes horse 1, giving 1, 2, 3.
						if (!isRight)
						{
							if (currentIndex < horseRecommend.Count - 2 && currentIndex > 0)
							{
								GachaRecommend_New script = listChildrenInRecommend[listChildrenInRecommend.Count - 1];
                                listChildrenInRecommend.RemoveAt(listChildrenInRecommend.Count - 1);
								script.ResetDataAndChangePosition(horseRecommend[currentIndex - 1], currentIndex - 1);
								listChildrenInRecommend.Insert(0, script);
							}
						}
                        else
                        {
							// Moving forward reuses the first cell for currentIndex + 1 at the
							// end. Example with 5 horses and cells 0, 1, 2 at index 2: cell 0
							// becomes horse 3, giving 1, 2, 3.
							if (currentIndex < horseRecommend.Count - 1 && currentIndex > 1)
							{
								GachaRecommend_New script = listChildrenInRecommend[0];
                                listChildrenInRecommend.Remove(listChildrenInRecommend[0]);
								script.ResetDataAndChangePosition(horseRecommend[currentIndex + 1], currentIndex + 1);
								listChildrenInRecommend.Add(script);
							}
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the carousel for a new gacha's highlighted horses. With horses it shows the paging
    /// and the carousel and hides the best-card banner; with none it hides them, turns off every
    /// effect and shows the banner instead.
    /// </summary>
    public void ShowCardReCommmend(List<HorseEntity> _listHorseHighLight)
    {
        // Keeps the caller's list rather than a copy.
        horseRecommend = _listHorseHighLight;
        currentIndex = 0;
        indexlineUp = currentIndex;
        foreach (GachaRecommend_New gridItem in listChildrenInRecommend)
        {
            // Old cells release their images before the tracking lists are cleared and cell 0 is
            // rebuilt.
            gridItem.DestroyImage();
        }
        listChildrenInRecommend.Clear();
		listChildrenInRecommendObject.Clear();
        CreateNewHorseHightlight(true);
        if (horseRecommend.Count > 0) {
            pagingPanelObj.gameObject.SetActive(true);
            pageObj.SetMaxpage(horseRecommend.Count);
            HorseRecommend.SetActive(true);
            ChangeView(currentIndex);
            bestCardOwnerObj.SetActive(false);
        } else {
            pagingPanelObj.gameObject.SetActive(false);
            for (int i = 0; i < listGacha_Effect.Count; i++) {
                listGacha_Effect[i].SetActive(false);
            }
            HorseRecommend.SetActive(false);
            bestCardOwnerObj.SetActive(true);
        }
    }

    /// <summary>
    /// Carousel arrow visibility, based on indexlineUp in the same way CheckArrows uses the menu
    /// index.
    /// </summary>
    public void checkArrowCardHightlight()
    {
        if (indexlineUp < horseRecommend.Count - 1) {
            rightArrowObj1.GetComponent<UISprite>().enabled = true;
        } else if (indexlineUp >= horseRecommend.Count - 1) {
            rightArrowObj1.GetComponent<UISprite>().enabled = false;
        }

        if (indexlineUp > 0) {
            leftArrowObj1.GetComponent<UISprite>().enabled = true;
        } else if (indexlineUp <= 1) {
            leftArrowObj1.GetComponent<UISprite>().enabled = false;
        }
    }

    /// <summary>
    /// The left arrow goes to the previous horse, like a right swipe.
    /// </summary>
    public void ArrowLeft()
    {
        SwipeRight();
    }
 
    public void ArrowRight()
    {
        SwipeLeft();
    }

    public GachaResultManagerNew GetGachaResult
    {
        get
        {
            return gachaResult;
        }
    }

    public GameObject GetGachaTop
    {
        get
        {
            return gachaTop;
        }
    }

    public GachaResultItem GetGachaResultAll
    {
        get
        {
            return gachaResultAll;
        }
    }

    public GameObject GetMainMenuObject
    {
        get { return mainMenuObject; }
    }

    public MeshRenderer GethorseAvatarResult
    {
        get
        {
            return horseAvatarResult;
        }
    }
    public UITexture GetGachaBackground
    {
        get
        {
            return this.backGroundGacha;
        }
    }

    public List<HorseEntity> GetListHorseResult
    {
        get
        {
            return listHorseResult;
        }
    }

    private void ShowGachaSpecialOrNormal(GachaEntity gachaEntity)
    {
        StartCoroutine(_ShowGachaSpecialOrNormal(gachaEntity));
    }

    /// <summary>
    /// Resets the backdrop animator and hides both backdrops, waits one frame, then shows the rare
    /// or normal backdrop only when the gacha has no highlighted horses. It then picks the title
    /// sprite by gacha type.
    /// </summary>
    private IEnumerator _ShowGachaSpecialOrNormal(GachaEntity gachaEntity)
    {
        gachaSpecial.gameObject.SetActive(false);
        gachaNormal.gameObject.SetActive(false);
        gachaBgAnimator.SetBool("gacha_rare", false);
        gachaBgAnimator.SetBool("gacha_normal", false);
        gachaBgAnimator.SetTrigger("neutral");
        gachaBgAnimator.gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        if (gachaEntity.listHorseHighLight.Count <= 0)
        {
            gachaBgAnimator.ResetTrigger("neutral");
            // Restarts the current animator state from its first frame, so the backdrop plays
            // again from the start.
            gachaBgAnimator.Play(gachaBgAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 0f);
            switch (gachaEntity.SuperGacha)
            {
                case SuperGacha.SPECIAL:
                    gachaBgAnimator.gameObject.SetActive(true);
                    gachaSpecial.gameObject.SetActive(true);
                    gachaBgAnimator.SetBool("gacha_rare", true);
                    break;
                case SuperGacha.NORMAL:
                    gachaBgAnimator.gameObject.SetActive(true);
                    gachaNormal.gameObject.SetActive(true);
                    gachaBgAnimator.SetBool("gacha_normal", true);
                    break;
                // LIMITED gachas get no backdrop.
                case SuperGacha.LIMITED:
                    break;
            }
        }

        // Types not listed keep the sprite from the previous gacha.
        if (gachaEntity.SuperGacha == SuperGacha.NORMAL ) {
            gachaTitleSprite.spriteName = GACHA_TITLE_NAME_NORMAL;
        } else if (gachaEntity.SuperGacha == SuperGacha.SPECIAL || gachaEntity.SuperGacha == SuperGacha.LIMITED) {
            gachaTitleSprite.spriteName = GACHA_TITLE_NAME_RARE;
        } else if (gachaEntity.SuperGacha == SuperGacha.LUNCH) {
            gachaTitleSprite.spriteName = GACHA_TITLE_NAME_LUNCH;
        } else if (gachaEntity.SuperGacha == SuperGacha.BREED_GACHA) {
            gachaTitleSprite.spriteName = GACHA_TITLE_NAME_BREED;
        } else if (gachaEntity.SuperGacha == SuperGacha.DR_COIN_PAID) {
            gachaTitleSprite.spriteName = GACHA_TITLE_NAME_PAID;
        }

        // Resizes the title to the new sprite's native size.
        gachaTitleSprite.MakePixelPerfect();
    }

    /// <summary>
    /// After any button image loads, all three button text textures are resized to their native
    /// sizes, not only the one just loaded.
    /// </summary>
    public void LoadImageButton(UITexture img, string url)
    {
        LoadImageTexture(null, img, url, () =>
            {
                onceGachaBtn.GetComponent<PriceItem>().GetBtnTextGacha.MakePixelPerfect();
                oncePaidGachaBtn.GetComponent<PriceItem>().GetBtnTextGacha.MakePixelPerfect();
                tenGachaBtn.GetComponent<PriceItem>().GetBtnTextGacha.MakePixelPerfect();
            }, false);
    }

    public int GetIndexGacha
    {
        get
        {
            return onChooseMenu;
        }
    }

    public bool GetCheckPressOnceGacha
    {
        get
        {
            return checkPressOnceGacha;
        }
    }

    public List<GachaEntity> GetListGacha
    {
        get
        {
            return listGacha;
        }
    }

    public GachaEntity GetCurrentGacha
    {
        get {
            // Returns null when there are no gachas, instead of indexing an empty list.
            if (listGacha.Count > 0) {
                return listGacha[onChooseMenu];
            }
            return null;
        }
    }

    /// <summary>
    /// NextPrice, IsRetry, BuyTime, RemainBuyTime and the result entity below hold values copied
    /// from the latest draw, pending or restored response.
    /// </summary>
    public int NextPrice
    {
        get
        {
            return _nextPrice;
        }
        set
        {
            _nextPrice = value;
        }
    }
    public bool IsRetry
    {
        get
        {
            return _isRetry;
        }
        set
        {
            _isRetry = value;
        }
    }

    public int BuyTime
    {
        get
        {
            return _buyTime;
        }
        set
        {
            _buyTime = value;
        }
    }

    public int RemainBuyTime
    {
        get
        {
            return _remainBuyTime;
        }
        set
        {
            _remainBuyTime = value;
        }
    }

    public int CurrentPrice
    {
        get
        {
            return currentPrice;
        }
        set
        {
            currentPrice = value;
        }
    }
    public GachaResultEntity GetGachaResultEntity
    {
        get
        {
            return gachaResultData;
        }
        set
        {
            gachaResultData = value;
        }
    }

    /// <summary>
    /// Rebuilds the bonus item list, shows the popup through the popup camera, and fills the
    /// description from the gacha currently shown.
    /// </summary>
    public void ShowPopupOmake(List<OmakeGacha> itemOmake)
    {
        Utils.DestroyAllChilren(gridItemOmake.transform);
        ScriptCameraPopup.Instance.AddToCamera(PopupOmake.gameObject);
        PopupOmake.gameObject.SetActive(true);
        for (int i = 0; i < itemOmake.Count; i++)
        {
            OmakeItemGacha.CreateItemOmake(gridItemOmake.transform, itemOmake[i]);
        }
        btnbackground.onClick = OnClosePopupOmake;
        gridItemOmake.Reposition();
        scrollItemOmakeObj.ResetPosition();
        lblOmakeDescription.text = this.currentGacha.gacha_description;
    }

    /// <summary>
    /// Removes the blur, hides the popup, and turns on the fourth child of the selected menu item
    /// again.
    /// </summary>
    private void OnClosePopupOmake()
    {
        ScriptCameraPopup.Instance.BlurOff();
        PopupOmake.gameObject.SetActive(false);
        gridOfListGachaMenu.GetChild(onChooseMenu).GetChild(3).gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the skill data and description of a highlighted horse in a popup that closes when the
    /// background button is pressed.
    /// </summary>
    public void ShowHighlightDescription(HorseSkillEnity horseSkillEntity)
    {
        ScriptCameraPopup.Instance.AddToCamera(HighlightDescriptionObj.gameObject);
        HighlightDescriptionObj.gameObject.SetActive(true);
        btnHighlightbackground.onClick = OnCloseHighlightDescription;
        HorseSkillDataObj.GetComponent<HorseSkillManager>().SetSkillData(horseSkillEntity);
        lblHighlightDescription.text = horseSkillEntity.description;
    }

    private void OnCloseHighlightDescription()
    {
        ScriptCameraPopup.Instance.BlurOff();
        HighlightDescriptionObj.gameObject.SetActive(false);
    }
}
