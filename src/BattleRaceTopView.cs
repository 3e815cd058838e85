using UnityEngine;
using System.Collections.Generic;

public class BattleRaceTopView : MonoBehaviour
{
	#region CONST
	// Main Battle Race Menu
	public const string MAIN_BATTLE_RACE_MENU = "battle_home";
	
	// Free Battle Race Menu
	public const string FREE_BATTLE_RACE_MENU = "battle_free_top";
	
	// Official Race Menu
	public const string OFFICIAL_RACE_MENU    = "official_home";

	// Rank background sprites
	private const string rank_Primary = "btn_OfficialRace_3";
	private const string rank_Range   = "btn_OfficialRace_2";
	private const string rank_Senior  = "btn_OfficialRace_1";
	#endregion
	
	#region enum
	///<summary>
	///Mode list race or select race
	///</summary>
	public enum MODE_RACE
	{
		NONE = -1,
		FREE_BATTLE,
		OFFICIAL_RACE,
		TOURNAMENT,
		NORMAL = FREE_BATTLE,
		BATTLE_RACE = FREE_BATTLE,
	};
	
	///<summary>
	///Mode in Battle Race
	///</summary>
	public enum ON_MODE{
		MAIN_BATTLE_MENU 	   = 0,
		PUBLIC_MATCH 	 	   = 1,
		TOURNAMENT 		 	   = 2,
		TOP_MENU 		 	   = 3,///friends battle menu or Battle Race menu
		REGISTER_BATTLE_RACE   = 4,
		VIEW_BATTLE_RACE 	   = 5,
		HORSE_SAVE_MANAGEMENT  = 6,//List horse saved
		CREATE_BATTLE_RACE 	   = 7,//create battle race
		VIEW_HORSE_SAVE_SIMPLE_DETAIL = 8, //detail horse
		VIEW_HORSE_SAVE_DETAIL_INFO = 9,
        TOP_MENU_OFFICIAL_RACE      = 10,
        REGISTER_OFFICIAL_RACE      = 11,
        VIEW_OFFICIAL_RACE          = 12,
        CREATE_OFFICIAL_RACE        = 13,
        OFFICIAL_RANKING_VIEW        = 14,
	};
	
	///<summary>
	///Tournament mode enum for binding
	///</summary>
	public enum TOURNAMENT_TOP_MODE
	{
		DISABLE_TOURNAMENT_TOP = 0,
		COMING_SOON,
		ENTRY,
		VIEW,
		RESULT,
		VIEW_DONE,
	};
	#endregion
	
	#region instance
	/// <summary>
	/// Instance this instance.
	/// </summary>
	public static BattleRaceTopView Instance; // instance of this class
	#endregion
	
	#region mode of View
	/// <summary>
	/// The main battle race menu.
	/// </summary>
	[SerializeField]
	private GameObject mainBattleRaceMenuObj; // Battle Race Main Menu gameobject
	
	/// <summary>
	/// The battle with friend menu.
	/// </summary>
	[SerializeField]
	private GameObject battleWithFriendMenuObj; // Battle With Friend Menu gameObject
	
	/// <summary>
	/// The public match.
	/// </summary>
	[SerializeField]
	private GUIButton publicMatchBtn; // Button move to Race public match list view
	
	/// <summary>
	/// The tournament button.
	/// </summary>
	[SerializeField]
	private GUIButton tournamentBtn; // Button move to Tournament view
	
	/// <summary>
	/// The show another tournament button.
	/// </summary>
	[SerializeField]
	private GUIButton showAnotherTournamentBtn; // Button move to Tournament view
	
	/// <summary>
	/// The battle with friend button.
	/// </summary>
	[SerializeField]
	private GUIButton battleWithFriendBtn; // Button move to Battle With Friend View
	
	/// <summary>
	/// The battle with friend button2.
	/// </summary>
	[SerializeField]
	private GUIButton battleWithFriendBtn2; // Button second move to Battle with Friend View
	
	/// <summary>
	/// The register battle button.
	/// </summary>
	[SerializeField]
	private GUIButton registerBattleBtn; // Button move to Register Battle View
	
	/// <summary>
	/// The view battle button.
	/// </summary>
	[SerializeField]
	private GUIButton viewBattleBtn; // Button move to Public Battle Match View
	
	/// <summary>
	/// The horse manager button.
	/// </summary>
	[SerializeField]
	private GUIButton horseManagerBtn; // Button move to Horse Management View
	
	/// <summary>
	/// The create battle button.
	/// </summary>
	[SerializeField]
	private GUIButton createBattleBtn; // Button move to Create Public Match View
	#endregion
	
	#region Menu
	/// <summary>
	/// The main menu object.
	/// </summary>
	[SerializeField]
	private MainMenuManager mainMenuObj; // Main menu view
	#endregion
	
	#region Back button
	/// <summary>
	/// The back to main battle race menu button.
	/// </summary>
	[SerializeField]
	private GUIButton backToMainBattleRaceMenuBtn; // Back to Battle Race menu
	#endregion
	
	#region Badge icon
	/// <summary>
	/// The badge icon main menu.
	/// </summary>
	[SerializeField]
	private GameObject badgeIconMainMenu; // badge color object
	
	/// <summary>
	/// The lbl number battle in main menu.
	/// </summary>
	[SerializeField]
	private UILabel lblNumberBattleInMainMenu; // number battle display in badge
	
	/// <summary>
	/// The badge icon battle menu.
	/// </summary>
	[SerializeField]
	private GameObject badgeIconBattleMenu; // badge color object
	
	/// <summary>
	/// The lbl number battle in battle menu.
	/// </summary>
	[SerializeField]
	private UILabel lblNumberBattleInBattleMenu; // number battle display in badge
	#endregion
	
	#region Simple horse detail
	/// <summary>
	/// The horse detail object.
	/// </summary>
	[SerializeField]
	private GameObject horseDetailObj; // view all detail horse
	#endregion
	
	/// <summary>
	/// The battle race menu object.
	/// </summary>
	[SerializeField]
	private GameObject battleRaceMenuObj;
	
	#region count down object
	/// <summary>
	/// The count down register tournament.
	/// </summary>
	[SerializeField]
	private CountDownComponent countDownRegisterTournament; // count down of recruit mode

	/// <summary>
	/// The count down coming soon.
	/// </summary>
	[SerializeField]
	private CountDownComponent countDownComingSoon; //count down mode coming soon
	
	/// <summary>
	/// The count down view tournament.
	/// </summary>
	[SerializeField]
    private CountDownComponent countDownViewTournament; // count down mode view
	
	/// <summary>
	/// The count down round view tournament.
	/// </summary>
	[SerializeField]
	private CountDownComponent countDownRoundViewTournament; // count down to change to another round view
	#endregion
	
	/// <summary>
	/// The result tournament object.
	/// </summary>
	[SerializeField]
	private GameObject resultTournamentObj;
	
	/// <summary>
	/// The light object.
	/// </summary>
	[SerializeField]
	private GameObject lightObj;
	
	/// <summary>
	/// The coming soon tournament object.
	/// </summary>
	[SerializeField]
	private GameObject comingSoonTournamentObj;
	
	/// <summary>
	/// The tournament menu.
	/// </summary>
	public ScriptTournamentRegistrationManager tournamentMenu; // the tournament menu object
	
	/// <summary>
	/// The view done object.
	/// </summary>
	[SerializeField]
	private GameObject viewDoneObj;
	
	/// <summary>
	/// The disable B.
	/// </summary>
	[SerializeField]
	private GameObject disableBGTournamentObj;
	
	/// <summary>
	/// The show tournament round object.
	/// </summary>
	[SerializeField]
	private ShowTournamentRoundViewMode showTournamentRoundObj;
	
	/// <summary>
	/// The icon in button tournament.
	/// </summary>
	[SerializeField]
	private GameObject iconInButtonTournament;
	
	/// <summary>
	/// The background button tournament.
	/// </summary>
	[SerializeField]
	private GameObject backgroundButtonTournament;
	
	/// <summary>
	/// The lbl old tournament name.
	/// </summary>
	[SerializeField]
	private UILabel lblOldTournamentName;

	/// <summary>
	/// The count down old tournament object.
	/// </summary>
	[SerializeField]
	private CountDownComponent countDownOldTournamentObj;
	
	/// <summary>
	/// The lbl new tournament name.
	/// </summary>
	[SerializeField]
    private UILabel lblNewTournamentName;

	/// <summary>
	/// The lbl new tournament time.
	/// </summary>
	[SerializeField]
    private UILabel lblNewTournamentTime;
	
	/// <summary>
	/// The effect button tournament.
	/// </summary>
	[SerializeField]
	private GameObject effectButtonTournament;
	
	/// <summary>
	/// The grid of list tournament top.
	/// </summary>
	[SerializeField]
	private UIGrid gridOfListTournamentTop;
	
	/// <summary>
	/// The tournament top menu object.
	/// </summary>
	[SerializeField]
	private GameObject tournamentTopMenuObj;
	
	/// <summary>
	/// The button more tournament.
	/// </summary>
	[SerializeField]
	private GUIButton btnMoreTournament;

    /// <summary>
    /// The message balloon object.
    /// </summary>
    [SerializeField]
    private GameObject messageBalloonObj;

    /// <summary>
    /// The lbl character message.
    /// </summary>
    [SerializeField]
    private UILabel lblCharacterMessage;

    /// <summary>
    /// The banner object.
    /// </summary>
    [SerializeField]
    private GameObject bannerObj;

    #region Battle Race With Rank
    /// <summary>
    /// The battle with rank.
    /// </summary>
    [SerializeField]
    private GUIButton battleWithRank;

    /// <summary>
    /// The rank battle menu object.
    /// </summary>
    [SerializeField]
    private GameObject rankBattleMenuObj;

    /// <summary>
    /// The badge icon official race.
    /// </summary>
    [SerializeField]
    private GameObject badgeIconOfficialRace;

    /// <summary>
    /// The lbl number official main menu.
    /// </summary>
    [SerializeField]
    private UILabel lblNumberOfficialMainMenu;

    // Official Race Menu
    [SerializeField]
    private OfficialRaceMenu officialRaceMenu;

    /// <summary>
    /// The lbl rank name.
    /// </summary>
    [SerializeField]
    private UILabel lblRankName;

    /// <summary>
    /// The lbl level rank.
    /// </summary>
    [SerializeField]
    private UILabel lblLevelRank;

    /// <summary>
    /// The rank background.
    /// </summary>
    [SerializeField]
    private UISprite rankBackground;
    #endregion

    /// <summary>
    /// The rank down Anim
    /// </summary>
    [SerializeField]
    private GameObject rankDownAnimPrefabs;

    #region Main Menu Old
    /// <summary>
    /// The badge icon main menu old.
    /// </summary>
    [SerializeField]
    private GameObject badgeIconMainMenuOld; // badge color object

    /// <summary>
    /// The lbl number battle in main menu old.
    /// </summary>
    [SerializeField]
    private UILabel lblNumberBattleInMainMenuOld; // number battle display in badge
    #endregion

    #region Main Menu and Battle Menu New
    /// <summary>
    /// The icon main menu new.
    /// </summary>
    [SerializeField]
    private GameObject iconMainMenuNew;

    /// <summary>
    /// The icon main menu old.
    /// </summary>
    [SerializeField]
    private GameObject iconMainMenuOld;

    /// <summary>
    /// The badget create race.
    /// </summary>
    [SerializeField]
    private GameObject badgetCreateRace;

    /// <summary>
    /// The lbl number create race.
    /// </summary>
    [SerializeField]
    private UILabel lblNumberCreateRace;

    /// <summary>
    /// The lbl count create race.
    /// </summary>
    [SerializeField]
    private UILabel lblCountCreateRace;

    /// <summary>
    /// The lbl count not view.
    /// </summary>
    [SerializeField]
    private UILabel lblCountNotView;
    #endregion

    #region public
    /// <summary>
    /// The tips button.
    /// </summary>
    public GUIButton tipsBtn;
	#endregion
	
	public ON_MODE onChooseMode; // mode on view
	
	public TOURNAMENT_TOP_MODE onTournamentMode;
	
	public TournamentRoundEntity.TOURNAMENT_ROUND_TYPE onTournamentRoundMode;
	public TournamentRoundEntity tournamentRoundData;
	
	private TournamentTimeEntity oldTournamentData;
	
	// Message Warning
	private string messageWarningTournament;
	private string messageWarningFreeBattle;
	
	//Active List button
	private bool isActiveTournament;
	private bool isActiveFreeBattle;
	
	private readonly Vector3 tipButtonPosInFriendMenu      = new Vector3(200f, -410f, 0f);
	private readonly Vector3 horseManagerBtnPosInFriendMenu= new Vector3(60f, -410f, 0f);
	private readonly Vector3 tipButtonPosInBattleRaceMenu  = new Vector3(-160f, -380f, 0f);
	private readonly Vector3 horseManagerBtnPosInBattleRaceMenu = new Vector3(-300f, -380f, 0f);
	
	// Tip for user
	private bool   showTipWebview;
	private string tipUrl;

    // Tip for official
    private string tipUrlOfficial;

	public ON_MODE OnChooseMode {
		get {
			return onChooseMode;
		}
		set {
			onChooseMode = value;
		}
	}
	
	#region Mono
	private void Start()
	{
		Instance = this;
			
		// Register Battle Race Button
		registerBattleBtn.onClick = RegisterBattle;
		
		// View Battle Race Button
		viewBattleBtn.onClick     = ViewBattle;
		
		// Horse Management Button
		horseManagerBtn.onClick   = ViewHorseManagement;
		
		// Create Battle Race Button
		createBattleBtn.onClick   = CreateBattle;
		
		// Show Public match
		publicMatchBtn.onClick    = ShowPublicMatch;
		
		// Back to main battle race menu
		backToMainBattleRaceMenuBtn.onClick = BackToMainBattleRaceMenu;
		
		// Button more Tournament click
		btnMoreTournament.onClick = ShowMoreTournament;
		
		// Set active tournament
		showAnotherTournamentBtn.gameObject.SetActive(false);
		// This is the button position when no previous tournament is listed. GetOldTournamentData
		// moves it up to y = 40 when a second button appears below it.
		tournamentBtn.transform.localPosition = new Vector3(100f, -50f, 0f);
		
		
		// Get badge battle race count
		GetBadgeBattleRace(MAIN_BATTLE_RACE_MENU);
		
		// Set mode Race
		FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace = BattleRaceTopView.MODE_RACE.NONE;
		
		// set is from tournament to false
		DataManager.isFromTournament = false;

		// if come from horse information detail
		if (FENVELIX.Singleton<SceneManager>.Instance.GetLastScene() == "HorseInformationDetail") {
			if (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == ON_MODE.REGISTER_BATTLE_RACE) {
				// View Battle Race register and load horse
				RegisterBattle();
				FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse = true;
			}
            else if (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == ON_MODE.REGISTER_OFFICIAL_RACE)
            {
                // View Battle Race register and load horse
                officialRaceMenu.RegisterBattle();
                FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse = true;
            } 
            else if (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == ON_MODE.VIEW_HORSE_SAVE_SIMPLE_DETAIL 
                || FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == ON_MODE.HORSE_SAVE_MANAGEMENT)
            {
                // While the saved-horse list is open, horses already registered to a tournament
                // are hidden, and they are shown again when the list is destroyed. The tournament
                // manager may not exist, so each callback checks it first.
                ListCardHorseObjectManager.Instance.onLoaded = () =>
                {
                    if (ScriptTournamentRegistrationManager.Intance != null)
                    {
                        ScriptTournamentRegistrationManager.Intance.DeactiveRegisteredHorse();
                    }
                };
				ListCardHorseObjectManager.Instance.onDestroy = () =>
				{
					if (ScriptTournamentRegistrationManager.Intance != null)
					{
						ScriptTournamentRegistrationManager.Intance.ActiveRegisteredHorse();
					}
				};
					// View horse management
                    ViewHorseManagement();
            }
		}else {
			onChooseMode = ON_MODE.MAIN_BATTLE_MENU;
			// Get and display ticker message
			FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_home", null);
			
			// Save Battle Race Mode View
			FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = onChooseMode;
			
			// Show list Battle race view
			FENVELIX.Singleton<BattleRaceManager>.Instance.showListBattleRaceView = false;
			
			// not show horse and battle race view
			FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse = false;
			
            // Not show list official
            FENVELIX.Singleton<BattleRaceManager>.Instance.showListOfficeRaceView = false;
		}
		//load view directly when come from manage arena
		if (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == ON_MODE.TOP_MENU && !DataManager.isToTournament) {
			// true enable free battle button
			isActiveFreeBattle = true;
			ShowBattleWithFriendMenu();
		}

        if (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == ON_MODE.TOP_MENU_OFFICIAL_RACE && !DataManager.isToTournament) {
            ShowOfficialRaceMenu();
        }
		
		if (FENVELIX.Singleton<BattleRaceManager>.Instance.showListBattleRaceView && !DataManager.isToTournament) {
			// true enable battle with friend button
			Instance.OnChooseMode = ON_MODE.VIEW_BATTLE_RACE;
			isActiveFreeBattle = true;
			ShowBattleWithFriendMenu();
			ViewBattle();
		}

        if (FENVELIX.Singleton<BattleRaceManager>.Instance.showListOfficeRaceView && !DataManager.isToTournament)
        {
            Instance.OnChooseMode = ON_MODE.VIEW_OFFICIAL_RACE;
            ShowOfficialRaceMenu();
            officialRaceMenu.ViewBattle();
        }

		// A tournament entry started from the home screen is consumed only once: both flags are
		// cleared before the view opens, so a later return to this scene does not reopen it.
		if (DataManager.CurrentTournamentTime != null
			&& DataManager.CurrentTournamentTime.isAvailableTournament
			&& DataManager.isToTournament) {
			DataManager.isToTournament = false;		
			DataManager.tournamentType = 0;	

			//load view when click enry tournament at home
			isActiveTournament = true;
			Instance.ShowTournamentInstance(DataManager.CurrentTournamentTime);
		} else {
			// Without a pending tournament entry, the tournament screen's back-navigation state
			// restarts from its start screen.
			ScriptTournamentRegistrationManager.LastScreen = ScriptTournamentRegistrationManager.ScreenName.START;
		}
		
	}
	
	private void Update()
	{
		
	}
	
	#endregion
	
	#region method
	///<summary>
	///Register battle race
	///<para>Main menu -> Battle Race/Friend Battle -> Register Battle Race</para>
	///</summary>
	private void RegisterBattle()
	{
		ListBattleRaceView.Instance.Show(true);
		onChooseMode = ON_MODE.REGISTER_BATTLE_RACE;
		FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_register", null);
	}
	
	
	/// <summary>
	/// View battle race
	/// </summary>
	private void ViewBattle()
	{
		ListBattleRaceView.Instance.Show(false);
		onChooseMode = ON_MODE.VIEW_BATTLE_RACE;
		
		// Show List battle Race View
		FENVELIX.Singleton<BattleRaceManager>.Instance.showListBattleRaceView = true;
		FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_view", null);
	}

    /// <summary>
    /// Shows the rank down animation
    /// </summary>
    /// <param name="rankEntity">Rank entity.</param>
    public void ShowRankDownAnim(RankingStatusEntity rankEntity)
    {
        GameObject go = (GameObject)Instantiate(rankDownAnimPrefabs);
        go.GetComponent<RankDownAnim>().Initialize(rankEntity.next_rank, rankEntity.next_level, rankEntity.rank, rankEntity.level);
    }

    public void ShowTournamentRankUpAnim(RankingStatusEntity rankEntity)
    {
        GameObject prefab = ResourcesManager.Load("Prefabs/OfficialRace/RankUpAnim", true) as GameObject;
        GameObject go = (GameObject)Instantiate(prefab);
        go.GetComponent<RankUpAnimation>().Initialize(rankEntity.previos_rank, rankEntity.previos_level, rankEntity.rank, rankEntity.level);
    }
	
	/// <summary>
	/// View the horse management.
	/// </summary>
	public void ViewHorseManagement()
	{
		// Show list horse save
		FENVELIX.Singleton<BattleRaceManager>.Instance.ShowListHorseSaveFromMain = onChooseMode == 
			ON_MODE.MAIN_BATTLE_MENU;
		
		ListCardHorseObjectManager.Instance.GetListAllHorseSave(null);
		// set mode view
		Instance.OnChooseMode = ON_MODE.HORSE_SAVE_MANAGEMENT;
		FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = onChooseMode;
		
		// not show character message
		messageBalloonObj.SetActive(false);

        // not show banner
        bannerObj.SetActive(false);
	}
	
	/// <summary>
	/// View the horse tip
	/// </summary>
	public void ViewHorseTip()
	{
	}
	
	///<summary>
	///Create battle race
	///<para>Main menu -> Battle Race/Friend Battle -> Create Battle Race</para>
	///</summary>
	private void CreateBattle()
	{
		CreateBattleRaceView.Instance.Show();
		onChooseMode = ON_MODE.CREATE_BATTLE_RACE;
	}
	
	/// <summary>
	/// Backs to free battle menu.
	/// </summary>
	public void BackToFreeBattleMenu()
	{
		onChooseMode = ON_MODE.TOP_MENU;

		FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse = false;
		GetBadgeBattleRace(FREE_BATTLE_RACE_MENU);
		
		// Get ticker message
		FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_top", null);
	}

    /// <summary>
    /// Backs to official race menu.
    /// </summary>
    public void BackToOfficialRaceMenu()
    {
        onChooseMode = ON_MODE.TOP_MENU_OFFICIAL_RACE;

        FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse = false;
        GetBadgeBattleRace(OFFICIAL_RACE_MENU);
        
		// Get ticker message
        FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("official_race_top", null);
    }
	
	/// <summary>
	/// Shows the battle with friend menu.
	/// </summary>
	private void ShowBattleWithFriendMenu()
	{		
		// The free battle state comes from the server through SetStateButtonsInMainMenu. While it
		// is false, only the warning message is shown. The race mode below is still set to
		// FREE_BATTLE either way.
		if (isActiveFreeBattle){
            FENVELIX.Singleton<BattleRaceManager>.Instance.showListOfficeRaceView = false;
			mainBattleRaceMenuObj.SetActive(false);
			battleWithFriendMenuObj.SetActive(true);
			tournamentMenu.gameObject.SetActive(false);

			// not show character message
			messageBalloonObj.SetActive(false);

			onChooseMode = ON_MODE.TOP_MENU;
            tipsBtn.transform.localPosition = tipButtonPosInFriendMenu;
            horseManagerBtn.transform.localPosition = horseManagerBtnPosInFriendMenu;

			GetBadgeBattleRace(FREE_BATTLE_RACE_MENU);
			
			// set is from tournament to false
			DataManager.isFromTournament = false;
			
			// While the battle list is shown, ViewBattle requests its own ticker, so the top
			// ticker would only replace it.
			if (FENVELIX.Singleton<BattleRaceManager>.Instance.showListBattleRaceView == false) {
				// Get ticker message
				FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_top", null);
			}

            // Registered under the same key that BackToMainBattleRaceMenu removes, so the hardware
            // back button returns to the main battle menu.
            ScriptBackButtonManager.AddBackFunction("BackToMainBattle", BackToMainBattleRaceMenu);
		} else {
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, 
			                               messageWarningFreeBattle, null, null, null, DataManager.defaultCharacterBattleRaceUrl);
		}
		
		FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace = MODE_RACE.FREE_BATTLE;
		
	}

    /// <summary>
    /// Shows the official race menu.
    /// </summary>
    private void ShowOfficialRaceMenu()
    {
        // The free and official list flags are cleared in opposite menus. This keeps only one list
        // view restorable when the scene reloads.
        FENVELIX.Singleton<BattleRaceManager>.Instance.showListBattleRaceView = false;
        mainBattleRaceMenuObj.SetActive(false);
        rankBattleMenuObj.SetActive(true);
        tournamentMenu.gameObject.SetActive(false);

        // not show character message
        messageBalloonObj.SetActive(false);

        onChooseMode = ON_MODE.TOP_MENU_OFFICIAL_RACE;
        GetBadgeBattleRace(OFFICIAL_RACE_MENU);

        tipsBtn.transform.localPosition = tipButtonPosInFriendMenu;
        horseManagerBtn.transform.localPosition = horseManagerBtnPosInFriendMenu;

        FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("official_race_top", null);

        // set is from tournament to false
        DataManager.isFromTournament = false;
        // Marks that the player entered through official races. This is read elsewhere through
        // DataManager.
        DataManager.isFromOfficial = true;

        FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace = MODE_RACE.OFFICIAL_RACE;
    }
	
	/// <summary>
	/// Backs to main battle race menu.
	/// </summary>
	public void BackToMainBattleRaceMenu()
	{
		// The persisted view and race mode are reset together, so a scene reload after this starts
		// at the main battle menu.
		FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = ON_MODE.MAIN_BATTLE_MENU;
		FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace = MODE_RACE.NONE;
		lblCharacterMessage.text = string.Empty;

        ScriptBackButtonManager.Remove("BackToMainBattle");
		
		mainBattleRaceMenuObj.SetActive(true);
		
		// The tournament view hides these two buttons, so they must be shown again here.
		tipsBtn.SetActive(true);
		horseManagerBtn.SetActive(true);
		
		battleWithFriendMenuObj.SetActive(false);
		rankBattleMenuObj.SetActive(false);
		
		tournamentMenu.gameObject.SetActive(false);

        bannerObj.SetActive(true);
						
		onChooseMode = ON_MODE.MAIN_BATTLE_MENU;
		GetBadgeBattleRace(MAIN_BATTLE_RACE_MENU);

        tipsBtn.transform.localPosition = tipButtonPosInBattleRaceMenu;
        horseManagerBtn.transform.localPosition = horseManagerBtnPosInBattleRaceMenu;
		
		// Get ticker message
		FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_home", null);
		
		//Request to get tournament list
		if (DataManager.isShowListTournament) {
			FENVELIX.Singleton<BattleRaceManager>.Instance.GetTournamentListMeeting();
			DataManager.isShowListTournament = false;
		}
	}
		
	/// <summary>
	/// Shows the public match.
	/// </summary>
	private void ShowPublicMatch()
	{
		onChooseMode = ON_MODE.PUBLIC_MATCH;
	}
	
	/// <summary>
	/// Shows the tournament.
	/// </summary>
	public void ShowTournament() 
	{
		// The tournament state is decided by the server through SetStateButtonsInMainMenu. The
		// menu only switches inside the callback, after the tournament info has loaded, so a
		// failed load leaves the current view as it is.
		if (isActiveTournament) {
			tournamentMenu.GetTournamentInfo(DataManager.currentTournamentID, DataManager.currentTournamentLevel, () => {
				onChooseMode = ON_MODE.TOURNAMENT;
				FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace = MODE_RACE.TOURNAMENT;
				
				mainBattleRaceMenuObj.SetActive(false);
				battleWithFriendMenuObj.SetActive(false);
				
				tipsBtn.SetActive(false);
				horseManagerBtn.SetActive(false);
				
				// not show character message
				messageBalloonObj.SetActive(false);
				
				// Get ticker message
				FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_entry", null);
				
				ScriptBackButtonManager.AddBackFunction("BackToMainBattle", BackToMainBattleRaceMenu);
			});
		} else {
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, 
			                               messageWarningTournament, null, null, null, DataManager.defaultCharacterBattleRaceUrl);
		}
	}
	
	/// <summary>
	/// Shows the tournament instance.
	/// </summary>
	/// <param name="data">Data.</param>
	public void ShowTournamentInstance(TournamentTimeEntity data){
		if (data != null) {
			tournamentMenu.GetTournamentInfo(data, () => {
				
				onChooseMode = ON_MODE.TOURNAMENT;
				FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace = MODE_RACE.TOURNAMENT;
				
				mainBattleRaceMenuObj.SetActive(false);
				battleWithFriendMenuObj.SetActive(false);
				
				tipsBtn.SetActive(false);
				horseManagerBtn.SetActive(false);

				// not show character message
				messageBalloonObj.SetActive(false);
				
				// Get ticker message
				FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_entry", null);
			});
		} else {
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, 
			                               messageWarningTournament, null, null, null, DataManager.defaultCharacterBattleRaceUrl);
		}
	}
	
	/// <summary>
	/// Gets the badge battle race.
	/// set number battle race
	/// </summary>
	/// <param name="onModeMenu">On mode menu.</param>
	public void GetBadgeBattleRace(string onModeMenu)
	{
		// With no saved last-view time, "0" is sent, so the server counts every battle as not yet
		// viewed.
		string lastTimeView = "0";
		if (!string.IsNullOrEmpty(SaveGameSetting.BattleRaceLastTimeView)) {
			lastTimeView = SaveGameSetting.BattleRaceLastTimeView;
		}
		FENVELIX.Singleton<BattleRaceManager>.Instance.GetBattleTopBadgeNotification(lastTimeView, onModeMenu);
	}
	
	#region get server data
	///<summary>
	///Sets state buttons in main menu
	///<para>Free battle and Tournament</para>
	///</summary>
	///<param name="activeTournamentBtn">If set to <c>true</c> active tournament button.</param>
	///<param name="activeFreeBattleBtn">If set to <c>true</c> active free battle button.</param>
	public void SetStateButtonsInMainMenu(bool activeTournamentBtn, bool activeFreeBattleBtn, string messageTournament, string messageFreeBattle){
		
		messageWarningTournament = messageTournament;
		messageWarningFreeBattle = messageFreeBattle;
		
		isActiveTournament = activeTournamentBtn;
		isActiveFreeBattle = activeFreeBattleBtn;
		
		// Tournament Button
		tournamentBtn.onClick = ShowTournament;
		
		// Battle With Friend
		battleWithFriendBtn.onClick = ShowBattleWithFriendMenu;
		battleWithFriendBtn2.onClick = ShowBattleWithFriendMenu;

        // Battle With Rank
		battleWithRank.onClick = ShowOfficialRaceMenu;
		
		// Tournament top info is fetched only while the tournament is enabled. Otherwise the
		// disabled background covers the button.
		if (isActiveTournament) {
			// Call get tournament top info when enable tournament
			GetTournamentTopInfo();
		} else {
			disableBGTournamentObj.SetActive(true);
		}
	}

	public void SetFunctionTipInTopMenu(bool pShowTipWebview, string pTipUrl, string ptipUrlOffical){
        tipsBtn.onClick = ShowTips;
		showTipWebview = pShowTipWebview;
		tipUrl = pTipUrl;
        tipUrlOfficial = ptipUrlOffical;
    }
	
	/// <summary>
	/// Shows the badge icon.
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	/// <param name="horseCountInRegister">Horse count in register.</param>
	/// <param name="battleCountInView">Battle count in view.</param>
    /// <param name="release_official_race">Release officlal race</param>
    /// <param name="numberCreateRace">Number create race</param>
    public void ShowBadge(bool release_official_race, bool isShow, 
                          int horseCountInRegister, int battleCountInView, 
                          int numberCreateRace)
	{
        if (release_official_race)
        {
            iconMainMenuNew.SetActive(true);
            iconMainMenuOld.SetActive(false);
        }
        else
        {
            iconMainMenuNew.SetActive(false);
            iconMainMenuOld.SetActive(true);
        }

        // The create-race badge appears only for a positive count. For 0 it is hidden, but its
        // labels are still written.
        badgetCreateRace.gameObject.SetActive(numberCreateRace > 0);

        lblNumberCreateRace.text = TextDefine.REMAIN_TOTAL_CREATE_RACE;
        lblCountCreateRace.text = numberCreateRace.ToString();

        badgeIconMainMenu.SetActive(isShow);
        badgeIconBattleMenu.SetActive(isShow);

        // OLD
        badgeIconMainMenuOld.SetActive(isShow);
		
		// When isShow is false, the count labels keep their last values, but their badges are
		// hidden.
		if (isShow)	{
            lblNumberBattleInBattleMenu.text = TextDefine.LABEL_COUNT_NOT_VIEW;
            lblCountNotView.text = battleCountInView.ToString();

            lblNumberBattleInMainMenu.text = battleCountInView.ToString();

            // OLD
            lblNumberBattleInMainMenuOld.text = battleCountInView.ToString();
		}
	}

    /// <summary>
    /// Shows the badge of official race.
    /// </summary>
    /// <param name="isShow">If set to <c>true</c> is show.</param>
    /// <param name="horseCountInRegister">Horse count in register.</param>
    /// <param name="OfficialCountInView">Official race count in view.</param>
    public void ShowBadgeOfficialRace(bool isShow, int horseCountInRegister, int OfficialCountInView)
    {
        badgeIconOfficialRace.SetActive(isShow);
        officialRaceMenu.badgeIconMenu.SetActive(isShow);
        
		if (isShow)
		{
            lblNumberOfficialMainMenu.text = OfficialCountInView.ToString();
            officialRaceMenu.lblNumberOfficialMenu.text = TextDefine.LABEL_COUNT_NOT_VIEW;
            officialRaceMenu.lblCountNotVIew.text = OfficialCountInView.ToString();
		}
    }

    public void ShowInfoRankStatusUser(RankingStatusEntity rankObj, int totalCreateRace)
    {
        officialRaceMenu.ShowInfoRankStatusUser(rankObj, totalCreateRace);
    }

    public void ShowInfoRankUser(RankingStatusEntity rankObj)
    {
        // Primary, Intermediate and Premiem map to sprites 3, 2 and 1. Any other rank also falls
        // back to the senior sprite.
        rankBackground.spriteName = rankObj.Rank == Define.Rank.Primary
            ? rank_Primary
            : (rankObj.Rank == Define.Rank.Intermediate 
                ? rank_Range 
                : (rankObj.Rank == Define.Rank.Premiem
                    ? rank_Senior
                    : rank_Senior));

        lblLevelRank.text = rankObj.level.ToString();
        lblRankName.text = Define.GetRankingClassString(rankObj.rank);
    }
    #endregion
    
    #region Simple Horse Detail from list horse saved
    private Color disableColor = new Color(128, 128, 128);
    
    // Setup data for horse arena or horse template
    /// <summary>
    /// Sets the horse info simple detail.
    /// </summary>
    /// <param name="data">Data.</param>
    public void SetHorseInfoSimpleDetail(HorseEntity data){
		
		lightObj.SetActive(true);
		
		onChooseMode = ON_MODE.VIEW_HORSE_SAVE_SIMPLE_DETAIL;
		
		// Save Battle Race Mode View
		FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = onChooseMode;
		
		// Active Camera
		ListCardHorseObjectManager.Instance.Show(false);
		
		battleRaceMenuObj.SetActive(false);
		
		ScriptCameraPopup.Instance.gameObject.SetActive(true);

        horseDetailObj.SetActive(true);
				
		// hide Main Menu
		mainMenuObj.gameObject.SetActive(false);
		
		HorseInfoBase horseInfo = null;
		
		// Only arena horses have a simple info view. Any other type leaves horseInfo null, and the
		// view is closed again at once through ClickBackSimpleInfo.
		if (data.type == (int)DataManager.PlayerHorseType.ArenaHorse) {
			horseInfo = ScriptHorseInfoSimple.Instance;	
		}
		
		// All children of the detail container are hidden first, so that a view attached for an
		// earlier horse does not stay visible.
		for (int i = 0; i < horseDetailObj.transform.childCount; i++) 
        {
            horseDetailObj.transform.GetChild(i).gameObject.SetActive(false);
        }

        if (horseInfo == null)
		{
            // Click back to leave
            ClickBackSimpleInfo();
		}
		else
		{
            horseInfo.gameObject.SetActive(true);
			horseInfo.AttachTo(horseDetailObj.transform);
            if(horseInfo.GetComponent<ButtonNameCustom>() != null)
            {
                // The item name uses user_card_id when it is nonzero and falls back to id, so
                // every horse gets a distinct name.
                horseInfo.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.simpleHorseInfoItem + (data.user_card_id != 0 ? data.user_card_id : data.id));
            }
			horseInfo.clickBack = ClickBackSimpleInfo;	 // Function back click	
			horseInfo.SetData(data);

            FENVELIX.Singleton<TickerMessageManager>.Instance.DisableAllObject();
        }
    }
    
    /// <summary>
    /// Always returns to the saved-horse list and clears selectedHorse, so
    /// CheckShowSimpleDetailHorseSave will not reopen the detail.
    /// </summary>
    public void ClickBackSimpleInfo()
    {
        lightObj.SetActive(false);

        Instance.OnChooseMode = ON_MODE.HORSE_SAVE_MANAGEMENT;
		FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = Instance.OnChooseMode;
		ScriptHorseInfoSimple.Instance.gameObject.SetActive(false);

		// Show back horse arena
		battleRaceMenuObj.SetActive(true);
		
		// Active camera
		ListCardHorseObjectManager.Instance.gameObject.SetActive(true);
		
		// show MainMenu
		mainMenuObj.gameObject.SetActive(true);
		
		DataManager.selectedHorse = null;

        FENVELIX.Singleton<TickerMessageManager>.Instance.EnableAllObject();
    }
    
    /// <summary>
    /// Check and show horse detail simple info
    /// </summary>
    public void CheckShowSimpleDetailHorseSave()
	{
		// The detail opens only when a horse is selected and the saved-horse list is the current
		// persisted view.
		if (DataManager.selectedHorse != null && 
			    FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == ON_MODE.HORSE_SAVE_MANAGEMENT) {
                SetHorseInfoSimpleDetail(DataManager.selectedHorse);
		}
	}
    #endregion
    
    /// <summary>
    /// Shows the tips.
    /// </summary>
    private void ShowTips(){
        // Tips work only on the top menus. In any other mode, pressing the button does nothing.
        if(OnChooseMode == ON_MODE.TOP_MENU || OnChooseMode == ON_MODE.MAIN_BATTLE_MENU)
		    FENVELIX.Singleton<BattleRaceManager>.Instance.ShowTips(onChooseMode == ON_MODE.MAIN_BATTLE_MENU, showTipWebview, tipUrl);
        else if(OnChooseMode == ON_MODE.TOP_MENU_OFFICIAL_RACE)
            FENVELIX.Singleton<BattleRaceManager>.Instance.ShowTipOfficialRace(tipUrlOfficial);
	}
	
	/// <summary>
	/// Gets the tournament top info.
	/// </summary>
	public void GetTournamentTopInfo()
	{		
		// Tournament top info is requested only while the main battle menu is showing. Any old
		// character message is cleared before the new response arrives.
		if (onChooseMode == ON_MODE.MAIN_BATTLE_MENU) {
			
			if (messageBalloonObj.activeSelf) {
				lblCharacterMessage.text = string.Empty;
			}
			
			FENVELIX.Singleton<BattleRaceManager>.Instance.GetTournamentTopInfo();
		}
	}
	
	/// <summary>
	/// Sets the tournament top display.
	/// </summary>
	/// <param name="onModeTournament">On mode tournament.</param>
	/// <param name="remainTime">Remain time.</param>
	/// <param name="tournamentTopData">Tournament top data.</param>
	public void SetTournamentTopDisplaying(TOURNAMENT_TOP_MODE onModeTournament, long remainTime, TournamentTimeEntity tournamentTopData)
	{
		disableBGTournamentObj.SetActive(false);
		
		onTournamentMode = onModeTournament;
		
		TournamentRoundEntity currentRound = null;
		if (tournamentTopData.roundEntity != null) {
			currentRound = (TournamentRoundEntity)tournamentTopData.roundEntity;
		}
		
		// Every tournament widget is reset to its default before the switch, so each mode only has
		// to turn on its own parts.
		iconInButtonTournament.SetActive(true);
		resultTournamentObj.SetActive(false);
		countDownRegisterTournament.gameObject.SetActive(false);
		countDownViewTournament.gameObject.SetActive(false);
		viewDoneObj.SetActive(false);
		comingSoonTournamentObj.SetActive(false);
		disableBGTournamentObj.SetActive(false);
		backgroundButtonTournament.SetActive(true);
		effectButtonTournament.SetActive(false);

		switch (onModeTournament) {
		case TOURNAMENT_TOP_MODE.COMING_SOON:
			comingSoonTournamentObj.SetActive(true);
			countDownComingSoon.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_TOP, remainTime);
			break;
		case TOURNAMENT_TOP_MODE.ENTRY:
			effectButtonTournament.SetActive(true);
			iconInButtonTournament.SetActive(false);
			countDownRegisterTournament.gameObject.SetActive(true);
			
			countDownRegisterTournament.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_TOP, remainTime);
			
			lblNewTournamentName.text = tournamentTopData.name;
			lblNewTournamentTime.text = tournamentTopData.tournament_start_short + "～" + tournamentTopData.tournament_end_short;
			break;
		case TOURNAMENT_TOP_MODE.VIEW:
			effectButtonTournament.SetActive(true);
			iconInButtonTournament.SetActive(false);
			countDownViewTournament.gameObject.SetActive(true);

			backgroundButtonTournament.SetActive(false);
			//set display data
			if (currentRound != null) {
				showTournamentRoundObj.ActiveCurrentRoundObject(true);
				CheckShowTournamentTopInModeView((TournamentRoundEntity)currentRound);

				// A positive remaining time counts down to the next qualifier. When it is
				// negative, the round's next view time is used instead. A remaining time of
				// exactly 0, or a current layer other than 0, leaves the countdown unset.
				if( remainTime > 0 && currentRound.current_layer == 0){
					countDownViewTournament.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO, remainTime);
					showTournamentRoundObj.ShowOnlyOneQualifierRound(tournamentTopData.roundEntity.next_layer_name, true);
				}else if( remainTime < 0 && currentRound.current_layer == 0){
					countDownViewTournament.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO, tournamentTopData.roundEntity.next_view_layer_time);
					showTournamentRoundObj.ShowOnlyOneQualifierRound(tournamentTopData.roundEntity.next_layer_name, false);
				}
			} else {
				showTournamentRoundObj.ActiveCurrentRoundObject(false);
				showTournamentRoundObj.ShowOnlyOneQualifierRound(string.Empty, true);
			}
			
			showTournamentRoundObj.ShowTournamentViewTimeInfo(tournamentTopData.tournament_start_short, tournamentTopData.tournament_end_short);
			break;

		case TOURNAMENT_TOP_MODE.RESULT:
			effectButtonTournament.SetActive(true);
			resultTournamentObj.SetActive(true);
			
			// The result countdown runs on a new GameObject that is never parented or kept, and it
			// writes into the coming-soon label. Each call in RESULT mode creates another one.
			GameObject obj = new GameObject();
			CountDownComponent countDown = (CountDownComponent)obj.AddComponent<CountDownComponent>();
			countDown.lbCountdownRegister = countDownComingSoon.lbCountdownRegister;
			countDown.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_TOP, remainTime);
			break;
			
		case TOURNAMENT_TOP_MODE.VIEW_DONE:
			viewDoneObj.SetActive(true);
			break;
			
		case TOURNAMENT_TOP_MODE.DISABLE_TOURNAMENT_TOP:
			disableBGTournamentObj.SetActive(true);
			break;
		}
	}
	
	private void CheckShowTournamentTopInModeView(TournamentRoundEntity pTournamentRoundData){
		
		tournamentRoundData = pTournamentRoundData;
		
		// Round-type and countdown logic applies only once the current view round time is no
		// longer positive. Otherwise the round countdown is emptied.
		if (tournamentRoundData.current_view_round_time <= 0) {
			onTournamentRoundMode = tournamentRoundData.onTournamentRoundType;
			
			// A qualifier number above 0 takes precedence over the last-qualifier check, and both
			// override the round type reported by the server.
			if (tournamentRoundData.currentQualifierRoundNumb > 0) {
				onTournamentRoundMode = TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Qualifier;
			} else if (tournamentRoundData.IsRemainOneQualifierRound) {
				onTournamentRoundMode = TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.LastQualifier;
			}
			
			//next_layer_time
			countDownRoundViewTournament.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_VIEW_MODE_TOP, tournamentRoundData.next_layer_time);
			
		} else {
			countDownRoundViewTournament.SetEmptyCountDountTournamentView();
		}
	}
	
	public void ShowCurrentRoundViewInfo()
	{
		if (tournamentRoundData != null) {
			
			if (tournamentRoundData.currentQualifierRoundNumb > 0) {
				showTournamentRoundObj.ShowQualifierRound(tournamentRoundData.currentQualifierRoundNumb, tournamentRoundData.next_layer_name);
			} else {
				showTournamentRoundObj.ShowByType(tournamentRoundData.current_round_type, tournamentRoundData.next_layer_name);
			}
			
		}
	}
	
	private void ShowAnotherTournamentForEntry()
	{
		// Switching to the previous tournament needs both the tournament to be enabled and old
		// data from GetOldTournamentData. Otherwise the tournament warning is shown.
		if (isActiveTournament && oldTournamentData != null) {
			// The old tournament ID is passed directly, so the global current tournament ID still
			// targets the current tournament for later calls.
			tournamentMenu.GetTournamentInfo(oldTournamentData.tournament_id, DataManager.currentTournamentLevel, () => {
				
				onChooseMode = ON_MODE.TOURNAMENT;
				
				mainBattleRaceMenuObj.SetActive(false);
				battleWithFriendMenuObj.SetActive(false);
				
				tipsBtn.SetActive(false);
				horseManagerBtn.SetActive(false);
				
				// not show character message
				messageBalloonObj.SetActive(false);
				
				// Get ticker message
				FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_end", null);

                ScriptBackButtonManager.AddBackFunction("BackToMainBattle", BackToMainBattleRaceMenu);
			});
			
		} else {
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, 
			                               messageWarningTournament, null, null, null, DataManager.defaultCharacterBattleRaceUrl);
		}
	}
	
	public void GetOldTournamentData(TournamentTimeEntity pOdTournamentData)
	{
		oldTournamentData = pOdTournamentData;
		
		// Set data
		lblOldTournamentName.text = oldTournamentData.name;
		showAnotherTournamentBtn.gameObject.SetActive(true);
		// Showing the second button moves the tournament button from y = -50 up to y = 40 to make
		// room.
		tournamentBtn.transform.localPosition = new Vector3(100f, 40f, 0f);
		showAnotherTournamentBtn.onClick = ShowAnotherTournamentForEntry;
		
		//old_view_time
		if (oldTournamentData.tournament_view_end_time > 0) {
			countDownOldTournamentObj.SetSecond(CountDownComponent.MODE_COUNTDOUNT.OLD_TOURNAMENT_VIEW_MODE, oldTournamentData.tournament_view_end_time);
		}
	}
	
	public void GetListTournamentDataOnTopMenu(List<TournamentTimeEntity> pListTournamentData)
	{
		// The grid is rebuilt from scratch on every call. An empty list leaves it empty, and the
		// grid is still repositioned.
		Utils.DestroyAllChilren(gridOfListTournamentTop.transform);
		
		int count = pListTournamentData.Count;
		
		if (count > 0) {
			for (int i = 0; i < count; i++) {
				GameObject obj = (GameObject)Instantiate(tournamentTopMenuObj);
				
				obj.name = "TournamentTopMenuObj";
				// Scale and position are reset after parenting so that each row takes the grid's
				// layout. Reposition then places the rows.
				obj.transform.parent = gridOfListTournamentTop.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				
				TournamentButtonInTopManager scriptTournament = obj.GetComponent<TournamentButtonInTopManager>();
				scriptTournament.SetTournamentTopMenuData(pListTournamentData[i]);
			}
		}
		
		gridOfListTournamentTop.Reposition();
	}
	
	private void ShowMoreTournament()
	{
		FENVELIX.Singleton<BattleRaceManager>.Instance.GetTournamentListMeeting();
	}

    /// <summary>
    /// Sets the top menu character message.
    /// </summary>
    /// <param name="message">Message.</param>
    public void SetTopMenuCharacterMessage(string message)
    {
        lblCharacterMessage.text = message;
        // The balloon is shown only for a non-empty message, so passing an empty string hides it.
        messageBalloonObj.SetActive(lblCharacterMessage.text.Length > 0);
    }

    #endregion
}
