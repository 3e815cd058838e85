/*
 * Runs the stable scene. It loads facility and horse data from the server, places one model for
 * each racing horse along a row, and moves the camera from cell to cell as the player swipes, taps
 * the arrows or is steered by recommendations. Start asks for the training-facility data and the
 * chamber house effect. A coroutine waits for both replies and then requests all horses. That
 * callback keeps only the racing horses, picks which one to show, spawns the models and runs a
 * chain of status checks covering training, buttons, feeding, navi hints and the tutorial. The
 * selected horse is shared through DataManager.onSelectedHorse, which is zero-based, and
 * currentNumberStables, which is one-based; every navigation path keeps the two in step. The
 * next-turn code checks each horse for anything that blocks the turn, may offer auto training,
 * asks the server for a suggestion, advances the turn and shows the calendar before reloading the
 * horses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene controller for the stable, reachable from other scripts through the static Instance
/// assigned in Awake.
/// </summary>
public class StableManager : MonoBehaviour
{
    /// <summary>
    /// UI modes of the stable. Feeding and Training hide the normal menu and zoom the camera; only
    /// Normal accepts swipes.
    /// </summary>
    public enum STABLE_GUI_STATE
    {
        Normal,
        Feeding,
        Training
    }

    /// <summary>
    /// Starts at Normal because that is the enum's first value, so Normal is also the field's
    /// default.
    /// </summary>
    private STABLE_GUI_STATE _currentState;

    /// <summary>
    /// Sprite names that SetButtonAvalability writes into trainingBtnTextSprite and raceTextSprite
    /// to swap the labels on the training and race buttons.
    /// </summary>
    private const string TRAINING_FINISH_SPRITE = "img_text_TrainingFin";
    private const string TRAINING_NORMAL_SPRITE = "btn_text_Training";
    private const string TRAINING_OIKIRI_SPRITE = "btn_text_Oikiri";
    private const string RACE_CONTINUE_WATCHING = "btn_text_RaceWatching";
    private const string CANCEL_RACE_SPRITE = "btn_text_RaceCancel";
    private const string REGISTER_RACE_SPRITE = "btn_text_RaceRegist";
    private const string VIEWED_RACE_SPRITE = "img_text_RaceFin";

    /// <summary>
    /// PlayerPrefs key prefixes. NAVI_USER_TURN plus the user id stores the last turn whose
    /// new-turn navi was handled; STABLE_RACE plus a horse id stores the last race id recorded for
    /// that horse.
    /// </summary>
    private const string NAVI_USER_TURN = "NAVI_USER_TURN";
    private const string STABLE_RACE = "STABLE_RACE";
    /// <summary>
    /// VIEW_CELL_WIDTH is the x spacing of horse models and camera stops, and HORSE_CELL_WIDTH the
    /// spacing of cloned stable cells. For example, horse 2 sits at x = 2*16 + 1.5 = 33.5 and its
    /// camera stop is x = 14.66 + 2*16 = 46.66.
    /// </summary>
    private const float VIEW_CELL_WIDTH = 16f;
    private const float HORSE_CELL_WIDTH = 32f;

    [SerializeField]
    private Camera targetCamera;
    [SerializeField]
    private GameObject stableObject;
    [SerializeField]
    private GameObject menuObject;
    [SerializeField]
    private GameObject blockInputObject;
    [SerializeField]
    private GameObject horseInfoObject;
    [SerializeField]
    private GameObject StableRoot;
    [SerializeField]
    private ModelLoader horseCell;
    [SerializeField]
    private GameObject PrefabHorseModel;
    [SerializeField]
    private ScriptTrainingPrepareManager trainingManager;
    [SerializeField]
    private GUIButton arrowLeft;
    [SerializeField]
    private GUIButton arrowRight;
    [SerializeField]
    private GameObject smallDetailHorse;
    [SerializeField]
    private UIButton ButtonGrazing;
    [SerializeField]
    private UIButton detailHorseBtn;
    [SerializeField]
    private GUIButton trainingBtn;
    [SerializeField]
    private UISprite trainingBtnTextSprite;
    [SerializeField]
    private Transform trainingOikiriEffectObj;
    [SerializeField]
    private GUIButton debugButton;
    [SerializeField]
    private UIButton reportButton;
    [SerializeField]
    private GUIButton raceBtn;
    [SerializeField]
    private GameObject raceInfoObj;
    [SerializeField]
    private UISprite raceTextSprite;
    [SerializeField]
    private StableMoveUiPartsScript moveUiPartsObj;
    [SerializeField]
    private ScriptTrainingPanelManager trainingPanel;
    [SerializeField]
    private WeekTitleInListRaceManager weekTitleObj;

    /// <summary>
    /// The setter only acts on a real change, so assigning the current mode again sends no event.
    /// The keyword sent is the StableState prefix followed by the enum name, for example the prefix
    /// plus "Training".
    /// </summary>
    public STABLE_GUI_STATE CurrentState
    {
        get { return _currentState; }
        private set
        {
            if (_currentState != value)
            {
                _currentState = value;
                EventImageManager.Instance.ActiveKeyword(TextDefine.EventKeywordNaming.StableState + _currentState.ToString());
            }
        }
    }

    public GameObject SmallDetailHorse
    {
        get { return smallDetailHorse; }
    }

    /// <summary>
    /// Camera target position. Start copies it from the camera, and from then on only its x is
    /// rewritten by the navigation methods.
    /// </summary>
    protected Vector3 movePosition;
    /// <summary>
    /// Transforms of the spawned horse models, in the same order as horses, so index i in both
    /// lists is the same horse.
    /// </summary>
    private List<Transform> listHorseStable;
    protected int count;

    /// <summary>
    /// totalNumberStables is the owner's card limit and bounds the arrows and swipes.
    /// currentNumberStables is the one-based cell on screen; 0 means none, and CheckAllHorseStatus
    /// briefly sets it to -1 so that ChangeToCell always runs.
    /// </summary>
    protected int totalNumberStables;
    protected int currentNumberStables;

    /// <summary>
    /// While true, CheckArrow hides both arrows. SwitchToTrainingMode sets it and leaving training
    /// or swiping clears it.
    /// </summary>
    protected bool checkViewDetail = false;
    /// <summary>
    /// Duration of each camera move between cells, also used as the wait in FeedSwithToNormal
    /// before horses are refreshed.
    /// </summary>
    [SerializeField]
    private float secondToSwitch = 1.0f;

    protected Vector3 defaultTarget;
    protected bool checkWebView = false;
    protected bool checkLoad = false;

    protected bool tapHorse = false;
    protected GameObject stableParent;
    /// <summary>
    /// racingHorseNum is counted in GetHorseData. The jump-button handlers use these four counts as
    /// offsets to reach the first horse of each group.
    /// </summary>
    protected int racingHorseNum;
    protected int breedingHorseNum;
    protected int stallionHorseNum;
    protected int fetusHorseNum;

    /// <summary>
    /// Becomes true only after the training panel's opening animation ends
    /// (IE_GetTrainingBonusFinishCallback). It turns false again when a close animation completes,
    /// so it lags behind CurrentState.
    /// </summary>
    private bool isTrainingMode = false;
    /// <summary>
    /// Facility dictionary from the training-facilities reply. It is handed to the training manager
    /// when training mode opens, and its presence enables the training button.
    /// </summary>
    private System.Collections.IDictionary facilityData = null;
    /// <summary>
    /// Polled by WaitToStartGetHorse. Each callback sets its flag whether or not the request
    /// failed, so an error reply still lets loading go on.
    /// </summary>
    private bool facilityResponded = false;
    private bool chamberResponded = false;
    /// <summary>
    /// Chamber house effect passed to HorseInCellManager with the horse list. It stays null when
    /// that request fails or returns another type.
    /// </summary>
    private FacilityEffectInfo chamberHouseEffectInfo;

    public int HorseCount
    {
        get { return horses.Count; }
    }

    /// <summary>
    /// Static handle set in Awake, so the most recently awakened StableManager is the one other
    /// scripts reach.
    /// </summary>
    public static StableManager Instance;

    /// <summary>
    /// Racing horses only, in server order. Entry i corresponds to horseObjets[i],
    /// listHorseStable[i] and cell i + 1.
    /// </summary>
    private List<HorseEntity> horses = new List<HorseEntity>();
    private List<HorseStable> horseObjets = new List<HorseStable>();
    /// <summary>
    /// Horse ids whose stable recommend text has already been requested, so CheckHorseState asks
    /// only once per horse for the life of this object.
    /// </summary>
    private List<int> viewedSerif = new List<int>();

    public bool isPlaySoud = false;
    /// <summary>
    /// Set by CheckRecommendTraining when a horse is picked for training. ActiveAnimation then
    /// keeps that horse in the NORMAL animation.
    /// </summary>
    private bool shouldTraining = false;
    /// <summary>
    /// Decided on finger down and read on tap, because OnTap gets no information about where the
    /// touch began.
    /// </summary>
    private bool canTapStable = false;

    /// <summary>
    /// Instance is assigned here, before any Start runs, so other scripts' Start methods can
    /// already reach this manager. horseCell.Load prepares the template that GenAllHorse clones.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        stableParent = StableRoot;

        horseCell.Load();

        listHorseStable = new List<Transform>();
    }

    // Use this for initialization
    private void Start()
    {
        // The coroutine runs up to its first yield right away. It then waits for the two facility
        // responses requested by GetFacilityData a few lines below, so horses are only requested
        // once both have arrived.
        StartCoroutine(WaitToStartGetHorse());

        // Because the field already holds Normal, this assignment sends no event keyword.
        CurrentState = STABLE_GUI_STATE.Normal;

        // Fire-and-forget request; its reply only updates DataManager.ItemOnsenData.
        GetOnsenCount();

        // Also called again from CheckAllHorseStatus. The PlayerPrefs turn record makes the
        // new-turn navi appear at most once per turn.
        CheckNewTurn();

        // Keeps the camera's y and z for every later move, since only x is changed afterwards.
        movePosition = targetCamera.gameObject.transform.position;

        // Sends the two requests whose replies release the waiting coroutine started above.
        GetFacilityData();

        UpdateWeekMonth();

        // The lowest-level back action leaves the stable for the Farm scene.
        ScriptBackButtonManager.AddLowestBackFunction("Stable", () =>
        {
            ScriptLongLoadingManager.Instance.LoadSceneQuick("Farm");
        });

        // Default race action. SetButtonAvalability may later swap it for the race-info panel or
        // OnClickContinueRace, and puts it back when the horse can register.
        raceBtn.onClick = OnRaceButtonPress;

        debugButton.onClick = delegate()
        {
            DebugTool.Instance.Show();
        };

        // The pairing is deliberate: the left arrow goes to the previous cell (SwipeRight) and the
        // right arrow to the next cell (SwipeLeft), matching a finger swiping the row.
        arrowLeft.onClick = SwipeRight;
        arrowRight.onClick = SwipeLeft;

        // Places the race campaign banner at a fixed UI position and clears the flags that record
        // which race mode the player came from.
        RaceCampaignManager.Instance.SetData(new Vector3(-35, 530, 0), true);
        DataManager.isFromTournament = false;
        DataManager.isFromBattle = false;
        DataManager.isFromOfficial = false;
    }

    public void BlockInput(bool isBlock)
    {
        blockInputObject.SetActive(isBlock);
    }

    /// <summary>
    /// Returns null when the index is at or past the number of spawned models.
    /// </summary>
    public Transform GetHorseObject(int value)
    {
        if (listHorseStable.Count > value)
        {
            return listHorseStable[value];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Turns the one-based cell number into a horseObjets index. It returns null when no cell is
    /// selected (0).
    /// </summary>
    private HorseObjectBase GetCurHorse()
    {
        if (currentNumberStables > 0)
        {
            return horseObjets[currentNumberStables - 1];
        }
        else
        {
            return null;
        }
    }

    public void ChangeOwnerName(string name)
    {
    }

    private void LoadTutorial()
    {
        StartCoroutine(OnLoadTutoial());
    }

    /// <summary>
    /// Picks the tutorial step to show from the current phase. The ranges rely on the numeric order
    /// of TutorialPharse. For most phases it checks whether the selected horse has already trained
    /// this turn, to choose between showing the required step and jumping to that step's end.
    /// </summary>
    private IEnumerator OnLoadTutoial()
    {
        // Waiting one frame lets the status checks and popups started by CheckAllHorseStatus run
        // before the tutorial overlay appears.
        yield return 0;
        // Every phase up to the first required training. training == 0 means the horse has not
        // trained this turn; otherwise the phase moves on to TRAINING_FIRST_END and the tutorial
        // advances.
        if (TutorialControl.currentState <= TutorialPharse.REQUIRE_TRAINING_FIRST)  // Bắt đầu phần training
        {
            if (DataManager.selectedHorse.horseStatus.training == 0)
            {
                AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_TRAINING, null);
                GAWrapper.SendToken(GAToken.token.TUTORIAL_TRAINING, null);
                TutorialControl.Instance.ShowTutorial(TutorialPharse.REQUIRE_TRAINING_FIRST);
            }
            else
            {
                TutorialControl.currentState = TutorialPharse.TRAINING_FIRST_END;
                TutorialControl.Instance.NextStep();
            }
        }
        else if (TutorialControl.currentState == TutorialPharse.REQUIRE_TRAINING_SECOND)
        {
            if (DataManager.selectedHorse.horseStatus.training == 0)
            {
                TutorialControl.Instance.ShowTutorial(TutorialPharse.REQUIRE_TRAINING_SECOND);
            }
            else
            {
                TutorialControl.currentState = TutorialPharse.TRAINING_SECOND_END;
                TutorialControl.Instance.NextStep();
            }
        }
        else if (TutorialControl.currentState == TutorialPharse.REQUIRE_TRAINING_THIRD)
        {
            if (DataManager.selectedHorse.horseStatus.training == 0)
            {
                 TutorialControl.Instance.ShowTutorial(TutorialPharse.REQUIRE_TRAINING_THIRD);
            }
            else
            {
                TutorialControl.currentState = TutorialPharse.TRAINING_THIRD_END;
                TutorialControl.Instance.NextStep();
            }
        }else if (TutorialControl.currentState == TutorialPharse.TRAINING_FIRST_END ||
            TutorialControl.currentState == TutorialPharse.TRAINING_SECOND_END ||
            TutorialControl.currentState == TutorialPharse.TRAINING_THIRD_END)
        {
            TutorialControl.Instance.NextStep();
        }
        else if (TutorialControl.currentState >= TutorialPharse.REQUIRE_RACE_PAY_INSCRIPTION_FIRST && 
            TutorialControl.currentState <= TutorialPharse.REQUIRE_RACE_PAY_INSCRIPTION_SECOND) // Bắt đầu phần đăng ký đua
        {
           
                if (DataManager.selectedHorse.raceRegistered == null)
                {
                    TutorialControl.Instance.ShowTutorial(TutorialPharse.RACE_REGISTER);
                }
                else
                {
                    TutorialControl.Instance.ShowTutorial(TutorialPharse.REQUIRE_TRAINING_THIRD);
                }            
        }
        else if (TutorialControl.currentState >= TutorialPharse.TACTICS && TutorialControl.currentState <= TutorialPharse.FEED_FIRST) // bắt đầu phần cho ăn
        {
            if (DataManager.selectedHorse.feeded())
            {
                TutorialControl.Instance.SetTutorialState(TutorialPharse.TACTICS);
                TutorialButton.Instance(ButtonID.STABLE_REGISTER).Show(); 
            }
            else 
            {
                TutorialButton.Instance(ButtonID.STABLE_FEED).Show(); 
            }
        }
        else if(TutorialControl.currentState >= TutorialPharse.NEXT_TURN_FIRST && TutorialControl.currentState < TutorialPharse.NEXT_TURN_THIRD)// Phần next turn 1 2
        {
            if (DataManager.selectedHorse.raceRegistered == null)
            {
                TutorialControl.Instance.ShowTutorial(TutorialPharse.NEXT_TURN_THIRD);
            }else if (DataManager.selectedHorse.raceRegistered != null && TutorialControl.currentState < TutorialPharse.NEXT_TURN_SECOND)
            {
                TutorialControl.Instance.SetTutorialState(TutorialPharse.TACTICS);  
            }
        }
        else if (TutorialControl.currentState == TutorialPharse.NEXT_TURN_THIRD)// Phần next turn 3
        {
            TutorialControl.Instance.ShowTutorial(TutorialPharse.NEXT_TURN_THIRD);
        }
        else if(TutorialControl.currentState == TutorialPharse.NEXT_TURN_FIRST || 
            TutorialControl.currentState == TutorialPharse.NEXT_TURN_SECOND||
            TutorialControl.currentState == TutorialPharse.NEXT_TURN_THIRD)
        {
            AutoNextTurn();
        }
        else if(TutorialControl.currentState == TutorialPharse.FINISH)
        {
            TutorialControl.Instance.ShowTutorial(TutorialPharse.FINISH);
        }
    }

    /// <summary>
    /// Moves the camera to the horse in DataManager.onSelectedHorse; for index 3 the target x is
    /// 14.66 + 16*3 = 62.66. Unlike ChangeToCell it does not write currentNumberStables, so callers
    /// set that themselves when needed.
    /// </summary>
    private void ChangeView()
    {
        HorseEntity horse = GetHorseInCell(DataManager.onSelectedHorse);

        movePosition.x = 14.66f + VIEW_CELL_WIDTH * DataManager.onSelectedHorse;
        iTween.MoveTo(targetCamera.gameObject, movePosition, secondToSwitch);

        CheckInStable(horse);
        StableGUIManager.Instance.DisplayHorseInfo(horse);
    }

    /// <summary>
    /// Shows the server-supplied "popup" entry of the horse's character_serif once per horse
    /// entity, and marks it important so that nothing mutes it.
    /// </summary>
    private void CheckToShowSaveHorseRecommendPopup(HorseEntity horse)
    {
        if (horse != null && horse.character_serif != null)
        {
            if (!horse.popUpViewed && horse.character_serif["popup"] != null)
            {
                IList data = (IList)horse.character_serif["popup"];
                PopupManager.startPopup(data);
                PopupManager.DisplayingImportant = true;
                // The handler unregisters itself, so the important flag is cleared on the first
                // close only.
                PopupManager.afterClose += TurnOffForceMutePopup;
                horse.popUpViewed = true;
            }
        }
    }

    private void TurnOffForceMutePopup()
    {
        PopupManager.DisplayingImportant = false;
        PopupManager.afterClose -= TurnOffForceMutePopup;
    }

    /// <summary>
    /// Only after the tutorial is complete. A pending auto next turn after a race takes priority
    /// over one after training, each flag is consumed when used, and with neither the bingo check
    /// runs.
    /// </summary>
    private void CheckAutoNextTurn()
    {
        if (TutorialControl.currentState == TutorialPharse.COMPLETE)
        {
            if (DataManager.autoNextTurnRaced)
            {
                AutoNextTurn();
                DataManager.autoNextTurnRaced = false;
            }
            else if (DataManager.autoNextTurnTrained)
            {
                AutoNextTurn();
                DataManager.autoNextTurnTrained = false;
            }
            else
            {
                GetBingoInfo();
            }
        }
    }


    /// <summary>
    /// Callback for the initial horse load. A non-empty list may trigger an auto next turn. An
    /// empty list clears the selection and may force the turn to May. The horses are built and
    /// checked only when no error code came back, but the loading overlay is released in every
    /// case.
    /// </summary>
    private void GetRacingHorse(string errorCode, string errorMessage, List<HorseEntity> data)
    {
        if (data != null && data.Count > 0)
        {
            CheckAutoNextTurn();  
        }
        else
        {
            DataManager.selectedHorse = null;
            DataManager.horseList = null;
            CheckSuggetNextTurn();
        }

        if (string.IsNullOrEmpty(errorCode))
        {
            GetHorseData(data);

            GenAllHorse();

            CheckAllHorseStatus();

            ActiveAnimation();
        }

        StartCoroutine(LoadHorseCompleted());
    }

    /// <summary>
    /// Feeding keeps the long loading prolonged through FeedHorse, so the prolong is stopped only
    /// when there is no selected horse or it does not need feeding. The overlay itself is turned
    /// off one second later.
    /// </summary>
    private IEnumerator LoadHorseCompleted()
    {
        if (DataManager.selectedHorse == null || !DataManager.selectedHorse.NeedToFeed())
        {
            ScriptLongLoadingManager.Instance.StopProlong();
        }
        yield return new WaitForSeconds(1.0f);
        ScriptLongLoadingManager.Instance.LoadingOff();
    }

    /// <summary>
    /// Chooses the selected horse's idle animation in priority order: NORMAL when it needs feeding
    /// or training is recommended, SLEEP when tired is 70 or more, and otherwise NORMAL or FORWARD
    /// with equal chance (Range(0, 2) returns 0 or 1).
    /// </summary>
    private void ActiveAnimation()
    {
        if (DataManager.selectedHorse == null)
        {
            return;
        }

        int index = horses.IndexOf(DataManager.selectedHorse);
        if (DataManager.selectedHorse.NeedToFeed() || shouldTraining)
        {
            horseObjets[index].StartAnimation(HorseStable.AniState.NORMAL);
        }
        else if (DataManager.selectedHorse.tired >= 70)
        {
            horseObjets[index].StartAnimation(HorseStable.AniState.SLEEP);
        }
        else if (UnityEngine.Random.Range(0, 2) == 0)
        {
            horseObjets[index].StartAnimation(HorseStable.AniState.NORMAL);
        }
        else
        {
            horseObjets[index].StartAnimation(HorseStable.AniState.FORWARD);
        }
    }

    /// <summary>
    /// Clears horses before the request, because GetHorseData appends to the list rather than
    /// replacing it.
    /// </summary>
    public void GetAllHorsesToRefresh()
    {
        horses.Clear();
        ModuleHandler.API.Horse.GetAllHorse(GetRacingHorseToRefresh);
    }

    /// <summary>
    /// Stores the full server list in DataManager, keeps only racing horses, appends them to
    /// horses, passes them to the cell and auto-training managers, and then decides which horse to
    /// select.
    /// </summary>
    private void GetHorseData(List<HorseEntity> data)
    {
        DataManager.horseList = data;

        List<HorseEntity> lstHorse = new List<HorseEntity>();
        racingHorseNum = 0;

        foreach (HorseEntity horse in data)
        {
            if (horse.Type == Define.HORSE_TYPE.RACING_HORSE)
            {
                racingHorseNum++;
                lstHorse.Add(horse);
            }
        }

        AddHorse(lstHorse);

        HorseInCellManager.Instance.SetData(lstHorse, chamberHouseEffectInfo);
        StableAutoTrainingManager.Instance.SetData(lstHorse);

        HorseEntity selectedHorse = null;
        int selectIndex = 0;
        // Remembers the previous selection, so that a different pick later marks the view for a
        // forced cell change.
        int selectedMe = DataManager.onSelectedHorse;

        if (horses.Count > 0)
        {
            // Keeps the previous selection when it is still in range; otherwise the index falls
            // back to 0.
            if (DataManager.onSelectedHorse > 0 && horses.Count > DataManager.onSelectedHorse)
            {
				selectIndex = DataManager.onSelectedHorse;
            }


            // The first horse that needs feeding always wins.
            int needToFeedIndex = horses.FindIndex(p => p.NeedToFeed());
            if (needToFeedIndex >= 0)
            {
                selectIndex = needToFeedIndex;
            }
            else
            {
				// The race and availability rules apply only when no horse recommends training or
				// needs feeding.
				if (horses.Find(p => p.RecommendTraining() || p.NeedToFeed()) == null)
                {
                    // A horse whose registered race is due this turn (turn_left 0) and not yet
                    // viewed is selected first.
                    int index = horses.FindIndex(p => p.raceRegistered != null && p.raceRegistered.turn_left == 0 && p.horseStatus.raceview == 0);
					if (index >= 0)
					{
						selectIndex = index;
					}
					else if (horses[selectIndex].horseStatus.raceview > 0 || horses[selectIndex].injury_week > 0 || horses[selectIndex].pasturage_week > 0)
					{
                        for (int i = 0; i < horses.Count; i++)
						{
							if (horses[i].horseStatus.training == 0 && horses[i].injury_week == 0 && horses[i].pasturage_week == 0)
							{
								selectIndex = i;
								break;
							}
						}
					}
                }
            }

        }
        else
        {
            // With no horses, -1 never equals selectIndex 0, so the view is marked for a forced
            // refresh.
            selectedMe = -1;
        }

        if (selectIndex != selectedMe)
        {
            // Consumed and reset at the end of CheckAllHorseStatus.
            isNeedChangeStables = true;
        }
        
        DataManager.onSelectedHorse = selectIndex;
        selectedHorse = horses.Count > selectIndex ? horses[selectIndex] : null;
        // Cell numbers are one-based, so index 0 is cell 1.
        currentNumberStables = DataManager.onSelectedHorse + 1;
        DataManager.selectedHorse = horses.Count > selectIndex ? horses[selectIndex] : null;

        HorseInCellManager.Instance.SelectionIndex(selectIndex);

        // During the tutorial, a horse that must join a race has popup muting turned off so its
        // prompts show.
        if (selectedHorse != null && selectedHorse.NeedToJoinRace() && TutorialControl.currentState != TutorialPharse.COMPLETE)
        {
            PopupManager.ForceMute = false;
        }

        StableGUIManager.Instance.DisplayHorseInfo(selectedHorse);
    }

    private bool isNeedChangeStables = false;
    /// <summary>
    /// Runs the per-load checks in order. CheckRecommendTraining may change the selection before
    /// the buttons and horse state are evaluated, CheckHorseState may start feeding, and the
    /// tutorial is picked one frame later.
    /// </summary>
    private void CheckAllHorseStatus()
    {
        CheckRecommendTraining();
        SetButtonAvalability();
        CheckHorseState(DataManager.selectedHorse);
        CheckToShowSaveHorseRecommendPopup(DataManager.selectedHorse);
        CheckNewTurn();
        CheckRaceRegister();
        CheckRecommendToGraze();
        CheckHorseInjury();
        CheckEndTurn();
        LoadTutorial();

        LoadingManager.canHide = true;

        // Setting -1 defeats ChangeToCell's same-cell guard, so the camera, horse info and buttons
        // are refreshed even if the cell number did not change.
        if (isNeedChangeStables)
        {
			currentNumberStables = -1;
			ChangeToCell(DataManager.onSelectedHorse + 1);
			isNeedChangeStables = false;
        }
    }

    /// <summary>
    /// Refresh path used after feeding and next turn. It does nothing on error. It does not spawn
    /// new models; it only switches existing ones on or off through CheckHorseAvaiable.
    /// </summary>
    private void GetRacingHorseToRefresh(string errorCode, string errorMessage, List<HorseEntity> data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            UpdateWeekMonth();
            GetHorseData(data);
            CheckHorseAvaiable();
            CheckAllHorseStatus();
            CheckSuggetNextTurn();
            GetBingoInfo();
        }
    }

    private void UpdateWeekMonth()
    {
        weekTitleObj.SetData(DataManager.loginUserInfo.turnEntity.week, DataManager.loginUserInfo.turnEntity.month, 
            DataManager.loginUserInfo.turnEntity.weather1, string.Empty, true);
    }

    /// <summary>
    /// Used by every button of the forced next-turn message: closes it and advances the turn with
    /// the IN_MAY type.
    /// </summary>
    private void NextTurnNoHorse()
    {
        MessageBoxCommon.Instance.Hide();
        ManualNextTurn(NextTurnType.IN_MAY);
    }

    /// <summary>
    /// Copies needToGraze from the previously selected entity onto the newly fetched entity with
    /// the same horse_id, so the value survives a reload, and then appends the list.
    /// </summary>
    private void AddHorse(List<HorseEntity> data)
    {
        if (DataManager.selectedHorse != null)
        {
            foreach (HorseEntity horse in data)
            {
                Debug.Log("name " + horse.name);
                if (horse.horse_id == DataManager.selectedHorse.horse_id)
                {
                    horse.needToGraze = DataManager.selectedHorse.needToGraze;
                }
            }
        }

        horses.AddRange(data);
    }

    /// <summary>
    /// Two independent requests. Each callback sets its own flag whatever the outcome, which is
    /// what WaitToStartGetHorse waits on.
    /// </summary>
    private void GetFacilityData()
    {
        ModuleHandler.API.Training.GetUserTrainingFacilitiesInfo(OnGetTrainingFacilitiesCallback);
        ModuleHandler.API.Farm.GetHouseEffect((int)FARM_HOUSE.CHAMBER, (errorCode, errorMessage, data) =>
        {
            chamberResponded = true;
            if (string.IsNullOrEmpty(errorCode) && data != null)
            {
                // `as` leaves the field null if the reply is not a FacilityEffectInfo.
                chamberHouseEffectInfo = data as FacilityEffectInfo;
            }
        });
    }

    /// <summary>
    /// Holds the long loading overlay until both facility replies have arrived, checking once per
    /// frame, and then starts the horse load. If a reply never comes, the loop keeps waiting and
    /// horses are not requested.
    /// </summary>
    private IEnumerator WaitToStartGetHorse()
    {
        ScriptLongLoadingManager.Prolong();
        ScriptLongLoadingManager.Instance.LoadingShow();

        while (!facilityResponded || !chamberResponded)
        {
            yield return new WaitForEndOfFrame();
        }

        GetAllHorsesInfo();
    }

    /// <summary>
    /// Marks the facility reply as received even on error. If training mode is already open, the
    /// data goes straight to the training manager.
    /// </summary>
    private void OnGetTrainingFacilitiesCallback(string errorCode, string errorMessage, System.Collections.IDictionary data)
    {
        facilityResponded = true;
        if (string.IsNullOrEmpty(errorCode))
        {
            facilityData = data;
            if (isTrainingMode)
            {
                trainingManager.GetTrainingFacility(data);
            }
        }
    }

    /// <summary>
    /// Model of the selected horse, indexed by the zero-based DataManager.onSelectedHorse.
    /// </summary>
    public Transform GetCurrentHorseModel()
    {
        return listHorseStable[DataManager.onSelectedHorse];
    }

    /// <summary>
    /// Full load: clears horses, requests them with GetRacingHorse as the callback, and updates the
    /// menu badge.
    /// </summary>
    public void GetAllHorsesInfo()
    {
        horses.Clear();
        ModuleHandler.API.Horse.GetAllHorse(GetRacingHorse);
        MainMenuManager.Instance.UpdateBadgeNumber();
    }

    /// <summary>
    /// Clones stable cells to fill the owner's capacity, spawns one model per racing horse, and
    /// then points the camera and GUI at the selection. With no horses it disables the horse
    /// buttons instead.
    /// </summary>
    private void GenAllHorse()
    {
        stableParent = StableRoot;

        totalNumberStables = DataManager.loginUserInfo.userStatus.owner_max_card_race;

        // Number of loop bounds. Capacity 5 gives ceil(2.5) = 3, odd, so cells 1 and 2 are cloned.
        // Capacity 4 gives 2 + 1 = 3, also cells 1 and 2. Capacity 6 gives 4, so three cells.
        // Capacity 1 or 0 clones none.
        int count = Mathf.CeilToInt(totalNumberStables / 2f);
        count = totalNumberStables % 2 == 0 ? count + 1 : count;

        // Starts at 1, so count - 1 copies are made, placed at x = 32*i.
        for (int i = 1; i < count; i++)
        {
            Transform newCell = (Transform)Instantiate(horseCell.gameObject).transform;
            newCell.name = "HorseCell" + i;
            newCell.position = new Vector3(i * HORSE_CELL_WIDTH, 0, 0);
            newCell.localScale = new Vector3(1f, 1f, 1f);
            newCell.parent = stableParent.transform;
        }

        if (horses.Count != 0)
        {
            for (int i = 0; i < horses.Count; i++)
            {
                // Each model is parented under the stable root at x = 16*i + 1.5, for example 33.5
                // for i = 2, turned 180 degrees and given the horse's skin.
                horseObjets.Add(HorseLoader.LoadHorseStable(stableParent.transform));

                GameObject horseTemp = horseObjets[i].gameObject;

                horseTemp.SetActive(true);

                horseTemp.name = "Horse" + i;
                horseTemp.transform.position = new Vector3((i * VIEW_CELL_WIDTH) + 1.5f, 0.39f, -1.16f);
                horseTemp.transform.localScale = new Vector3(4.25f, 4.25f, 4.25f);
                horseTemp.transform.localEulerAngles = new Vector3(0, 180, 0);
                listHorseStable.Add(horseTemp.transform);
                horseObjets[i].UpdateSkin(horses[i]);

                // Grazing or injured horses are away from the stable, so their models are hidden.
                if (horses[i].pasturage_week > 0 || horses[i].injury_week > 0)
                {
                    horseTemp.SetActive(false);
                }
            }

            // A nonzero selection moves the camera straight there. Otherwise a racing
            // selectedHorse is located by id, and failing that the horse at currentNumberStables -
            // 1 (set by GetHorseData) is shown without moving the camera.
            if (DataManager.onSelectedHorse != 0)
            {
                ChangeView();
            }
            else if (DataManager.selectedHorse != null && DataManager.selectedHorse.Type == Define.HORSE_TYPE.RACING_HORSE)
            {
                int index = horses.FindIndex(o => o.horse_id == DataManager.selectedHorse.horse_id);
                DataManager.onSelectedHorse = index >= 0 ? index : 0;
                ChangeView();
            }
            else if (horses.Count > 0)
            {
                StableGUIManager.Instance.DisplayHorseInfo(horses[currentNumberStables - 1]);
                DataManager.selectedHorse = horses[currentNumberStables - 1];
                CheckInStable(DataManager.selectedHorse);
            }
            SetEnableBtn(detailHorseBtn);
            SetEnableBtn(ButtonGrazing);
        }
        else
        {
            //Nếu ko còn ngựa ---> ẩn ngựa đi
            Transform defaultHorse = stableParent.transform.FindChild("Horse0");

            if (defaultHorse != null)
            {
                defaultHorse.gameObject.SetActive(false);
            }
            SetDisableBtn(ButtonGrazing);
            SetDisableBtn(trainingBtn.GetComponent<UIButton>());
            SetDisableBtn(raceBtn.GetComponent<UIButton>());
            arrowRight.gameObject.SetActive(false);
            SetDisableBtn(detailHorseBtn.transform.GetComponent<UIButton>());
        }
    }

    /// <summary>
    /// Enters the feeding view: zooms onto the current cell, hides the stable menu and horse
    /// buttons, shows the feeding items and keeps the loading prolonged. A null callback leaves any
    /// callback already on FeedingItemManager in place.
    /// </summary>
    private void FeedHorse(Action _callBack)
    {
        HorseInCellManager.Instance.Hidden(true);
        CurrentState = STABLE_GUI_STATE.Feeding;
        stableObject.SetActive(false);
        menuObject.SetActive(false);
		StableCamera.Instance.ZoomIn(currentNumberStables);
        if (horseInfoObject.transform.FindChild("BtnLeft") != null)
        {
            horseInfoObject.transform.FindChild("BtnLeft").gameObject.SetActive(false);
        }
		if (horseInfoObject.transform.FindChild("BtnRight") != null)
		{
			horseInfoObject.transform.FindChild("BtnRight").gameObject.SetActive(false);
		}
        trainingBtn.gameObject.SetActive(false);
        raceBtn.gameObject.SetActive(false);
        ButtonGrazing.gameObject.SetActive(false);
        trainingPanel.gameObject.SetActive(false);
        detailHorseBtn.gameObject.SetActive(false);
        HelpTipPopup.Instance.Hide();
        PartnerSkillAndScenarioPopup.Instance.Hide();
        FeedingItemManager.Instance.Show();
        ScriptLongLoadingManager.Prolong();
        HorseInfoPanel.Instance.gameObject.SetActive(false);

        if(_callBack != null)
        {
            FeedingItemManager.Instance.callBack = _callBack;
        }
        ShowEatAnimation();
    }

    /// <summary>
    /// Leaves feeding. It restores the UI and zooms out, waits one second, moves to cell index + 1,
    /// waits for the camera move, and then reloads all horses and shows the cells again.
    /// </summary>
    IEnumerator FeedSwithToNormal(int index)
    {
        CurrentState = STABLE_GUI_STATE.Normal;
        StableCamera.Instance.ZoomOut(currentNumberStables);
        stableObject.SetActive(true);
        menuObject.SetActive(true);
        trainingBtn.gameObject.SetActive(true);
        raceBtn.gameObject.SetActive(true);
        trainingPanel.gameObject.SetActive(true);
        detailHorseBtn.gameObject.SetActive(true);
        trainingPanel.Close();
        // Clears isTrainingMode when the panel's close animation completes.
        trainingPanel.CompleteAnimation = () =>
        {
            isTrainingMode = false;
        };
        HorseInfoPanel.Instance.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        ChangeToCell(index + 1);
        yield return new WaitForSeconds(secondToSwitch);
        GetAllHorsesToRefresh();
        HorseInCellManager.Instance.Hidden(false);
    }

    /// <summary>
    /// Sets the EATING trigger on the first Animator under the current horse model. Nothing happens
    /// when no cell is selected.
    /// </summary>
    private void ShowEatAnimation()
    {
        HorseObjectBase hb = GetCurHorse();

        if (hb != null)
        {
            Animator animator = hb.gameObject.GetComponentInChildren<Animator>();
            animator.SetTrigger("EATING");
        }
    }

    private  void Update()
    {
                    CheckArrow();
    }

    /// <summary>
    /// Right arrow shows while there is a later cell and left arrow while there is an earlier one.
    /// For example, with capacity 4 at cell 1 only the right arrow shows. Training detail view
    /// hides both.
    /// </summary>
    private void CheckArrow()
    {
        if (checkViewDetail)
        {
            arrowRight.SetActive(false);
            arrowLeft.SetActive(false);
        }
        else
        {
            if (arrowRight != null)
            {
                arrowRight.SetActive(currentNumberStables < totalNumberStables);
            }
            
            if (arrowLeft != null)
            {
                arrowLeft.SetActive(currentNumberStables > 1);
            }
        }
    }

    public void GetOnsenCount()
    {
        ModuleHandler.API.Item.RequestCountOnsen(OnRequestCountOnsen);
    }

    /// <summary>
    /// Stores the onsen item only when the reply has a "result" dictionary that converts to an
    /// entity; errors leave the previous value.
    /// </summary>
    void OnRequestCountOnsen(string errcode, string errmessage, System.Collections.IDictionary data)
    {
        if (data != null && data.Contains("result"))
        {
            ItemOnsenEntity item = Utils.GetObject<ItemOnsenEntity>(data["result"] as IDictionary);
            if (item != null)
            {
                DataManager.ItemOnsenData = item;
            }
        }
    }

    // Register for event
    public void OnEnable()
    {
        // Subscriptions made here are removed in OnDisable, so a disabled manager gets no gesture
        // events.
        FingerGestures.OnSwipe += OnSwipe;
        FingerGestures.OnTap += OnTap;
        FingerGestures.OnFingerDown += OnFingerDown;
    }

    /// Un-register for event
    public void OnDisable()
    {
        FingerGestures.OnSwipe -= OnSwipe;
        FingerGestures.OnTap -= OnTap;
        FingerGestures.OnFingerDown -= OnFingerDown;
    }


    /// <summary>
    /// Builds the release panel under the UI camera when that camera exists. An injured selected
    /// horse gets the graze option disabled.
    /// </summary>
    public void OnShowGrazing()
    {
        if (GameObject.Find("UI Root/Camera") != null)
        {
            GameObject requirePanel = Instantiate(ResourcesManager.Load("Prefabs/RequiredReleasePanel", true)) as GameObject;
            requirePanel.transform.parent = GameObject.Find("UI Root/Camera").transform;
            requirePanel.name = "RequiredReleasePanelX";
            requirePanel.transform.localScale = Vector3.one;
            requirePanel.transform.localPosition = Vector3.zero;
            if (DataManager.selectedHorse != null && DataManager.selectedHorse.injury_week > 0)
            {
                requirePanel.GetComponent<ScriptRequiredReleasePanel>().SetGrazeButtonDisable();
            }
            requirePanel.GetComponent<ScriptRequiredReleasePanel>().SetEnableItemOnSen();
            requirePanel.GetComponent<ScriptRequiredReleasePanel>().SetTextMessage();
            ScriptCameraPopup.Instance.AddToCamera(requirePanel.gameObject);
        }
    }

    /// <summary>
    /// Ignores swipes while zooming or auto training, outside Normal mode, under popups,
    /// confirmations, loading or feeding, when there is at most one cell, and when the swipe starts
    /// below 20% of the screen height. A left swipe goes to the next cell.
    /// </summary>
    public void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (isZoomingCamera)
        {
            return;
        }

        if (StableAutoTrainingManager.Instance.isShowing)
        {
            return;
        }

        if (CurrentState != STABLE_GUI_STATE.Normal)
            return;

        if (PopupManager.isShow)
            return;

        if (ScriptCameraPopup.isBlurring)
            return;

        if (ScripCancelRaceConfirm.isShowing)
            return;

        if (ScriptLongLoadingManager.Instance.IsShowLoading)
            return;

        if (FeedingItemManager.isShowing)
            return;

        if (totalNumberStables <= 1)
            return;

        if (startPos.y  < Screen.height * 0.2f)
            return;

        checkViewDetail = false;

        if (direction == FingerGestures.SwipeDirection.Left)
        {
            SwipeLeft();
        }
        else if (direction == FingerGestures.SwipeDirection.Right)
        {
            SwipeRight();
        }
    }


    /// <summary>
    /// Returns null for a cell past the horse count, meaning an empty stable.
    /// </summary>
    private HorseEntity GetHorseInCell(int index)
    {
        if (horses.Count > index)
        {
            return horses[index];
        }
        return null;
    }

    /// <summary>
    /// Advances one cell, but never past the owner's capacity.
    /// </summary>
    private void SwipeLeft()
    {
        if (currentNumberStables < totalNumberStables)
        {
            ChangeToCell(currentNumberStables + 1);
        }
    }

    /// <summary>
    /// Goes back one cell, but never before cell 1.
    /// </summary>
    private void SwipeRight()
    {
        if (currentNumberStables > 1)
        {
            ChangeToCell(currentNumberStables - 1);
        }
    }

    /// <summary>
    /// Central cell switch: it does nothing for the cell already shown. Cell 3 moves the camera to
    /// x = 14.66 + 16*2 = 46.66 using the tween named "switchHorse". It then updates the selection,
    /// buttons, horse state and cell list; the horse is null for an empty cell.
    /// </summary>
    public void ChangeToCell(int cellIndex)
    {
        if (currentNumberStables != cellIndex)
        {
            currentNumberStables = cellIndex;
            movePosition.x = 14.66f + VIEW_CELL_WIDTH * (currentNumberStables - 1);
            iTween.MoveTo(targetCamera.gameObject, iTween.Hash("position", movePosition, "time", secondToSwitch, "name", "switchHorse"));
            HorseEntity horse = GetHorseInCell(currentNumberStables - 1);
            StableGUIManager.Instance.DisplayHorseInfo(horse);

            DataManager.onSelectedHorse = currentNumberStables - 1;
            DataManager.selectedHorse = horse;


            CheckInStable(horse);
            SetButtonAvalability();
            CheckHorseState(DataManager.selectedHorse);

            SoundList.playSe(SoundList.Se.SWIPE, false);

            HorseInCellManager.Instance.OnClickItem(currentNumberStables - 1);

            CheckToShowSaveHorseRecommendPopup(horse);
        }
    }

    /// <summary>
    /// Sets the training and race buttons from the horse in the current cell, and returns when that
    /// cell holds no horse. The race button follows the registration: register, show race info for
    /// a future race, training label plus effect when the race is due and the horse is not fed, and
    /// continue to the race once fed.
    /// </summary>
    public void SetButtonAvalability()
    {
        if (currentNumberStables > horses.Count || currentNumberStables == 0)
        {
            return;
        }

        HorseEntity horse = horses[currentNumberStables - 1];
        trainingOikiriEffectObj.gameObject.SetActive(false);
        if (!horse.CanTraining())
        {
            trainingBtn.GetComponent<UIButton>().isEnabled = false;
            trainingBtn.SetCaption("調教済み");
        }
        else
        {
            int pointMax = DataManager.loginUserInfo.turnEntity.point_max;

            // Facility data is needed for training, so the button is enabled only after it arrived
            // non-empty.
            if (facilityData != null && facilityData.Count != 0)
            {
                trainingBtn.SetEnable(true);
            }

            trainingBtn.GetComponent<UIButton>().isEnabled = true;
            trainingBtn.SetCaption("調教を行う\n行動‐1（" + pointMax + ")");
        }

        if (horse.CanRegisterRace())
        {
            raceInfoObj.SetActive(false);
            raceBtn.onClick = OnRaceButtonPress;
            string caption = "レース登録\n行動‐1（" + DataManager.loginUserInfo.turnEntity.point_max + ")";
            raceBtn.SetCaption(caption);
            raceTextSprite.spriteName = REGISTER_RACE_SPRITE;
            raceBtn.SetEnable(true);

            //Reset if button isn't check training
            trainingBtnTextSprite.spriteName = TRAINING_NORMAL_SPRITE;
            trainingBtnTextSprite.MakePixelPerfect();
        }
        else
        {
            Debug.Log("check : " + horse.raceRegistered);
            //Reset if button isn't check training
            trainingBtnTextSprite.spriteName = TRAINING_NORMAL_SPRITE;
            trainingBtnTextSprite.MakePixelPerfect();

            // No registration and unable to register: the race button is disabled.
            if (horse.raceRegistered == null)
            {
                raceInfoObj.SetActive(false);
                raceBtn.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                raceBtn.GetComponent<UIButton>().isEnabled = true;
                raceInfoObj.gameObject.SetActive(true);
                raceTextSprite.spriteName = CANCEL_RACE_SPRITE;
                // The race is in a later turn, so the button only opens the race info.
                if (horse.raceRegistered.turn_left > 0)
                {
                    raceBtn.SetEnable(true);
                    raceBtn.onClick = HorseInfoPanel.Instance.ShowRaceInfo;
                }
                else if(!horse.feeded())
                {
                    trainingBtnTextSprite.spriteName = TRAINING_OIKIRI_SPRITE;
                    trainingBtnTextSprite.MakePixelPerfect();
                    //Turn on training Oikiri effect
                    trainingOikiriEffectObj.gameObject.SetActive(true);
                    raceBtn.onClick = HorseInfoPanel.Instance.ShowRaceInfo;
                }
                else if (horse.feeded())
                {
                    trainingBtnTextSprite.spriteName = TRAINING_OIKIRI_SPRITE;
                    raceTextSprite.spriteName = RACE_CONTINUE_WATCHING;
                    raceTextSprite.MakePixelPerfect();
                    trainingBtnTextSprite.MakePixelPerfect();
                    ButtonGrazing.isEnabled = false;
                    raceBtn.onClick = OnClickContinueRace;
                }
            }
        }

        // The "Viewed" mark under raceBtn is held in trainingCheckbox and the one under
        // trainingBtn in raceCheckbox. Below, training > 0 grays the training button's mark, and
        // raceview > 0 grays the race button's mark.
        Transform trainingCheckbox = raceBtn.transform.Find("Viewed");
        Transform raceCheckbox = trainingBtn.transform.Find("Viewed");

        if (horse.horseStatus.training > 0)
        {
            raceCheckbox.gameObject.SetActive(true);
            trainingBtnTextSprite.gameObject.SetActive(false);
            trainingBtn.GetComponent<UIButton>().isEnabled = false;
            Utils.ChangeWidgetColor(raceCheckbox, Color.gray, true);
        }
        else
        {
            raceCheckbox.gameObject.SetActive(false);
            trainingBtnTextSprite.gameObject.SetActive(true);
        }

        if (horse.horseStatus.raceview > 0)
        {
            trainingCheckbox.gameObject.SetActive(true);
            raceTextSprite.gameObject.SetActive(false);
            raceBtn.GetComponent<UIButton>().isEnabled = false;
            Utils.ChangeWidgetColor(trainingCheckbox, Color.gray, true);
        }
        else
        {
            trainingCheckbox.gameObject.SetActive(false);
            raceTextSprite.gameObject.SetActive(true);
        }

        // Retired horse types get neither the training nor the race button.
        if ((horse.Type == Define.HORSE_TYPE.BLOOD_RETIRE || horse.Type == Define.HORSE_TYPE.RETIRE) || horses.Count == 0)
        {
            raceBtn.SetActive(false);
            trainingBtn.SetActive(false);
        }

        // Grazing is offered only to a horse that is not injured, not grazing and not fed this
        // turn.
        if (horse.injury_week > 0 || horse.pasturage_week > 0 || horse.feeded())
        {
            ButtonGrazing.isEnabled = false;
        }
        else
        {
            ButtonGrazing.isEnabled = true;
        }
    }

    /// <summary>
    /// For the given horse: prepares a due race, requests its recommend text once, and starts
    /// feeding when needed. During the tutorial a due race sends the player to BeforeRace once the
    /// loading screen disappears.
    /// </summary>
    public void CheckHorseState(HorseEntity horse)
    {
        if (horse != null && horse.NeedToJoinRace())
        {
            RaceEntity raceEntity = horse.raceRegistered;
            DataManager.raceID = raceEntity.race_id;
            if ((horse.injury_week > 0 || horse.pasturage_week > 0))
            {
                GetCurrentHorseModel().gameObject.SetActive(false);
            }
            if (TutorialControl.currentState != TutorialPharse.COMPLETE)
            {
                Debug.Log("Check tutorial");
                TutorialControl.Instance.SetTutorialState(TutorialPharse.TACTICS);
                DataManager.raceID = raceEntity.race_id;
                ScriptLongLoadingManager.Instance.onDissapearFinish += OnDissapearFinish;
            }
        }
       
        // The id is recorded at request time, so a failed request is not repeated. The reply sets
        // receivedRecommendText, which AutoNextTurn waits for.
        if (horse != null && !viewedSerif.Contains(horse.horse_id))
        {
            ModuleHandler.API.RecommendText.GetRecommendTextStable(horse.horse_id, OnGetRecommendTextStable);
            viewedSerif.Add(horse.horse_id);
        }

        if (horse != null && horse.NeedToFeed())
        {
            // After feeding: before the second next-turn phase the tutorial shows TACTICS.
            // Otherwise the first other horse needing feed or training is brought into view, and
            // if there is none the player goes on to the race.
            FeedHorse(()=>
            {
                if (TutorialControl.currentState < TutorialPharse.NEXT_TURN_SECOND)
                {
                    TutorialControl.Instance.ShowTutorial(TutorialPharse.TACTICS);
                }
                else
                {
                    for (int i = 0; i < horses.Count; i++)
                    {
                        HorseEntity h = horses[i];
                        if (h == horse)
                        {
                            continue;
                        }

                        if (h.NeedToFeed() || h.RecommendTraining())
                        {
                            StartCoroutine(FeedSwithToNormal(i));
                            return;
                        }
                    }

                    OnClickContinueRace();
                }
            });
        }
    }

    private void OnClickContinueRace()
    {
        DataManager.isFromBattle = false;
        DataManager.isFromOfficial = false;
        AutoFade.LoadLevelQuick("BeforeRace");
    }

    /// <summary>
    /// Unsubscribes itself first, so a later loading screen does not start the race again.
    /// </summary>
    private void OnDissapearFinish()
    {
        ScriptLongLoadingManager.Instance.onDissapearFinish -= OnDissapearFinish;
        DataManager.isFromBattle = false;
        DataManager.isFromOfficial = false;
        ScriptLongLoadingManager.Instance.LoadSceneQuick("BeforeRace");
    }

    /// <summary>
    /// Makes the button's idle color equal its pressed color so it looks checked.
    /// </summary>
    private void SetCheckBtn(UIButton btn)
    {
        btn.defaultColor = btn.pressed;
    }

    private void SetDisableBtn(UIButton btn)
    {
        btn.isEnabled = false;
    }

    private void SetEnableBtn(UIButton btn)
    {
        btn.isEnabled = true;
    }

    /// <summary>
    /// The training and race buttons show only for horses of type 3. The debug and report buttons
    /// need a debug build and a horse. An empty cell dims the detail button and turns off its
    /// collider, and feeding hides it.
    /// </summary>
    private void CheckInStable(HorseEntity horse)
    {
        trainingBtn.SetActive(horse != null && horse.type == 3);
        raceBtn.SetActive(horse != null && horse.type == 3);
        debugButton.gameObject.SetActive(Debug.isDebugBuild && horse != null);
        reportButton.gameObject.SetActive(Debug.isDebugBuild && horse != null);
        Utils.ChangeWidgetAlpha(detailHorseBtn.transform, horse != null ? 1f : 0.5f, false);
        detailHorseBtn.GetComponent<BoxCollider>().enabled = horse != null;
        detailHorseBtn.gameObject.SetActive(!(CurrentState == STABLE_GUI_STATE.Feeding));
    }

    /// <summary>
    /// A touch that begins in the lower third of the screen, or while a PopupSelif or message box
    /// is active, will not wake the horse on the following tap.
    /// </summary>
    public void OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (fingerPos.y < Screen.height / 3f
            || (FindObjectOfType<PopupSelif>() != null && FindObjectOfType<PopupSelif>().gameObject.activeSelf)
            || (MessageBoxCommon.Instance != null && MessageBoxCommon.Instance.gameObject.activeSelf))
        {
            canTapStable = false;
        }
        else
        {
            canTapStable = true;
        }
    }

    /// <summary>
    /// クリック時に馬を起こす。
    /// </summary>
    /// <param name="fingerPos"></param>
    public void OnTap(Vector2 fingerPos)
    {
        // Taps are ignored while feeding or while any of these UI panels exists under the UI
        // camera.
        if (FeedingItemManager.isShowing)
        {
            return;
        }

        if (GameObject.Find("UI Root/Camera/RequiredReleasePanel") != null)
        {
            return;
        }

        if (GameObject.Find("UI Root/Camera/CancelRaceConfirm") != null)
        {
            return;
        }

        if (GameObject.Find("UI Root/Camera/SuccessRegisterRaceLabel") != null)
        {
            return;
        }

        Vector3 offsetPosition = new Vector3(3.5f * (currentNumberStables - 1), 0, 0);
        Vector3 clickPosition = new Vector3(-1f, 0f, -2f);
        clickPosition = clickPosition + offsetPosition;

        // Only a sleeping model in a valid current cell reacts, and only if the touch began in an
        // allowed spot.
        if (canTapStable && horseObjets.Count > currentNumberStables - 1 && currentNumberStables >= 1 
			&& horseObjets[currentNumberStables - 1].GetCurState() == HorseStable.AniState.SLEEP)
        {
            horseObjets[currentNumberStables - 1].StartAnimation(HorseStable.AniState.STAND_UP);
        }
    }

    /// <summary>
    /// Jumps to cell 1 when racing horses exist, moving the camera to x = 14.66.
    /// </summary>
    public void onRacingHorseBtnPress()
    {
        if (racingHorseNum != 0)
        {
            currentNumberStables = 1;
            DataManager.onSelectedHorse = currentNumberStables - 1;
            DataManager.selectedHorse = horses[DataManager.onSelectedHorse];
            movePosition.x = 14.66f + VIEW_CELL_WIDTH * (currentNumberStables - 1);
            iTween.MoveTo(targetCamera.gameObject, movePosition, secondToSwitch);

            HorseEntity horse = GetHorseInCell(currentNumberStables - 1);
            CheckInStable(horse);
            StableGUIManager.Instance.DisplayHorseInfo(horse);
        }
    }

    /// <summary>
    /// Jumps to the first horse after the racing ones. Here the camera x is 2.2 per cell; for
    /// example, 3 racing horses give cell 4 and x = 6.6.
    /// </summary>
    public void onBreedingHorseBtnPress()
    {
        if (breedingHorseNum != 0)
        {
            currentNumberStables = 1 + racingHorseNum;
            DataManager.onSelectedHorse = currentNumberStables - 1;
            DataManager.selectedHorse = horses[DataManager.onSelectedHorse];
            movePosition.x = (float)2.2f * (currentNumberStables - 1);
            iTween.MoveTo(targetCamera.gameObject, movePosition, secondToSwitch);

            HorseEntity horse = GetHorseInCell(currentNumberStables - 1);
            CheckInStable(horse);
            StableGUIManager.Instance.DisplayHorseInfo(horse);
        }
    }

    /// <summary>
    /// Jumps past the racing and breeding horses, with the same 2.2 spacing.
    /// </summary>
    public void onStallionHorseBtnPress()
    {
        if (stallionHorseNum != 0)
        {
            currentNumberStables = 1 + racingHorseNum + breedingHorseNum;
            DataManager.onSelectedHorse = currentNumberStables - 1;
            DataManager.selectedHorse = horses[DataManager.onSelectedHorse];
            movePosition.x = (float)2.2f * (currentNumberStables - 1);
            iTween.MoveTo(targetCamera.gameObject, movePosition, secondToSwitch);

            HorseEntity horse = GetHorseInCell(currentNumberStables - 1);
            CheckInStable(horse);
            StableGUIManager.Instance.DisplayHorseInfo(horse);
        }
    }

    /// <summary>
    /// Jumps past the other three groups. The selection comes through GetHorseInCell, so an index
    /// past the list gives null rather than an exception.
    /// </summary>
    public void onFetusHorseBtnPress()
    {
        if (fetusHorseNum != 0)
        {
            currentNumberStables = 1 + racingHorseNum + breedingHorseNum + stallionHorseNum;
            DataManager.onSelectedHorse = currentNumberStables - 1;
            DataManager.selectedHorse = GetHorseInCell(DataManager.onSelectedHorse);
            movePosition.x = (float)2.2f * (currentNumberStables - 1);
            iTween.MoveTo(targetCamera.gameObject, movePosition, secondToSwitch);

            HorseEntity horse = GetHorseInCell(currentNumberStables - 1);
            CheckInStable(horse);
            StableGUIManager.Instance.DisplayHorseInfo(horse);
        }
    }

    /// <summary>
    /// Only logs the outcome of the enter-cage request.
    /// </summary>
    private void EnterCageInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            Debug.Log("Successful");
        }
        else
        {
            Debug.Log("Error: " + errorCode + "; Message: " + errorMessage);
        }
    }

    /// <summary>
    /// Sends the enter-cage request and starts the fade to HorseDetail without waiting for the
    /// reply.
    /// </summary>
    public void OnEnterCageBtnPress()
    {
        ModuleHandler.API.Horse.EnterCage(GetHorseInCell(DataManager.onSelectedHorse).horse_id, EnterCageInfo);
        AutoFade.LoadLevel("HorseDetail", 0.2f, 0.2f, Color.black);
    }

    /// <summary>
    /// Same scene load and fade as OnRaceButtonPress.
    /// </summary>
    public void Race()
    {
        AutoFade.LoadLevel("RaceRegister", 0.5f, 1f, Color.black);
    }

    public void OnClickTraining()
    {
        SwitchToTrainingMode();
    }

    /// <summary>
    /// Clears training particles, returns to the stable view and resets the training sound flag.
    /// </summary>
    public void OnClickCancelTraining()
    {
        Utils.DestroyDesposableParticles();
        SwitchToStableMode();
        isPlaySoud = false;
    }

    /// <summary>
    /// Always sets Normal. The rest runs only when training mode is fully active, so the callback
    /// is called only in that case. Swipes stay blocked by isZoomingCamera until the panel's close
    /// animation ends, and then the swipe handler is re-added.
    /// </summary>
    public void SwitchToStableMode(Action callback = null)
    {
        CurrentState = STABLE_GUI_STATE.Normal;
        if (isTrainingMode)
        {
            ScriptBackButtonManager.Remove("TrainingMode");
            isZoomingCamera = true;
            trainingPanel.CompleteAnimation = () =>
            {
                isTrainingMode = false;
                isZoomingCamera = false;
                if (callback != null)
                {
                    callback();
                }

                FingerGestures.OnSwipe += OnSwipe;
            };
            moveUiPartsObj.ReverseMenuObjTween();
            trainingPanel.Close();
            checkViewDetail = false;
            trainingManager.ClearTrackGrid();
            StableCamera.Instance.ZoomOut(currentNumberStables);
            trainingManager.RaceweekChooseDifficulty.gameObject.SetActive(false);
            HorseInCellManager.Instance.Hidden(false);
        }
    }

    /// <summary>
    /// After 0.8 seconds, reopens training if the prepare manager flagged an onsen return, and
    /// clears that flag.
    /// </summary>
    IEnumerator DelayPlayAnimation()
    {
        yield return new WaitForSeconds(0.8f);
        if (ScriptTrainingPrepareManager.Instance.isOnsen)
        {
            SwitchToTrainingMode();
            ScriptTrainingPrepareManager.Instance.isOnsen = false;
        }
    }

    /// <summary>
    /// Set while the camera zooms into or out of training; OnSwipe ignores gestures while it is
    /// true.
    /// </summary>
    private bool isZoomingCamera = false;

    /// <summary>
    /// Opens training for the current cell. It stops all iTweens, including a camera switch in
    /// progress, slides the menu, opens the panel, removes the swipe handler, hides arrows and
    /// zooms in. The bonus-finish callback later shows tutorial hints and marks the mode active.
    /// </summary>
    public void SwitchToTrainingMode()
    {
        if (!isTrainingMode)
        {
            CurrentState = STABLE_GUI_STATE.Training;
            iTween.Stop();
            moveUiPartsObj.PlayMenuObjTween();
            trainingPanel.Open();
            FingerGestures.OnSwipe -= OnSwipe;
            checkViewDetail = true;
            isZoomingCamera = true;
            StableCamera.Instance.ZoomIn(currentNumberStables);
            trainingManager.ShowTrainingDatas(facilityData);
            trainingManager.GetTrainingBonusFinish = () =>
            {
                CheckTrainingTutorial();
                StartCoroutine(IE_GetTrainingBonusFinishCallback());
            };
            ScriptBackButtonManager.AddBackFunction("TrainingMode", OnClickCancelTraining);
            HorseInCellManager.Instance.Hidden(true);
            isPlaySoud = false;
            SoundList.playSe(SoundList.Se.VOICE_HORSE_TRAINING, false);
        }
    }

    /// <summary>
    /// Waits until the panel's animation finishes before declaring training mode active and letting
    /// the camera respond again.
    /// </summary>
    private IEnumerator IE_GetTrainingBonusFinishCallback()
    {
        while (trainingPanel.IsDoingAnimation)
        {
            yield return new WaitForEndOfFrame();
        }

        isTrainingMode = true;
        isZoomingCamera = false;
    }

    /// <summary>
    /// The first threshold that the current phase does not exceed decides which training hint is
    /// shown.
    /// </summary>
    private void CheckTrainingTutorial()
    {
        if(TutorialControl.currentState <= TutorialPharse.TRAINING_FIRST)  // trong tutorial vẫn còn làm bình thường
        {
            TutorialButton.Instance(ButtonID.TRAINING_PREPARE).Show();
        }else if(TutorialControl.currentState <= TutorialPharse.TRAINING_SECOND)
        {
            TutorialControl.Instance.ShowTutorial(TutorialPharse.TRAINING_SECOND);
        }else if(TutorialControl.currentState <= TutorialPharse.TRAINING_THIRD)
        {
            TutorialControl.Instance.ShowTutorial(TutorialPharse.TRAINING_THIRD);
        }
    }

    public void ShowHorseInfo()
    {
        // The scene load is started before the detail flag is set; both happen in this call.
        AutoFade.LoadLevel("HorseInformationDetail");
        DataManager.isShowHorseDetail = true;
    }

    public void OnRaceButtonPress()
    {
        AutoFade.LoadLevel("RaceRegister", 0.5f, 1f, Color.black);
    }

    public void OnClickCardButton()
    {
        AutoFade.LoadLevel("ListCard");
    }

    /// <summary>
    /// クリック時に、4半期ごとのレポートを表示させる
    /// </summary>
    public void OnClickReport()
    {
        MainMenuManager.Instance.ShowQuarterReport(horses, true);
    }

    /// <summary>
    /// Shows the new-turn navi at most once per turn per user. With 12 stored and turn 13, the navi
    /// shows and 13 is stored. During the tutorial the turn is recorded without a navi. Resetting
    /// receivedRecommendText makes AutoNextTurn wait for a fresh reply.
    /// </summary>
    public void CheckNewTurn()
    {
        if (NaviManager.Instance.isShowing)
        {
            return;
        }

        //Check game turn
        if (PlayerPrefs.GetInt(NAVI_USER_TURN + DataManager.loginUserInfo.id) >= DataManager.loginUserInfo.turnEntity.turn)
        {
            return;
        }

        if (TutorialControl.currentState == TutorialPharse.COMPLETE)
        {
            NaviManager.Instance.Show(NaviState.STABLE_NEW_TURN, NaviPatternType.PATTERN_2);
        }

        PlayerPrefs.SetInt(NAVI_USER_TURN + DataManager.loginUserInfo.id, DataManager.loginUserInfo.turnEntity.turn);
        PlayerPrefs.Save();
        receivedRecommendText = false;
    }

    /// <summary>
    /// After the early tutorial, records the selected horse's registered race id under its horse
    /// key. It writes only when the stored id differs, and skips a horse that trained this turn.
    /// </summary>
    public void CheckRaceRegister()
    {
        if (TutorialControl.currentState < TutorialPharse.TIRED_BECAUSE_RACE_FIRST)
        {
            return;
        }

        if (NaviManager.Instance.isShowing)
        {
            return;
        }

        if (DataManager.selectedHorse == null)
        {
            return;
        }

        if (DataManager.selectedHorse.raceRegistered == null)
        {
            return;
        }

        if (DataManager.selectedHorse.horseStatus.training == 1)
        {
            return;
        }

        if (PlayerPrefs.GetInt(STABLE_RACE + DataManager.selectedHorse.horse_id) != DataManager.selectedHorse.raceRegistered.race_id)
        {
            PlayerPrefs.SetInt(STABLE_RACE + DataManager.selectedHorse.horse_id, DataManager.selectedHorse.raceRegistered.race_id);
            PlayerPrefs.Save();
        }
    }

    #region Check Training & Auto Switch Training Mode

    /// <summary>
    /// When no horse needs feeding, selects the first horse that recommends training and opens
    /// training for it. In week 1 of months 1 and 7 the switch is suppressed. If the calendar is
    /// running, the switch waits for it to finish.
    /// </summary>
    private void CheckRecommendTraining()
    {
        if (TutorialControl.currentState < TutorialPharse.TIRED_BECAUSE_RACE_FIRST)
        {
            return;
        }

        if (NaviManager.Instance.isShowing)
        {
            return;
        }

        shouldTraining = false;

        //Check to know if we should training horse first
        if (horses.Find(p => p.NeedToFeed()) == null)
        {
            for (int i = 0; i < horses.Count; i++)
            {
                if (horses[i].RecommendTraining())
                {
                    shouldTraining = true;
                    DataManager.onSelectedHorse = i;
                    currentNumberStables = i + 1;
                    DataManager.selectedHorse = horses[i];
                    HorseInCellManager.Instance.SelectionIndex(i);
                    break;
                }
            }
        }
        

        // && binds tighter than ||, so this reads as (week 1 and month 7) or (week 1 and month 1).
        if (DataManager.loginUserInfo.turnEntity.week == 1 && DataManager.loginUserInfo.turnEntity.month == 7 ||
            DataManager.loginUserInfo.turnEntity.week == 1 && DataManager.loginUserInfo.turnEntity.month == 1)
        {
            shouldTraining = false;
        }

        if (shouldTraining)
        {
            if (ScriptCalendarManager.isRunning)
            {
                ScriptCalendarManager.Instance.finish += AutoSwitchTrainingMode;
            }
            else
            {
                AutoSwitchTrainingMode();
            }
        }
    }

    /// <summary>
    /// Moves the camera to the chosen horse, refreshes its buttons and state, and then enters
    /// training mode.
    /// </summary>
    private void AutoSwitchTrainingMode()
    {
        ChangeView();
        CheckInStable(GetHorseInCell(DataManager.onSelectedHorse));
        SetButtonAvalability();
        CheckHorseState(DataManager.selectedHorse);
        OnClickTraining();
    }

    #endregion Check Training & Auto Switch Training Mode

    /// <summary>
    /// Shows the tired or injury navi when any horse recommends grazing, and records that in
    /// PlayerPrefs.
    /// </summary>
    private void CheckRecommendToGraze()
    {
        if (NaviManager.Instance.isShowing)
            return;

        bool isShowNavi = false;
        foreach (HorseEntity horse in horses)
        {
            if (horse.RecommendGrazing())
            {
                isShowNavi = true;
                break;
            }
        }

        if (isShowNavi)
        {
            NaviManager.Instance.Show(NaviState.STABLE_TIRED_INJURY, NaviPatternType.PATTERN_2);
            PlayerPrefs.SetInt("STABLE_TIRED_INJURY", 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The counter grows on every check while any horse is injured and resets when none is. The
    /// effect plays only when it reaches 1, meaning the first check after a period with no
    /// injuries.
    /// </summary>
    private void CheckHorseInjury()
    {
        HorseEntity horse = horses.Find(p => p.injury_week > 0);
        if (horse != null)
        {
            CacheUserData.Instance.CheckCountInjury++;
        }
        else
        {
            CacheUserData.Instance.CheckCountInjury = 0;
        }

        if (CacheUserData.Instance.CheckCountInjury == 1)
        {
            InjuryAnimationManager.Instance.ShowEffectInjury(horse);
        }
    }

    public void HideSelectedHorse()
    {
        horseObjets[DataManager.onSelectedHorse].gameObject.SetActive(false);
    }

    /// <summary>
    /// Syncs model visibility with grazing and injury. It skips the whole pass when the model and
    /// horse counts differ, because the indexes would not line up.
    /// </summary>
    private void CheckHorseAvaiable()
    {
        if (horseObjets.Count != horses.Count)
        {
            return;
        }
        for (int i = 0; i < horses.Count; i++)
        {
            if (horses[i].pasturage_week > 0 || horses[i].injury_week > 0)
            {
                horseObjets[i].gameObject.SetActive(false);
            }
            else
            {
                horseObjets[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the end-turn navi when every horse has both trained and fed this turn. With no horses
    /// the loop never clears the flag, so the navi shows.
    /// </summary>
    public void CheckEndTurn()
    {
        if (TutorialControl.currentState < TutorialPharse.TIRED_BECAUSE_RACE_FIRST)
        {
            return;
        }

        if (NaviManager.Instance.isShowing)
        {
            return;
        }

        bool showNavi = true;
        foreach (HorseEntity horse in horses)
        {
            if (horse.horseStatus.training == 0 || horse.horseStatus.feed == 0)
            {
                showNavi = false;
                break;
            }
        }

        if (showNavi)
        {
            NaviManager.Instance.Show(NaviState.STABLE_END_TURN, NaviPatternType.PATTERN_2);
        }
    }

    #region NEXT TURN CODE
    /// <summary>
    /// Set when the stable recommend text reply arrives and cleared when a new turn is detected or
    /// the turn advances; it gates AutoNextTurn.
    /// </summary>
    private bool receivedRecommendText;

    /// <summary>
    /// Retries every 0.25 seconds until the recommend text has arrived. If a popup is open, it
    /// re-runs after the popup closes; removing before adding keeps a single subscription.
    /// Otherwise it advances the turn, first assigning null to afterClose, which drops every
    /// handler.
    /// </summary>
    public void AutoNextTurn()
    {
        if (receivedRecommendText)
        {
            if (!PopupManager.isShow)
            {
                receivedRecommendText = false;
                PopupManager.afterClose = null;
                ManualNextTurn(NextTurnType.DEFAULT);
            }
            else
            {
                PopupManager.afterClose -= AutoNextTurn;
                PopupManager.afterClose += AutoNextTurn;
            }
        }
        else
        {
            Invoke("AutoNextTurn", 0.25f);
        }
    }

    /// <summary>
    /// Marks the reply as received even on error, so AutoNextTurn is not held up forever.
    /// </summary>
    private void OnGetRecommendTextStable(string errorCode, string errorMessage, DataRow data)
    {
        Debug.Log("ON RECEIVED");
        if (!string.IsNullOrEmpty(errorCode))
        {
            Debug.Log("Error: " + errorCode + "; Message: " + errorMessage);
        }
        receivedRecommendText = true;
    }

    /// <summary>
    /// When the server flagged a forced move to May, every button of the message advances the turn
    /// that way, and the flag is consumed; otherwise the bingo check runs.
    /// </summary>
    private void CheckSuggetNextTurn()
    {
        if (DataManager.auto_next_turn_to_may)
        {
            MessageBoxCommon.Instance.Show(
                                            MessageBoxCommon.MessageType.YES,
                                            TextDefine.MESSAGE_MUST_NEXT_TURN,
                                            NextTurnNoHorse,
                                            NextTurnNoHorse,
                                            NextTurnNoHorse);
            DataManager.auto_next_turn_to_may = false;
        }
        else
        {
            GetBingoInfo();
        }
    }

    /// <summary>
    /// Remembers the current week and month and the caller's callback, and then runs the pre-turn
    /// checks on the current horses.
    /// </summary>
    public void RequestNextTurn(Action nextTurnCallback)
    {
        beforeNextTurnWeek = DataManager.loginUserInfo.turnEntity.week;
        beforeNextTurnMonth = DataManager.loginUserInfo.turnEntity.month;
        this.nextTurnCallback = nextTurnCallback;
        CheckBeforeNextTurn(horses);
    }

    #region CheckBeforeNextTurn

    int beforeNextTurnWeek;
    int beforeNextTurnMonth;
    Action nextTurnCallback;
    /// <summary>
    /// With the tutorial complete, finds the first horse that blocks the turn: a due race before
    /// feeding before grazing. For example, horse 1 needing feed gives the feeding message and cell
    /// 2. With no blocker, any trainable horses lead to an offer of auto training.
    /// </summary>
    void CheckBeforeNextTurn(List<HorseEntity> horses)
    {
        string message = string.Empty;
        int cellIndex = 0;

        if (TutorialControl.currentState == TutorialPharse.COMPLETE)
        {
            for (int i = 0; i < horses.Count; i++)
            {
                HorseEntity horse = horses[i];
                if (horse.NeedToRace())
                {
                    message = string.Format(TextDefine.MESSAGE_CANNOT_NEXT_TURN3, horse.name);
                }
                else if (horse.NeedToFeed())
                {
                    message = string.Format(TextDefine.MESSAGE_CANNOT_NEXT_TURN1, horse.name);
                }
                else if (horse.RecommendGrazing())
                {
                    message = string.Format(TextDefine.MESSAGE_RECOMMEND_GRAZING, horse.name);
                }

                if (!string.IsNullOrEmpty(message))
                {
                    cellIndex = i;
                    break;
                }
            }
        }

        // No blocker was found, so the turn can proceed, optionally after auto training.
        if (string.IsNullOrEmpty(message))
        {
            LoadingManager.SetCustomBlackness(0f);
            List<HorseEntity> listHorse = horses.FindAll(p => p.CanTraining());
            if (listHorse.Count > 0)
            {
                string _defaultMsg = TextDefine.MESSAGE_ENTRUST_AUTO_TRAINING_CONTENT;
                string _rememberMsg = TextDefine.MESSAGE_ENTRUST_AUTO_TRAINING_REMEMBER;
                // The "AutoTraining" key lets the player's remember choice apply to later turns.
                // Confirming requests auto training, and the cancel action only calls the caller's
                // callback.
                MessageBoxRemember.Show(
                    "AutoTraining",
                    _defaultMsg,
                    _rememberMsg,
                    () =>
                    {
                        ModuleHandler.API.Training.RequestAutoTraining(listHorse,
                            (err, mess, aData) =>
                            {
                                // On success the training animation plays and the turn then
                                // advances. Without data, the server's next-turn suggestion is
                                // requested instead.
                                if (aData != null)
                                {
                                    StableAutoTrainingManager.Instance.StartTraining(aData as AutoTrainingEnity, () =>
                                    {
                                        Instance.BlockInput(false);
                                        ScriptTrainingPrepareManager.ClearCacheTrainingEffect();
                                        if (CurrentState == STABLE_GUI_STATE.Training)
                                        {
                                            SwitchToStableMode();
                                        }
                                        ManualNextTurn(NextTurnType.DEFAULT);
                                    });
                                }
                                else
                                {
                                    ModuleHandler.API.User.RequestRecomenNextTurn(SuggetNexturn);
                                }
                            });
                    },
                    () =>
                    {
                        if (nextTurnCallback != null)
                        {
                            nextTurnCallback();
                        }
                    }
                );
            }
            else
            {
                ModuleHandler.API.User.RequestRecomenNextTurn(SuggetNexturn);
            }
        }
        else
        {
            // A horse blocks the turn: the camera is moved to its cell and the reason is shown;
            // closing the message calls the caller's callback.
            ForceChangeView(cellIndex + 1);
            MessageBoxCommon.Instance.Show(message, () =>
            {
                MessageBoxCommon.Instance.Hide();
                if (nextTurnCallback != null)
                {
                    nextTurnCallback();
                }
            });
        }
    }

    /// <summary>
    /// The cell a forced move is heading to, or -1. Repeated requests for the same cell are ignored
    /// until the move has run.
    /// </summary>
    private int forceCellIndex = -1;

    /// <summary>
    /// Changes the cell directly in Normal mode or when already on that cell. Otherwise it leaves
    /// training first and changes the cell in the exit callback.
    /// </summary>
    private void ForceChangeView(int horseCell)
    {
        if (forceCellIndex == horseCell)
        {
            return;
        }

        forceCellIndex = horseCell;

        if (CurrentState != STABLE_GUI_STATE.Normal && currentNumberStables != horseCell)
        {
            SwitchToStableMode(() =>
            {
                ChangeToCell(horseCell);
                forceCellIndex = -1;
            });
        }
        else
        {
            ChangeToCell(horseCell);
            forceCellIndex = -1;
        }
    }

    /// <summary>
    /// Maps the suggestion code to a message: 1 grazing (only with a selected horse, also flagging
    /// grazing for the menu), 2 no stable, 3 stable full. A forced suggestion advances with FIT,
    /// after a message if there is one; otherwise DEFAULT is used. On error only the caller's
    /// callback runs.
    /// </summary>
    private void SuggetNexturn(string code, string msg, DataRow data)
    {
        if (string.IsNullOrEmpty(code))
        {
            string text = string.Empty;
            SuggetNexturn suggetNexturn = (SuggetNexturn)data;
            bool is_force = suggetNexturn.has_suggest;
            switch (suggetNexturn.message_code)
            {
                case 1:
                    if (DataManager.selectedHorse != null)
                    {
                        text = TextDefine.MESSAGE_HORSE_TRAINING_GRAZING;
                        text = string.Format(TextDefine.MESSAGE_HORSE_TRAINING_GRAZING, DataManager.selectedHorse.name);
                        MainMenuManager.Instance.isNextTurnGrazing = true;
                    }
                    break;

                case 2:
                    text = TextDefine.MESSAGE_HAVE_NOT_STABLE;
                    break;

                case 3:
                    text = TextDefine.MESSAGE_FULL_HORSE_STABLE;
                    break;
            }
            if (is_force)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, text,
                        () =>
                        {
                            MessageBoxCommon.Instance.Hide();
                            ManualNextTurn(NextTurnType.FIT);
                        },
                        () =>
                        {
                            MessageBoxCommon.Instance.Hide();
                            ManualNextTurn(NextTurnType.FIT);
                        }, null);
                }
                else
                {
                    ManualNextTurn(NextTurnType.FIT);
                }
            }
            else
            {
                Debug.Log("nextturn");
                ManualNextTurn(NextTurnType.DEFAULT);
            }
        }
        else if (nextTurnCallback != null)
        {
            nextTurnCallback();
        }
    }

    /// <summary>
    /// Saves the current week and month for the calendar and DataManager.lastTurn before asking the
    /// server to advance the turn.
    /// </summary>
    private void ManualNextTurn(NextTurnType type)
    {
        LoadingManager.SetCustomBlackness(0f);
        beforeNextTurnWeek = DataManager.loginUserInfo.turnEntity.week;
        beforeNextTurnMonth = DataManager.loginUserInfo.turnEntity.month;

        DataManager.lastTurn = new TurnEntity();
        DataManager.lastTurn.week = DataManager.loginUserInfo.turnEntity.week;
        DataManager.lastTurn.month = DataManager.loginUserInfo.turnEntity.month;
        ModuleHandler.API.User.ManualNextTurn(type, OnNextTurnGetInfo, 0);
    }

    /// <summary>
    /// On success it reloads or advances the tutorial, stores the new turn, and plays the calendar
    /// from the saved date to the new one. Closing the calendar removes the blur and shows the
    /// tutorial's finish or the bingo check. The caller's callback runs whether or not the request
    /// succeeded.
    /// </summary>
    private void OnNextTurnGetInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            OnRealoaded();
            TurnEntity turnEntity = (TurnEntity)data;
            DataManager.UpdateTurn(turnEntity);

            List<WeekRaceInfoEntity> listWeekRace = new List<WeekRaceInfoEntity>();

            // Each week entry is a dictionary whose "race" list holds that week's races.
            foreach (System.Collections.IDictionary week in turnEntity.weekRaceData)
            {
                WeekRaceInfoEntity weekRace = Utils.GetObject<WeekRaceInfoEntity>(week as System.Collections.IDictionary);

                System.Collections.IList listRace = (System.Collections.IList)week["race"];

                foreach (IDictionary data1 in listRace)
                {
                    WeekRaceEntity race = Utils.GetObject<WeekRaceEntity>(data1);
                    weekRace.listRace.Add(race);
                }
                listWeekRace.Add(weekRace);
            }

            ScriptCalendarManager.Instance.SetLastDate(beforeNextTurnWeek, beforeNextTurnMonth);
            ScriptCalendarManager.Instance.SetCurrentDate(DataManager.loginUserInfo.turnEntity.week, DataManager.loginUserInfo.turnEntity.month);
            ScriptCalendarManager.Instance.Show( () =>
            {
                ScriptCameraPopup.Instance.BlurOff();
                if (TutorialControl.currentState == TutorialPharse.FINISH)
                {
                    TutorialControl.Instance.ShowTutorial(TutorialPharse.FINISH);
                }
                else
                {
                    GetBingoInfo();
                }
            },turnEntity.weekRaceData);
        }

        if (nextTurnCallback != null)
        {
            nextTurnCallback();
        }
    }

    /// <summary>
    /// Tutorial next-turn phases move to their next phase, and the last one sends the player to
    /// Farm. Otherwise, in the Stables scene the status and horses are refreshed, and in any other
    /// scene that scene is reloaded.
    /// </summary>
    private void OnRealoaded()
    {
        if (TutorialControl.currentState == TutorialPharse.NEXT_TURN_FIRST)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.REQUIRE_TRAINING_SECOND);
            StableManager.Instance.GetAllHorsesToRefresh();
        }
        else if (TutorialControl.currentState == TutorialPharse.NEXT_TURN_SECOND)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.RACE_REGISTER);
            StableManager.Instance.GetAllHorsesToRefresh();

        }
        else if (TutorialControl.currentState == TutorialPharse.NEXT_TURN_THIRD)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.FINISH);
            ScriptLongLoadingManager.Instance.LoadScene("Farm");
        }else if (SceneManager.Instance.currentScene == "Stables")
        {
            MainMenuManager.Instance.UpdateStatus();
            StableManager.Instance.GetAllHorsesToRefresh();
        }
        else
        {
            AutoFade.LoadLevel(SceneManager.Instance.currentScene);
        }
    }

    #endregion CheckBeforeNextTurn

    /// <summary>
    /// True while a bingo request is in progress.
    /// </summary>
    public bool IsShowingBingoEffect { get; set; }

    /// <summary>
    /// Allows only one bingo request at a time; the flag is cleared when the bingo display reports
    /// completion.
    /// </summary>
    private void GetBingoInfo()
    {
        if (!IsShowingBingoEffect)
        {
            IsShowingBingoEffect = true;
            BingoEffectManager.RequestBingo(BingoEffectManager.BingoMode.stable_mode, () =>
            {
                IsShowingBingoEffect = false;
            });
        }
    }
    #endregion NEXT TURN CODE
}
