/*
 * Runs the screen that lists the player's horse cards under three tabs: breeding horses, foals and
 * saved race horses. It also lays the screen out for each mode read from DataManager: show, sell,
 * recover mating count, rarity upgrade, foal-enter-stable and the saved-horse list. Start calls
 * GetListCarryHorse. That either asks the server for saved horses directly, or goes through the
 * ListDataFilterAbstract sort/filter base, which calls back into OnRequestListHorse. Each response
 * lands in OnReceiveListCarryHorse, which caches the list per tab, applies CheckMode and presses
 * the matching tab. The tab press copies the cache into listAllHorse and calls
 * SetListCarryHorseData, and the base then builds grid items through AfterCreatedItem and
 * AfterGetPool using indexes into listAllHorse. State is shared with other scenes through static
 * DataManager fields such as onTabCarryListButton, chooseListCarryHorseMode and selectedHorse.
 * Horses picked for sale are kept in listHorseOnChoose, capped at ten.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides the base class hooks that pick the sort/filter scene, issue list requests, report the
/// item count and fill each pooled grid item.
/// </summary>
public class ListCarryHorseManager : ListDataFilterAbstract
{
	/// <summary>
	/// Set in Awake, so the most recently awoken instance is the one reachable here;
	/// IncreaseCompoundingCloseCombine reads its mode through this field.
	/// </summary>
	public static ListCarryHorseManager Instance;
	// ------------------ Enum -------------------------
	public enum HORSE_KIND_TAB
	{
		/// <summary>
		/// NONE means no tab has been chosen yet; GetListCarryHorse resets to it, and OnSwipe
		/// ignores all swipes while onTabButton is NONE.
		/// </summary>
		NONE = 0,
		HORSE_BREED = 1,
		FOAL = 2,
		/// <summary>
		/// EnableOneInThreeButton maps HORSE_RACE to listBtn index 0, while HORSE_BREED and FOAL
		/// use their own values 1 and 2 as indexes.
		/// </summary>
		HORSE_RACE = 3,
	}
	// -------------------------- public ----------------
	// ------------------------ protected ------------------
	[SerializeField] protected UIScrollView scrollViewOfListCarryHorse;
	[SerializeField] protected GameObject scrollBarOfListCarryHorse;

	[SerializeField] protected UIGrid gridOfListCarryHorse;
	[SerializeField] protected GameObject horseItemObject;
	[SerializeField] protected Camera cameraObj;
	// ---------------------- private ---------------------
	private const float DELAY_TIME = 0.2f;
	/// <summary>
	/// Used as the bit mask 1 &lt;&lt; 5 (value 32) in the swipe raycasts, so only colliders on
	/// that layer are hit.
	/// </summary>
	private const int LAYER_IN_EDITOR = 5;
    /// <summary>
    /// Cap on listHorseOnChoose. Reaching it opens the sell list automatically, and any further
    /// pick shows a message and is un-chosen again.
    /// </summary>
    private const int MAX_NUMBER_SELL_CARD = 10;

	[SerializeField] private GUIButton swipeAllInfoButton;
    [SerializeField] private GUIButton backButton;
	[SerializeField] private GUIButton showListHorseToSellButton;
	[SerializeField] private GameObject buttonSell;
	[SerializeField] private GameObject sellButtonActiveObj;
	[SerializeField] private GameObject sellButtonDeactiveObj;
	[SerializeField] private GameObject horseDetailObj;
	[SerializeField] private GameObject listHorseToSellObj;
	[SerializeField] private GUIButton showRaceHorseButton;
	[SerializeField] private GUIButton showBreedButton;
	[SerializeField] private GUIButton showFoalButton;
	[SerializeField] private GUIButton UpdateCarddButton;
	[SerializeField] private Transform listCarryHorseToSell;
	[SerializeField] private Transform CarryListHorsePanel;

    public int numberAfterFilter;
    

	/// <summary>
	/// Per-tab caches of the last server result. Each stays null until the first response for its
	/// tab; tab presses and sortFilter_onSortFilterInitCompleted test for null to decide whether
	/// cached data can be shown.
	/// </summary>
	private List<HorseEntity> listFoalHorse;
	private List<HorseEntity> listBreedHorse;
	private List<HorseEntity> listSaveHorse;
    [SerializeField] public GameObject carryHorseObject;

    /// <summary>
    /// Kept equal to DataManager.onTabCarryListButton by EnableOneInThreeButton; OnChangeTab reads
    /// the old value before it is replaced.
    /// </summary>
    public HORSE_KIND_TAB onTabButton = HORSE_KIND_TAB.NONE;


	[SerializeField]
	private List<SkillOverride> skillItem;
	[SerializeField]
	private SkillBase[] skillBase;
	[SerializeField]
	private UIGrid panel;
	[SerializeField]
	private UIPanel skillPanel;
	private int horseObjIndex = 0;
    /// <summary>
    /// Info page index applied to every item built in SetDataToUI, so recycled items match the
    /// rest. SwipeAllHorseInfo copies it from the first grid child, and tab presses reset it to 0.
    /// </summary>
    public int onInfoNumber = 0;
	/// <summary>
	/// Filled in Start as 0 race, 1 breed, 2 foal, the index order EnableOneInThreeButton relies
	/// on.
	/// </summary>
	private GUIButton[] listBtn = new GUIButton[3];
	/// <summary>
	/// Horses picked for selling. ShowHorseInformation also adds the horse it opens and
	/// ClickBackSimpleInfo removes it again. Changing tabs and fresh (non-load-more) requests clear
	/// it.
	/// </summary>
	private List<HorseEntity> listHorseOnChoose = new List<HorseEntity>();
    /// <summary>
    /// The list the grid is drawn from; TotalItem and AfterCreatedItem index into it. Tab presses
    /// assign a copy of the cache, so OnSellCompleted has to remove sold horses from both the copy
    /// and the caches.
    /// </summary>
    public List<HorseEntity> listAllHorse = new List<HorseEntity>();
    /// <summary>
    /// Captured in Start before any data arrives and restored by SetListCarryHorseData. It stays
    /// Vector3.zero when Start takes the upgrade path.
    /// </summary>
    private Vector3 firstPosOfScrollView = new Vector3();

	[SerializeField]
	private UILabel lblCurrentRacePoint;
	[SerializeField]
	private UILabel lblMaxRacePoint;
	[SerializeField]
	private UILabel lblRemainTime;
	[SerializeField]
	private UILabel lblUserMoney;
	[SerializeField]
	private UILabel lblUserCoin;

    /// <summary>
    /// Starts as ONLY_SHOW; CheckMode overwrites it from DataManager.chooseListCarryHorseMode.
    /// </summary>
    [SerializeField]
    private LIST_CARRY_HORSE_MODE mode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;

	[SerializeField]
	private GameObject menuKindHorseObj;

	[SerializeField]
	private RecoverMatingCountManager recoverMatingObj;


    /// <summary>
    /// The setter only stores the value and changes no UI; CheckMode is what applies a mode's
    /// layout.
    /// </summary>
    public LIST_CARRY_HORSE_MODE CurrentMode {
		get { return this.mode; }
		set {
			this.mode = value;

		}
	}

    [SerializeField]
    private GameObject bottomMenuObj;
    [SerializeField]
    private UILabel lblTotalHorseMale;
    [SerializeField]
    private UILabel lblTotalHorseFemale;
	[SerializeField]
	private UILabel lblTotalHorseFoal;
	[SerializeField]
	private GameObject buttonsObj;
    [SerializeField]
    private GameObject TopbarPanel;
    [SerializeField]
    private UILabel lblTotalHorse;
    [SerializeField]
    public GameObject backgroundHorse;
	[SerializeField]
	public GameObject horseSaveBackground;
	[SerializeField]
	public GameObject grassBGObj;

    /// <summary>
    /// Last list response. OnSellCompleted lowers its list_total_count after a sale, and the
    /// tutorial checks in OnReceiveListCarryHorse read its counts.
    /// </summary>
    private CarryHorseEntity carryHorse;
	public RarityUpgradeManager rarityUpgradeObject;

	/// <summary>
	/// Wraps canSwipeHorseItem. The locked layouts (recover, upgrade, saved list) set it false, and
	/// the show and recover-from-elsewhere layouts set it true.
	/// </summary>
	public bool CanSwipeHorseItem {
		get { return this.canSwipeHorseItem; }
		set { this.canSwipeHorseItem = value; }
	}

	public UIScrollBar slbObject;
	public bool isShowMaterial = false;
	public GameObject InfoTotalHorse;

	/// <summary>
	/// True while the scroll view object is active; SetActiveListHorse and GetHorseBaseHorseRarity
	/// switch it.
	/// </summary>
	public bool IsListCardObjActive {
		get { return scrollViewOfListCarryHorse.gameObject.activeSelf; }
		
	}

    /// <summary>
    /// Backing field of ChangeLock; when it is true, ClickBackSimpleInfo ends by reloading the
    /// ListCarryHorse scene.
    /// </summary>
    private bool is_ChangeLock = false;

    /// <summary>
    /// Set when ShowHorseInformation opens a horse of type 2, which uses the foal info panel;
    /// ActiveHorseSimple shows backgroundHorse according to it.
    /// </summary>
    public bool isShowHorseFoal = false;

	private bool canSwipeHorseItem = false;

	public List<HorseInfoItemManager> listCard = new List<HorseInfoItemManager>();


	
	private void Awake()
	{
		// Assigned in Awake so other objects can reach this manager from their own Start.
		Instance = this;
	}
	
	private void Start()
	{
        // Upgrade path: lays out the rarity screen and returns early. Button handlers, listBtn,
        // the back-button entry and the list request are not set up on this path.
        if (DataManager.isUpgrade)
        {
            CurrentMode = LIST_CARRY_HORSE_MODE.UPGRADE_RARITY;
            // CheckMode replaces CurrentMode with DataManager.chooseListCarryHorseMode, so the
            // layout applied is whichever mode is stored there.
            CheckMode();
            GetHorseBaseHorseRarity(HorseInfoBase.currentHorseData);
            return;
        }
        else
        {
		canSwipeHorseItem = true;
        // Registers the hardware-back handler; BackToBeforeAction removes this entry before acting
        // and ClickBackSimpleInfo re-adds it.
        ScriptBackButtonManager.AddBackFunction("HorseList", BackToBeforeAction);
		GetListCarryHorse();
		// Runs the Rigidbody cleanup on UIRoot once more after 0.2 s, on top of Unity's own
		// per-frame LateUpdate call.
		Invoke("LateUpdate", DELAY_TIME);
		swipeAllInfoButton.onClick = SwipeAllHorseInfo;
        backButton.onClick = BackToBeforeAction;
        showListHorseToSellButton.onClick = ShowListHorseToSell;
		// Recorded before the list is filled so SetListCarryHorseData can return the scroll view
		// to its starting place.
		firstPosOfScrollView = scrollViewOfListCarryHorse.transform.localPosition;
		showBreedButton.onClick = OnShowBreedButtonPress;
		showFoalButton.onClick = OnShowFoalButtonPress;
		// The order here must match the index mapping in EnableOneInThreeButton.
		listBtn[0] = showRaceHorseButton;
		listBtn[1] = showBreedButton;
		listBtn[2] = showFoalButton;
		skillItem = new List<SkillOverride>();
		UpdateCarddButton.gameObject.SetActive(false);
            DataManager.horseOnChooseUserID = 0;
        SetUserInfo();
        // RequestSortFilterData parents the sort/filter UI under this panel.
        CarryListHorsePanel.gameObject.SetActive(true);
	 }
    }

    /// <summary>
    /// Check mode.
    /// </summary>
    public void CheckMode()
    {
        // Called from the Start upgrade path and from OnReceiveListCarryHorse when the list is not
        // empty. An empty list skips it, and that handler lays out only the UPGRADE_RARITY and
        // LIST_HORSE_SAVE cases itself.
        Debug.Log("DataManager.chooseListCarryHorseMode==" + DataManager.chooseListCarryHorseMode);
        CurrentMode = DataManager.chooseListCarryHorseMode;
		switch (this.mode) {
		case LIST_CARRY_HORSE_MODE.ONLY_SHOW:

                // Plain viewing keeps the rest of the scene layout as built and only makes sure
                // the sell button is visible.
                buttonSell.gameObject.SetActive(true);

			break;

		case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT:

			// Recover layout: shows the recover panel, hides the list chrome, locks item swiping
			// and requests the base-selection recommend text.
			this.recoverMatingObj.gameObject.SetActive (true);

			DisableObjectWhenUpgradeRarityOrRecoverMatingCount();

			canSwipeHorseItem = false;

			ModuleHandler.API.RecommendText.GetRecommendTextBreedCountBase (OnGetRecommendTextData);

			// Moves the swipe-all button to x = 322 for the material layout;
			// SetStateListBaseForRecover puts it back at (322, 30).
			swipeAllInfoButton.transform.localPosition = new Vector3(322f, 0, 0);

                // One-shot flag. IncreaseCompoundingCloseCombine sets it before reloading this
                // scene, the message names the selected horse, and the flag is then cleared so the
                // message is not repeated.
                if (DataManager.isUseMaterialForRecoverMating &&
		            DataManager.selectedHorse != null)
                {
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, string.Format(TextDefine.MESSAGE_HORSE_CARD_CHANGE_BREEDING, DataManager.selectedHorse.name));
                    DataManager.isUseMaterialForRecoverMating = false;
                }
			break;

		case LIST_CARRY_HORSE_MODE.UPGRADE_RARITY:

			this.rarityUpgradeObject.gameObject.SetActive (true);

			DisableObjectWhenUpgradeRarityOrRecoverMatingCount();

			canSwipeHorseItem = false;

			ModuleHandler.API.RecommendText.GetRecommendTextRarityUpBase (OnGetRecommendTextData);

			swipeAllInfoButton.transform.localPosition = new Vector3(322f, 0, 0);

                // Same one-shot pattern as the recover case, using the rarity message and
                // isUseMaterialForRarityUp.
                if (DataManager.isUseMaterialForRarityUp &&
		            DataManager.selectedHorse != null)
                {
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, string.Format(TextDefine.MESSAGE_HORSE_CARD_CHANGE_RARITY, DataManager.selectedHorse.name));
                    DataManager.isUseMaterialForRarityUp = false;
                }
			break;

		// No layout change for this mode; it only affects which sort/filter scene
		// GetSortFilterType returns for the foal tab.
		case LIST_CARRY_HORSE_MODE.FOAL_ENTER_STABLE:

			break;

		case LIST_CARRY_HORSE_MODE.SELL:

			// Only the breeding and foal tabs request a sell recommend text; other tabs just show
			// the sell button.
			if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_BREED) {
                ModuleHandler.API.RecommendText.GetRecommendTextBreedListSell(OnGetRecommendTextData);
			} else if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.FOAL) {
                ModuleHandler.API.RecommendText.GetRecommendTextFoalListSell(OnGetRecommendTextData);
			}

			buttonSell.gameObject.SetActive (true);

			break;

        // Entered from other screens to recover a specific horse. All four share this layout and
        // differ only in where IncreaseCompoundingCloseCombine and SetStateListBaseForRecover send
        // the player afterwards. GetHorseBase uses DataManager.selectedHorse as the base card.
        case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW:
        case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL:
        case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING:
        case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO:
		    this.menuKindHorseObj.SetActive (false);
			this.buttonSell.gameObject.SetActive (false);
			this.bottomMenuObj.SetActive (false);
			this.buttonsObj.transform.localPosition = new Vector3 (0f, -560f, 1000f);
			this.InfoTotalHorse.gameObject.SetActive (false);

            canSwipeHorseItem = true;
		    carryHorseObject.SetActive (true);
		    this.recoverMatingObj.gameObject.SetActive (true);

		    TopbarPanel.gameObject.SetActive(false);
            GetHorseBase(DataManager.selectedHorse);
            break;

        // Saved-race-horse layout: hides sale and menu controls, locks swiping and keeps the top
        // bar visible.
        case LIST_CARRY_HORSE_MODE.LIST_HORSE_SAVE:

			this.menuKindHorseObj.SetActive (false);
			this.buttonSell.gameObject.SetActive (false);
			this.bottomMenuObj.SetActive (false);
            this.InfoTotalHorse.gameObject.SetActive (false);
				canSwipeHorseItem = false;
			this.TopbarPanel.gameObject.SetActive(true);

			break;
        }
    }

    /// <summary>
    /// Hides the menus, sell button, bottom bar, totals and top bar, and lowers the button row to y
    /// = -560. ClickBackSimpleInfo restores it to y = -460.
    /// </summary>
    private void DisableObjectWhenUpgradeRarityOrRecoverMatingCount()
    {
        this.menuKindHorseObj.SetActive(false);
        this.buttonSell.gameObject.SetActive(false);
        this.bottomMenuObj.SetActive(false);
        this.buttonsObj.transform.localPosition = new Vector3(0f, -560f, 1000f);
        this.InfoTotalHorse.gameObject.SetActive(false);
        TopbarPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike DisableObjectWhenUpgradeRarityOrRecoverMatingCount, this keeps the top bar visible,
    /// leaves the button row where it is and locks item swiping.
    /// </summary>
    private void DisableObjectWhenShowHorseSave()
    {
        this.menuKindHorseObj.SetActive(false);
        this.buttonSell.gameObject.SetActive(false);
        this.bottomMenuObj.SetActive(false);
        this.InfoTotalHorse.gameObject.SetActive(false);
        canSwipeHorseItem = false;
        this.TopbarPanel.gameObject.SetActive(true);
    }

	/// <summary>
	/// Unity calls this every frame, and Start also invokes it once by name; each call removes a
	/// Rigidbody from UIRoot if one is attached.
	/// </summary>
	private void LateUpdate()
	{
		if (UIRoot.Instance != null)
		{
			if(UIRoot.Instance.GetComponent<Rigidbody>()!=null)
			{
				Destroy(UIRoot.Instance.GetComponent<Rigidbody>());
			}
		}
	}

	private void Update()
	{
        // Copies the recovery countdown text every frame, so MainMenuManager.Instance has to exist
        // while this screen runs.
        lblRemainTime.text = MainMenuManager.Instance.TimeWaitRecoverTurnPoint;
	}

    private void OnPresentBoxReceiveHorse(List<PresentEntity> listPresent)
    {
        // Reloads only on the breeding tab in the four list modes, and only when at least one
        // received present carries a card.
        if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_BREED)
        {
            if (CurrentMode == LIST_CARRY_HORSE_MODE.ONLY_SHOW ||
                CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT ||
                CurrentMode == LIST_CARRY_HORSE_MODE.SELL ||
                CurrentMode == LIST_CARRY_HORSE_MODE.UPGRADE_RARITY)
            {
                if (listPresent.Find(p => p.cardEntity != null) != null)
                {
                    // There are new card present
                    sortFilter_onSortFilterChanged();
                }
            }
        }
    }

	public void OnEnable()
	{
		// OnDisable removes the same three handlers so that events fired after this object is
		// disabled do not reach it.
		FingerGestures.OnSwipe += OnSwipe;
		ModuleHandler.API.User.onUserStatusChanged += User_onUserStatusChanged;
		PresentBoxManager_New.onReceive += OnPresentBoxReceiveHorse;
	}
	public void OnDisable()
	{
		ModuleHandler.API.User.onUserStatusChanged -= User_onUserStatusChanged;
		FingerGestures.OnSwipe -= OnSwipe;
		PresentBoxManager_New.onReceive -= OnPresentBoxReceiveHorse;
	}

	private void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
		#region controll choose horse grid
		// Swipe selection is ignored before the HORSE_BREED tutorial stage, before a tab is
		// chosen, and for up or down swipes.
		if(TutorialControl.currentState < TutorialPharse.HORSE_BREED)
		{
			return;
		}
		if(onTabButton == HORSE_KIND_TAB.NONE)
		{
			return;
		}
		if(direction != FingerGestures.SwipeDirection.Left && direction != FingerGestures.SwipeDirection.Right)
		{
			return;
		}
		for (int i = 0; i < gridOfListCarryHorse.transform.childCount; i++) {
			HorseInfoItemManager tmp = gridOfListCarryHorse.GetComponentInChildren<HorseInfoItemManager>();
			if(tmp != null)
				tmp.canPress = false;
		}
		// Casts a ray from where the swipe started, up to 100 units, against the layer mask. A
		// left swipe sends OnSwipeToUnChoose and a right swipe sends OnSwipeToChoose to the object
		// that was hit.
		if(direction == FingerGestures.SwipeDirection.Left && cameraObj != null)
		{
			Ray ray;
			ray = cameraObj.ScreenPointToRay(new Vector3(startPos.x, startPos.y, 0));
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100, (1 << LAYER_IN_EDITOR)))
			{
				Debug.Log("Start position: " + startPos);
				Debug.Log("on hit obj: " + hit.transform.name);
				// Matching depends on AfterCreatedItem renaming every grid item to
				// "HorseDetailItem".
				if(hit.transform.name == "HorseDetailItem")
				{
                    hit.transform.gameObject.SendMessage("OnSwipeToUnChoose");
				}
				if(hit.transform.name == "SkillComponent")
				{
					hit.transform.gameObject.SendMessage("OnSwipeToUnChoose");
				}
                // Plays whenever the ray hits something on the layer, even if its name matches
                // neither case.
                SoundList.playSe(SoundList.Se.SELECT);
			}
		}
		else if(direction == FingerGestures.SwipeDirection.Right && cameraObj != null)
		{
			Ray ray;
			ray = cameraObj.ScreenPointToRay(new Vector3(startPos.x, startPos.y, 0));
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100, (1 << LAYER_IN_EDITOR)))
			{
				Debug.Log("Start position: " + startPos);
				Debug.Log("on hit obj: " + hit.transform.name);
				if(hit.transform.name == "HorseDetailItem")
				{
					hit.transform.gameObject.SendMessage("OnSwipeToChoose");
				}
				if(hit.transform.name == "SkillComponent")
				{
					hit.transform.gameObject.SendMessage("OnSwipeToChoose");
				}
                // A right swipe (choose) plays the CANCEL sound, while a left swipe plays SELECT.
                SoundList.playSe(SoundList.Se.CANCEL);
			}
		}
		#endregion
	}


    
	public void GetListCarryHorse()
	{
		// Resetting to NONE blocks swipes until a response enables a tab through a tab press or
		// EnableOneInThreeButton.
		onTabButton = HORSE_KIND_TAB.NONE;
        listHorseOnChoose.Clear();
        
        // Keeps the fade and the loading screen up; OnReceiveListCarryHorse ends the fade with
        // AutoFade.StartFadeOut.
        AutoFade.Prolong();
        LoadingManager.Instance.StartProlong();

        if (DataManager.chooseListCarryHorseMode == LIST_CARRY_HORSE_MODE.LIST_HORSE_SAVE)
        {
            horseSaveBackground.SetActive(true);
            // Saved horses skip the sort/filter base and are requested directly with no post data;
            // the response goes to the same OnReceiveListCarryHorse.
            ModuleHandler.API.Horse.HorsesListSave(null, OnReceiveListCarryHorse);
        }
        else
        {
			this.RequestSortFilterData();
		}
        // Its result arrives through the onUserStatusChanged event subscribed in OnEnable, which
        // refreshes the header labels.
        RefreshUserStatus();
    }
	private int GetCustomListType()
	{
		// Returns 4 on the foal tab and 1 on any other tab; the value is passed as the first
		// argument of GetHorseCustomList.
		return DataManager.onTabCarryListButton == HORSE_KIND_TAB.FOAL
	            ? 4
	            : 1;
	}
	
	private void RequestSortFilterData()
	{
		// Sets up the base sort/filter under CarryListHorsePanel. Called from GetListCarryHorse
		// and again on each breed or foal tab press.
		this.RequestSortFilter(
			this.CarryListHorsePanel,
			Vector3.zero,
			235,
			true,
			true);
	}

	protected override EnumSortFilterScene GetSortFilterType()
	{
		// Example: breeding tab in SELL gives Sale_Horse_List, and foal tab in FOAL_ENTER_STABLE
		// gives Foal_Horse_Stable_List. Any other tab, including HORSE_RACE and NONE, gives None.
		switch (DataManager.onTabCarryListButton)
		{
			case ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED:
			{
				switch(DataManager.chooseListCarryHorseMode)
				{
					case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT:
						return EnumSortFilterScene.Breeding_Count_Up_Base;
					case LIST_CARRY_HORSE_MODE.SELL:
						return EnumSortFilterScene.Sale_Horse_List;
					case LIST_CARRY_HORSE_MODE.UPGRADE_RARITY:
						return EnumSortFilterScene.Rarity_Up_Base;
					default:
						return EnumSortFilterScene.Brood_Horse_List;
				}
			}
			case ListCarryHorseManager.HORSE_KIND_TAB.FOAL:
			{
				switch(DataManager.chooseListCarryHorseMode)
				{
					case LIST_CARRY_HORSE_MODE.SELL:
						return EnumSortFilterScene.Sale_Foal_Horse_List;
					case LIST_CARRY_HORSE_MODE.FOAL_ENTER_STABLE:
						return EnumSortFilterScene.Foal_Horse_Stable_List;
					default:
						return EnumSortFilterScene.Foal_Horse_List;
				}
			}
		}
		
		return EnumSortFilterScene.None;
	}

	protected override void sortFilter_onSortFilterInitCompleted(bool status)
	{
		// Since && binds tighter than ||, this reads as (foal tab with a foal cache) or (breed tab
		// with a breed cache). A cached tab therefore skips the automatic request, and the tab
		// press shows the cache instead.
		if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.FOAL
			&& this.listFoalHorse != null
			|| DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_BREED
			&& this.listBreedHorse != null)
		{
			return;
		}

		base.sortFilter_onSortFilterChanged();
	}
	
	protected override void OnRequestListHorse(Dictionary<string, object> postData, bool isLoadMore)
	{
		// Race-tab data comes only from HorsesListSave in GetListCarryHorse, so filter requests on
		// that tab do nothing.
		if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_RACE)
		{
			return;
		}

		// A fresh request replaces the list, so earlier sale picks are dropped; a load-more keeps
		// them.
		if (!isLoadMore)
			listHorseOnChoose.Clear();
		// UPGRADE_RARITY lists cards through BaseCardSameHorsesList and every other mode through
		// GetHorseCustomList. Fresh requests show the long loading screen, which
		// OnReceiveListCarryHorse hides.
		if (DataManager.chooseListCarryHorseMode == LIST_CARRY_HORSE_MODE.UPGRADE_RARITY)
		{
			if (isLoadMore)
			{
				ModuleHandler.API.Horse.BaseCardSameHorsesList(postData, OnLoadMoreListCarryHorse);
			}
			else
			{
				LoadingManager.canHide = false;
				ScriptLongLoadingManager.Instance.LoadingShow();
				ModuleHandler.API.Horse.BaseCardSameHorsesList(postData, OnReceiveListCarryHorse);
			}
		}
		else
		{
			if (isLoadMore)
			{
				ModuleHandler.API.Horse.GetHorseCustomList(GetCustomListType(),postData, OnLoadMoreListCarryHorse);
			}
			else
			{
				LoadingManager.canHide = false;
				ScriptLongLoadingManager.Instance.LoadingShow();
				ModuleHandler.API.Horse.GetHorseCustomList(GetCustomListType(),postData, OnReceiveListCarryHorse);
			}
		}
	}

    public void RefreshUserStatus()
    {
        // No callback is passed; the new status arrives through User_onUserStatusChanged.
        ModuleHandler.API.User.GetUserStatus(null);
    }
	void User_onUserStatusChanged (UserEntity data)
	{
		// The status response replaces loginUserInfo as a whole, so the existing session token is
		// copied in first to keep it.
		data.token = DataManager.loginUserInfo.token;
		DataManager.loginUserInfo = data;

        ShowTotalHorse();

        SetUserInfo();
	}
	void OnLoadMoreListCarryHorse (string errorCode, string errorMessage, DataRow data)
	{
		// Errors end here with no message and no list change.
		if (string.IsNullOrEmpty (errorCode)) {
			
			this.carryHorse = new CarryHorseEntity();
			if(data != null)
			{
				this.carryHorse = (CarryHorseEntity)data;
				
				// Updates the base class's filtered total and cache key from the response.
				this.SetNumberAfterFilter (this.carryHorse.cache_key, this.carryHorse.list_total_count);

				if(this.carryHorse.listHorse.Count > 0)
				{
					// Only entries of the tab's horse type are appended, and the result is copied
					// into listAllHorse. Example: a page holding 3 foals and 1 other horse adds 3
					// to listFoalHorse. The tab cache must already exist from an earlier
					// OnReceiveListCarryHorse.
					switch(DataManager.onTabCarryListButton)
					{
					case HORSE_KIND_TAB.FOAL:
						List<HorseEntity> tmp = this.carryHorse.listHorse.FindAll(p => p.Type == Define.HORSE_TYPE.FOAL);
                        listFoalHorse.AddRange(tmp);
                        listAllHorse = new List<HorseEntity>(listFoalHorse);
						break;
					case HORSE_KIND_TAB.HORSE_RACE:
						tmp = this.carryHorse.listHorse.FindAll(p => p.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE);
                        listSaveHorse.AddRange(tmp);
                        listAllHorse = new List<HorseEntity>(listSaveHorse);
						break;
					case HORSE_KIND_TAB.HORSE_BREED:
						tmp = this.carryHorse.listHorse.FindAll(p => p.Type == Define.HORSE_TYPE.BLOOD_RETIRE);
                        listBreedHorse.AddRange(tmp);
                        listAllHorse = new List<HorseEntity>(listBreedHorse);
						break;
					}
					// Lets the base class extend the grid with the longer listAllHorse.
					EndlessUpdate();
				}
			}
		}
    }
    void OnReceiveListCarryHorse(string errorCode, string errorMessage, DataRow data)
    {
	    // The loading overlay is hidden before the error check, so it goes away on failure too.
	    LoadingManager.canHide = true;
	    ScriptLongLoadingManager.Instance.LoadingOffImmediate();
        if(string.IsNullOrEmpty(errorCode))
        {

            this.carryHorse = new CarryHorseEntity();
            if(data != null)
			{
				this.carryHorse = (CarryHorseEntity)data;
				this.SetNumberAfterFilter (this.carryHorse.cache_key, this.carryHorse.list_total_count);
			}
			// Unlike load-more, a full response is cached without filtering by horse type.
			switch(DataManager.onTabCarryListButton)
			{
			case HORSE_KIND_TAB.FOAL:
                listFoalHorse = new List<HorseEntity>(carryHorse.listHorse);
				break;
			case HORSE_KIND_TAB.HORSE_BREED:
                listBreedHorse = new List<HorseEntity>(carryHorse.listHorse);
				break;
			case HORSE_KIND_TAB.HORSE_RACE:
                listSaveHorse = new List<HorseEntity>(carryHorse.listHorse);
				break;
			}
            if (carryHorse.listHorse.Count > 0)
            {
                // With data, CheckMode applies the layout. Once the tutorial is complete, the tab
                // stored in DataManager is pressed, and that press fills the grid; NONE falls
                // through to the foal tab.
                CheckMode();

                // Check tutorial step
                if (TutorialControl.currentState == TutorialPharse.COMPLETE)
                {
                    if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_RACE)
                    {
                        OnShowHorseRaceSave();
                    }
                    else if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_BREED)
                    {
                        OnShowBreedButtonPress();
                    }
                    else
                    {
                        OnShowFoalButtonPress();
                    }
                }

                // Runs after the tab press has replaced listAllHorse, so the selected horse is
                // matched against the new objects.
                if (DataManager.selectedHorse != null)
                {
                    CheckHorseAlreadySet();
                }
            }
            else
            {
                // No data return
                SetListCarryHorseData(carryHorse.listHorse);
                if (DataManager.chooseListCarryHorseMode == LIST_CARRY_HORSE_MODE.UPGRADE_RARITY)
                {
                    this.rarityUpgradeObject.gameObject.SetActive(true);

                    this.menuKindHorseObj.SetActive(false);
                    this.buttonSell.gameObject.SetActive(false);
                    this.bottomMenuObj.SetActive(false);

                    this.buttonsObj.transform.localPosition = new Vector3(0f, -560f, 1000f);
                    this.InfoTotalHorse.gameObject.SetActive(false);
                    TopbarPanel.gameObject.SetActive(false);

                    canSwipeHorseItem = false;
                    swipeAllInfoButton.transform.localPosition = new Vector3(322, 0, 0);
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,TextDefine.MESSAGE_HAVE_NOT_CARD_BASE);
                }
                else if (DataManager.chooseListCarryHorseMode == LIST_CARRY_HORSE_MODE.LIST_HORSE_SAVE)
                {
                    swipeAllInfoButton.GetComponent<UIButton>().isEnabled = false;

                    this.menuKindHorseObj.SetActive(false);
                    this.buttonSell.gameObject.SetActive(false);
                    this.bottomMenuObj.SetActive(false);
                    this.InfoTotalHorse.gameObject.SetActive(false);
                        canSwipeHorseItem = false;
                    TopbarPanel.gameObject.SetActive(true);
                    // With no saved horses the counter reads "0/0"; OnShowHorseRaceSave writes the
                    // count otherwise.
                    lblTotalHorse.text = "0/0";
                }

                // Check tutorial step
                if (TutorialControl.currentState == TutorialPharse.COMPLETE)
                {
                    if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_RACE)
                    {
                        EnableOneInThreeButton(HORSE_KIND_TAB.HORSE_RACE);
                    }
                    else if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_BREED)
                    {
                        EnableOneInThreeButton(HORSE_KIND_TAB.HORSE_BREED);
                    }
                    else
                    {
                        EnableOneInThreeButton(HORSE_KIND_TAB.FOAL);
                    }
                }
            }
			
            // At the HORSE_BREED tutorial stage, any foal moves the tutorial to
            // HORSE_ENTER_STABLE; otherwise, fewer than 3 horses in listAllHorse sets HORSE_BREED
            // again.
            if(TutorialControl.currentState == TutorialPharse.HORSE_BREED)
            {
				if(carryHorse.foal_count > 0)
					TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_ENTER_STABLE);
                else if (listAllHorse.Count < 3)
					TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_BREED);
            }
            
			if(TutorialControl.currentState == TutorialPharse.HORSE_BREED)
			{
				OnShowBreedButtonPress();
			}
			else if(TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE)
			{
				// Example: foal_count 0, total_count 5 and total_without_race_horses_count 3 moves
				// the tutorial to REQUIRE_TRAINING_FIRST and loads the Stables scene. Otherwise
				// the foal tab opens.
				if(carryHorse.foal_count == 0 && carryHorse.total_count > carryHorse.total_without_race_horses_count)
				{
					TutorialControl.Instance.SetTutorialState(TutorialPharse.REQUIRE_TRAINING_FIRST);
					Application.LoadLevel("Stables");
				}
				else
				{
					OnShowFoalButtonPress();
				}
			}
        }
        else
        {
            Debug.Log("Error when load list carry horse: " + errorCode);
		}
		
		// Runs on success and on error, ending the fade that GetListCarryHorse prolonged.
		AutoFade.StartFadeOut ();
    }

    private void CheckHorseAlreadySet()
    {
        // Swaps DataManager.selectedHorse for the fresh object in listAllHorse. Foals match on
        // horse_id and BLOOD_RETIRE horses on user_card_id; other types keep the old object.
        foreach (HorseEntity tmp in listAllHorse)
        {
            switch (DataManager.selectedHorse.Type)
            {
                case Define.HORSE_TYPE.FOAL:
                    if (tmp.horse_id == DataManager.selectedHorse.horse_id)
                    {
                        DataManager.selectedHorse = tmp;
                    }
                break;
                case Define.HORSE_TYPE.BLOOD_RETIRE:
                if (tmp.user_card_id == DataManager.selectedHorse.user_card_id)
                {
                    DataManager.selectedHorse = tmp;
                }
                break;
            }
        }
        // One-shot flag set by IncreaseCompoundingCloseCombine or SetStateListBaseForRecover
        // before this scene reloads; it reopens the info panel on the refreshed horse.
        if (DataManager.isFromFullDetail)
        {
            DataManager.isFromFullDetail = false;
            ShowHorseInformation(DataManager.selectedHorse);
        }
    }

    /// <summary>
    /// Updates the item by data.
    /// </summary>
    /// <param name="horse">Horse.</param>
    public void UpdateItemByData(HorseEntity horse)
    {
            // Looks only among items the base class currently has built, matching on all four ids.
            // A horse without a built item is not redrawn.
            List<HorseInfoItemManager> listHorseItem = this.GetListComponent<HorseInfoItemManager>();
            HorseInfoItemManager tmp = listHorseItem.Find(p => p.horseData.user_card_id == horse.user_card_id &&
                                                               p.horseData.horse_id == horse.horse_id &&
                                                               p.horseData.id == horse.id &&
                                                               p.horseData.user_id == horse.user_id);

            if (tmp != null)
            {
                // Shows the change message once, then clears the flag on both
                // DataManager.selectedHorse and the item's data so SetHorseDetailObjActive does
                // not show it again.
                if (tmp.horseData.itemOnChange == HorseEntity.ITEM_USE_CHANGE.RARITY)
                {
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, 
                        string.Format(TextDefine.MESSAGE_HORSE_CARD_CHANGE_RARITY, horse.name));
                }
                else if (tmp.horseData.itemOnChange == HorseEntity.ITEM_USE_CHANGE.BREEDING)
                {
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                        string.Format(TextDefine.MESSAGE_HORSE_CARD_CHANGE_BREEDING, horse.name));
                }
                DataManager.selectedHorse.itemOnChange = HorseEntity.ITEM_USE_CHANGE.NONE;
                tmp.horseData.itemOnChange = HorseEntity.ITEM_USE_CHANGE.NONE;
                SetDataToUI(tmp, horse);
            }
    }

    protected override void AfterCreatedItem(int index, GameObject obj)
    {
        // The name is what OnSwipe's raycast checks for.
        obj.name = "HorseDetailItem";
		var horseItem = obj.GetComponent<HorseInfoItemManager>();
        // index is the base class's position in listAllHorse.
        SetDataToUI(horseItem, listAllHorse[index]);
	}

	private void SetDataToUI(HorseInfoItemManager horseItem, HorseEntity tmpData){
        horseItem.SetHorseData(tmpData);
        horseItem.CheckMatingCount();
        // During tutorial stages each built item that fits (sex 1 at HORSE_BREED, a foal at
        // HORSE_ENTER_STABLE) becomes the selected horse and opens its info panel.
        switch (TutorialControl.currentState)
        {
            case TutorialPharse.HORSE_BREED:
                if (tmpData.sex == 1)
                {
                    DataManager.selectedHorse = tmpData;
                    ShowHorseInformation(tmpData);
                }
                break;
            case TutorialPharse.HORSE_ENTER_STABLE:
                if (tmpData.Type == Define.HORSE_TYPE.FOAL)
                {
                    DataManager.selectedHorse = tmpData;
                    ShowHorseInformation(tmpData);
                }
            break;
        }

        // One-shot flag set by the Mating_New clickMate action. The selected horse is re-linked by
        // user_card_id and its panel reopened, except in RECOVER_MATING_COUNT_FROM_HORSE_MATING.
        // The flag is cleared after the first item is built, whether or not a match was found.
        if (DataManager.isShowSimpleView == true)
        {
            foreach (HorseEntity tmp in listAllHorse)
            {
                if (DataManager.selectedHorse != null && 
                    DataManager.selectedHorse.user_card_id == tmp.user_card_id)
                {
                    DataManager.selectedHorse = tmp;
                    if (CurrentMode != LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING)
                    {
                        ShowHorseInformation(DataManager.selectedHorse);
                    }
                    break;
                }
            }
            DataManager.isShowSimpleView = false;
        }
        // Puts a new or recycled item on the same info page as the others.
        horseItem.SwipeInfoByIndexImmediate(onInfoNumber);
        if (tmpData.Type != Define.HORSE_TYPE.FOAL)
        {
            horseItem.EnableRankObj();
        }
    }

	protected override void AfterGetPool(int index, GameObject obj){
		// Pooled objects get the same setup as new ones, so a recycled item shows the horse at its
		// new index.
		AfterCreatedItem(index, obj);
	}

	protected override GameObject ProviderItem(int index){
		// The same prefab is used for every index.
		return horseItemObject;
    }
	
    protected override int TotalItem
	{
        // The base class uses this count to size the scrolling grid.
        get{ return listAllHorse.Count; }
    }
    public virtual void SetListCarryHorseData(List<HorseEntity> pListHorse)
    {
		// DataManager.horseList gets the same list reference, not a copy.
		listAllHorse = pListHorse;
        DataManager.horseList = pListHorse;
        if (gridOfListCarryHorse != null)
        {
            
            scrollViewOfListCarryHorse.transform.localPosition = firstPosOfScrollView;
            // Four modes scroll from a zero clip offset. Any other mode offsets by the negative
            // starting y; for example, a start y of 120 gives a clip offset of (0, -120).
            if (CurrentMode == LIST_CARRY_HORSE_MODE.ONLY_SHOW || CurrentMode == LIST_CARRY_HORSE_MODE.LIST_HORSE_SAVE)
            {
                scrollViewOfListCarryHorse.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            }
            else if (CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT || CurrentMode == LIST_CARRY_HORSE_MODE.UPGRADE_RARITY)
            {
                scrollViewOfListCarryHorse.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            }
            else
            {
                scrollViewOfListCarryHorse.GetComponent<UIPanel>().clipOffset = new Vector2(0, -firstPosOfScrollView.y);
            }
		}
		// Lets the base class rebuild the grid from listAllHorse.
		EndlessStart();
    }

	public void AddHorseToListOnChoose(HorseInfoItemManager horseObj)
    {
		// At 10 picks the new pick is refused: the popup camera is shown if hidden, and confirming
		// the message un-chooses the item that was just swiped.
		if (listHorseOnChoose.Count >= MAX_NUMBER_SELL_CARD)
		{
			if (!ScriptCameraPopup.Instance.gameObject.activeSelf)
			{
				ScriptCameraPopup.Instance.gameObject.SetActive (true);
			}
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_MAX_SELECT_CARD, null, delegate
			                               {
				MessageBoxCommon.Instance.Hide();
				horseObj.OnSwipeToUnChoose();
			}, null);
		}
		else
		{
            // Hides swipe-all while the active sell button is not shown; CheckSellButton brings it
            // back once the selection is empty.
            if (!sellButtonActiveObj.activeSelf)
            {
                swipeAllInfoButton.gameObject.SetActive(false);
            }

			bool isAdd = true;
			// Duplicates are detected by UniqueName, so swiping the same horse twice adds it once.
			for (int index = 0; index < listHorseOnChoose.Count; index++)
			{
				if (horseObj.horseData.UniqueName == listHorseOnChoose[index].UniqueName)
				{
					isAdd = false;
				}
			}

			if (isAdd)
			{
				listHorseOnChoose.Add(horseObj.horseData);
				horseObj.SetCountValue(listHorseOnChoose);

				// The tenth pick opens the sell list straight away.
				if (listHorseOnChoose.Count >= MAX_NUMBER_SELL_CARD)
                {
                    ShowListHorseToSell();
				}
			}
		}
    }

	public void RemoveHorseInListOnChoose(HorseInfoItemManager horseObj)
    {
		Debug.Log ("count: " + listHorseOnChoose.Count);
        if (listHorseOnChoose.Count > 0)
        {
            // Removes the entries whose UniqueName matches the item's horse.
            for (int i = 0; i < listHorseOnChoose.Count; i++)
            {
                if (listHorseOnChoose[i].UniqueName == horseObj.horseData.UniqueName)
                {
                    listHorseOnChoose.RemoveAt(i);
                }
            }
        }
    }

	private void CheckSellButton()
    {       
		// Switches the sell button to its inactive look and restores swipe-all once nothing is
		// selected.
		if (listHorseOnChoose.Count == 0)
        {
            if (!sellButtonDeactiveObj.activeSelf)
            {
                sellButtonDeactiveObj.SetActive(true);
                sellButtonActiveObj.SetActive(false);
                swipeAllInfoButton.gameObject.SetActive(true);
            }
        } 
    }

	private void SwipeAllHorseInfo()
	{
		// Advances the info page of every live item, then reads the first child's page into
		// onInfoNumber so items built later match. The first child must carry a
		// HorseInfoItemManager.
		int numOfChilren = gridOfListCarryHorse.transform.childCount;
		for (int i = 0; i < numOfChilren; i++)
		{
			if (gridOfListCarryHorse.GetChild(i) != null)
			{
				HorseInfoItemManager tmpInfoItem = gridOfListCarryHorse.GetChild(i).GetComponent<HorseInfoItemManager>();
				if (tmpInfoItem != null)
				{
					tmpInfoItem.OnSwipeInfoButtonPress();
				}
			}
		}
        if (numOfChilren > 0)
        {
            onInfoNumber = gridOfListCarryHorse.GetChild(0).GetComponent<HorseInfoItemManager>().onInfoNumber;
        }
        Debug.Log(onInfoNumber);
	}

    public void ShowHorseInformation(HorseEntity data)
    {
		// Opens the detail popup over a hidden list and registers a back handler that takes
		// priority over the list's own handler.
		ScriptCameraPopup.Instance.gameObject.SetActive(true);
		carryHorseObject.SetActive(false);
		SetHorseDetailObjActive(true);
		// The shown horse joins listHorseOnChoose; ClickBackSimpleInfo removes it again outside
		// the saved-list mode.
		listHorseOnChoose.Add(data);
		ScriptBackButtonManager.AddHigherPriorityFunction("SimpleInfo", ClickBackSimpleInfo);

		HorseInfoBase handler = null;

		// Type 2 uses the foal panel and the foal recommend text keyed by horse_id. Every other
		// type, including 30, uses ScriptHorseInfoSimple, and all but 30 request the breed
		// recommend text keyed by user_card_id.
		if (data.type == 30)
		{
			handler = ScriptHorseInfoSimple.Instance;
		}
		else if (data.type == 2)
		{
			isShowHorseFoal = true;
			handler = HorseFoalSimpleInfo.Instance;

            // Get recommend text
			ModuleHandler.API.RecommendText.GetRecommendTextFoalView(data.horse_id, OnGetRecommendTextData);
		}
		else
		{
			handler = ScriptHorseInfoSimple.Instance;

            // Get recommend text
            ModuleHandler.API.RecommendText.GetRecommendTextBreedView(data.user_card_id, OnGetRecommendTextData);
		}
		
		// All earlier panels under horseDetailObj are hidden before the chosen one is attached, so
		// only one panel shows.
		for (int i = 0 ; i < horseDetailObj.transform.childCount ; ++i)
		{
			horseDetailObj.transform.GetChild(i).gameObject.SetActive(false);
		}
		handler.gameObject.SetActive(true);

		handler.AttachTo(horseDetailObj.transform);
		if (handler.GetComponent<ButtonNameCustom>() != null) {
			// The item name uses user_card_id, falling back to id when user_card_id is 0.
			handler.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.simpleHorseInfoItem + (data.user_card_id != 0 ? data.user_card_id : data.id));
		}
		handler.clickBack = ClickBackSimpleInfo;
		handler.clickSell = SellHorse;
		// selectedHorse is set before SetData so the panel and the clickMate actions read the
		// horse that is shown.
		DataManager.selectedHorse = data;
		handler.SetData(DataManager.selectedHorse);
		
		if (data.type == 2)
		{
			handler.clickMate = (() => {
				DataManager.isEnterCage=true;
				AutoFade.LoadLevelQuick("HorseInformationDetail");
			});
		}
		else
		{
			// Mating goes to Mating_New and sets isShowSimpleView, so SetDataToUI reopens this
			// panel when the list is shown again.
			handler.clickMate = (() => {
				if (TutorialControl.currentState == TutorialPharse.HORSE_BREED)
				{
					TutorialControl.Instance.NextStep();
				}
				
				AutoFade.LoadLevelQuick("Mating_New");
				DataManager.isShowSimpleView = true;
			});
		}
    }

	private void ClickBackSimpleInfo()
	{
        // The saved-list mode only restores its own layout; the other modes reset both mode fields
        // to ONLY_SHOW and rebuild the full list screen.
        if (DataManager.chooseListCarryHorseMode == LIST_CARRY_HORSE_MODE.LIST_HORSE_SAVE)
        {
            SetActiveListHorse(true);
            CarryListHorsePanel.gameObject.SetActive(true);

            this.menuKindHorseObj.SetActive(false);
            this.buttonSell.gameObject.SetActive(false);
            this.bottomMenuObj.SetActive(false);

            this.InfoTotalHorse.gameObject.SetActive(false);
        
			canSwipeHorseItem = false;

            TopbarPanel.gameObject.SetActive(true);

            ScriptHorseInfoSimple.Instance.gameObject.SetActive(false);
        }
        else
        {
				listHorseOnChoose.Remove(DataManager.selectedHorse);
				TopbarPanel.gameObject.SetActive(false);
				// One-shot: reloads the list scene when another screen asked for it through
				// isShowListHorse.
				if(DataManager.isShowListHorse == true)
				{
					ScriptLongLoadingManager.Instance.LoadSceneQuick("ListCarryHorse");
					DataManager.isShowListHorse = false;
				}

				CurrentMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
				DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
				CarryListHorsePanel.gameObject.SetActive(true);
				SetHorseDetailObjActive(false);
				UpdateCarddButton.gameObject.SetActive(false);
				// Swaps the priority back handler for the list's own handler again.
				ScriptBackButtonManager.Remove("SimpleInfo");
				ScriptBackButtonManager.AddBackFunction("HorseList", BackToBeforeAction);
                rarityUpgradeObject.gameObject.SetActive(false);
                buttonSell.gameObject.SetActive(true);
                menuKindHorseObj.gameObject.SetActive(true);
                bottomMenuObj.SetActive(true);
				canSwipeHorseItem = true;

				// Restores the button row to y = -460 after the layouts that lowered it to -560.
				this.buttonsObj.transform.localPosition = new Vector3(0f, -460f, 1000f);

				SetActiveListHorse(true);
				backButton.gameObject.SetActive(true);
                InfoTotalHorse.gameObject.SetActive(true);
				backgroundHorse.gameObject.SetActive(true);
                // Redraws the selected horse's item, showing any pending change message once.
                UpdateItemByData(DataManager.selectedHorse);

				if(ChangeLock)
				{
					ScriptLongLoadingManager.Instance.LoadSceneQuick("ListCarryHorse");
				}
        }
    }


    /// <summary>
    /// Sells the horse.
    /// </summary>
    private void SellHorse()
    {
        // Sells only the horse in the detail panel: it is wrapped in a one-item list, the blur is
        // turned off and ListHorseToSellManager is opened with false as its second argument.
        if (DataManager.selectedHorse != null)
        {
            List<HorseEntity> tmp = new List<HorseEntity>();
            tmp.Add(DataManager.selectedHorse);
            if (listCarryHorseToSell != null)
            {
                ScriptCameraPopup.Instance.BlurOff();
			    listCarryHorseToSell.gameObject.SetActive(true);
			    listCarryHorseToSell.GetComponent<ListHorseToSellManager>().ShowListHorseToSell(tmp,false);
            }
        }
    }

    private void ShowListHorseToSell()
	{
        // Hands over the listHorseOnChoose reference itself. With no picks, only the sell
        // recommend text for the breed or foal tab is requested.
        if (listHorseOnChoose.Count > 0)
        {
            listHorseToSellObj.GetComponent<ListHorseToSellManager>().SetListHorseData(listHorseOnChoose);
        }
        else
		{
			if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.HORSE_BREED)
            {
                ModuleHandler.API.RecommendText.GetRecommendTextBreedListSell(OnGetRecommendTextData);
            }
			else if (DataManager.onTabCarryListButton == HORSE_KIND_TAB.FOAL)
            {
                ModuleHandler.API.RecommendText.GetRecommendTextFoalListSell(OnGetRecommendTextData);
            }
        }
    }

    private void BackToBeforeAction()
	{
		// The entry is removed first; the upgrade branch re-adds it because the reloaded list
		// scene needs a back handler again.
		ScriptBackButtonManager.Remove("HorseList");
        if (DataManager.isUpgrade)
        {
            ScriptBackButtonManager.AddBackFunction("HorseList", BackToBeforeAction);
            ScriptLongLoadingManager.Instance.LoadSceneQuick("ListCarryHorse");
            DataManager.isUpgrade = false;
        }
        else
        {

    		// Returns to BattleRace when that was the previous scene, and to Farm otherwise.
    		if(FENVELIX.Singleton<SceneManager>.Instance.GetLastScene() == "BattleRace"){
    			AutoFade.LoadLevel("BattleRace");
    		}else{
    			AutoFade.LoadLevel("Farm");
    		}
        }
	}
    public void OnReceiveGetData(string errorCode, string message, DataRow data)
    {
        // Errors and null data leave everything unchanged.
        if (string.IsNullOrEmpty(errorCode))
        {
            if (data != null)
            {
                HorseDetailEntity horseDetail = (HorseDetailEntity)data;
                if (DataManager.isUpgrade)
                {
                    // Since && binds tighter than ||, the panel opens when no RarityUpgradeManager
                    // exists, or when one exists and is not using an item for the base, provided
                    // the card ids match.
                    if (RarityUpgradeManager.Instance != null && RarityUpgradeManager.Instance.IsUseItemForHorseBase == false || RarityUpgradeManager.Instance == null)
                    {
                        if (horseDetail.horseData.user_card_id == DataManager.selectedHorse.user_card_id)
                        {
                            ShowHorseInformation(horseDetail.horseData);
                        }
                    }
                }
                // Marks the fresh data with RARITY so SetHorseDetailObjActive or UpdateItemByData
                // shows the rarity message once.
                horseDetail.horseData.itemOnChange = HorseEntity.ITEM_USE_CHANGE.RARITY;
                DataManager.selectedHorse = horseDetail.horseData;

                // When the rarity manager is choosing an item for the base, it gets the new data
                // for its base and material lists, and its flag is cleared.
                if(RarityUpgradeManager.Instance != null && RarityUpgradeManager.Instance.IsUseItemForHorseBase == true)
                {
                    RarityUpgradeManager.Instance.ShowDataHorseBase(horseDetail.horseData);
                    RarityUpgradeManager.Instance.SetListMaterialCardsData(horseDetail.horseData);
                    RarityUpgradeManager.Instance.IsUseItemForHorseBase = false;
                }
                DataManager.isUpgrade = false;
            }
        }
	}
		
	public void WaitForTime ()
	{
		// The object is activated first because Unity cannot start a coroutine on an inactive
		// GameObject.
		base.gameObject.SetActive(true);
		StartCoroutine (WaitFor (0.5f));
	}

	private IEnumerator WaitFor (float time) {
		
		yield return new WaitForSeconds (time);
		
	}

	#region button action
	
	private void EnableOneInThreeButton(HORSE_KIND_TAB numBtn)
	{
		// Clearing the server cache key makes the next filter request start fresh for the new tab.
		ResponseFilter.cache_key_for_server = String.Empty;

		this.onTabButton = numBtn;
		DataManager.onTabCarryListButton = this.onTabButton;

		for(int i=0; i< listBtn.Length; i++)
		{
			listBtn[i].GetComponent<ButtonTabMenuManager>().SetEnable(false);
		}
		// Example: FOAL (2) highlights listBtn[2] and HORSE_RACE highlights listBtn[0]; NONE is 0
		// and would also highlight listBtn[0].
		int tabIndex = this.onTabButton == HORSE_KIND_TAB.HORSE_RACE ? 0 : (int)this.onTabButton;
		listBtn[tabIndex].GetComponent<ButtonTabMenuManager>().SetEnable(true);
	}

    private void OnChangeTab(HORSE_KIND_TAB fromTab, HORSE_KIND_TAB toTab)
    {
        // Only a real tab change clears picks and resets isChooseToSwipe on the old tab's cache,
        // so returning to a tab shows no stale choices; saved race horses are not reset.
        if (fromTab != toTab)
        {
            listHorseOnChoose.Clear();
            if (fromTab == HORSE_KIND_TAB.FOAL && listFoalHorse != null)
            {
                listFoalHorse.ForEach(delegate(HorseEntity p)
                {
                    p.isChooseToSwipe = false;
                });
            }
            else if (fromTab == HORSE_KIND_TAB.HORSE_BREED && listBreedHorse != null)
            {
                listBreedHorse.ForEach(delegate(HorseEntity p)
                {
                    p.isChooseToSwipe = false;
                });
            }
        }
    }

	// Handle when pressing button breeding
	private void OnShowBreedButtonPress()
	{
        // OnChangeTab must run before EnableOneInThreeButton because it reads the old onTabButton,
        // which that call overwrites.
        OnChangeTab(onTabButton, HORSE_KIND_TAB.HORSE_BREED);
		EnableOneInThreeButton(HORSE_KIND_TAB.HORSE_BREED);
        RequestSortFilterData();

		// A cached list is shown at once; without one, the grid fills when the filter request
		// started above returns.
		if (this.listBreedHorse != null)
		{
			this.onInfoNumber = 0;
			listAllHorse = new List<HorseEntity>(this.listBreedHorse);
			SetListCarryHorseData(listAllHorse);
		}
	}

	// Handle when pressing button foal
	private void OnShowFoalButtonPress()
	{
        // Same order and caching rule as the breeding tab, using the foal cache.
        OnChangeTab(onTabButton, HORSE_KIND_TAB.FOAL);
        EnableOneInThreeButton(HORSE_KIND_TAB.FOAL);
		RequestSortFilterData();

		if (this.listFoalHorse != null)
		{
			this.onInfoNumber = 0;
			listAllHorse = new List<HorseEntity>(this.listFoalHorse);
			SetListCarryHorseData(listAllHorse);
		}
	}

	public void OnSellCompleted()
	{
        RefreshUserStatus();
		// The count is taken before the list is cleared so the scroll adjustment below can use it.
		int countListHorseOnChoose = listHorseOnChoose.Count;
		// Removes each sold horse by reference from the displayed list and both caches, because
		// listAllHorse is a copy of a cache.
		foreach (HorseEntity horse in listHorseOnChoose)
		{
			if (listAllHorse != null)
			{
				listAllHorse.Remove(horse);
			}
			if (listFoalHorse != null)
			{
				listFoalHorse.Remove(horse);
			}
			if (this.listBreedHorse != null)
			{
				listBreedHorse.Remove(horse);
			}
		}
		// Example: a total of 120 with 3 horses sold becomes 117.
		this.carryHorse.list_total_count -= listHorseOnChoose.Count;
		SetNumberAfterFilter (string.Empty, this.carryHorse.list_total_count);
		listHorseOnChoose.Clear();
		backgroundHorse.gameObject.SetActive(true);
        // The scroll bar value is kept across EndlessStart so the view does not jump to the top.
        // Past halfway, the base is told about the removed count through SetDragCount.
        float tmpSpeed = ScrollBarValue;
		EndlessStart();
		ScrollBarValue = tmpSpeed;
		if (ScrollBarValue > 0.5f)
		{
			SetDragCount(countListHorseOnChoose, -1);
		}
	}

    private void OnShowHorseRaceSave()
	{
		this.onInfoNumber = 0;
        listAllHorse = new List<HorseEntity>(listSaveHorse);
        SetListCarryHorseData(listAllHorse);
        // Writes the same count on both sides, e.g. "7/7" for seven saved horses.
        lblTotalHorse.text = listAllHorse.Count + "/" + listAllHorse.Count;
    }

    private IEnumerator SetTimeOutEffect()
	{   
        // After 10 seconds it restores the list and detail panel, destroys the object of
        // IncreaseCompoundingAnimationManager.Instance, and refreshes the detail from the selected
        // horse.
        yield return new WaitForSeconds(10f);
        SetCarryHorseObjActive(true);
        Destroy(IncreaseCompoundingAnimationManager.Instance.gameObject);
        SetHorseDetailObjActive(true);
        horseDetailObj.GetComponent<ScriptHorseInfoSimple>().SetData (DataManager.selectedHorse);
    }
	private void SetUserInfo()
	{
		// Only the current-point label is null-checked; the other three labels are written
		// whenever that one is set.
		if (lblCurrentRacePoint != null)
		{
            lblCurrentRacePoint.text = DataManager.loginUserInfo.turnEntity.point + string.Empty;
			lblMaxRacePoint.text = "/" + DataManager.loginUserInfo.turnEntity.point_max;
			lblUserMoney.text = DataManager.loginUserInfo.UserMoney;
			lblUserCoin.text = DataManager.loginUserInfo.userStatus.charge_point + string.Empty;
        }
    }

    public void SetShowUpgrade()
    {
        SetCarryHorseObjActive(false);
    }


    public void IncreaseCompoundingCloseCombine()
    {
        // Runs when the recover panel closes. Each mode first sets the return flags that
        // CheckHorseAlreadySet and CheckMode read after the reload.
        this.SetCarryHorseObjActive(true);
        switch (Instance.CurrentMode)
        {
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL:
                DataManager.isFromFullDetail = true;
                DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
                break;
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO:
                DataManager.isFromFullDetail = false;
                DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
                break;
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT:
                DataManager.isFromFullDetail = false;
                DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT;
                DataManager.isUseMaterialForRecoverMating = true;
                break;
        }

        // Unless a skill is being edited, the player goes to the screen the mode came from. From
        // mating, the card is first re-fetched and OnGetData continues to Mating_New.
        if (RecoverMatingCountManager.Instance.IsEditSkill == false)
        {
            if (CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL)
            {
                AutoFade.LoadLevel("HorseInformationDetail");
            }
            else if (CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW ||
                CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO ||
                CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT)
            {
                AutoFade.LoadLevel("ListCarryHorse");
            }
            else if (CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING)
            {
                ModuleHandler.API.HorseDetail.GetRealHorseCardBasicInfo(DataManager.selectedHorse.user_card_id, 0, OnGetData);
            }
        }
        else
        {
            RecoverMatingCountManager.Instance.ShowEditSkillObject();
        }
    }

    private void OnGetData(string errorCode, string errorMessage, DataRow data)
    {

        // Copies skills, breeding count and experience into the selected horse before opening
        // Mating_New, so the mating screen sees the recovered values; errors stay on this screen.
        if (string.IsNullOrEmpty(errorCode))
        {
            if(data!=null)
            {
                HorseDetailEntity _entityData=(HorseDetailEntity)data;
                DataManager.selectedHorse.horseSkills = _entityData.horseData.horseSkills;
                DataManager.selectedHorse.count_breeding = _entityData.horseData.count_breeding;
                DataManager.selectedHorse.experience_point = _entityData.horseData.experience_point;
                AutoFade.LoadLevel("Mating_New");
            }
        }
    }

    public void SetCarryHorseObjActive(bool isActive)
    {
        carryHorseObject.SetActive(isActive);
    }

    public void SetHorseDetailObjActive(bool isActive)
    {
        horseDetailObj.SetActive(isActive);
        // The message appears only when opening the panel while neither the recover nor the rarity
        // manager exists. The flag is then cleared, so it shows once.
        if (DataManager.selectedHorse != null && isActive && 
            RecoverMatingCountManager.Instance == null &&
            RarityUpgradeManager.Instance == null)
        {
            if (DataManager.selectedHorse.itemOnChange == HorseEntity.ITEM_USE_CHANGE.RARITY)
            {
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, string.Format(TextDefine.MESSAGE_HORSE_CARD_CHANGE_RARITY, DataManager.selectedHorse.name));
            }
            else if (DataManager.selectedHorse.itemOnChange == HorseEntity.ITEM_USE_CHANGE.BREEDING)
            {
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, string.Format(TextDefine.MESSAGE_HORSE_CARD_CHANGE_BREEDING, DataManager.selectedHorse.name));
            }
            DataManager.selectedHorse.itemOnChange = HorseEntity.ITEM_USE_CHANGE.NONE;
        }
    }

    public void GetHorseBase(HorseEntity pHorseBaseData)
    {
        // The list and back button are hidden while the recover panel is shown;
        // SetStateListBaseForRecover brings them back.
        SetActiveListHorse(false);
        backButton.gameObject.SetActive(false);
        // Materials are horses with count_breeding above 0, minus the base itself and any
        // non-BLOOD_RETIRE horse. Example: 5 horses, 3 with a count, one of them the base, leaves
        // at most 2 materials.
        List<HorseEntity> tmpListHorse = new List<HorseEntity>(listAllHorse.FindAll(p => p.count_breeding > 0));
        tmpListHorse.RemoveAll(p => p.user_card_id == pHorseBaseData.user_card_id || p.Type != Define.HORSE_TYPE.BLOOD_RETIRE);
        recoverMatingObj.SetListMaterialCardsData(pHorseBaseData, tmpListHorse);
        DataManager.selectedHorse = pHorseBaseData;
        // Swipe-all now pages the material list; SetStateListBaseForRecover restores
        // SwipeAllHorseInfo.
        swipeAllInfoButton.onClick = recoverMatingObj.SwipeInfoOfMaterial;
        ModuleHandler.API.RecommendText.GetRecommendTextBreedCountSelect(pHorseBaseData.user_card_id, OnGetRecommendTextData);
    }

    public void SetDisableButtonObj(bool isEnable)
    {
        buttonsObj.SetActive(isEnable);
    }

    public void SetStateListBaseForRecover()
    {
        // Recover entries from other screens reset the mode and leave. A plain
        // RECOVER_MATING_COUNT re-shows the list with swiping locked and redraws the base item.
        if (CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW)
        {
            DataManager.isFromFullDetail = true;
            DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
            AutoFade.LoadLevel("ListCarryHorse");
        }
        else if (CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL)
        {
            DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
            AutoFade.LoadLevel("HorseInformationDetail");
        }
        else if (CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO)
        {
            DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
            AutoFade.LoadLevel("ListCarryHorse");
        }
        else if (CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING)
        {
            DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
            AutoFade.LoadLevel("Mating_New");
        }
        else
        {
            scrollViewOfListCarryHorse.gameObject.SetActive(true);
            SetActiveListHorse(true);
            backButton.gameObject.SetActive(true);
            canSwipeHorseItem = false;
            slbObject.gameObject.SetActive(true);
            UpdateItemByData(DataManager.selectedHorse);
        }
        swipeAllInfoButton.onClick = SwipeAllHorseInfo;
        swipeAllInfoButton.transform.localPosition = new Vector3(322, 30, 0);
    }
    public void GetHorseBaseHorseRarity(HorseEntity pHorseBaseData)
    {
        // Rarity counterpart of GetHorseBase: the rarity manager builds its own material list, and
        // swipe-all moves to (322, 90).
        scrollViewOfListCarryHorse.gameObject.SetActive(false);

        SetActiveListHorse(false);
        backButton.gameObject.SetActive(false);
        
        rarityUpgradeObject.GetComponent<RarityUpgradeManager>().SetListMaterialCardsData(pHorseBaseData);
        
        swipeAllInfoButton.onClick = rarityUpgradeObject.SwipeInfoOfMaterial;

        ModuleHandler.API.RecommendText.GetRecommendTextRarityUpSelect(pHorseBaseData.user_card_id, OnGetRecommendTextData);
        this.swipeAllInfoButton.transform.localPosition = new Vector3(322, 90, 0);
    }

    /// <summary>
    /// Shared callback for every recommend-text request in this class; it takes no action on the
    /// response.
    /// </summary>
    private void OnGetRecommendTextData(string errorCode, string errorMessage, DataRow data)
    {
    }

    public GUIButton GetSwipeAllInfoButton
    {
        get 
        {
            return swipeAllInfoButton;
        }
    }


    /// <summary>
    /// Shows the total horse.
    /// </summary>
    public void ShowTotalHorse()
    {
        // Only the female label is null-checked; each label reads owned/max, e.g. "12/30".
        if (lblTotalHorseFemale != null)
        {
            lblTotalHorseFemale.text = DataManager.loginUserInfo.userStatus.owner_card_female + "/" + DataManager.loginUserInfo.userStatus.owner_max_card_female;
            lblTotalHorseMale.text = DataManager.loginUserInfo.userStatus.owner_card_male + "/" + DataManager.loginUserInfo.userStatus.owner_max_card_male;
            lblTotalHorseFoal.text = DataManager.loginUserInfo.userStatus.owner_horse_foal + "/" + DataManager.loginUserInfo.userStatus.owner_max_card_foal;
        }
    }


    private void SetActiveListHorse(bool isActive)
    {
        // SortFilterObject comes from the base class and is checked because it may not exist yet.
        if (SortFilterObject != null)
        {
            SortFilterObject.gameObject.SetActive(isActive);
        }
        scrollViewOfListCarryHorse.gameObject.SetActive(isActive);
        scrollBarOfListCarryHorse.SetActive(isActive);
    }

    public GUIButton GetButtonBack
    {
        get{
            return backButton;
        }
    }
    #endregion

    public bool ChangeLock
    {
        get
        {
            // When set, ClickBackSimpleInfo finishes by reloading the list scene.
            return is_ChangeLock;
        }
        set
        {
            is_ChangeLock = value;
        }
    }
	public void DeAactiveHorseSimple()
	{
        // Hides the detail panel and its background; ActiveHorseSimple reverses this.
        horseDetailObj.SetActive(false);
		backgroundHorse.SetActive(false);
	}
	
	public void ActiveHorseSimple()
	{
        horseDetailObj.SetActive(true);
        // The background returns only if the last panel opened was the foal panel.
        backgroundHorse.SetActive(isShowHorseFoal);
	}
}
