/*
 * Runs the horse mating screen. The player fills a male side (sex 2) and a female side (sex 1) and
 * browses each side's list in a carousel. Once both card ids are above zero, the server is asked
 * for a mating evaluation, and its score, theory items and foal effect are shown. A confirmed
 * request makes two server calls in order, the combination call and then the confirm call with the
 * returned key, after which a mating production plays and hands over to a foal birth production. A
 * breeding simulation mode reuses the screen with a different evaluation call and rarity buttons
 * that query the server again. The selection is shared with other scenes through DataManager, so
 * Start can rebuild the screen when the player comes back, and Update keeps the arrow buttons in
 * step with each side's position.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serialized fields are set in the Unity inspector, and most of them are used without a null
/// check, so a missing reference shows up as an exception the first time the method that uses it
/// runs.
/// </summary>
public class MatingManagar_New : MonoBehaviour
{
    [SerializeField]
    private GUIButton btnLeftM;

    [SerializeField]
    private GUIButton btnRightM;

    [SerializeField]
    private GUIButton btnLeftF;

    [SerializeField]
    private GUIButton btnRightF;

    [SerializeField]
    private GUIButton btnRequestMating;

    [SerializeField]
    private UILabel lbltextUp;

    [SerializeField]
    private UIGrid parentListHorseFemale;

    [SerializeField]
    private UIGrid parentListHorseMale;

    [SerializeField]
    private UIGrid gridEvalution;

    [SerializeField]
    private UISprite bgDefaultF;

    [SerializeField]
    private UISprite bgDefaultM;

    [SerializeField]
    private GUIButton btnbgDefaultF;

    [SerializeField]
    private GUIButton btnbgDefaultM;

    /// <summary>
    /// The main mating view and the horse list view below are swapped against each other:
    /// ResetListHorse hides this one and shows the list, while SetHideHorseList and
    /// OnCloseHorseList bring this one back.
    /// </summary>
    [SerializeField]
    private Transform mainMating;

    /// <summary>
    /// While this list container is active, OnSwipe ignores every swipe, so gestures on the list
    /// cannot move the carousels behind it.
    /// </summary>
    [SerializeField]
    private Transform horseListManagar;

    [SerializeField]
    private Transform treeMatingInfo;

    [SerializeField]
    private TreeMatingInfo treeInfo;

    [SerializeField]
    private HorseListItemMatingManagar horseListPanel;

    [SerializeField]
    private Transform horsemMale;

    [SerializeField]
    private Transform horsemFemale;

    [SerializeField]
    private Transform horseFoal;

    [SerializeField]
    private Transform EffectHorseFoalRare;

    [SerializeField]
    private Transform EffectHorseFoalSupeRare;

    [SerializeField]
    private Transform EffectHorseFoalNormal;

    [SerializeField]
    private UILabel lbltextDefaultMale;

    [SerializeField]
    private UILabel lbltextDefautFemale;

    [SerializeField]
    private CommonNumber commonNumber;

    [SerializeField]
    private UILabel lblTextMessage;

    [SerializeField]
    private ColorNumber colorNumber;

    [SerializeField]
    private UISprite textSpriteEnable;

    [SerializeField]
    private UISprite textSpriteDisable;

    [SerializeField]
    private GUIButton btnBlood;

    [SerializeField]
    private GUIButton btnSwipe;

    [SerializeField]
    private UILabel lblTitle;

    /// <summary>
    /// Input blocker. While it is active, OnSwipe returns at once. It is switched on after a
    /// successful combination call and off again by DelayHideHorse or by a failed confirm call.
    /// </summary>
    [SerializeField]
    private GameObject bgLock;

    [SerializeField]
    private PopupInline popupInline;

    /// <summary>
    /// Hidden at the start of every evaluation in ShowEffectHorseToHorse and shown again only when
    /// a simulation response lists at least one rarity.
    /// </summary>
    [SerializeField]
    private GameObject simulRarityPanel;

    [SerializeField]
    private GameObject simuLeftButton;

    [SerializeField]
    private UISprite simuLeftRarity;

    [SerializeField]
    private UISprite simuLeftText;

    [SerializeField]
    private GameObject simuMiddleButton;

    [SerializeField]
    private UISprite simuMiddleRarity;

    [SerializeField]
    private UISprite simuMiddleText;

    [SerializeField]
    private GameObject simuRightButton;

    [SerializeField]
    private UISprite simuRightRarity;

    [SerializeField]
    private UISprite simuRightText;

    [SerializeField]
    private GameObject simuOnlyOneButton;

    [SerializeField]
    private UISprite simuOnlyOneRarity;

    [SerializeField]
    private UISprite simuOnlyOneText;

    /// <summary>
    /// Card id of the horse being simulated. It stays -1 outside simulation mode, and
    /// ResetMatingItemAfterChooseRarity does nothing unless it is above zero. Comparing it with
    /// horseMaleId decides which id goes first in the simulation calls.
    /// </summary>
    public int simulationCardID = -1;

    private string nameFemale = string.Empty;

    private string nameMale = string.Empty;

    /// <summary>
    /// This value and point below are passed unchanged to the combination request; nothing in this
    /// class changes them.
    /// </summary>
    private int money = 100;

    private int point = 200;

    /// <summary>
    /// Limits the carousel in two ways: a list longer than 3 builds only this many items in
    /// ChangeViewM/ChangeViewF, and the slot counters countIndex/countIndexF wrap back to 0 once
    /// they pass it, so they stay in 0..2.
    /// </summary>
    private int maxHorse = 2;

    /// <summary>
    /// One-based position in listHorseMale, so the selected entry is listHorseMale[currentTabM -
    /// 1]. The swipe guards keep it between 1 and the list count.
    /// </summary>
    private int currentTabM = 1;

    private int currentTabF = 1;

    /// <summary>
    /// user_card_id of the horse on each side, with 0 meaning empty. Both must be above zero before
    /// an evaluation or a request is sent. In simulation mode, CheckShowBreedingSimulation
    /// overwrites one of them with a card_id.
    /// </summary>
    private int horseMaleId;

    private int horseFemaleId;

    private string bloodMaleName;

    private string bloodFemaleName;

    public static MatingManagar_New Instance;

    /// <summary>
    /// Set once the male carousel items have been built, so ChangeViewM creates them only on its
    /// first useful call. flagFemale plays the same role for ChangeViewF.
    /// </summary>
    private bool flagMale;

    private bool flagFemale;

    public bool isSwipeInfo;

    private MatingEntity EffectMating;

    /// <summary>
    /// Carousel slot that NextHorse rewrites next. It goes up on every swipe in either direction
    /// and wraps past maxHorse, so the slot objects are reused in turn instead of one object per
    /// horse.
    /// </summary>
    private int countIndex;

    private int countIndexF;

    /// <summary>
    /// Set by ShowEffectHorseToHorse when either chosen horse has count_breeding at or below zero.
    /// It then selects the disabled look for the request button.
    /// </summary>
    private bool isEnbaleButton;

    private Production.AbstractProduction matingProduction;

    private Production.AbstractProduction foalBirthProduction;

    /// <summary>
    /// Component taken from foalBirthProduction in ProductionConnect. It receives the foal model
    /// and the foal entity before the production plays.
    /// </summary>
    private FoalBirthProduction foalbirthAnimManager;

    /// <summary>
    /// Foal returned by the combination call. It is stored before the confirm call so that
    /// ProductionConnect can use it once the confirm succeeds.
    /// </summary>
    public HorseEntity horseFoalEntity;

    public HorseEntity horseFemale;

    public HorseEntity horseMale;

    /// <summary>
    /// Entries that can be swiped on each side. ShowHorseRecoverMating appends the restored horse,
    /// and the open-list handlers clear a side when the opposite side already holds a horse.
    /// </summary>
    public List<HorseEntity> listHorseMale = new List<HorseEntity>();

    public List<HorseEntity> listHorseFmale = new List<HorseEntity>();

    public Dictionary<int, Dictionary<string, CarryHorseEntity>> cacheListCardMaterial = new Dictionary<int, Dictionary<string, CarryHorseEntity>>();

    /// <summary>
    /// Latest simulation response. The rarity buttons read its cardGachaInfo and change
    /// rarity_choose on it before asking the server again.
    /// </summary>
    private SimulationMatingEntity simulationMatingEntity = new SimulationMatingEntity();

    /// <summary>
    /// Horizontal distance between carousel slots. A slot index n moves the grid to x = -700 * n,
    /// so slot 2 gives x = -1400.
    /// </summary>
    private const int cellWidth = -700;
    private const int totalHorse = 3;

    private Transform cameraObj;

    /// <summary>
    /// Start runs after Awake has wired the buttons. It loads the three horse models, then rebuilds
    /// the screen either from the stored recovery data or from DataManager.selectedHorse.
    /// </summary>
    void Start()
    {
        // The camera is looked up among the children of this object's parent. OnSwipe raycasts
        // through it to find which carousel item was touched.
        this.cameraObj = base.transform.parent.GetComponentInChildren<Camera>().transform;
        // When the scene manager reports "Farm", the shared horse list and selectedHorse are
        // cleared, so ShowHorseSeleted falls through to the empty screen unless the list panel
        // holds a selection.
        if (FENVELIX.Singleton<SceneManager>.Instance.currentScene == "Farm")
        {
            DataManager.horseList = null;
            DataManager.selectedHorse = null;
        }
        HorseLoader.LoadHorseParent(horsemMale);
        HorseLoader.LoadHorseParent(horsemFemale);
        HorseLoader.LoadHorseFoal(horseFoal);
        // Instance is set only after the models have been loaded. Other components reach this
        // screen through it from this point on.
        Instance = this;
        // Recovery path: a stored male or female whose user_card_id matches selectedHorse is
        // swapped for selectedHorse, so the entity brought back from the other screen replaces the
        // older copy before the sides are rebuilt.
        if (DataManager.isShowRecoverFromMating)
        {
            if (DataManager.SelectHorseFemale != null && DataManager.SelectHorseFemale.user_card_id == DataManager.selectedHorse.user_card_id)
            {
                DataManager.SelectHorseFemale = DataManager.selectedHorse;
            }
            else if (DataManager.SelectHorseMale != null && DataManager.SelectHorseMale.user_card_id == DataManager.selectedHorse.user_card_id)
            {
                DataManager.SelectHorseMale = DataManager.selectedHorse;
            }
            this.ShowHorseRecoverMating();
            // If the list was open when the player left, it is opened again for the returning
            // horse's side: sex 2 reopens the male list, anything else reopens the female list.
            // The flag is then cleared so a later visit does not reopen it.
            if (DataManager.isShowHorseListMating)
            {
                Utils.PrintObject(DataManager.selectedHorse, true, true);
                if (DataManager.selectedHorse.sex == 2)
                {
                    this.onClickbgDefaultM();
                }
                else
                {
                    this.onClickbgDefaultF();
                }
            }
            DataManager.isShowHorseListMating = false;
        }
        else
        {
            this.ShowHorseSeleted();
        }
        // The request button is wired here rather than in Awake, together with the back action
        // that leaves the screen.
        this.btnRequestMating.onClick = new Action(this.OnClickRequestMating);
        ScriptBackButtonManager.AddBackFunction("MatingToHome", new Action(this.OnClickBack));
        Debug.Log(" DataManager.isShowSimpleView==" + DataManager.isShowSimpleView);
    }

    void Update()
    {
        // The arrow visibility is recomputed every frame from the current tab and list sizes.
        this.CheckArrow();
    }

    void Awake()
    {
        // When the tree info component raises its update event, ShowTableblood activates the blood
        // table panel.
        TreeMatingInfo.EventResponseUpdate += new TreeMatingInfo.DelegateUpdateData(this.ShowTableblood);
        this.btnLeftM.onClick = new Action(onClickLeftM);
        this.btnRightM.onClick = new Action(onClickRightM);
        this.btnLeftF.onClick = new Action(onClickLeftF);
        this.btnRightF.onClick = new Action(onClickRightF);
        this.btnbgDefaultF.onClick = new Action(this.onClickbgDefaultF);
        this.btnbgDefaultM.onClick = new Action(this.onClickbgDefaultM);
    }

    void OnEnable()
    {
        // Subscribe and unsubscribe are paired with enable and disable, so swipes reach this
        // screen only while it is enabled. Removing a freshly built delegate works because
        // delegate equality compares the target and the method.
        FingerGestures.OnSwipe += new FingerGestures.SwipeEventHandler(this.OnSwipe);
    }

    void OnDisable()
    {
        FingerGestures.OnSwipe -= new FingerGestures.SwipeEventHandler(this.OnSwipe);
    }

    /// <summary>
    /// Maps a swipe to a carousel. The gesture is ignored while the blood table, the input blocker,
    /// a blurred popup, an early tutorial phase or the horse list is showing. Otherwise a ray from
    /// the swipe's start point, 100 units long, picks the touched item, and that item's sex picks
    /// the side. If nothing is hit, type stays 0 and nothing moves.
    /// </summary>
    private void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        int type = 0;
        if (this.treeMatingInfo.gameObject.activeSelf)
        {
            return;
        }
        if (this.bgLock.gameObject.activeSelf)
        {
            return;
        }
        if (ScriptCameraPopup.isBlurring || TutorialControl.currentState < TutorialPharse.MENU || this.horseListManagar.gameObject.activeSelf)
        {
            return;
        }
        RaycastHit raycastHit;
        // The screen point is built with z = 0, and ScreenPointToRay turns it into a ray from the
        // camera through that pixel.
        Ray ray = this.cameraObj.GetComponent<Camera>().ScreenPointToRay(new Vector3(startPos.x, startPos.y));
        if (Physics.Raycast(ray, out raycastHit, 100.0f))
        {
            MattingItem_New matting = raycastHit.collider.gameObject.GetComponent<MattingItem_New>();
            if (matting != null)
            {
                type = matting.entity.sex;
            }
        }
        // A left swipe moves to the next horse (the higher index) and any other direction moves to
        // the previous one, on the male side for sex 2 and on the female side for sex 1.
        if (type == 2)
        {
            if (direction == FingerGestures.SwipeDirection.Left)
            {
                this.SwipeRightMale();
            }
            else
            {
                this.SwipeLeftMale();
            }
        }
        if (type == 1)
        {
            if (direction == FingerGestures.SwipeDirection.Left)
            {
                this.SwipeRight();
            }
            else
            {
                this.SwipeLeft();
            }
        }
    }

    /// <summary>
    /// Fills the tree info data, shows its panel through the popup camera, and registers a back
    /// action so the hardware back key closes the table first.
    /// </summary>
    public void OnClickShowBloodTable(GameObject go)
    {
        this.treeInfo.showData();
        ScriptCameraPopup.Instance.AddToCamera(this.treeMatingInfo.gameObject);
        ScriptBackButtonManager.AddBackFunction("CloseTableBlood", new Action(this.CloseTableBlood));
    }

    /// <summary>
    /// Reached through the TreeMatingInfo update event subscribed in Awake. It makes the blood
    /// table panel visible once its data has been updated.
    /// </summary>
    public void ShowTableblood()
    {
        if (this.treeMatingInfo != null && this.treeMatingInfo.gameObject != null)
        {
            this.treeMatingInfo.gameObject.SetActive(true);
        }
    }

    public void CloseTableBlood()
    {
        this.treeInfo.OnCloseTableBlood();
    }

    /// <summary>
    /// The button is disabled before anything else so a second tap cannot open two confirmations.
    /// If either side is empty (id 0), no message appears and the button stays disabled until
    /// something enables it again, such as the next evaluation.
    /// </summary>
    private void OnClickRequestMating()
    {
        this.btnRequestMating.transform.GetComponent<UIButton>().isEnabled = false;
        if (this.horseMaleId > 0 && this.horseFemaleId > 0)
        {
            // Before the tutorial reaches MENU, the tutorial wording of the same confirmation is
            // shown.
            if (TutorialControl.currentState >= TutorialPharse.MENU)
            {
                this.ShowMessageConfirmMating(TextDefine.MESSAGE_REQUEST_MATING);
            }
            else
            {
                this.ShowMessageConfirmMating(TextDefine.MESSAGE_REQUEST_MATING_TUTORIAL);
            }
        }
    }

    /// <summary>
    /// Opens a yes/no box with three callbacks. The first and last only close the box and enable
    /// the request button again. The middle one closes it, locks Back and sends the request,
    /// leaving the button disabled while the server calls run.
    /// </summary>
    private void ShowMessageConfirmMating(string text)
    {
        MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, text, delegate ()
        {
            MessageBoxCommon.Instance.Hide();
            this.btnRequestMating.transform.GetComponent<UIButton>().isEnabled = true;
        }, delegate ()
        {
            MessageBoxCommon.Instance.Hide();
            // Back is locked from the moment the request is sent until ProductionConnect or a
            // failed call unlocks it. This stops the player leaving the scene between the two
            // server calls.
            ScriptBackButtonManager.isLocked = true;
            this.RequestMating();
        }, delegate ()
        {
            MessageBoxCommon.Instance.Hide();
            this.btnRequestMating.transform.GetComponent<UIButton>().isEnabled = true;
        });
    }

    /// <summary>
    /// Sends both user_card_ids with the money and point values. SetHorseCombinationHorseInfo
    /// receives the answer.
    /// </summary>
    public void RequestMating()
    {
        ModuleHandler.API.Stallion.GetHorseCombinationHorseInfo(this.horseMaleId, this.horseFemaleId, this.money, this.point, new DelegateHttpCallback(SetHorseCombinationHorseInfo));
    }

    /// <summary>
    /// This handles the combination result. On success it stores the foal and then sends the
    /// confirm call. On an error it only releases the back lock, so the request button stays
    /// disabled.
    /// </summary>
    private void SetHorseCombinationHorseInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            // Only while the tutorial state's numeric value is below 105 does this advance the
            // tutorial to HORSE_ENTER_STABLE and send the tutorial mating token to both analytics
            // wrappers.
            if ((int)TutorialControl.currentState < 105)
            {
                TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_ENTER_STABLE);
                AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_MATING);
                GAWrapper.SendToken(GAToken.token.TUTORIAL_MATING);
            }
            StallionEntity stallionEntity = (StallionEntity)data;
            this.horseFoalEntity = stallionEntity.horseData;
            // The confirm call is sent before the stored selection is cleared. Its callback relies
            // on horseFoalEntity, which is assigned on the line above.
            this.ConfirmAction(stallionEntity.confirm_key);
            DataManager.isShowSimpleView = false;
            DataManager.SelectHorseMale = null;
            DataManager.SelectHorseFemale = null;
            // The input blocker goes on so no swipe can change the pair while the confirm call and
            // the productions run.
            this.bgLock.gameObject.SetActive(true);
        }
        else
        {
            ScriptBackButtonManager.isLocked = false;
        }
    }

    /// <summary>
    /// Second stage of a request. On success, the shared and panel selections are cleared so the
    /// next visit starts empty, and the productions start. On failure, Back is unlocked and the
    /// blocker is removed, but nothing here enables the request button again.
    /// </summary>
    private void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            Debug.Log("Successful");
            DataManager.selectedHorse = null;
            this.horseListPanel.horseSeleted = null;
            this.ProductionConnect();
        }
        else
        {
            Debug.Log("Error : " + errorCode);
            ScriptBackButtonManager.isLocked = false;
            this.bgLock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds and chains the two productions. The foal birth production gets its model, data and
    /// animator parameter first. The mating production is then created with foal birth's Play as
    /// its completion callback, so the mating plays first and the birth follows.
    /// </summary>
    private void ProductionConnect()
    {
        ScriptBackButtonManager.isLocked = false;
        Production.ProductionManager prodMgr = SingletonMonoBehaviour<Production.ProductionManager>.Instance;
        this.foalBirthProduction = prodMgr.CreateProduction<FoalBirthProduction>(base.gameObject);
        this.foalbirthAnimManager = foalBirthProduction.GetComponent<FoalBirthProduction>();
        this.foalbirthAnimManager.LoadFoalModel();
        this.foalbirthAnimManager.SetFoalData(this.horseFoalEntity);
        string animaname = string.Empty;
        // The animation parameter follows the foal's rarity: 1 gives the N name, 2 the R name, 3
        // the SR name, and 4 or 5 share the UR name. Any other rarity leaves the parameter as an
        // empty string.
        if (this.horseFoalEntity.rarity == 1)
        {
            animaname = "forl_birth_N";
        }
        if (this.horseFoalEntity.rarity == 2)
        {
            animaname = "forl_birth_R";
        }
        if (this.horseFoalEntity.rarity == 3)
        {
            animaname = "forl_birth_SR";
        }
        if (this.horseFoalEntity.rarity == 4 || this.horseFoalEntity.rarity == 5)
        {
            animaname = "forl_birth_UR";
        }
        this.foalBirthProduction.GetComponent<Production.ProductionBegin>().SetAnimatorParamator(animaname);
        this.matingProduction = prodMgr.CreateProduction<MatingProducation>(base.gameObject);
        this.matingProduction.SetProductionComplate(this.foalBirthProduction.Play);
        this.matingProduction.Play();
        // The parent and foal models and the blocker are hidden on a fixed timer, not when a
        // production finishes.
        base.StartCoroutine(DelayHideHorse());
    }

    private IEnumerator DelayHideHorse()
    {
        // After 3.5 seconds the mating models and the input blocker are removed, whatever state
        // the productions are in at that point.
        yield return new WaitForSeconds(3.5f);
        this.horsemMale.gameObject.SetActive(false);
        this.horsemFemale.gameObject.SetActive(false);
        this.horseFoal.gameObject.SetActive(false);
        this.bgLock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the key returned by the combination call. ConfirmActionInfo gets the result.
    /// </summary>
    private void ConfirmAction(string confirm_key)
    {
        ModuleHandler.API.Horse.ConfirmAction(confirm_key, new DelegateHttpCallback(ConfirmActionInfo));
    }

    /// <summary>
    /// Opens the female list. Setting isShowHorseListMating lets the recovery path in Start reopen
    /// this list after the player comes back from another scene. The chosen male's id (0 if none)
    /// is passed to the list, and the female entries are cleared first whenever a male is already
    /// chosen.
    /// </summary>
    private void onClickbgDefaultF()
    {
        DataManager.isShowHorseListMating = true;
        this.ResetListHorse();
        if (this.horseMaleId > 0)
        {
            this.listHorseFmale.Clear();
        }
        this.horseListPanel.ShowBreedingHorse(null, this.horseMaleId);
    }

    /// <summary>
    /// Mirror of onClickbgDefaultF for the male list. It clears the male entries when a female is
    /// chosen and passes the female's id to ShowStudHorse.
    /// </summary>
    private void onClickbgDefaultM()
    {
        DataManager.isShowHorseListMating = true;
        this.ResetListHorse();
        if (this.horseFemaleId > 0)
        {
            this.listHorseMale.Clear();
        }
        this.horseListPanel.ShowStudHorse(null, this.horseFemaleId);
    }


    /// <summary>
    /// Opens the list for the given horse's side: sex 2 opens the male list and sex 1 the female
    /// list. Other values are ignored.
    /// </summary>
    public void showListHorse(HorseEntity horseSelect)
    {
        if (horseSelect.sex == 2)
        {
            this.onClickbgDefaultM();
        }
        else if (horseSelect.sex == 1)
        {
            this.onClickbgDefaultF();
        }
    }

    /// <summary>
    /// Switches from the mating view to an empty, scrolled-to-top list, and registers a back action
    /// so Back closes the list instead of the screen. HideModelHorse runs after the switch.
    /// </summary>
    private void ResetListHorse()
    {
        this.mainMating.gameObject.SetActive(false);
        this.horseListManagar.gameObject.SetActive(true);
        this.horseListPanel.GetScrollView.ResetPosition();
        this.horseListPanel.RemoveAllItem();
        ScriptBackButtonManager.AddBackFunction("MatingToHorseList", new System.Action(this.OnCloseHorseList));
        this.HideModelHorse();
    }

    private void CloseMating()
    {
        if (DataManager.isShowSimpleView)
        {
            AutoFade.LoadLevel("ListCarryHorse");
        }
        else
        {
            AutoFade.LoadLevel("Farm");
        }
    }

    /// <summary>
    /// Public way back from the list to the main mating view. It does not register a back action,
    /// unlike OnCloseHorseList.
    /// </summary>
    public void SetHideHorseList()
    {
        this.mainMating.gameObject.SetActive(true);
        this.horseListManagar.gameObject.SetActive(false);
    }

    /// <summary>
    /// The four arrow buttons call the same methods as swipes, so arrows and gestures move a
    /// carousel in exactly the same way.
    /// </summary>
    private void onClickLeftM()
    {
        SwipeLeftMale();
    }

    private void onClickRightM()
    {
        SwipeRightMale();
    }

    private void onClickLeftF()
    {
        SwipeLeft();
    }

    private void onClickRightF()
    {
        SwipeRight();
    }

    /// <summary>
    /// Steps the female carousel back one entry. This works only while the female placeholder is
    /// hidden and the tab is above 1; for example, tab 3 becomes 2 and list index 1 becomes the
    /// selection. The new id is stored before ShowEffectHorseToHorse, so the evaluation request
    /// uses the updated pair.
    /// </summary>
    private void SwipeLeft()
    {
        if (!this.bgDefaultF.gameObject.activeSelf && this.currentTabF > 1)
        {
            this.currentTabF--;
            this.countIndexF++;
            this.horseFemaleId = this.listHorseFmale[this.currentTabF - 1].user_card_id;
            this.bloodFemaleName = this.listHorseFmale[this.currentTabF - 1].bloodname;
            this.ShowEffectHorseToHorse(this.horseMaleId, this.horseFemaleId);
            // ChangeViewF builds the carousel items only on the first call; after that, NextHorseF
            // rewrites the recycled slot with the new entry and records it in DataManager.
            this.ChangeViewF(this.currentTabF);
            SetHorseSkin(null, this.listHorseFmale[this.currentTabF - 1]);
            SoundList.playSe(SoundList.Se.SWIPE, false);
            this.NextHorseF(this.currentTabF);
            this.nameFemale = this.listHorseFmale[this.currentTabF - 1].name;
        }
    }

    /// <summary>
    /// Steps the female carousel forward one entry while the tab is below the list count. Like
    /// SwipeLeft, it raises countIndexF, so the slot counter keeps moving forward in both
    /// directions.
    /// </summary>
    private void SwipeRight()
    {
        if (!this.bgDefaultF.gameObject.activeSelf && this.currentTabF < this.listHorseFmale.Count)
        {
            this.currentTabF++;
            this.countIndexF++;
            this.horseFemaleId = this.listHorseFmale[this.currentTabF - 1].user_card_id;
            this.ShowEffectHorseToHorse(this.horseMaleId, this.horseFemaleId);
            this.bloodFemaleName = this.listHorseFmale[this.currentTabF - 1].bloodname;
            this.ChangeViewF(this.currentTabF);
            SetHorseSkin(null, this.listHorseFmale[this.currentTabF - 1]);
            SoundList.playSe(SoundList.Se.SWIPE, false);
            this.NextHorseF(this.currentTabF);
            this.nameFemale = this.listHorseFmale[this.currentTabF - 1].name;
        }
    }

    /// <summary>
    /// Male counterpart of SwipeLeft. Here nameMale is updated before the evaluation call rather
    /// than after it.
    /// </summary>
    private void SwipeLeftMale()
    {
        if (!this.bgDefaultM.gameObject.activeSelf && this.currentTabM > 1)
        {
            this.currentTabM--;
            this.countIndex++;
            this.horseMaleId = this.listHorseMale[this.currentTabM - 1].user_card_id;
            this.bloodMaleName = this.listHorseMale[this.currentTabM - 1].bloodname;
            this.nameMale = this.listHorseMale[this.currentTabM - 1].name;
            this.ShowEffectHorseToHorse(this.horseMaleId, this.horseFemaleId);
            this.ChangeViewM(this.currentTabM);
            SetHorseSkin(this.listHorseMale[this.currentTabM - 1], null);
            SoundList.playSe(SoundList.Se.SWIPE, false);
            this.NextHorse(this.currentTabM);
        }
    }

    /// <summary>
    /// Male counterpart of SwipeRight. The guard keeps currentTabM within 1..listHorseMale.Count.
    /// </summary>
    private void SwipeRightMale()
    {
        if (!this.bgDefaultM.gameObject.activeSelf && this.currentTabM < this.listHorseMale.Count)
        {
            this.currentTabM++;
            this.countIndex++;
            this.horseMaleId = this.listHorseMale[this.currentTabM - 1].user_card_id;
            this.bloodMaleName = this.listHorseMale[this.currentTabM - 1].bloodname;
            this.nameMale = this.listHorseMale[this.currentTabM - 1].name;
            this.ShowEffectHorseToHorse(this.horseMaleId, this.horseFemaleId);
            this.ChangeViewM(this.currentTabM);
            SetHorseSkin(this.listHorseMale[this.currentTabM - 1], null);
            SoundList.playSe(SoundList.Se.SWIPE, false);
            this.NextHorse(this.currentTabM);
        }
    }

    /// <summary>
    /// Builds the male carousel once. A list longer than 3 gets maxHorse (2) items, a shorter one
    /// gets one item per entry, and an empty list creates nothing and leaves flagMale false, so the
    /// next call tries again. The first build also moves the grid to the given tab, for example tab
    /// 2 to x = -1400. Later calls return before that tween.
    /// </summary>
    private void ChangeViewM(int index)
    {
        if (this.flagMale)
            return;
        int num = 0;
        if (this.listHorseMale.Count > 3)
        {
            num = maxHorse;
        }
        else
        {
            num = this.listHorseMale.Count;
        }
        for (int i = 0; i < num; i++)
        {
            MattingItem_New.Create(this.parentListHorseMale.transform, this.listHorseMale[i], changeView: false);
            this.parentListHorseMale.repositionNow = true;
            this.flagMale = true;
        }
        iTween.MoveTo(this.parentListHorseMale.gameObject, iTween.Hash(new object[]
        {
            "x",
            cellWidth * index,
            "islocal",
            true,
            "time",
            0.5,
            "looptype",
            iTween.LoopType.none,
            "easetype",
            iTween.EaseType.spring
        }));
    }

    /// <summary>
    /// Wraps the slot counter after 2, so a counter of 3 becomes slot 0 at x = 0. It loads the
    /// entry at tab index minus one into that child, moves the grid to the slot, and stores the
    /// entry as the shared male selection so the recovery path can restore it.
    /// </summary>
    private void NextHorse(int index)
    {
        if (this.countIndex > maxHorse)
        {
            this.countIndex = 0;
        }
        this.parentListHorseMale.transform.GetChild(this.countIndex).GetComponent<MattingItem_New>().SetDataFromEntity(this.listHorseMale[index - 1]);
        iTween.MoveTo(this.parentListHorseMale.gameObject, iTween.Hash(new object[]
        {
            "x",
            cellWidth * this.countIndex,
            "islocal",
            true,
            "time",
            0.5,
            "looptype",
            iTween.LoopType.none,
            "easetype",
            iTween.EaseType.spring
        }));
        DataManager.SelectHorseMale = listHorseMale[index - 1];
    }

    /// <summary>
    /// Female counterpart of NextHorse, using countIndexF and the female grid. It stores the entry
    /// as DataManager.SelectHorseFemale.
    /// </summary>
    private void NextHorseF(int index)
    {
        if (this.countIndexF > maxHorse)
        {
            this.countIndexF = 0;
        }
        this.parentListHorseFemale.transform.GetChild(this.countIndexF).GetComponent<MattingItem_New>().SetDataFromEntity(this.listHorseFmale[index - 1]);
        iTween.MoveTo(this.parentListHorseFemale.gameObject, iTween.Hash(new object[]
        {
            "x",
            cellWidth * this.countIndexF,
            "islocal",
            true,
            "time",
            0.5,
            "looptype",
            iTween.LoopType.none,
            "easetype",
            iTween.EaseType.spring
        }));
        DataManager.SelectHorseFemale = listHorseFmale[index - 1];
    }

    /// <summary>
    /// Female counterpart of ChangeViewM, with one difference: the tween to the tab position is
    /// started inside the loop, once for each item created.
    /// </summary>
    private void ChangeViewF(int index)
    {
        if (this.flagFemale)
            return;
        int num = 0;
        if (this.listHorseFmale.Count > 3)
        {
            num = maxHorse;
        }
        else
        {
            num = this.listHorseFmale.Count;
        }
        for (int i = 0; i < num; i++)
        {
            MattingItem_New.Create(this.parentListHorseFemale.transform, this.listHorseFmale[i], changeView: false);
            this.parentListHorseFemale.repositionNow = true;
            this.flagFemale = true;
            iTween.MoveTo(this.parentListHorseFemale.gameObject, iTween.Hash(new object[]
            {
            "x",
            cellWidth * index,
            "islocal",
            true,
            "time",
            0.5,
            "looptype",
            iTween.LoopType.none,
            "easetype",
            iTween.EaseType.spring
            }));
        }
    }

    /// <summary>
    /// In breeding simulation mode, the side of the selected horse takes its card_id instead of its
    /// user_card_id, the item shown on that side is locked, and the list for the opposite side
    /// opens. The same card_id becomes simulationCardID, which later decides the argument order of
    /// the simulation calls.
    /// </summary>
    private void CheckShowBreedingSimulation(int sex)
    {
        if (DataManager.isShowBreedingSimulation)
        {
            if (sex == 2)
            {
                this.horseMaleId = DataManager.selectedHorse.card_id;
                MattingItem_New matting = this.parentListHorseMale.transform.GetComponentInChildren<MattingItem_New>();
                if (matting != null)
                {
                    matting.CheckLockAbsoluteHorse(true);
                }
                this.onClickbgDefaultF();
            }
            else
            {
                this.horseFemaleId = DataManager.selectedHorse.card_id;
                MattingItem_New matting = this.parentListHorseFemale.transform.GetComponentInChildren<MattingItem_New>();
                if (matting != null)
                {
                    matting.CheckLockAbsoluteHorse(true);
                }
                this.onClickbgDefaultM();
            }
            this.simulationCardID = DataManager.selectedHorse.card_id;
            this.lblTitle.text = TextDefine.MESSAGE_MATING_SIMULATION_TITLE;
        }
    }

    /// <summary>
    /// Covers three cases. With no selection on the list panel and none in DataManager, the empty
    /// screen is shown. With a DataManager selection only, that horse is placed on its side and the
    /// other side shows its placeholder. With a list-panel selection, the existing carousel slot is
    /// updated or the first item is created. Each filled case ends with an evaluation request.
    /// </summary>
    public void ShowHorseSeleted()
    {
        if (this.horseListPanel.horseSeleted == null)
        {
            if (DataManager.selectedHorse == null)
            {
                this.NoHorseSelect();
            }
            else
            {
                ScriptBackButtonManager.AddBackFunction("HorseListToMating", new System.Action(this.OnClickBack));
                if (DataManager.selectedHorse.sex == 2)
                {
                    MattingItem_New.Create(this.parentListHorseMale.transform, DataManager.selectedHorse, true);
                    this.nameMale = DataManager.selectedHorse.name;
                    this.parentListHorseMale.repositionNow = true;
                    this.bgDefaultM.gameObject.SetActive(false);
                    this.bgDefaultF.gameObject.SetActive(true);
                    this.horseMaleId = DataManager.selectedHorse.user_card_id;
                    this.bloodMaleName = DataManager.selectedHorse.bloodname;
                    this.SetShowHideButtonChangeView(1);
                    this.lbltextDefautFemale.text = TextDefine.MESSAGE_SELECT_MATING_HORCE_FEMALE;
                    this.horsemMale.gameObject.SetActive(true);
                    this.horsemFemale.gameObject.SetActive(false);
                    SetHorseSkin(DataManager.selectedHorse, null);
                    DataManager.SelectHorseMale = DataManager.selectedHorse;
                }
                else if (DataManager.selectedHorse.sex == 1)
                {
                    MattingItem_New.Create(this.parentListHorseFemale.transform, DataManager.selectedHorse, true);
                    this.parentListHorseFemale.repositionNow = true;
                    this.nameFemale = DataManager.selectedHorse.name;
                    this.bgDefaultM.gameObject.SetActive(true);
                    this.bgDefaultF.gameObject.SetActive(false);
                    this.horseFemaleId = DataManager.selectedHorse.user_card_id;
                    this.bloodFemaleName = DataManager.selectedHorse.bloodname;
                    this.SetShowHideButtonChangeView(2);
                    this.lbltextDefaultMale.text = TextDefine.MESSAGE_SELECT_MATING_HORCE_MALE;
                    this.horsemFemale.gameObject.SetActive(true);
                    this.horsemMale.gameObject.SetActive(false);
                    SetHorseSkin(null, DataManager.selectedHorse);
                    DataManager.SelectHorseFemale = DataManager.selectedHorse;
                }
                // Runs after the id was set from user_card_id, so in simulation mode the card_id
                // written here is the value used by the evaluation below.
                this.CheckShowBreedingSimulation(DataManager.selectedHorse.sex);
                this.ShowEffectHorseToHorse(this.horseMaleId, this.horseFemaleId);
            }
        }
        else
        {
            ScriptBackButtonManager.AddBackFunction("HorseListToMating", new System.Action(this.OnClickBack));
            this.mainMating.gameObject.SetActive(true);
            this.horseListPanel.gameObject.SetActive(false);
            if (this.horseListPanel.horseSeleted.sex == 1)
            {
                // If the carousel already has items, the current slot is overwritten with the
                // matching list entry. The tab comes from IndexOf plus one, so an entity not found
                // in the list gives a tab of 0.
                if (this.parentListHorseFemale.transform.childCount > 0)
                {
                    for (int i = 0; i < this.listHorseFmale.Count; i++)
                    {
                        if (this.listHorseFmale[i].user_card_id == this.horseListPanel.horseSeleted.user_card_id)
                        {
                            this.parentListHorseFemale.transform.GetChild(this.countIndexF).GetComponent<MattingItem_New>().SetDataFromEntity(this.listHorseFmale[i]);
                            this.currentTabF = this.listHorseFmale.IndexOf(this.horseListPanel.horseSeleted) + 1;
                            break;
                        }
                    }
                }
                else
                {
                    MattingItem_New.Create(this.parentListHorseFemale.transform, this.horseListPanel.horseSeleted, true);
                    this.currentTabF = this.listHorseFmale.IndexOf(this.horseListPanel.horseSeleted) + 1;
                }
                this.parentListHorseFemale.repositionNow = true;
                this.horseFemaleId = this.horseListPanel.horseSeleted.user_card_id;
                this.bloodFemaleName = this.horseListPanel.horseSeleted.bloodname;
                this.nameFemale = this.horseListPanel.horseSeleted.name;
                this.bgDefaultF.gameObject.SetActive(false);
                this.SetShowHideButtonChangeView(1);
                SetHorseSkin(null, this.horseListPanel.horseSeleted);
                DataManager.SelectHorseFemale = this.horseListPanel.horseSeleted;
            }
            else if (this.horseListPanel.horseSeleted.sex == 2)
            {
                if (this.parentListHorseMale.transform.childCount > 0)
                {
                    for (int i = 0; i < this.listHorseMale.Count; i++)
                    {
                        if (this.listHorseMale[i].user_card_id == this.horseListPanel.horseSeleted.user_card_id)
                        {
                            this.parentListHorseMale.transform.GetChild(this.countIndex).GetComponent<MattingItem_New>().SetDataFromEntity(this.listHorseMale[i]);
                            this.currentTabM = this.listHorseMale.IndexOf(this.horseListPanel.horseSeleted) + 1;
                            break;
                        }
                    }
                }
                else
                {
                    MattingItem_New.Create(this.parentListHorseMale.transform, this.horseListPanel.horseSeleted, true);
                    this.currentTabM = this.listHorseMale.IndexOf(this.horseListPanel.horseSeleted) + 1;
                }
                this.parentListHorseMale.repositionNow = true;
                this.horseMaleId = this.horseListPanel.horseSeleted.user_card_id;
                this.bloodMaleName = this.horseListPanel.horseSeleted.bloodname;
                this.nameMale = this.horseListPanel.horseSeleted.name;
                this.bgDefaultM.gameObject.SetActive(false);
                this.SetShowHideButtonChangeView(2);
                SetHorseSkin(this.horseListPanel.horseSeleted, null);
                DataManager.SelectHorseMale = this.horseListPanel.horseSeleted;
            }
            this.ShowEffectHorseToHorse(this.horseMaleId, this.horseFemaleId);
        }
        // In the HORSE_MATING tutorial step, the next tutorial button is highlighted: choose-male
        // when only the female side is filled, request when both are.
        if (TutorialControl.currentState == TutorialPharse.HORSE_MATING)
        {
            if (this.horseMaleId == 0 && this.horseFemaleId != 0)
            {
                TutorialButton.Instance(ButtonID.HORSE_MATING_CHOOSE_MALE).Show();
            }
            else if (this.horseMaleId != 0 && this.horseFemaleId != 0)
            {
                TutorialButton.Instance(ButtonID.HORSE_MATING_REQUEST).Show();
            }
        }
    }

    /// <summary>
    /// Resets the button state and asks for an evaluation once both ids are above zero. Normal mode
    /// uses the plain mating call. Simulation mode puts the simulated horse's id first, with an
    /// empty rarity string. If either side is empty, the method shows the prompt that names the
    /// chosen horse instead. The swipe info button is enabled in every case.
    /// </summary>
    private void ShowEffectHorseToHorse(int maleId, int FemaleId)
    {
        this.isEnbaleButton = false;
        this.simulRarityPanel.SetActive(false);
        if (maleId > 0 && FemaleId > 0)
        {
            // The loading overlay is given zero blackness while the evaluation request runs.
            LoadingManager.SetCustomBlackness(0.0f);
            if (!DataManager.isShowBreedingSimulation)
            {
                ModuleHandler.API.Horse.SetMatingEffectHorseToHorse(maleId, FemaleId, new DelegateHttpCallback(ShowEvalution));
            }
            else if (maleId == this.simulationCardID)
            {
                ModuleHandler.API.Horse.SetMatingEffectBreedingSimulation(maleId, FemaleId, string.Empty, new DelegateHttpCallback(ShowEvalution));
            }
            else
            {
                ModuleHandler.API.Horse.SetMatingEffectBreedingSimulation(FemaleId, maleId, string.Empty, new DelegateHttpCallback(ShowEvalution));
            }
            this.lbltextUp.text = string.Empty;
            this.HideModelHorse();
            // Both sides are searched in one combined list. If either chosen horse has
            // count_breeding at or below zero, the request button and its label switch to the
            // disabled look.
            List<HorseEntity> list = new List<HorseEntity>(this.listHorseFmale);
            list.AddRange(this.listHorseMale);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].user_card_id == maleId || list[i].user_card_id == FemaleId)
                {
                    if (list[i].count_breeding <= 0)
                    {
                        this.btnRequestMating.transform.GetComponent<UIButton>().isEnabled = false;
                        this.isEnbaleButton = true;
                    }
                }
            }
            if (!this.isEnbaleButton)
            {
                this.btnRequestMating.gameObject.SetActive(true);
                this.btnRequestMating.transform.GetComponent<UIButton>().isEnabled = true;
                this.textSpriteEnable.gameObject.SetActive(true);
                this.textSpriteDisable.gameObject.SetActive(false);
            }
            else
            {
                this.btnRequestMating.gameObject.SetActive(true);
                this.btnRequestMating.transform.GetComponent<UIButton>().isEnabled = false;
                this.textSpriteEnable.gameObject.SetActive(false);
                this.textSpriteDisable.gameObject.SetActive(true);
            }
            // Simulation mode hides the request button, swaps in the simulation description and
            // disables the blood table, overriding the states set just above.
            if (DataManager.isShowBreedingSimulation)
            {
                this.btnRequestMating.gameObject.SetActive(false);
            }
            this.lblTextMessage.text = TextDefine.MESSAGE_MATING_CONFIRMATION;
            if (DataManager.isShowBreedingSimulation)
            {
                this.lblTextMessage.text = TextDefine.MESSAGE_MATING_SIMULATION_DESCRIPTION;
            }
            this.btnBlood.GetComponent<UIButton>().isEnabled = true;
            if (DataManager.isShowBreedingSimulation)
            {
                this.btnBlood.GetComponent<UIButton>().isEnabled = false;
            }
        }
        else
        {
            this.btnRequestMating.transform.GetComponent<UIButton>().isEnabled = false;
            this.lbltextUp.text = TextDefine.TEXT_MATING_UP;
            this.colorNumber.gameObject.SetActive(false);
            // The prompt names whichever side is filled: an empty male name gives the female's
            // name, and otherwise an empty female name gives the male's. If both names are set,
            // "[horseName]" is replaced with an empty string.
            string name = string.Empty;
            if (this.nameMale == string.Empty)
            {
                name = this.nameFemale;
            }
            else if (this.nameFemale == string.Empty)
            {
                name = this.nameMale;
            }
            this.lblTextMessage.text = TextDefine.TEXT_MESSAGE_TUTORIAL_MATING.Replace("[horseName]", name);
            this.btnBlood.GetComponent<UIButton>().isEnabled = false;
        }
        this.btnSwipe.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// A single callback for every evaluation call. A simulation response is copied field by field
    /// into a plain MatingEntity so that SetMatingEffect can display both kinds. The rarity buttons
    /// and carousel items are refreshed first. On an error code, only a log line is written, and
    /// the previous evaluation stays on screen.
    /// </summary>
    private void ShowEvalution(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            if (!DataManager.isShowBreedingSimulation)
            {
                MatingEntity matingEntity = (MatingEntity)data;
                this.SetMatingEffect(matingEntity);
                Debug.Log("ShowEvalution");
            }
            else
            {
                this.simulationMatingEntity = (SimulationMatingEntity)data;
                MatingEntity matingEntity = new MatingEntity();
                matingEntity.msg = this.simulationMatingEntity.msg;
                matingEntity.theory = this.simulationMatingEntity.theory;
                matingEntity.patternEntities = this.simulationMatingEntity.patternEntities;
                matingEntity.spceialMating = this.simulationMatingEntity.spceialMating;
                matingEntity.theoryEntity = this.simulationMatingEntity.theoryEntity;
                matingEntity.horseEntity = this.simulationMatingEntity.horseEntity;
                this.SetSimulationMatingRarityListButton(this.simulationMatingEntity.cardGachaInfo);
                this.ResetMatingItemAfterChooseRarity(this.simulationMatingEntity.cardGachaInfo);
                this.SetMatingEffect(matingEntity);
                Debug.Log("ShowSimulationEvalution");
            }
        }
        else
        {
            Debug.Log("Cannot get Mating Effect");
        }
    }

    /// <summary>
    /// Shows the foal model and rebuilds the evaluation grid with one item per theory entry. It
    /// then starts the animated score and picks the foal effect from the evaluation letter.
    /// </summary>
    private void SetMatingEffect(MatingEntity mating)
    {
        Debug.Log("SetMatingEffect==" + mating.theoryEntity.Count);
        this.horseFoal.gameObject.SetActive(true);
        Utils.DestroyAllChilren(this.gridEvalution.transform);
        for (int i = 0; i < mating.theoryEntity.Count; i++)
        {
            EvalutionItem.Create(this.gridEvalution.transform, mating.theoryEntity[i]);
            this.gridEvalution.repositionNow = true;
        }
        this.colorNumber.gameObject.SetActive(true);
        base.StartCoroutine(this.ColorNumberEffect(mating.spceialMating.mating_score));
        this.ShowEffectFoal(mating.spceialMating.mating_evaluation);
    }

    /// <summary>
    /// The first wait of zero seconds defers the work by at least one frame. The digits then fade
    /// to transparent over 0.3 seconds, the new number is set while they are invisible, and they
    /// fade back in over another 0.3 seconds.
    /// </summary>
    private IEnumerator ColorNumberEffect(int score)
    {
        yield return new WaitForSeconds(0f);
        for (int i = 0; i < colorNumber.transform.childCount; i++)
        {
            TweenColor.Begin(this.colorNumber.transform.GetChild(i).gameObject, 0.3f, new Color(1f, 1f, 1f, 0f));
        }
        yield return new WaitForSeconds(0.3f);
        this.SetColorNumber(score);
        for (int i = 0; i < colorNumber.transform.childCount; i++)
        {
            TweenColor.Begin(this.colorNumber.transform.GetChild(i).gameObject, 0.3f, new Color(1f, 1f, 1f, 1f));
        }
    }

    /// <summary>
    /// Only in simulation mode: every carousel item on the side that holds the simulated horse
    /// (male when horseMaleId matches simulationCardID, otherwise female) is refreshed with the
    /// chosen rarity data.
    /// </summary>
    private void ResetMatingItemAfterChooseRarity(CardGachaInfo _cardGachaInfo)
    {
        if (this.simulationCardID > 0)
        {
            if (this.horseMaleId == this.simulationCardID)
            {
                foreach (Transform child in this.parentListHorseMale.GetChildList())
                {
                    child.GetComponent<MattingItem_New>().ResetDataAfterChooseRarity(_cardGachaInfo);
                }
            }
            else
            {
                foreach (Transform child in this.parentListHorseFemale.GetChildList())
                {
                    child.GetComponent<MattingItem_New>().ResetDataAfterChooseRarity(_cardGachaInfo);
                }
            }
        }
    }

    /// <summary>
    /// Lays out the rarity buttons by how many rarities the response lists. A count of 0 leaves the
    /// panel hidden, 1 shows a single highlighted button, 2 shows left and right, and 3 shows left,
    /// middle and right. The caller passes the stored entity's own cardGachaInfo, so both names
    /// refer to the same object.
    /// </summary>
    private void SetSimulationMatingRarityListButton(CardGachaInfo cardGachaInfo)
    {
        if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count > 0)
        {
            this.simulRarityPanel.SetActive(true);
            if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count == 1)
            {
                this.simuLeftButton.SetActive(false);
                this.simuRightButton.SetActive(false);
                this.simuMiddleButton.SetActive(false);
                this.simuOnlyOneButton.SetActive(true);
                this.simuOnlyOneButton.GetComponent<UISprite>().spriteName = "btn_baseBlue_On";
                this.simuOnlyOneText.spriteName = string.Empty;
                this.simuOnlyOneRarity.gameObject.transform.localPosition = new Vector3(0, 7, 0);
                this.SetRarityToRarityButton(this.simuOnlyOneRarity, this.simulationMatingEntity.cardGachaInfo.rarity_choose, cardGachaInfo.card_type);
            }
            else if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count == 2)
            {
                this.simuMiddleButton.SetActive(false);
                this.simuOnlyOneButton.SetActive(false);
                this.simuLeftButton.SetActive(true);
                this.simuRightButton.SetActive(true);
                this.SetOnChooseRarity();
                // The two labels shift with the chosen rarity's position. With rankup_star 2 and
                // the choice at index 0, the labels end in 1 and 2; with the choice at index 1,
                // they end in 0 and 1.
                int index = cardGachaInfo.list_rarities.IndexOf(cardGachaInfo.rarity_choose);
                this.simuLeftText.spriteName = "btn_text_BreedSim_" + (cardGachaInfo.rankup_star - 1 - index).ToString();
                this.simuRightText.spriteName = "btn_text_BreedSim_" + (cardGachaInfo.rankup_star - index).ToString();
                this.SetRarityToRarityButton(this.simuLeftRarity, this.simulationMatingEntity.cardGachaInfo.list_rarities[0], cardGachaInfo.card_type); 
                this.SetRarityToRarityButton(this.simuRightRarity, this.simulationMatingEntity.cardGachaInfo.list_rarities[1], cardGachaInfo.card_type);
                // Two-button layout: the buttons sit at plus and minus 181 with width 180, and
                // each icon and label is moved 100 toward the centre of the panel.
                this.simuLeftButton.transform.localPosition = new Vector3(-181f, this.simuLeftButton.transform.localPosition.y, this.simuLeftButton.transform.localPosition.z);
                this.simuLeftButton.GetComponent<UISprite>().width = 180;
                this.simuRightButton.transform.localPosition = new Vector3(181f, this.simuRightButton.transform.localPosition.y, this.simuRightButton.transform.localPosition.z);
                this.simuRightButton.GetComponent<UISprite>().width = 180;
                this.simuLeftRarity.transform.localPosition = new Vector3(100, this.simuLeftRarity.transform.localPosition.y, this.simuLeftRarity.transform.localPosition.z);
                this.simuLeftText.transform.localPosition = new Vector3(100, this.simuLeftText.transform.localPosition.y, this.simuLeftText.transform.localPosition.z);
                this.simuRightRarity.transform.localPosition = new Vector3(-100, this.simuRightRarity.transform.localPosition.y, this.simuRightRarity.transform.localPosition.z);
                this.simuRightText.transform.localPosition = new Vector3(-100, this.simuRightText.transform.localPosition.y, this.simuRightText.transform.localPosition.z);
            }
            else if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count == 3)
            {
                this.simuOnlyOneButton.SetActive(false);
                this.simuLeftButton.SetActive(true);
                this.simuRightButton.SetActive(true);
                this.simuMiddleButton.SetActive(true);
                this.SetOnChooseRarity();
                this.simuLeftText.spriteName = "btn_text_BreedSim_0";
                this.simuMiddleText.spriteName = "btn_text_BreedSim_1";
                this.simuRightText.spriteName = "btn_text_BreedSim_2";
                this.SetRarityToRarityButton(this.simuLeftRarity, this.simulationMatingEntity.cardGachaInfo.list_rarities[0], cardGachaInfo.card_type);
                this.SetRarityToRarityButton(this.simuMiddleRarity, this.simulationMatingEntity.cardGachaInfo.list_rarities[1], cardGachaInfo.card_type);
                this.SetRarityToRarityButton(this.simuRightRarity, this.simulationMatingEntity.cardGachaInfo.list_rarities[2], cardGachaInfo.card_type);
                // Three-button layout: the outer buttons sit at plus and minus 211 with width 140,
                // and their icons and labels are moved 80 inward. The middle button keeps its
                // scene position.
                this.simuLeftButton.transform.localPosition = new Vector3(-211f, this.simuLeftButton.transform.localPosition.y, this.simuLeftButton.transform.localPosition.z);
                this.simuLeftButton.GetComponent<UISprite>().width = 140;
                this.simuRightButton.transform.localPosition = new Vector3(211f, this.simuRightButton.transform.localPosition.y, this.simuRightButton.transform.localPosition.z);
                this.simuRightButton.GetComponent<UISprite>().width = 140;
                this.simuLeftRarity.transform.localPosition = new Vector3(80, this.simuLeftRarity.transform.localPosition.y, this.simuLeftRarity.transform.localPosition.z);
                this.simuLeftText.transform.localPosition = new Vector3(80, this.simuLeftText.transform.localPosition.y, this.simuLeftText.transform.localPosition.z);
                this.simuRightRarity.transform.localPosition = new Vector3(-80, this.simuRightRarity.transform.localPosition.y, this.simuRightRarity.transform.localPosition.z);
                this.simuRightText.transform.localPosition = new Vector3(-80, this.simuRightText.transform.localPosition.y, this.simuRightText.transform.localPosition.z);
            }
        }
    }

    // Activate the chosen rarity button.
    public void SetOnChooseRarity()
    {
        // The entry equal to rarity_choose gets the blue "On" sprite and the others the white
        // sprite. Setting the UIButton's normalSprite as well makes the button return to this look
        // after a state change. If no entry matches, nothing changes.
        if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count == 2)
        {
            if (this.simulationMatingEntity.cardGachaInfo.list_rarities[0] == this.simulationMatingEntity.cardGachaInfo.rarity_choose)
            {
                this.simuLeftButton.GetComponent<UISprite>().spriteName = "btn_Left_baseBlue_On";
                this.simuRightButton.GetComponent<UISprite>().spriteName = "btn_Right_baseWhite";
                this.simuLeftButton.GetComponent<UIButton>().normalSprite = "btn_Left_baseBlue_On";
                this.simuRightButton.GetComponent<UIButton>().normalSprite = "btn_Right_baseWhite";
            }
            else if (this.simulationMatingEntity.cardGachaInfo.list_rarities[1] == this.simulationMatingEntity.cardGachaInfo.rarity_choose)
            {
                this.simuLeftButton.GetComponent<UISprite>().spriteName = "btn_Left_baseWhite";
                this.simuRightButton.GetComponent<UISprite>().spriteName = "btn_Right_baseBlue_On";
                this.simuLeftButton.GetComponent<UIButton>().normalSprite = "btn_Left_baseWhite";
                this.simuRightButton.GetComponent<UIButton>().normalSprite = "btn_Right_baseBlue_On";
            }
        }
        if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count == 3)
        {
            if (this.simulationMatingEntity.cardGachaInfo.list_rarities[0] == this.simulationMatingEntity.cardGachaInfo.rarity_choose)
            {
                this.simuLeftButton.GetComponent<UISprite>().spriteName = "btn_Left_baseBlue_On";
                this.simuMiddleButton.GetComponent<UISprite>().spriteName = "btn_Middle_baseWhite";
                this.simuRightButton.GetComponent<UISprite>().spriteName = "btn_Right_baseWhite";
                this.simuLeftButton.GetComponent<UIButton>().normalSprite = "btn_Left_baseBlue_On";
                this.simuMiddleButton.GetComponent<UIButton>().normalSprite = "btn_Middle_baseWhite";
                this.simuRightButton.GetComponent<UIButton>().normalSprite = "btn_Right_baseWhite";
            }
            else if (this.simulationMatingEntity.cardGachaInfo.list_rarities[1] == this.simulationMatingEntity.cardGachaInfo.rarity_choose)
            {
                this.simuLeftButton.GetComponent<UISprite>().spriteName = "btn_Left_baseWhite";
                this.simuMiddleButton.GetComponent<UISprite>().spriteName = "btn_Middle_baseBlue_On";
                this.simuRightButton.GetComponent<UISprite>().spriteName = "btn_Right_baseWhite";
                this.simuLeftButton.GetComponent<UIButton>().normalSprite = "btn_Left_baseWhite";
                this.simuMiddleButton.GetComponent<UIButton>().normalSprite = "btn_Middle_baseBlue_On";
                this.simuRightButton.GetComponent<UIButton>().normalSprite = "btn_Right_baseWhite";
            }
            else if (this.simulationMatingEntity.cardGachaInfo.list_rarities[2] == this.simulationMatingEntity.cardGachaInfo.rarity_choose)
            {
                this.simuLeftButton.GetComponent<UISprite>().spriteName = "btn_Left_baseWhite";
                this.simuMiddleButton.GetComponent<UISprite>().spriteName = "btn_Middle_baseWhite";
                this.simuRightButton.GetComponent<UISprite>().spriteName = "btn_Right_baseBlue_On";
                this.simuLeftButton.GetComponent<UIButton>().normalSprite = "btn_Left_baseWhite";
                this.simuMiddleButton.GetComponent<UIButton>().normalSprite = "btn_Middle_baseWhite";
                this.simuRightButton.GetComponent<UIButton>().normalSprite = "btn_Right_baseBlue_On";
            }
        }
    }


    public void OnClickLeftRarityButton()
    {
        OnClickRarityButton(0);
    }

    public void OnClickMiddleRarityButton()
    {
        OnClickRarityButton(1);
    }

    /// <summary>
    /// In the two-button layout, the right button stands for list index 1; with three buttons it is
    /// index 2.
    /// </summary>
    public void OnClickRightRarityButton()
    {
        if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count == 2)
            OnClickRarityButton(1);
        else
            OnClickRarityButton(2);
    }


    /// <summary>
    /// Does nothing when the tapped button is already the chosen rarity, or when the layout has one
    /// button. Otherwise rarity_choose is changed locally and the simulation is requested again
    /// with that rarity as a string, using the same argument order as ShowEffectHorseToHorse. A
    /// failed reply leaves the local choice changed but does not redraw the buttons.
    /// </summary>
    public void OnClickRarityButton(int btnIndex)
    {
        int indexChoose = this.simulationMatingEntity.cardGachaInfo.list_rarities.IndexOf(this.simulationMatingEntity.cardGachaInfo.rarity_choose);
        if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count == 2)
        {
            if (btnIndex != indexChoose)
            {
                this.simulationMatingEntity.cardGachaInfo.rarity_choose = this.simulationMatingEntity.cardGachaInfo.list_rarities[btnIndex];
                if (this.horseMaleId == this.simulationCardID)
                {
                    ModuleHandler.API.Horse.SetMatingEffectBreedingSimulation(this.horseMaleId, this.horseFemaleId,
    this.simulationMatingEntity.cardGachaInfo.rarity_choose.ToString(), new DelegateHttpCallback(ShowEvalution));
                }
                else
                {
                    ModuleHandler.API.Horse.SetMatingEffectBreedingSimulation(this.horseFemaleId, this.horseMaleId,
    this.simulationMatingEntity.cardGachaInfo.rarity_choose.ToString(), new DelegateHttpCallback(ShowEvalution));
                }
            }
        }
        else if (this.simulationMatingEntity.cardGachaInfo.list_rarities.Count == 3)
        {
            if (btnIndex != indexChoose)
            {
                this.simulationMatingEntity.cardGachaInfo.rarity_choose = this.simulationMatingEntity.cardGachaInfo.list_rarities[btnIndex];
                if (this.horseMaleId == this.simulationCardID)
                {
                    ModuleHandler.API.Horse.SetMatingEffectBreedingSimulation(this.horseMaleId, this.horseFemaleId,
this.simulationMatingEntity.cardGachaInfo.rarity_choose.ToString(), new DelegateHttpCallback(ShowEvalution));
                }
                else
                {
                    ModuleHandler.API.Horse.SetMatingEffectBreedingSimulation(this.horseFemaleId, this.horseMaleId,
this.simulationMatingEntity.cardGachaInfo.rarity_choose.ToString(), new DelegateHttpCallback(ShowEvalution));
                }
            }
        }
    }

    // Set the rarity sprite on a rarity button.
    private void SetRarityToRarityButton(UISprite _sprite, int _rarity, int cardType)
    {
        _sprite.spriteName = HorseEntity.GetRankSprite(_rarity, cardType);
    }

    /// <summary>
    /// Colour stops are placed at 69, 70/79, 80/89, 90/99 and 100, so the ends of each band from 70
    /// to 99 share one base colour and 100 gets its own. The calculator is attached before the
    /// number is set and drawn.
    /// </summary>
    private void SetColorNumber(int Num)
    {
        ColorCalculator colorCalculator = new ColorCalculator(ColorCalculator.CalcType.ANALOG);
        colorCalculator.addColor(69, Define.BASE_COLORS[15]);
        colorCalculator.addColor(70, Define.BASE_COLORS[16]);
        colorCalculator.addColor(79, Define.BASE_COLORS[16]);
        colorCalculator.addColor(80, Define.BASE_COLORS[17]);
        colorCalculator.addColor(89, Define.BASE_COLORS[17]);
        colorCalculator.addColor(90, Define.BASE_COLORS[18]);
        colorCalculator.addColor(99, Define.BASE_COLORS[18]);
        colorCalculator.addColor(100, Define.BASE_COLORS[19]);
        this.colorNumber.setPaintColorCalculator(colorCalculator);
        this.colorNumber.setNumber(Num).reflesh();
    }

    /// <summary>
    /// Letters D, E and F show the normal effect, A, B and C the rare effect, and S the super rare
    /// effect. Any other value leaves the three effects as they were.
    /// </summary>
    private void ShowEffectFoal(string evalution)
    {
        if (evalution == SPECIAL_MATING.E || evalution == SPECIAL_MATING.F || evalution == SPECIAL_MATING.D)
        {
            this.EffectHorseFoalRare.gameObject.SetActive(false);
            this.EffectHorseFoalNormal.gameObject.SetActive(true);
            this.EffectHorseFoalSupeRare.gameObject.SetActive(false);
        }
        if (evalution == SPECIAL_MATING.A || evalution == SPECIAL_MATING.B || evalution == SPECIAL_MATING.C)
        {
            this.EffectHorseFoalRare.gameObject.SetActive(true);
            this.EffectHorseFoalNormal.gameObject.SetActive(false);
            this.EffectHorseFoalSupeRare.gameObject.SetActive(false);
        }
        if (evalution == SPECIAL_MATING.S)
        {
            this.EffectHorseFoalRare.gameObject.SetActive(false);
            this.EffectHorseFoalNormal.gameObject.SetActive(false);
            this.EffectHorseFoalSupeRare.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Gender 2 handles the male arrows and any other value the female arrows. Both arrows on that
    /// side are hidden first and shown again only while that side's placeholder button is inactive.
    /// </summary>
    private void SetShowHideButtonChangeView(int gender)
    {
        if (gender == 2)
        {
            this.btnRightM.gameObject.SetActive(false);
            this.btnLeftM.gameObject.SetActive(false);
            if (!this.btnbgDefaultM.gameObject.activeSelf)
            {
                this.btnRightM.gameObject.SetActive(true);
                this.btnLeftM.gameObject.SetActive(true);
            }
        }
        else
        {
            this.btnLeftF.gameObject.SetActive(false);
            this.btnRightF.gameObject.SetActive(false);
            if (!this.btnbgDefaultF.gameObject.activeSelf)
            {
                this.btnLeftF.gameObject.SetActive(true);
                this.btnRightF.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Only for a side whose placeholder is hidden: the right arrow is shown while the tab is below
    /// the list count and the left arrow while the tab is above 1. For example, a list of 3 at tab
    /// 3 shows only the left arrow. Because it runs every frame, it overrides DisableButtonArrow
    /// for filled sides.
    /// </summary>
    private void CheckArrow()
    {
        if (!this.bgDefaultM.gameObject.activeSelf)
        {
            if (this.currentTabM < this.listHorseMale.Count)
            {
                this.btnRightM.gameObject.SetActive(true);
            }
            else if (this.currentTabM >= this.listHorseMale.Count)
            {
                this.btnRightM.gameObject.SetActive(false);
            }
            if (this.currentTabM > 1)
            {
                this.btnLeftM.gameObject.SetActive(true);
            }
            else if (this.currentTabM <= 1)
            {
                this.btnLeftM.gameObject.SetActive(false);
            }
        }
        if (!this.bgDefaultF.gameObject.activeSelf)
        {
            if (this.currentTabF < this.listHorseFmale.Count)
            {
                this.btnRightF.gameObject.SetActive(true);
            }
            else if (this.currentTabF >= this.listHorseFmale.Count)
            {
                this.btnRightF.gameObject.SetActive(false);
            }
            if (this.currentTabF > 1)
            {
                this.btnLeftF.gameObject.SetActive(true);
            }
            else if (this.currentTabF <= 1)
            {
                this.btnLeftF.gameObject.SetActive(false);
            }
        }
    }

    private void ShowListHorseItemM()
    {
        this.parentListHorseMale.repositionNow = true;
    }

    private void ShowListHorseItemF()
    {
        this.parentListHorseFemale.repositionNow = true;
    }

    private void setDataM()
    {
        for (int i = 0; i < 2; i++)
        {
            this.ShowListHorseItemM();
        }
    }

    private void setDataF()
    {
        for (int i = 0; i < 2; i++)
        {
            this.ShowListHorseItemF();
        }
    }

    /// <summary>
    /// Chooses where Back goes. Outside simple view, a simulation opened from GachaFinal returns
    /// there and clears the simulation flag; every other case goes to Farm. In simple view, Back
    /// returns to HorseInformationDetail if that was the last scene, and otherwise to
    /// ListCarryHorse. Both back actions and the stored pair are cleared afterwards.
    /// </summary>
    public void OnClickBack()
    {
        if (!DataManager.isShowSimpleView)
        {
            if (DataManager.isShowBreedingSimulation && FENVELIX.Singleton<SceneManager>.Instance.GetLastScene() == "GachaFinal")
            {
                DataManager.isShowBreedingSimulation = false;
                AutoFade.LoadLevel("GachaFinal");
            }
            else
            {
                AutoFade.LoadLevel("Farm");
            }
        }
        else
        {
            if (FENVELIX.Singleton<SceneManager>.Instance.GetLastScene() == "HorseInformationDetail")
            {
                AutoFade.LoadLevel("HorseInformationDetail");
            }
            else
            {
                AutoFade.LoadLevel("ListCarryHorse");
            }
        }
        ScriptBackButtonManager.Remove("MatingToHome");
        ScriptBackButtonManager.Remove("HorseListToMating");
        DataManager.SelectHorseFemale = null;
        DataManager.SelectHorseMale = null;
    }

    private void CheckFlowBack()
    {
        if (this.horseFemale != null)
        {
            this.showListHorse(this.horseFemale);
        }
        else if (this.horseMale != null)
        {
            this.showListHorse(this.horseMale);
        }
    }

    /// <summary>
    /// Calls MoveInfoObj on every carousel item on both sides, female first.
    /// </summary>
    public void OnClickSwipeInfo()
    {
        int count = this.parentListHorseFemale.transform.childCount;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                this.parentListHorseFemale.GetChild(i).GetComponent<MattingItem_New>().MoveInfoObj();
            }
        }
        int count1 = this.parentListHorseMale.transform.childCount;
        if (count1 > 0)
        {
            for (int i = 0; i < count1; i++)
            {
                this.parentListHorseMale.GetChild(i).GetComponent<MattingItem_New>().MoveInfoObj();
            }
        }
    }

    /// <summary>
    /// Returns from the list to the main view, makes Back leave the screen again, and clears
    /// isShowHorseListMating so a later recovery does not reopen the list.
    /// </summary>
    public void OnCloseHorseList()
    {
        this.mainMating.gameObject.SetActive(true);
        this.horseListPanel.gameObject.SetActive(false);
        ScriptBackButtonManager.AddBackFunction("HorseListToMating", new System.Action(this.OnClickBack));
        this.HideModelHorse();
        DataManager.isShowHorseListMating = false;
    }

    /// <summary>
    /// Either argument may be null, and a null side is left untouched. A non-null side has its
    /// model shown, its skin updated from the entity, and the entity stored in the matching public
    /// field.
    /// </summary>
    private void SetHorseSkin(HorseEntity maleEntity, HorseEntity femaleEntity)
    {
        if (maleEntity != null)
        {
            this.horseMale = maleEntity;
            this.horsemMale.gameObject.SetActive(true);
            HorseObjectBase comObject = this.horsemMale.GetComponentInChildren<HorseObjectBase>();
            comObject.UpdateSkin(maleEntity);
        }
        if (femaleEntity != null)
        {
            this.horsemFemale.gameObject.SetActive(true);
            HorseObjectBase comObject = this.horsemFemale.GetComponentInChildren<HorseObjectBase>();
            comObject.UpdateSkin(femaleEntity);
            this.horseFemale = femaleEntity;
        }
    }

    public void SetActiveMainManagar()
    {
        this.mainMating.gameObject.SetActive(true);
    }

    /// <summary>
    /// Read-only accessors that expose the current pair, blood names and display names to other
    /// components.
    /// </summary>
    public int GetHorseMaleId
    {
        get
        {
            return this.horseMaleId;
        }
    }

    public int GetHorseFemaleId
    {
        get
        {
            return this.horseFemaleId;
        }
    }

    public string GetBloodMaleName
    {
        get
        {
            return this.bloodMaleName;
        }
    }

    public string GetBloodFemaleName
    {
        get
        {
            return this.bloodFemaleName;
        }
    }

    public string GetNameFemale
    {
        get
        {
            return this.nameFemale;
        }
    }

    public string GetNameMale
    {
        get
        {
            return this.nameMale;
        }
    }

    /// <summary>
    /// The foal model is hidden while the list panel is active. Otherwise it is shown only when
    /// both ids are above zero.
    /// </summary>
    public void HideModelHorse()
    {
        if (this.horseListPanel.gameObject.activeSelf)
        {
            this.horseFoal.gameObject.SetActive(false);
        }
        else
        {
            this.horseFoal.gameObject.SetActive(this.horseFemaleId > 0 && this.horseMaleId > 0);
        }
    }

    /// <summary>
    /// Rebuilds the screen from the pair stored in DataManager. A side is restored only when its
    /// stored sex matches (2 for male, 1 for female), and the horse is appended to that side's list
    /// so the swipe code has an entry to index. The recovery flag is cleared first.
    /// </summary>
    public void ShowHorseRecoverMating()
    {
        DataManager.isShowRecoverFromMating = false;
        ScriptBackButtonManager.AddBackFunction("HorseListToMating", new System.Action(this.OnClickBack));
        if (DataManager.SelectHorseMale != null)
        {
            if (DataManager.SelectHorseMale.sex == 2)
            {
                MattingItem_New.Create(this.parentListHorseMale.transform, DataManager.SelectHorseMale, true);
                this.nameMale = DataManager.SelectHorseMale.name;
                this.parentListHorseMale.repositionNow = true;
                this.bgDefaultM.gameObject.SetActive(false);
                this.bgDefaultF.gameObject.SetActive(true);
                this.horseMaleId = DataManager.SelectHorseMale.user_card_id;
                this.bloodMaleName = DataManager.SelectHorseMale.bloodname;
                this.DisableButtonArrow();
                SetHorseSkin(DataManager.SelectHorseMale, null);
                this.lbltextDefautFemale.text = TextDefine.MESSAGE_SELECT_MATING_HORCE_FEMALE;
                this.horsemFemale.gameObject.SetActive(false);
                this.horsemMale.gameObject.SetActive(true);
                this.listHorseMale.Add(DataManager.SelectHorseMale);
            }
        }
        if (DataManager.SelectHorseFemale != null)
        {
            if (DataManager.SelectHorseFemale.sex == 1)
            {
                MattingItem_New.Create(this.parentListHorseFemale.transform, DataManager.SelectHorseFemale, true);
                this.parentListHorseFemale.repositionNow = true;
                this.nameFemale = DataManager.SelectHorseFemale.name;
                this.horseFemaleId = DataManager.SelectHorseFemale.user_card_id;
                this.bgDefaultF.gameObject.SetActive(false);
                this.bloodFemaleName = DataManager.SelectHorseFemale.bloodname;
                this.DisableButtonArrow();
                this.horsemFemale.gameObject.SetActive(true);
                this.horsemMale.gameObject.SetActive(false);
                SetHorseSkin(null, DataManager.SelectHorseFemale);
                this.lbltextDefaultMale.text = TextDefine.MESSAGE_SELECT_MATING_HORCE_MALE;
                this.listHorseFmale.Add(DataManager.SelectHorseFemale);
            }
        }
        else if (DataManager.SelectHorseFemale != null && DataManager.SelectHorseFemale != null)
        {
            this.NoHorseSelect();
        }
        // With both sides filled, the model reveal starts and the request button is set from both
        // breeding counts. This runs after ShowEffectHorseToHorse, so it overrides that method's
        // setting; for example, counts of 1 and 0 leave the button disabled.
        this.ShowEffectHorseToHorse(this.horseMaleId, this.horseFemaleId);
        if (DataManager.SelectHorseFemale != null && DataManager.SelectHorseMale != null)
        {
            base.StartCoroutine(this.ActiveHorse());
            bool flag = DataManager.SelectHorseMale.count_breeding > 0 && DataManager.SelectHorseFemale.count_breeding > 0;
            this.btnRequestMating.GetComponent<UIButton>().isEnabled = flag;
        }
    }

    /// <summary>
    /// Resets the screen to the state with no horse chosen. Because both placeholders are shown,
    /// CheckArrow leaves the hidden arrows alone.
    /// </summary>
    private void NoHorseSelect()
    {
        this.lbltextDefautFemale.text = TextDefine.MESSAGE_SELECT_MATING_HORCE_FEMALE;
        this.lbltextDefaultMale.text = TextDefine.MESSAGE_SELECT_MATING_HORCE_MALE;
        this.bgDefaultM.gameObject.SetActive(true);
        this.bgDefaultF.gameObject.SetActive(true);
        this.horsemMale.gameObject.SetActive(false);
        this.horsemFemale.gameObject.SetActive(false);
        this.lblTextMessage.text = TextDefine.MESSAGE_MATING_NOHORSE_SELECT;
        this.btnBlood.GetComponent<UIButton>().isEnabled = false;
        this.btnRequestMating.transform.GetComponent<UIButton>().isEnabled = false;
        this.btnSwipe.GetComponent<UIButton>().isEnabled = false;
        this.DisableButtonArrow();
    }

    /// <summary>
    /// Hides all four arrows at once. CheckArrow can show them again on the next frame for any side
    /// whose placeholder is hidden.
    /// </summary>
    private void DisableButtonArrow()
    {
        this.btnRightM.gameObject.SetActive(false);
        this.btnLeftM.gameObject.SetActive(false);
        this.btnRightF.gameObject.SetActive(false);
        this.btnLeftF.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reveals the parents one after the other: the female after 0.1 seconds and the male 1.0
    /// second later.
    /// </summary>
    private IEnumerator ActiveHorse()
    {
        yield return new WaitForSeconds(0.1f);
        this.horsemFemale.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        this.horsemMale.gameObject.SetActive(true);
    }

    public void HideMainMating()
    {
        this.mainMating.gameObject.SetActive(false);
        this.horsemFemale.gameObject.SetActive(false);
        this.horsemMale.gameObject.SetActive(false);
        this.horseFoal.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike HideModelHorse, this shows the foal model without checking whether both sides are
    /// filled.
    /// </summary>
    public void ShowMainMating()
    {
        this.mainMating.gameObject.SetActive(true);
        base.StartCoroutine(this.ActiveHorse());
        this.horseFoal.gameObject.SetActive(true);
    }
}
