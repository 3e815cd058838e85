/*
 * Runs the screen where a player sets up a new battle race, in three steps: edit the options,
 * confirm them, then send them. Show asks BattleRaceManager for the option data.
 * ReceiveOptionCreateBattleRace stores that data, applies the defaults and removes option rows
 * that have nothing to choose. Each choose handler opens a ListOptionManager list and writes the
 * picked key and text into shared fields. CreateBattle passes the name to BattleRaceManager, and
 * ContinueCreateBattleFlow, the Receive…Horse methods, ShowConfirmCreateBattle and
 * CreateBattleWithInfo carry the same fields on to the request. The choose handlers dereference
 * battleRaceOptionData and battleTrackOnChoose, so they need the option data to have arrived
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class CreateBattleRaceView : MonoBehaviour {
	/// <summary>
	/// These sprite names are swapped onto the tick sprites whenever a toggle flips.
	/// </summary>
	private const string ACTIVE_CHECKBOX_BG = "base_Btn_Switch_On";
	private const string DEACTIVE_CHECKBOX_BG = "base_Btn_Switch_Off";
	/// <summary>
	/// Header sprite names for the edit step, the confirm step and the success step.
	/// </summary>
	private const string STEP_CREATE_RACE = "step_RaceCreate_1";
	private const string STEP_CONFIRM_CREATE_RACE = "step_RaceCreate_2";
	private const string STEP_CREATE_RACE_SUCCESS = "step_RaceCreate_3";
	/// <summary>
	/// These are the names of children of listOption that CheckActiveOption matches to decide which
	/// option rows to remove.
	/// </summary>
	private const string TRACK_OPTION = "BattleTrack";
	private const string GROUND_OPTION = "BattleGround";
	private const string RANK_OPTION = "BattleRankChoose";
	private const string DISTANCE_OPTION = "BattleDistanceChoose";
	private const string AGE_OPTION = "BattleHorseAgeChoose";
	private const string TIME_OPTION = "BattleStartTimeChoose";
	private const string SEX_OPTION = "BattleSexLimitChoose";
	
	private static CreateBattleRaceView instance;
	public static CreateBattleRaceView Instance
	{
		get
		{
			// The view is found by object name in the scene, or else built from a prefab. The new
			// object gets the name "CreateBattleRace" so that a later Find returns it. After Hide
			// destroys the object, Unity's null comparison treats the cached reference as null, so
			// the next access builds the view again.
			if (instance == null)
			{
                GameObject go = GameObject.Find("CreateBattleRace");
                if (go == null)
                {
                    // Free-battle mode loads the free-battle prefab, and every other mode loads
                    // the official-race prefab.
                    string resouceUrl = (BattleRaceManager.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.FREE_BATTLE) ? ResouceFreeBattleRace : ResouceOfficialRace;
                    go = Instantiate(ResourcesManager.Load(resouceUrl, true)) as GameObject;
                    go.name = "CreateBattleRace";
                    go.transform.parent = GameObject.Find("UI Root").transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                }
				instance = go.GetComponent<CreateBattleRaceView>();
			}
			return instance;
		}
	}

    private static string ResouceOfficialRace = "Prefabs/OfficialRace/CreateBattleRace";
    private static string ResouceFreeBattleRace = "Prefabs/BattleRace/CreateBattleRace";

	/// <summary>
	/// These read-only views of the current selections hold option keys, except ChooseDistance,
	/// which holds the distance value shown with an "m" suffix.
	/// </summary>
	public int ChooseDistance
	{
		get
		{
			return distanceOnChoose;
		}
	}

	public int ChooseAgeID
	{
		get
		{
			return chooseAgeID;
		}
	}

	public int ChooseBattleTimeStartID
	{
		get
		{
			return chooseBattleTimeStartID;
		}
	}

	public int ChooseBattleSexLimitID
	{
		get
		{
			return chooseSexLimitID;
		}
	}

	public int ChooseBattleRankLimitID
	{
		get
		{
			return chooseRankLimitId;
		}
	}

	public int ChooseBattleTrackID
	{
		get
		{
			return chooseTrackID;
		}
	}

	[SerializeField]
	private UIInput raceNameInput;
	[SerializeField]
	private GUIButton chooseTrackBtn;
	[SerializeField]
	private GUIButton chooseDistanceBtn;
	[SerializeField]
	private GUIButton chooseGrassBtn;
	[SerializeField]
	private GUIButton chooseDirtBtn;
	[SerializeField]
	private GUIButton chooseAgeBtn;
	[SerializeField]
	private GUIButton chooseBattleTimeStartBtn;
	[SerializeField]
	private GUIButton chooseSexLimitBtn;
	[SerializeField]
	private GUIButton toggleCanJoinMutilBtn;
	[SerializeField]
	private GUIButton backBtn;
	[SerializeField]
	private GUIButton createBattleBtn;
	[SerializeField]
	private GUIButton togglePublicBtn;
	[SerializeField]
	private GUIButton toggleJoinOwnerHorseBtn;
	[SerializeField]
	private UILabel lblTrackTitle;
	[SerializeField]
	private UILabel lblDistanceTitle;
	[SerializeField]
	private UILabel lblAgeTitle;
	[SerializeField]
	private UILabel lblStartTimeTitle;
	[SerializeField]
	private UILabel lblSexLimitTitle;
	[SerializeField]
	private GameObject publicBattleRaceBGOnObj;
	[SerializeField]
	private GameObject canJoinMultiBGOnObj;
	[SerializeField]
	private GameObject ownerHorseJoinBGOnObj;
	[SerializeField]
	private UISprite canJoinMultiTickBGSprite;
	[SerializeField]
	private UISprite publicBattleRaceTickBGSprite;
	[SerializeField]
	private UISprite ownerHorseJoinTickBGSprite;
	[SerializeField]
	private GameObject battleRaceInfoCreateObj;
	[SerializeField]
	private UISprite stepCreateBattleRaceHeader;
	[SerializeField]
	private GameObject offGrassBG;
	[SerializeField]
	private GameObject offDirtBG;
	[SerializeField]
	private GameObject disableGrassBG;
	[SerializeField]
	private GameObject disableDirtBG;
	[SerializeField]
	private GameObject panelOfScrollBarObj;
	[SerializeField]
	private UILabel lblRemainCreateRace;
	[SerializeField]
	private UILabel lblUsingCoin;
	[SerializeField]
	private GameObject priceObj;

	[HideInInspector]
	public GameObject panelShowSuccessful;

    /// <summary>
    /// ShowConfirmCreateBattle and DestroyAllChildInScrollViewShowListHorseConfirm both dereference
    /// this, so it must be set before either of them runs.
    /// </summary>
    [HideInInspector]
    public ConfirmCreateBattleRaceInfoManager confirmCreateBattleRaceObj;

    /// <summary>
    /// A prefab may leave these unassigned, and the code null-checks each one before use.
    /// </summary>
    [SerializeField]
    private GUIButton chooseRankLimitBtn;
    [SerializeField]
    private UILabel lblRankTitle;
    [SerializeField]
    private UIGrid listOption;

	private string raceName;

	private int chooseTrackID = 0;

	private int distanceOnChoose;
	/// <summary>
	/// Stays -1 until a ground is picked; after that it is 1 for grass and 2 for dirt, and this
	/// number goes into the create request. ChooseDistanceOption treats every value other than 1,
	/// including -1, as dirt.
	/// </summary>
	private int groundOnChooseID = -1;

	private BattleRaceTrackOptionEntity battleTrackOnChoose = null;
	
	private string groundOnChoose;
	
	private int chooseAgeID;
	
	private int chooseSexLimitID;
		
	private string battleTimeStart;
	
	/// <summary>
	/// Stays -1 until the default start time from the option data is applied.
	/// </summary>
	private int chooseBattleTimeStartID = -1;
	
	private string ageConditionOnChoose;

	private string sexLimitOnChoose;

	/// <summary>
	/// These three toggles start on. Official mode sets canJoinMultiHorse to false and removes the
	/// handlers of all three toggles.
	/// </summary>
	private bool publicBattleRace = true;
	
	private bool ownerHorseJoinBattleRace = true;
	
	private bool canJoinMultiHorse = true;
	/// <summary>
	/// Holds the horses whose ids go into the create request. It is cleared or replaced each time
	/// the flow reaches the horse step.
	/// </summary>
	private List<HorseEntity> listHorseJoinBattleRace = new List<HorseEntity>();
	private int remainCreateRace;
	private int costOfficialRace;

    private int chooseRankLimitId = 0;
    private string rankLimitOnChoose;

	private HorseEntity horseJoinBattleRace = null;
	/// <summary>
	/// Stays null until ReceiveOptionCreateBattleRace runs, and every choose handler and
	/// CreateBattleWithInfo read from it.
	/// </summary>
	BattleRaceOptionEntity battleRaceOptionData;
	
	// Use this for initialization
	void Start ()
	{
		backBtn.onClick = Hide;
		chooseTrackBtn.onClick = ChooseTrackOption;
        chooseDistanceBtn.onClick = ChooseDistanceOption;
		chooseAgeBtn.onClick = ChooseAgeLimitOption;
		chooseBattleTimeStartBtn.onClick = ChooseBattleStartTimeCondition;
		chooseSexLimitBtn.onClick = ChooseSexLimit;
		chooseGrassBtn.onClick = OnChooseGrass;
		chooseDirtBtn.onClick = OnChooseDirt;
		createBattleBtn.onClick = CreateBattle;
		// The default race name is the player's nickname followed by a fixed cup suffix.
		raceNameInput.value = DataManager.loginUserInfo.nickname + TextDefine.BATTLE_RACE_CUP_TAIL_NAME;
		stepCreateBattleRaceHeader.spriteName = STEP_CREATE_RACE;
		// Wires or clears the toggle handlers according to the current race mode.
		CheckCreateRaceOfficialRace();
        if (chooseRankLimitBtn != null)
        {
            chooseRankLimitBtn.onClick = this.ChooseRankLimit;
        }
	}
	void Update ()
	{
	}

	/// <summary>
	/// In official mode the public and owner-horse buttons stay visible but lose their handlers, so
	/// their flags are fixed at true. The multi-horse toggle is hidden and set to false, and the
	/// rank is reset to 0. ReceiveOptionCreateBattleRace can still overwrite that rank with the
	/// server default. In free mode the handlers are attached and the flags keep their current
	/// values.
	/// </summary>
	public void CheckCreateRaceOfficialRace ()
	{
		if(BattleRaceManager.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.OFFICIAL_RACE)
		{
			TickerMessageManager.Instance.GetTickerMessage("official_race_create", null);
			toggleCanJoinMutilBtn.gameObject.SetActive(false);
			toggleCanJoinMutilBtn.onClick = null;
			togglePublicBtn.onClick = null;
			toggleJoinOwnerHorseBtn.onClick = null;
			publicBattleRace = true;
			ownerHorseJoinBattleRace = true;
			canJoinMultiHorse = false;
            chooseRankLimitId = 0;
		}
		else
		{
			TickerMessageManager.Instance.GetTickerMessage("battle_race_create", null);
			toggleCanJoinMutilBtn.onClick = ChooseCanJoinMultiHorseSave;
			togglePublicBtn.onClick = SetPublicBattleRace;
			toggleJoinOwnerHorseBtn.onClick = SetJoinOwnerHorseIntoBattleRace;
		}
	}

	/// <summary>
	/// Activates the view and requests the option data. The defaults, labels and track stay unset
	/// until ReceiveOptionCreateBattleRace is given that data.
	/// </summary>
	public void Show ()
	{
		gameObject.SetActive(true);
		GetOptionCreateRace();
	}

	/// <summary>
	/// Gets the option create race.
	/// </summary>
	private void GetOptionCreateRace()
	{
		BattleRaceManager.Instance.GetOptionCreateRace();
	}

	/// <summary>
	/// Receives the option create battle race.
	/// </summary>
	/// <param name="optionCreateBattleRaceData">Option create battle race data.</param>

	public void ReceiveOptionCreateBattleRace (BattleRaceOptionEntity optionCreateBattleRaceData)
	{
		battleRaceOptionData = optionCreateBattleRaceData;
        // Rows with no choices are pruned before the defaults are filled in.
        if (listOption != null)
        {
		    CheckActiveOption();
        }
        if (priceObj != null)
        {
		    // The price row appears only in official mode and only while the player is still under
		    // the race-creation limit.
		    priceObj.SetActive(BattleRaceManager.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.OFFICIAL_RACE && !battleRaceOptionData.is_created_max_race);
            
            // For example, a cost of 300 shows 300 followed by the currency label, while a cost of
            // 0 shows the free text.
            lblUsingCoin.text = (battleRaceOptionData.cost > 0) ? battleRaceOptionData.cost + TextDefine.LABEL_CURRENCY_MAI : TextDefine.TEXT_FREE;
            lblRemainCreateRace.text = String.Format(TextDefine.LABEL_REMAIN_CREATE_RACE, battleRaceOptionData.current_race);
        }
		// At the limit the create button is disabled and a message box opens, but the defaults
		// below are still filled in.
		createBattleBtn.GetComponent<UIButton>().isEnabled = !battleRaceOptionData.is_created_max_race;

		remainCreateRace = battleRaceOptionData.current_race;
		costOfficialRace = battleRaceOptionData.cost;
		if(battleRaceOptionData.is_created_max_race)
		{
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
	                                       TextDefine.MESSAGE_USER_HAS_ALREADY_CREATE_MAX_BATTLE, null, null, null
	                                       ,DataManager.defaultCharacterBattleRaceUrl,null,MessageBoxCommon.MessagePos.MIDDLE);
		}
		// Picks the track whose key equals the default track index. If no key matches,
		// battleTrackOnChoose keeps its earlier value. If several keys match, the last one wins,
		// and the same holds for every default loop below.
		foreach (var trackOption in battleRaceOptionData.listTrackOption) {
			if(trackOption.key == battleRaceOptionData.defaultTrackIndex)
			{
				battleTrackOnChoose = trackOption;
				chooseTrackID = trackOption.key;
				lblTrackTitle.text = trackOption.value;
				// A track with no grass and no dirt distances skips the ground choice, so the
				// ground and the distance keep their earlier values.
				bool isHorseRaceOnTrack = trackOption.listDistanceGrassOption.Count == 0 && trackOption.listDistanceDirtOption.Count == 0;
				if(!isHorseRaceOnTrack)
				{
					// Grass is preferred when the default ground equals the first ground option's
					// key. If the track has no distances on the preferred ground, it falls back to
					// the other one.
					bool isGrassNextChoose = battleRaceOptionData.defaultGroundIndex == battleRaceOptionData.listGroundOption[0].key;
					// This value is overwritten by OnChooseGrass or OnChooseDirt below.
					distanceOnChoose = isGrassNextChoose ? trackOption.defaultDistanceGrass : trackOption.defaultDistanceDirt;
					lblDistanceTitle.text = distanceOnChoose + "m";
					// Example: the default ground is grass and the track has two grass distances,
					// so grass is chosen. If the default is dirt but the track has no dirt
					// distances, the second test sends it to grass as well. If the default is
					// grass but the track has no grass distances, dirt is chosen.
					if((isGrassNextChoose && trackOption.listDistanceGrassOption.Count > 0) || trackOption.listDistanceDirtOption.Count == 0)
					{
						OnChooseGrass();
					}
					else
					{
						OnChooseDirt();
					}
				}
				// These overlays grey out each ground for which the track has no distances.
				disableGrassBG.SetActive(battleTrackOnChoose.listDistanceGrassOption.Count == 0);
				disableDirtBG.SetActive(battleTrackOnChoose.listDistanceDirtOption.Count == 0);
			}
		}
		// The age, start time, sex and rank defaults follow the same pattern: match the key, then
		// store both the key and the display text. If no key matches, the earlier selection and
		// its label stay as they were.
		int defaultAgeIndex = battleRaceOptionData.defaultAgeIndex;
		foreach (var ageOption in battleRaceOptionData.listAgeLimitOption) {
			if(ageOption.key == defaultAgeIndex)
			{
				chooseAgeID = ageOption.key;
				lblAgeTitle.text = ageOption.value;
				ageConditionOnChoose = ageOption.value;
			}
		}
		foreach (var timeOption in battleRaceOptionData.listRunStartTimeOption) {
			if(timeOption.key == battleRaceOptionData.defaultTimeIndex)
			{
				chooseBattleTimeStartID = timeOption.key;
				battleTimeStart = timeOption.value;
				lblStartTimeTitle.text = battleTimeStart;
			}
		}
		foreach (var sexLimitOption in battleRaceOptionData.listSexLimitOption) {
			if(sexLimitOption.key == battleRaceOptionData.defaultSexLimitIndex)
			{
				chooseSexLimitID = sexLimitOption.key;
				sexLimitOnChoose = sexLimitOption.value;
				lblSexLimitTitle.text = sexLimitOnChoose;
			}
		}
        foreach (var rankLimitOption in battleRaceOptionData.listRankLimitOption)
        {
            if (rankLimitOption.key == battleRaceOptionData.defaultRankLimitIndex)
            {
                chooseRankLimitId = rankLimitOption.key;
                rankLimitOnChoose = rankLimitOption.value;
                if (lblRankTitle != null)
                {
                    lblRankTitle.text = rankLimitOnChoose;
                }
            }
        }
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount and the child indices stay stable
	/// while this loop runs. Setting repositionNow asks the grid to lay out again on its next
	/// update, after the removed rows are really gone.
	/// </summary>
	public void CheckActiveOption ()
	{
		for (int i = 0; i < listOption.transform.childCount; i++) {
			if(listOption.transform.GetChild(i).name == GROUND_OPTION)
			{
				DestryObj(listOption.transform.GetChild(i).gameObject,battleRaceOptionData.listGroundOption.Count);
			}
			else if(listOption.transform.GetChild(i).name == AGE_OPTION)
			{
				DestryObj(listOption.transform.GetChild(i).gameObject,battleRaceOptionData.listAgeLimitOption.Count);
			}
            else if (listOption.transform.GetChild(i).name == RANK_OPTION)
            {
                // The rank row is removed once it has one option or fewer, while the other rows
                // are removed only when they have none.
                if (battleRaceOptionData.listRankLimitOption.Count <= 1)
                {
                    DestroyObject(listOption.transform.GetChild(i).gameObject);
                }
            } 
            else if(listOption.transform.GetChild(i).name == SEX_OPTION)
			{
				DestryObj(listOption.transform.GetChild(i).gameObject,battleRaceOptionData.listSexLimitOption.Count);
			}
			else if(listOption.transform.GetChild(i).name == TIME_OPTION)
			{
				DestryObj(listOption.transform.GetChild(i).gameObject,battleRaceOptionData.listRunStartTimeOption.Count);
			}
			else if(listOption.transform.GetChild(i).name == TRACK_OPTION)
			{
				DestryObj(listOption.transform.GetChild(i).gameObject,battleRaceOptionData.listTrackOption.Count);
			}
		}
		listOption.Reposition();
		listOption.repositionNow = true;
	}
	
	/// <summary>
	/// Destroys the given row when its option count is zero or below, and otherwise leaves it in
	/// place.
	/// </summary>
	private void DestryObj (GameObject obj,int count)
	{
		if(count <= 0)
		{
			DestroyObject(obj.gameObject);
		}
	}
	
	/// <summary>
	/// Convert string to object
	/// </summary>
	private System.Object ConvertStringToObject(string str) {
		return str;
	}
	
	/// <summary>
	/// Convert int to object
	/// </summary>
	private System.Object ConvertIntToObject(int num) {
		return num;
	}

	private System.Object ConvertBattleConditionToObject(BattleRaceConditionOptionEntity con) {
		return con;
	}

	private System.Object ConvertBattleTrackToObject(BattleRaceTrackOptionEntity con) {
		return con;
	}

	/// <summary>
	/// Chooses the grass.
	/// </summary>
	private void OnChooseGrass ()
	{
		// Does nothing when the current track has no grass distances. Otherwise it sets ground id
		// 1, takes the ground name from the first ground option and resets the distance to the
		// track's grass default. This assumes index 0 of listGroundOption is grass.
		if(battleTrackOnChoose.listDistanceGrassOption.Count > 0)
		{
			groundOnChooseID = 1;
			groundOnChoose = battleRaceOptionData.listGroundOption[0].value;
			// The null check on offGrassBG guards offDirtBG too, so both must be assigned
			// together.
			if (offGrassBG != null)
			{
				offGrassBG.SetActive(false);
				offDirtBG.SetActive(true);
			}
			distanceOnChoose = battleTrackOnChoose.defaultDistanceGrass;
			lblDistanceTitle.text = distanceOnChoose + "m";
		}
	}

	/// <summary>
	/// Chooses the dirt.
	/// </summary>
	private void OnChooseDirt ()
	{
		// Dirt uses the second ground option, so listGroundOption must have at least two entries
		// when dirt is chosen.
		if(battleTrackOnChoose.listDistanceDirtOption.Count > 0)
		{
			groundOnChooseID = 2;
			groundOnChoose = battleRaceOptionData.listGroundOption[1].value;
			if(offGrassBG != null)
			{
				offGrassBG.SetActive(true);
				offDirtBG.SetActive(false);
			}
			distanceOnChoose = battleTrackOnChoose.defaultDistanceDirt;
			lblDistanceTitle.text = distanceOnChoose + "m";
		}
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide ()
	{
		// Destroy is deferred, so the rest of this method still runs after it. It returns to the
		// menu of the current mode and drops the "CreateBattle" entry from the back-button
		// handling.
		if(null != gameObject)
		{
			Destroy(gameObject);
		}
		if(BattleRaceManager.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.OFFICIAL_RACE)
		{
			BattleRaceTopView.Instance.BackToOfficialRaceMenu();
		}
		else
		{
			BattleRaceTopView.Instance.BackToFreeBattleMenu();
		}
		ScriptBackButtonManager.Remove("CreateBattle");
	}

	/// <summary>
	/// Chooses the track of the battle race.
	/// </summary>
	private void ChooseTrackOption ()
	{
		// The callback finds the picked entity with IndexOf, then repeats the default-ground logic
		// from ReceiveOptionCreateBattleRace. Because of that, changing the track resets the
		// distance to the new track's default. The ground follows the server's default, not the
		// player's last ground choice. For example, a player on dirt who switches to a track with
		// grass distances, while the default ground is grass, ends up on grass.
		var listCondition = battleRaceOptionData.listTrackOption.ConvertAll<System.Object>(ConvertBattleTrackToObject);
		ListOptionManager.Instance.SetListOption(listCondition,(System.Object choose)=>{
			var listTrackOption = battleRaceOptionData.listTrackOption;
			var index = listTrackOption.IndexOf((BattleRaceTrackOptionEntity)choose);
			chooseTrackID = listTrackOption[index].key;
			lblTrackTitle.text = listTrackOption[index].value;
			battleTrackOnChoose = (BattleRaceTrackOptionEntity)choose;
			bool isHorseRaceOnTrack = battleTrackOnChoose.listDistanceGrassOption.Count == 0 && battleTrackOnChoose.listDistanceDirtOption.Count == 0;
			if(!isHorseRaceOnTrack)
			{
				bool isGrassNextChoose = battleRaceOptionData.defaultGroundIndex == battleRaceOptionData.listGroundOption[0].key;
				distanceOnChoose = isGrassNextChoose ? battleTrackOnChoose.defaultDistanceGrass : battleTrackOnChoose.defaultDistanceDirt;
				lblDistanceTitle.text = distanceOnChoose + "m";
				if((isGrassNextChoose && battleTrackOnChoose.listDistanceGrassOption.Count > 0) || battleTrackOnChoose.listDistanceDirtOption.Count == 0)
				{
					OnChooseGrass();
				}
				else
				{
					OnChooseDirt();
				}
			}
			// Only disableGrassBG is null-checked, so disableDirtBG must be assigned whenever
			// disableGrassBG is.
			if(disableGrassBG != null)
			{
				disableGrassBG.SetActive(battleTrackOnChoose.listDistanceGrassOption.Count == 0);
				disableDirtBG.SetActive(battleTrackOnChoose.listDistanceDirtOption.Count == 0);
			}
		},ListOptionManager.CHOOSE_KIND.TRACK);
	}

	/// <summary>
	/// Chooses the distance of the battle race on the chosen ground.
	/// </summary>
	private void ChooseDistanceOption ()
	{
		// The list stays empty when no track is chosen. For example, picking the boxed value 1600
		// turns it into the string "1600", parses it to 1600 and shows "1600m".
		var listCondition = new List<System.Object>();
		if(battleTrackOnChoose != null)
		{
			if(groundOnChooseID == 1)
			{
				listCondition = battleTrackOnChoose.listDistanceGrassOption.ConvertAll<System.Object>(ConvertIntToObject);
			}
			else
			{
				listCondition = battleTrackOnChoose.listDistanceDirtOption.ConvertAll<System.Object>(ConvertIntToObject);
			}
		}
		ListOptionManager.Instance.SetListOption(listCondition,(System.Object choose)=>{
			distanceOnChoose = int.Parse(choose.ToString());
			lblDistanceTitle.text = choose + "m";
		},ListOptionManager.CHOOSE_KIND.DISTANCE);
	}

	/// <summary>
	/// Flips the flag, shows the "on" background only while the flag is true, swaps the tick sprite
	/// and resizes it to the new sprite's native size with MakePixelPerfect.
	/// </summary>
	private void ChooseCanJoinMultiHorseSave ()
	{
		canJoinMultiHorse = !canJoinMultiHorse;
		canJoinMultiBGOnObj.SetActive(canJoinMultiHorse);
		if(canJoinMultiHorse)
		{
			canJoinMultiTickBGSprite.spriteName = ACTIVE_CHECKBOX_BG;
		}
		else
		{
			canJoinMultiTickBGSprite.spriteName = DEACTIVE_CHECKBOX_BG;
		}
		canJoinMultiTickBGSprite.MakePixelPerfect();
	}

	/// <summary>
	/// The key goes into the create request, and the text goes into the confirmation summary.
	/// </summary>
	private void ChooseSexLimit ()
	{
		var listCondition = battleRaceOptionData.listSexLimitOption.ConvertAll<System.Object>(ConvertBattleConditionToObject);
		ListOptionManager.Instance.SetListOption(listCondition,(System.Object choose)=>{
			var listSexOption = battleRaceOptionData.listSexLimitOption;
			var index = listSexOption.IndexOf((BattleRaceConditionOptionEntity)choose);
			chooseSexLimitID = listSexOption[index].key;
			lblSexLimitTitle.text = listSexOption[index].value;
			sexLimitOnChoose = listSexOption[index].value;
		},ListOptionManager.CHOOSE_KIND.SEX_LIMIT);
	}

    private void ChooseRankLimit()
    {
        var listCondition = battleRaceOptionData.listRankLimitOption.ConvertAll<System.Object>(ConvertBattleConditionToObject);
        ListOptionManager.Instance.SetListOption(listCondition,(System.Object choose)=>{
            var listRankOption = battleRaceOptionData.listRankLimitOption;
            var index = listRankOption.IndexOf((BattleRaceConditionOptionEntity)choose);
            chooseRankLimitId = listRankOption[index].key;
            if (lblRankTitle != null)
            {
                lblRankTitle.text = listRankOption[index].value;
            }
            rankLimitOnChoose = listRankOption[index].value;
        },ListOptionManager.CHOOSE_KIND.RANK_LIMIT);
    }

	/// <summary>
	/// Chooses the age condition.
	/// </summary>
	private void ChooseAgeLimitOption ()
	{
		var listCondition = battleRaceOptionData.listAgeLimitOption.ConvertAll<System.Object>(ConvertBattleConditionToObject);
		ListOptionManager.Instance.SetListOption(listCondition,(System.Object choose)=>{
			var listAgeCondition = battleRaceOptionData.listAgeLimitOption;
			var index = listAgeCondition.IndexOf((BattleRaceConditionOptionEntity)choose);
			chooseAgeID = listAgeCondition[index].key;
			lblAgeTitle.text = listAgeCondition[index].value;
			ageConditionOnChoose = listAgeCondition[index].value;
		},ListOptionManager.CHOOSE_KIND.AGE);
	}
	
	/// <summary>
	/// Chooses the battle start time condition.
	/// </summary>
	private void ChooseBattleStartTimeCondition ()
	{
		var listCondition = battleRaceOptionData.listRunStartTimeOption.ConvertAll<System.Object>(ConvertBattleConditionToObject);
		ListOptionManager.Instance.SetListOption(listCondition,(System.Object choose)=>{
			var listStartTimeCondition = battleRaceOptionData.listRunStartTimeOption;
			var index = listStartTimeCondition.IndexOf((BattleRaceConditionOptionEntity)choose);
			chooseBattleTimeStartID = listStartTimeCondition[index].key;
			battleTimeStart = listStartTimeCondition[index].value;
			lblStartTimeTitle.text = battleTimeStart;
		},ListOptionManager.CHOOSE_KIND.START_TIME);
	}
	
	/// <summary>
	/// Creates the battle.
	/// </summary>
	private void CreateBattle ()
	{
		// Stores the typed name and passes it to BattleRaceManager for checking. The flow carries
		// on through the public ContinueCreateBattleFlow.
		raceName = raceNameInput.value;
		BattleRaceManager.Instance.CheckValidBattleRaceName(raceName);
	}

	/// <summary>
	/// When the owner's horse is to join, a horse list filtered by age, sex and the multi-horse
	/// flag is opened. The Receive…Horse methods then take the chosen horses and move on to
	/// confirmation. Otherwise the horse list is cleared and the player is asked to confirm a race
	/// with no horse, which leads straight to confirmation.
	/// </summary>
	public void ContinueCreateBattleFlow()
	{
		if(ownerHorseJoinBattleRace)
		{
			ShowListHorseSaveData();
		}
		else
		{
			listHorseJoinBattleRace.Clear();
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
			                               TextDefine.MESSAGE_CONFIRM_CREATE_BATTLE_RACE_WITH_NO_HORSE,
			                               null,
			                               ()=>{
				ShowConfirmCreateBattle();
				MessageBoxCommon.Instance.Hide();
			},
			null
			,DataManager.defaultCharacterBattleRaceUrl,null,MessageBoxCommon.MessagePos.MIDDLE);
		}
	}

	/// <summary>
	/// Hides the editing panel and passes the display texts, rather than the keys, to the
	/// confirmation panel. It reads battleTrackOnChoose.value, so a track must already be chosen.
	/// </summary>
	private void ShowConfirmCreateBattle ()
	{
		confirmCreateBattleRaceObj.gameObject.SetActive(true);
		ShowBattleRaceInfoCreate(false);
		confirmCreateBattleRaceObj.SetBattleRaceInfo(raceName,distanceOnChoose,
		                                             groundOnChoose,battleTimeStart,
		                                             publicBattleRace,ownerHorseJoinBattleRace,
		                                             listHorseJoinBattleRace,ageConditionOnChoose,
		                                             battleTrackOnChoose.value,sexLimitOnChoose,
		                                             canJoinMultiHorse,costOfficialRace,remainCreateRace);
		stepCreateBattleRaceHeader.spriteName = STEP_CONFIRM_CREATE_RACE;
	}

	/// <summary>
	/// Passing true returns to the edit step and resets the header. Passing false only hides the
	/// editing parts and leaves the header as it is.
	/// </summary>
	public void ShowBattleRaceInfoCreate (bool isActive)
	{
		createBattleBtn.gameObject.SetActive(isActive);
		battleRaceInfoCreateObj.SetActive(isActive);
		panelOfScrollBarObj.SetActive(isActive);
		if(isActive)
		{
			stepCreateBattleRaceHeader.spriteName = STEP_CREATE_RACE;
		}
	}

	/// <summary>
	/// Shows the list horse save.
	/// </summary>
	private void ShowListHorseSaveData ()
	{
		ListCardHorseObjectManager.Instance.GetListHorseSaveByAgeCondtion(chooseAgeID,chooseSexLimitID,canJoinMultiHorse,null);
	}
	
	/// <summary>
	/// A single chosen horse replaces the whole list with that one entry.
	/// </summary>
	public void ReceiveHorseJoinBattleData (HorseEntity horseJoinData)
	{
		listHorseJoinBattleRace.Clear();
		horseJoinBattleRace = horseJoinData;
		listHorseJoinBattleRace.Add(horseJoinBattleRace);
		ListCardHorseObjectManager.Instance.Show(false);
		ShowConfirmCreateBattle();
	}
	
	public void ReceiveListHorseJoinBattleData (List<HorseEntity> listHorseJoinData)
	{
		// The list is copied, so later changes to the caller's list do not affect the request.
		listHorseJoinBattleRace = new List<HorseEntity>(listHorseJoinData);
		ListCardHorseObjectManager.Instance.Show(false);
		ShowConfirmCreateBattle();
	}

	public void CreateBattleWithInfo()
	{
		// The two flags become enum ints for the request. For example, a public race allowing
		// multiple horses is sent as TYPE.PUBLIC and MULTI_HORSE.
		int publicRace = (publicBattleRace)?(int)BattleRaceItemEntity.TYPE.PUBLIC:(int)BattleRaceItemEntity.TYPE.PRIVATE;
		int multiTypeRace = (canJoinMultiHorse)?(int)BattleRaceItemEntity.TYPE_MULTI_HORSE.MULTI_HORSE:(int)BattleRaceItemEntity.TYPE_MULTI_HORSE.SINGLE_HORSE;
		
		List<int> listHorseID = new List<int>();
		// Collects the horse ids; for example, horses with ids 5 and 9 give [5, 9], and an empty
		// or null list gives an empty id list.
		if(listHorseJoinBattleRace != null && listHorseJoinBattleRace.Count > 0)
		{
			foreach (HorseEntity horse in listHorseJoinBattleRace) {
				listHorseID.Add(horse.id);
			}
		}

		// Official races that cost something ask for confirmation with the cost first. The first
		// callback only closes the box, while the second closes it and sends the request. In every
		// other case the request is sent at once. The header switches to the success step as soon
		// as the request is sent, not when a response comes back.
		if (battleRaceOptionData.cost > 0 && BattleRaceManager.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.OFFICIAL_RACE)
		{
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
			                               String.Format(TextDefine.MESSAGE_CONFIRM_CREATE_OFFICIAL_RACE, battleRaceOptionData.cost),
			                               ()=>{
												MessageBoxCommon.Instance.Hide();
											},
											()=>{
												MessageBoxCommon.Instance.Hide();
												BattleRaceManager.Instance.CreateBattleRaceWithOption(raceName,distanceOnChoose,
												                                                      groundOnChooseID,chooseAgeID,
												                                                      chooseBattleTimeStartID,publicRace,
												                                                      listHorseID,battleTrackOnChoose.key,
												                                                      chooseSexLimitID,multiTypeRace, chooseRankLimitId);
												stepCreateBattleRaceHeader.spriteName = STEP_CREATE_RACE_SUCCESS;
											},
											null);
		}
		else
		{
			BattleRaceManager.Instance.CreateBattleRaceWithOption(raceName,distanceOnChoose,
			                                                      groundOnChooseID,chooseAgeID,
			                                                      chooseBattleTimeStartID,publicRace,
			                                                      listHorseID,battleTrackOnChoose.key,
			                                                      chooseSexLimitID,multiTypeRace, chooseRankLimitId);
			stepCreateBattleRaceHeader.spriteName = STEP_CREATE_RACE_SUCCESS;
		}
	}
	
	/// <summary>
	/// Flips the public flag and updates the "on" background and the tick sprite the same way as
	/// the multi-horse toggle.
	/// </summary>
	private void SetPublicBattleRace ()
	{
		publicBattleRace = !publicBattleRace;
		publicBattleRaceBGOnObj.SetActive(publicBattleRace);
		if(publicBattleRace)
		{
			publicBattleRaceTickBGSprite.spriteName = ACTIVE_CHECKBOX_BG;
		}
		else
		{
			publicBattleRaceTickBGSprite.spriteName = DEACTIVE_CHECKBOX_BG;
		}
		publicBattleRaceTickBGSprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// Flipping this also clears the single chosen horse. listHorseJoinBattleRace itself is only
	/// reset the next time the flow reaches the horse step.
	/// </summary>
	private void SetJoinOwnerHorseIntoBattleRace ()
	{
		ownerHorseJoinBattleRace = !ownerHorseJoinBattleRace;
		ownerHorseJoinBGOnObj.SetActive(ownerHorseJoinBattleRace);
		horseJoinBattleRace = null;
		if(ownerHorseJoinBattleRace)
		{
			ownerHorseJoinTickBGSprite.spriteName = ACTIVE_CHECKBOX_BG;
		}
		else
		{
			ownerHorseJoinTickBGSprite.spriteName = DEACTIVE_CHECKBOX_BG;
		}
		ownerHorseJoinTickBGSprite.MakePixelPerfect();
	}
	
	public void DestroyAllChildInScrollViewShowListHorseConfirm ()
	{
		// Clears the confirmation panel's horse list only while that panel is active.
		if(confirmCreateBattleRaceObj.gameObject.activeSelf)
		{
			confirmCreateBattleRaceObj.DestroyAllChildInScrollViewOfListHorseSave();
		}
	}
	
	public void UpdateUserStatus ()
	{
		ModuleHandler.API.User.GetUserStatus(new DelegateHttpCallback(OnGetUserStatus));
	}
	
	/// <summary>
	/// On success the new user entity replaces loginUserInfo, with the current token copied onto it
	/// first so that the token is kept. On any error code nothing changes.
	/// </summary>
	private void OnGetUserStatus (string errorCode,string errorMessage,DataRow data)
	{
		if(string.IsNullOrEmpty(errorCode))
		{
			UserEntity result = (UserEntity) data;
			result.token = DataManager.loginUserInfo.token;
			DataManager.loginUserInfo = result;
		}
	}
}
