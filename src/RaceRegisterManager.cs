/*
 * Runs the race-registration screen for the selected horse in steps: the recommended race list,
 * then race detail, then the jockey list, then a confirm window. Start records the scroll views'
 * starting positions and asks for page one of recommended races, whose callback fills a grid with
 * week titles and race bars. GetJockeyData and ShowRegisterWindow move the screen forward, and the
 * register button sends the registration, then a confirm call, then loads the Stables scene. The
 * onCase field holds the current step: ChangeWindow shows the panels for it, and
 * BackToBeforeAction steps it back, adding the "RaceReg" back handler again wherever the screen
 * stays open. While the tutorial is unfinished, lists are cut down to their first entry and
 * tutorial steps are triggered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceRegisterManager : MonoBehaviour {
	/// <summary>
	/// ShowMoreJockey moves this many jockeys from the head of listJockey to the end of the rebuilt
	/// grid.
	/// </summary>
	private const int NUMBER_OF_SHOW_LIST_JOCKEY_FREE = 3;
	private const int NUMBER_OF_MONTH_SHOW_RACES_IN_ONE_PAGE = 2;

	private const string CURRENT_WEEK_WITH_TAIL = "今週)";

	public static RaceRegisterManager Instance;

	/// <summary>
	/// Back navigation walks these steps in reverse: SHOW_REGISTER to SHOW_JOCKEY to
	/// SHOW_RACE_DETAIL to SHOW_RACE, and back from SHOW_RACE leaves the scene.
	/// </summary>
	enum ONCASE
	{
		SHOW_RACE = 0,
		SHOW_RACE_DETAIL = 1,
		SHOW_JOCKEY = 2,
		SHOW_REGISTER = 3,
	};

	[SerializeField]
	private GameObject listRaceObj;

	[SerializeField]
	private GameObject horseObj;

	[SerializeField]
	private GameObject raceAndJockeyObj;

	[SerializeField]
	private GameObject scrollViewOfListRaceObj;

	[SerializeField]
	private GameObject scrollViewOfListJockeyObj;

	[SerializeField]
	private GameObject raceRegisterWindowObj;

	[SerializeField]
	private GameObject raceOnChooseObj;

	[SerializeField]
	private GameObject jockeyOnChooseObj;

	[SerializeField]
	private GUIButton backBtn;
	[SerializeField]
	private GUIButton recommendBtn;
	[SerializeField]
	private GUIButton showMoreInfoBtn;
	[SerializeField]
	private GUIButton registerBtn;

	[SerializeField]
	private GameObject panelShowSuccessful;

	[SerializeField]
	private UIGrid gridOfListRace;

	[SerializeField]
	private UIGrid gridOfListJockey;

	[SerializeField]
	private Transform leftArrow;

	[SerializeField]
	private Transform rightArrow;

	[SerializeField]
	private UILabel lblPageDetail;

	[SerializeField]
	private GameObject pageObj;

	[SerializeField]
	private GUIButton showMoreJockeyBtn;

	[SerializeField]
	private RaceJoinDetailManager RaceDetail;
	[SerializeField]
	private GameObject raceSuperRecommendObj;
	[SerializeField]
	private GameObject titleWeekSuperRecommendObj;
	[SerializeField]
	private UILabel lblValueHire;
	[SerializeField]
	private UILabel lblValueUnit;
	[SerializeField]
	private UILabel lblHeader;
	[SerializeField]
	private UILabel lblFooter;
	[SerializeField]
	private GameObject lblAttention;
	[SerializeField]
	private GameObject weekTitleObject;
	[SerializeField]
	private GameObject raceDetailWindowObject;
	[SerializeField]
	private GameObject raceInformationWindowObject;
	[SerializeField]
	private GameObject raceInfoBarObject;
	[SerializeField]
	private GameObject boardRecommendObject;
	[SerializeField]
	private GameObject boardJockeyObject;
	[SerializeField]
	private GameObject boardRegistObject;
	[SerializeField]
	private GameObject boardBgObject;
	[SerializeField]
	private GameObject registerBtnOnRaceDetail;
	[SerializeField]
	private GameObject registeredRaceInfo;

	/// <summary>
	/// Current step, read by ChangeWindow, BackToBeforeAction, ShowMoreInfoButtonPress and
	/// FocusRecommendButtonPress to decide what they act on.
	/// </summary>
	ONCASE onCase;

	/// <summary>
	/// Stays 0 when no horse is selected at Start, and is sent with the recommend, jockey and
	/// register requests.
	/// </summary>
	int horseID = 0;

	/// <summary>
	/// GetData sets this to 1, and GetSuperRaceRecommnedData picks its callback from the page
	/// number. totalPage is only shown in lblPageDetail.
	/// </summary>
	int pageOfListRaceRecommend;
    int totalPage = 0;

	List<JockeyEntity> listJockey = new List<JockeyEntity>();

	bool isConfirming = false;

	/// <summary>
	/// Captured in Start, before any list is built, so the list can later be scrolled back to its
	/// start by restoring both the panel position and its clip offset.
	/// </summary>
	Vector3  firstPosOfScrollViewOfListRace;
	Vector2 firstPosOfOffsetScrollViewOfListRace;
	Vector3 firstPosOfScrollViewOfListJockey;
	Vector2 firstPosOfOffsetScrollViewOfListJockey;
	/// <summary>
	/// GetJockeyData moves raceAndJockeyObj to this position, and back from the jockey step puts it
	/// at Vector3.zero again.
	/// </summary>
	Vector3 posOfRaceAndJockey = new Vector3(-1200f, 0f, 0f);

	RaceEntity raceOnChooseData;
	JockeyEntity jockeyOnChooseData;

	/// <summary>
	/// Stops a second registration request while one is pending. GetRaceRegisterWithJockeyInfo
	/// clears it on success and on error alike.
	/// </summary>
	bool isPressRegisterBtn = false;
	/// <summary>
	/// Set from the page-one response. Later pages append their racesInMonth to this object's list
	/// instead of replacing it.
	/// </summary>
	RaceRecommendEntity raceData;
	int currentMonth;
    int checkLoadPage = 0;
	// Use this for initialization
	void Start () {
		// Start saves the scroll positions before InitBegin and GetData. GetData reads
		// DataManager.selectedHorse.last_race, so a selected horse is expected by then.
		Instance = this;
		showMoreInfoBtn.gameObject.SetActive (false);

		firstPosOfScrollViewOfListRace = scrollViewOfListRaceObj.transform.localPosition;
		firstPosOfOffsetScrollViewOfListRace = scrollViewOfListRaceObj.GetComponent<UIPanel>().clipOffset;
		firstPosOfScrollViewOfListJockey = scrollViewOfListJockeyObj.transform.localPosition;
		firstPosOfOffsetScrollViewOfListJockey = scrollViewOfListJockeyObj.GetComponent<UIPanel>().clipOffset;

		if (DataManager.selectedHorse != null)
		{
			horseID = DataManager.selectedHorse.horse_id;
			horseObj.GetComponent<HorseInfoItemManager>().SetHorseData(DataManager.selectedHorse);
		}

		InitBegin ();

		backBtn.onClick = BackToBeforeAction;
		registerBtn.onClick = OnRegisterRace;

		GetData ();

		showMoreInfoBtn.onClick = ShowMoreInfoButtonPress;
		recommendBtn.onClick = FocusRecommendButtonPress;
		ScriptBackButtonManager.AddBackFunction("RaceReg", BackToBeforeAction);
		// After this, DataManager.selectedRace is only set on this screen by GetJockeyData, which
		// ShowRegisterWindow and its week title depend on.
		DataManager.selectedRace = null;

		RaceCampaignManager.Instance.SetData(new Vector3(250, 290, 0), true);
    }

    private void Update()
    {
    }


    private void SetListRaceToShow(int pCheckMonth)
    {
        // Months above 12 wrap into the next year's range, e.g. 14 becomes 2.
        int checkMonth = pCheckMonth;
        if (pCheckMonth > 12)
        {
            checkMonth = pCheckMonth - 12;
        }
		int monthToCheckExits = checkMonth + 1;

		// Copying into a new list lets the tutorial trim below drop months without shrinking
		// raceData.racesInMonth. The month entities are still shared, so the race trimming in
		// SetSuperRaceRecommendInfo does change raceData.
		List<RaceInMonthEntity> tempRacesInMonth = new List<RaceInMonthEntity>();
		for (int i = 0; i < raceData.racesInMonth.Count; i++)
		{
			RaceInMonthEntity data = raceData.racesInMonth[i];

			tempRacesInMonth.Add(data);
		}

		// Until the tutorial is COMPLETE, only the first month stays. For example, three months
		// become one.
		if (tempRacesInMonth.Count > 1 && TutorialControl.currentState < TutorialPharse.COMPLETE) {
			tempRacesInMonth.RemoveRange(1, tempRacesInMonth.Count - 1);
		}

		SetSuperRaceRecommendInfo (tempRacesInMonth);
    }

	private void GetData(){
		// Shows the horse's last race, then starts at page 1 so the reply goes to
		// GetSuperRaceRecommendInfo, which replaces raceData.
		registeredRaceInfo.SetActive (true);
		LastRaceOfHorseManager lastRace = registeredRaceInfo.GetComponent<LastRaceOfHorseManager>();
		lastRace.SetRaceInfo(DataManager.selectedHorse.last_race);

		pageOfListRaceRecommend = 1;
        checkLoadPage = 1;
        GetSuperRaceRecommnedData(pageOfListRaceRecommend);
    }

    void GetSuperRaceRecommnedData(int page) {
		boardRecommendObject.SetActive (true);
        // Starts the loading overlay. Both recommend callbacks end it with StartFadeOut and
        // StopProlong, whatever the outcome.
        AutoFade.Prolong();
        LoadingManager.Instance.StartProlong();
        // Page 1 replaces raceData and sets paging; any other page is appended to the races
        // already held.
        if (page == 1)
        {
            ModuleHandler.API.Race.SetSuperRaceRecommend(horseID, page, GetSuperRaceRecommendInfo);
        } else
        {
            ModuleHandler.API.Race.SetSuperRaceRecommend(horseID, page, GetSuperRaceRecommendInfoByPage);
        }
    }

	void InitBegin(){
		// Sets the first step and hides the register window and the more-jockeys button before any
		// data arrives.
		onCase = ONCASE.SHOW_RACE;
		listRaceObj.SetActive (true);
		raceRegisterWindowObj.SetActive (false);
		showMoreJockeyBtn.gameObject.SetActive (false);
	}

	public void GetJockeyData (RaceEntity pRaceData)
	{
		// A null race is ignored, so neither the step nor DataManager changes.
		if (pRaceData != null) {
			raceOnChooseData = pRaceData;
			DataManager.selectedRace = raceOnChooseData;
			DataManager.raceID = raceOnChooseData.id;		
			// onCase is set before FocusRecommendButtonPress, so it resets the jockey scroll view,
			// not the race list, and ChangeWindow then shows the jockey panels.
			onCase = ONCASE.SHOW_JOCKEY;
			FocusRecommendButtonPress();
			ChangeWindow();

			GetListJockeyData ();
			raceInfoBarObject.GetComponent<RaceInfoBarManager>().SetRaceData(pRaceData);
			raceAndJockeyObj.transform.localPosition = posOfRaceAndJockey;

			ScriptBackButtonManager.AddBackFunction("RaceReg", BackToBeforeAction);
		}
	}

	public void ShowRegisterWindow(JockeyEntity pJockeyData, int numInGrid)
	{
		
		// Expects DataManager.selectedRace to have been set by GetJockeyData. The race bar and the
		// week title below both read it.
		onCase = ONCASE.SHOW_REGISTER;
		jockeyOnChooseData = pJockeyData;
		jockeyOnChooseObj.GetComponent<JockeyObjectManager> ().SetData (jockeyOnChooseData, numInGrid);
		raceOnChooseObj.GetComponent<RaceInfoBarManager>().isOnRaceRegisterWindow = true;
		raceOnChooseObj.GetComponent<RaceInfoBarManager>().SetRaceData(DataManager.selectedRace);
		raceAndJockeyObj.SetActive (false);
		boardJockeyObject.SetActive (false);
		boardRegistObject.SetActive (true);

		// A paid jockey shows a ticket cost when ticket_having > 0 and otherwise a currency price.
		// For example, ticket_having 2 and ticket_number 1 show "1" with the ticket unit, while
		// ticket_having 0 and price 300 show "300" with the currency unit.
		if(!pJockeyData.is_free)
		{
			lblValueHire.text = pJockeyData.ticket_having > 0 ? pJockeyData.ticket_number.ToString (): pJockeyData.price.ToString ();
			lblValueUnit.text = pJockeyData.ticket_having > 0 ? TextDefine.LABEL_UNIT_TICKET : TextDefine.LABEL_CURRENCY_MAI;	
			lblHeader.text = pJockeyData.ticket_having > 0 ? pJockeyData.ticket_name + TextDefine.LABLE_PREFIX : DataManager.loginUserInfo.userStatus.point_unit;
			lblFooter.text = TextDefine.TEXT_CHARGE_FOOTER;
			lblAttention.SetActive(true);
		}
		else
		{
			// A free jockey shows only the free text, with every other cost label blanked and the
			// attention label hidden.
			lblValueHire.text = TextDefine.TEXT_FREE;
			lblValueUnit.text = string.Empty;
			lblHeader.text = string.Empty;
			lblFooter.text = string.Empty;
			lblAttention.SetActive(false);
		}
		raceRegisterWindowObj.SetActive (true);
		RaceCampaignManager.Instance.SetEnable(false);

		// Moves the tutorial from jockey choice to the confirm step.
		if(TutorialControl.currentState == TutorialPharse.CHOOSE_JOKEY)
		{
			TutorialControl.Instance.ShowTutorial(TutorialPharse.CONFIRM_REGISTER);
		}
		ScriptBackButtonManager.AddBackFunction("RaceReg", BackToBeforeAction);

		WeekTitleInListRaceManager weekTitle = weekTitleObject.GetComponent<WeekTitleInListRaceManager> ();
		weekTitle.remainWeek = DataManager.selectedRace.change_week;
		weekTitle.SetData (DataManager.selectedRace.week,DataManager.selectedRace.month,DataManager.selectedRace.weatherKind,DataManager.selectedRace.weather,true);
	}

	void ChangeWindow()
	{
		// Each case sets only the objects it lists. Any object a case leaves out keeps its
		// previous active state.
		switch (onCase) {
		case ONCASE.SHOW_RACE:
			showMoreInfoBtn.gameObject.SetActive(false);
			horseObj.SetActive(true);
			raceAndJockeyObj.SetActive(true);
			raceInformationWindowObject.SetActive(false);
			boardBgObject.SetActive(true);
			boardRecommendObject.SetActive(true);
			break;
		case ONCASE.SHOW_RACE_DETAIL:
			showMoreInfoBtn.gameObject.SetActive(false);
			showMoreInfoBtn.SetActive(false);
			horseObj.SetActive(false);
			raceAndJockeyObj.SetActive(false);
			raceInformationWindowObject.SetActive(true);
			boardBgObject.SetActive(false);
			boardRecommendObject.SetActive(false);
			boardJockeyObject.SetActive(false);
			break;
		case ONCASE.SHOW_JOCKEY:
			showMoreInfoBtn.gameObject.SetActive(true);
			showMoreInfoBtn.SetActive(true);
			horseObj.SetActive(true);
			raceAndJockeyObj.SetActive(true);
			raceRegisterWindowObj.SetActive(false);
			RaceCampaignManager.Instance.SetEnable(true);
			raceInformationWindowObject.SetActive(false);
			boardBgObject.SetActive(true);
			boardJockeyObject.SetActive(true);
			boardRegistObject.SetActive(false);
			break;
		case ONCASE.SHOW_REGISTER:
			raceAndJockeyObj.SetActive(false);
			raceRegisterWindowObj.SetActive(true);
			RaceCampaignManager.Instance.SetEnable(true);
			boardJockeyObject.SetActive(false);
			boardRegistObject.SetActive(true);
			break;
		}
	}

	void BackToBeforeAction()
	{
		// The handler is removed first. Every step that stays on this screen adds it back, and
		// SHOW_RACE leaves the scene, so only one "RaceReg" entry exists at a time.
		ScriptBackButtonManager.Remove ("RaceReg");
		switch (onCase) {
		case ONCASE.SHOW_RACE:	
			ChangeToStable();
			break;
		case ONCASE.SHOW_RACE_DETAIL:
			onCase = ONCASE.SHOW_RACE;
			break;
		case ONCASE.SHOW_JOCKEY:
			showMoreInfoBtn.gameObject.SetActive(false);
			raceAndJockeyObj.transform.localPosition = Vector3.zero;
			// The more-jockeys button is moved out of the jockey grid before the grid's children
			// are cleared, so it is kept out of that clearing.
			showMoreJockeyBtn.transform.parent = scrollViewOfListJockeyObj.transform;
			Utils.DestroyAllChilren(gridOfListJockey.transform);
			onCase = ONCASE.SHOW_RACE_DETAIL;
			ScriptBackButtonManager.AddBackFunction("RaceReg", BackToBeforeAction);
			break;
		case ONCASE.SHOW_REGISTER:
			onCase = ONCASE.SHOW_JOCKEY;
			// Leaving the confirm window resets the chosen-jockey icon and tells the race bar it
			// is no longer in the register window.
			jockeyOnChooseObj.GetComponent<JockeyObjectManager>().SetDefaultJockeyIcon();
			raceOnChooseObj.GetComponent<RaceInfoBarManager>().isOnRaceRegisterWindow = false;
			ScriptBackButtonManager.AddBackFunction("RaceReg", BackToBeforeAction);
			break;
		}
		ChangeWindow();
	}

	void OnRegisterRace(){
		// The flag is set after RegisterRace starts the request. The request's callback clears it
		// again, so only one registration is in flight.
		if(!isPressRegisterBtn){
			RegisterRace ();
			isPressRegisterBtn = true;
		}
	}

	IEnumerator ShowSuccessful(string confirm_key){
		panelShowSuccessful.SetActive (true);
		// Slides the success panel to local x = 0 over 1 second and sends the confirm call at the
		// same time.
		iTween.MoveTo(panelShowSuccessful, iTween.Hash("x", 0, "islocal", true, "time", 1, "looptype", "none","easetype", "spring"));
		ConfirmAction (confirm_key);
		// After 2 seconds, the tutorial advances if it is at the confirm step. Otherwise
		// ChangeToStables loads Stables 1 second later, about 3 seconds after success.
		yield return new WaitForSeconds(2f);
		if( TutorialControl.currentState == TutorialPharse.CONFIRM_REGISTER)
		{
			TutorialControl.Instance.NextStep();
		} else {
			StartCoroutine(ChangeToStables());
		}
		SoundList.playSe (SoundList.Se.VOICE_HORSE_RACE_REGISTER, false);
	}

	void ChangeToStable(){
		ScriptLongLoadingManager.Instance.LoadSceneQuick("Stables");
	}

	void GetSuperRaceRecommendInfo(string errorCode, string errorMessage, DataRow data){
		// Goes on if there is no error code or if data came back anyway. A null result only logs,
		// but the overlay is still ended below.
		if (string.IsNullOrEmpty (errorCode) || data != null) {
			raceData = (RaceRecommendEntity)data;
			if(raceData == null)
			{
				Debug.Log("this month have no data, please swipe to change month!");
			}
			else
			{
			// A month with races sets a fixed totalPage of 6 and shows page text such as "1 / 6".
			// An empty result sets currentMonth to 0, shows the no-data label, hides both arrows
			// and clears the race grid.
			if(raceData.racesInMonth.Count > 0)
			{
                currentMonth = raceData.month;
                totalPage = 6;
                lblPageDetail.text = pageOfListRaceRecommend + " / " + totalPage;
                rightArrow.gameObject.SetActive(true);
            }
            else
            {
                currentMonth = 0;
                totalPage = 0;
                lblPageDetail.text = TextDefine.LABEL_NO_DATA;
                rightArrow.gameObject.SetActive(false);
                leftArrow.gameObject.SetActive(false);
            }
            if (currentMonth != 0)
			{
				if(raceData.superRaceRecommend != null)
				{
					// The super-recommended block shows only the first race in
					// superRaceRecommend.races, plus its own week title.
					if(raceData.superRaceRecommend.races.Count > 0){
						raceSuperRecommendObj.GetComponent<RaceInfoBarManager>().SetRaceData(raceData.superRaceRecommend.races[0]);
						WeekTitleInListRaceManager weekTitle = titleWeekSuperRecommendObj.GetComponent<WeekTitleInListRaceManager>();
						int weatherKind = raceData.superRaceRecommend.weathKind;
						weekTitle.remainWeek = raceData.superRaceRecommend.change_week;
						weekTitle.SetData(raceData.superRaceRecommend.week, raceData.superRaceRecommend.month, weatherKind, raceData.superRaceRecommend.weather, raceData.superRaceRecommend.is_weather);
						weekTitle.Display();
						titleWeekSuperRecommendObj.gameObject.SetActive(true);
						raceSuperRecommendObj.gameObject.SetActive(true);

						// ButtonNameCustom is optional on this object. When present, it is named
						// from the race item prefix plus that first race's id.
						if (raceSuperRecommendObj.GetComponent<ButtonNameCustom>() != null)
						{
							raceSuperRecommendObj.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.raceItem + raceData.superRaceRecommend.races[0].id);
						}
					}
				}

				SetListRaceToShow(currentMonth);
			} else { // currentMonth = 0
				Debug.Log("Check no race");
				Utils.DestroyAllChilren(gridOfListRace.transform);
			}
			}
		} else {
			Debug.Log ("Error: " + errorCode);
		}

		AutoFade.StartFadeOut();
		LoadingManager.Instance.StopProlong();
	}

	void GetSuperRaceRecommendInfoByPage(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode) || data != null)
		{
			// The new page's months are appended to raceData, and the whole list is rebuilt from
			// all pages held. A null page leaves the grid as it was.
			RaceRecommendEntity tmpRaceData = (RaceRecommendEntity)data;

			if(tmpRaceData != null)
			{
				if(tmpRaceData.racesInMonth.Count > 0)
				{
					raceData.racesInMonth.AddRange(tmpRaceData.racesInMonth);
				}
                if (currentMonth != 0)
                {
                    SetListRaceToShow(currentMonth);
                }
                else
                { // currentMonth = 0
                    Utils.DestroyAllChilren(gridOfListRace.transform);
                }
            }
		}
		else
		{
			Debug.Log("Error: " + errorCode);
		}
		AutoFade.StartFadeOut();
		LoadingManager.Instance.StopProlong();
	}

	void SetSuperRaceRecommendInfo(List<RaceInMonthEntity> raceInMonth){

		// Rebuilds the grid from scratch and resets the scroll view to its saved start, so the
		// view returns to the top after each load.
		Utils.DestroyAllChilren (gridOfListRace.transform);
		scrollViewOfListRaceObj.transform.localPosition = firstPosOfScrollViewOfListRace;
		scrollViewOfListRaceObj.GetComponent<UIPanel> ().clipOffset = firstPosOfOffsetScrollViewOfListRace;
		for (int i = 0; i < raceInMonth.Count; i++) {
			RaceInMonthEntity raceData = raceInMonth[i];
			
			// Each month adds a week-title prefab first, followed by its race bars, so the grid
			// alternates titles and races after Reposition.
			GameObject weekTitleObj = (GameObject)Object.Instantiate(ResourcesManager.Load("Prefabs/WeekTitleInListRace Object", true));
			weekTitleObj.transform.name += i;
			WeekTitleInListRaceManager weekTitle = weekTitleObj.GetComponent<WeekTitleInListRaceManager>();
			int weatherKind = raceData.weathKind;
			weekTitle.remainWeek = raceData.change_week;
			weekTitle.SetData(raceData.week, raceData.month, weatherKind, raceData.weather, raceData.is_weather);
			weekTitle.Display();
			gridOfListRace.GetComponent<UIGrid>().AddChild(weekTitle.transform);
			weekTitle.transform.localScale = Vector3.one;

			// During the tutorial each month keeps only its first race. This changes the shared
			// month entity, so raceData is trimmed too.
			if(raceInMonth[i].races.Count > 1 && TutorialControl.currentState < TutorialPharse.COMPLETE){
				raceInMonth[i].races.RemoveRange(1, raceInMonth[i].races.Count - 1);
			}

			if(raceInMonth[i].races.Count > 0)
			{
				for (int j = 0; j < raceInMonth[i].races.Count; j++)
				{
					RaceEntity data = raceInMonth[i].races[j];

					// Race bars are copies of the raceInfoBarObject template. A month with no
					// races gets one bar that shows the no-race state.
					GameObject raceInfoBarObj = (GameObject)Object.Instantiate(raceInfoBarObject);
					raceInfoBarObj.transform.name += i;
					raceInfoBarObj.transform.parent = gridOfListRace.transform;
					RaceInfoBarManager raceInfoBar = raceInfoBarObj.GetComponent<RaceInfoBarManager>();
					raceInfoBar.SetRaceData(data);
					raceInfoBarObj.transform.localScale = Vector3.one;
				}
			} else {
				GameObject raceInfoBarObj = (GameObject)Object.Instantiate(raceInfoBarObject);
				raceInfoBarObj.transform.name += i;
				raceInfoBarObj.transform.parent = gridOfListRace.transform;
				raceInfoBarObj.transform.localScale = Vector3.one;
				RaceInfoBarManager raceInfoBar = raceInfoBarObj.GetComponent<RaceInfoBarManager>();
				raceInfoBar.ShowHaveNoRace();
			}
		}
		gridOfListRace.GetComponent<UIGrid>().Reposition();
		Utils.CreateBoundList( gridOfListRace.gameObject);
		// In the race-register tutorial step, shows the tutorial button once the list exists.
		if( TutorialControl.currentState == TutorialPharse.RACE_REGISTER)
		{
			TutorialButton.Instance(ButtonID.RACE_REGISTER).Show();
		}
	}

	void GetListJockeyData(){
		// Starts the loading overlay. GetListJockeyInfo or SetListJockeyInfo ends it through
		// HideLoading.
		AutoFade.Prolong();
		LoadingManager.Instance.StartProlong();
		ModuleHandler.API.Race.SetListJockey(horseID, GetListJockeyInfo);
	}

	/// <summary>
	/// On error or null data the loading overlay is ended here through HideLoading; otherwise
	/// SetListJockeyInfo ends it.
	/// </summary>
	void GetListJockeyInfo(string errorCode, string errorMessage, List<JockeyEntity> data){
		if (string.IsNullOrEmpty (errorCode)) {
			if(data != null){
				SetListJockeyInfo(data);
			} else {
				Debug.Log ("Haven't jockey data");
				StartCoroutine(HideLoading());
			}
		} else {
			Debug.Log ("Error: " + errorCode);
			StartCoroutine(HideLoading());
		}
	}

	void SetListJockeyInfo(List<JockeyEntity> pListJockey){
		// The more-jockeys button is moved out of the grid before the old jockey items are
		// cleared.
		showMoreJockeyBtn.transform.parent = scrollViewOfListJockeyObj.transform;
		Utils.DestroyAllChilren (gridOfListJockey.transform);

		listJockey = pListJockey;
		int numFree = 0;
		if(listJockey.Count >= NUMBER_OF_SHOW_LIST_JOCKEY_FREE)
		{
			numFree = NUMBER_OF_SHOW_LIST_JOCKEY_FREE;
		} else {
			numFree = listJockey.Count;
		}
		
		// One jockey prefab is made per entry, in list order, and each gets its list index as its
		// position in the grid.
		for(int i = 0; i < pListJockey.Count; i++)
		{
			JockeyEntity jokeyData = pListJockey[i];

			GameObject jockeyObj = (GameObject)Object.Instantiate(ResourcesManager.Load("Prefabs/RacesRegister/JockeyObject", true));
			jockeyObj.transform.name += i;
			jockeyObj.transform.parent = gridOfListJockey.transform;
			jockeyObj.transform.localScale = Vector3.one;
			JockeyObjectManager jockeyObjManager = jockeyObj.GetComponent<JockeyObjectManager>();
			jockeyObjManager.SetData(jokeyData, i);
		}

		gridOfListJockey.Reposition();
		Utils.CreateBoundList (gridOfListJockey.gameObject);
		// The tutorial moves from race registration to jockey choice once the jockeys are shown.
		if(TutorialControl.currentState == TutorialPharse.RACE_REGISTER)
		{
			TutorialControl.Instance.ShowTutorial(TutorialPharse.CHOOSE_JOKEY);
		}
		StartCoroutine(HideLoading());
	}

	IEnumerator HideLoading(){
		// Waits 0.1 seconds before ending the fade and the loading overlay.
		yield return new WaitForSeconds(0.1f);
		AutoFade.StartFadeOut();
		LoadingManager.Instance.StopProlong();
	}

	void ShowMoreJockey()
	{
		showMoreJockeyBtn.gameObject.SetActive (false);
		showMoreJockeyBtn.transform.parent = scrollViewOfListJockeyObj.transform;
		Utils.DestroyAllChilren (gridOfListJockey.transform);

		scrollViewOfListJockeyObj.transform.localPosition = firstPosOfScrollViewOfListJockey;
		scrollViewOfListJockeyObj.GetComponent<UIPanel> ().clipOffset = firstPosOfOffsetScrollViewOfListJockey;

		// Reorders the jockeys so those from index 3 onward come first and the first three come
		// last, with grid positions counted in the new order. For example, with 5 jockeys, items 3
		// and 4 get positions 0 and 1, and items 0, 1 and 2 get positions 2, 3 and 4. With 3 or
		// fewer jockeys, the grid is cleared and not refilled.
		if (listJockey.Count > NUMBER_OF_SHOW_LIST_JOCKEY_FREE) {
			for (int i = NUMBER_OF_SHOW_LIST_JOCKEY_FREE; i < listJockey.Count; i++) {
				JockeyEntity jokeyData = listJockey [i];
			
				GameObject jockeyObj = (GameObject)Object.Instantiate (ResourcesManager.Load ("Prefabs/RacesRegister/JockeyObject", true));
				jockeyObj.transform.name += i;
				jockeyObj.transform.parent = gridOfListJockey.transform;
				jockeyObj.transform.localScale = Vector3.one;
				JockeyObjectManager jockeyObjManager = jockeyObj.GetComponent<JockeyObjectManager> ();
				jockeyObjManager.SetData (jokeyData, i - NUMBER_OF_SHOW_LIST_JOCKEY_FREE);
			}

			int iTemp = listJockey.Count - NUMBER_OF_SHOW_LIST_JOCKEY_FREE;

			for (int i = 0; i < NUMBER_OF_SHOW_LIST_JOCKEY_FREE; i++) {
				JockeyEntity jokeyData = listJockey [i];
			
				GameObject jockeyObj = (GameObject)Object.Instantiate (ResourcesManager.Load ("Prefabs/RacesRegister/JockeyObject", true));
				jockeyObj.transform.name += i;
				jockeyObj.transform.parent = gridOfListJockey.transform;
				jockeyObj.transform.localScale = Vector3.one;
				JockeyObjectManager jockeyObjManager = jockeyObj.GetComponent<JockeyObjectManager> ();
				jockeyObjManager.SetData (jokeyData, i + iTemp);
			}

			gridOfListJockey.Reposition ();
			Utils.CreateBoundList (gridOfListJockey.gameObject);
		}
	}

	void RegisterRace()
	{
		// Uses the race set by GetJockeyData and the jockey set by ShowRegisterWindow, so both
		// steps must have run first.
		LoadingManager.SetCustomBlackness (0f);
		ModuleHandler.API.Race.SetRaceRegister(raceOnChooseData.id, horseID, jockeyOnChooseData.id, GetRaceRegisterWithJockeyInfo);
	}

	void GetRaceRegisterWithJockeyInfo(string errorCode, string errorMessage, DataRow data)
	{
		if(string.IsNullOrEmpty(errorCode))
		{
			// Check tutorial jockey register
			if(TutorialControl.currentState != TutorialPharse.COMPLETE)
			{
				AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_RACE_REGISTER, null);
				GAWrapper.SendToken(GAToken.token.TUTORIAL_RACE_REGISTER, null);
			}
			
			else if(jockeyOnChooseData.price > 0)
			{
				AdjustWrapper.SendToken(AdjustToken.token.JOCKEY, null);
				GAWrapper.SendToken(GAToken.token.JOCKEY, null);
			}
			RaceRegisterEntity raceRegisterData = (RaceRegisterEntity)data;
			// Back and register are disabled before the success sequence, which ends by loading
			// Stables or advancing the tutorial.
			backBtn.SetEnable(false);
			registerBtn.SetEnable(false);
			StartCoroutine(ShowSuccessful(raceRegisterData.confirm_key));
		} else {
			Debug.Log("Error: " + errorCode);
		}
		isPressRegisterBtn = false;
	}

	/// <summary>
	/// isConfirming lets only one confirm call be in progress at a time. It is reset when the call
	/// answers, on success and on failure alike.
	/// </summary>
	public void ConfirmAction(string confirm_key)	{
		// A call made while another is pending is dropped, not queued.
		if(!isConfirming){
			isConfirming = true;
			ModuleHandler.API.Horse.ConfirmAction(confirm_key, ConfirmActionInfo);
		}
	}
	
	void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data){
		// The flag is cleared before the result is checked, so a failed confirm allows a new
		// attempt.
		isConfirming = false;
		if(string.IsNullOrEmpty(errorCode)){
			Debug.Log("Successful");
		} else {
			Debug.Log ("Error : " + errorCode);
		}
	}

	IEnumerator ChangeToStables()
	{
		// Loads Stables after 1 second. ShowSuccessful uses this delay after its own 2-second
		// wait.
		yield return new WaitForSeconds(1f);
		ChangeToStable();
	}

	void ShowMoreInfoButtonPress()
	{
		switch (onCase) {
		case ONCASE.SHOW_RACE:
			
			break;
		case ONCASE.SHOW_RACE_DETAIL:
			
			break;
		case ONCASE.SHOW_JOCKEY:
			// Calls ShowMore on every jockey item in the grid. Children without a
			// JockeyObjectManager are skipped.
			for(int i = 0; i < gridOfListJockey.transform.childCount; i++)
			{
				JockeyObjectManager jockey = gridOfListJockey.GetChild(i).GetComponent<JockeyObjectManager>();
				if(jockey != null)
				{
					jockey.ShowMore();
				}
			}
			break;
		case ONCASE.SHOW_REGISTER:
			// In the confirm window, only the chosen jockey's item is expanded.
			jockeyOnChooseObj.GetComponent<JockeyObjectManager> ().ShowMore ();
			break;
		}
	}

	void FocusRecommendButtonPress()
	{
		switch (onCase) {
		case ONCASE.SHOW_RACE:
			// Restores the saved position and clip offset, which scrolls the list back to its
			// start.
			scrollViewOfListRaceObj.transform.localPosition = firstPosOfScrollViewOfListRace;
			scrollViewOfListRaceObj.GetComponent<UIPanel> ().clipOffset = firstPosOfOffsetScrollViewOfListRace;
			break;
		case ONCASE.SHOW_RACE_DETAIL:
			
			break;
		case ONCASE.SHOW_JOCKEY:
			scrollViewOfListJockeyObj.transform.localPosition = firstPosOfScrollViewOfListJockey;
			scrollViewOfListJockeyObj.GetComponent<UIPanel> ().clipOffset = firstPosOfOffsetScrollViewOfListJockey;
			break;
		case ONCASE.SHOW_REGISTER:
			Debug.Log ("Focus function when show Register Popup");
			break;
		}
	}

	public void RegenerateRacePoint()
	{
		// On success, the response's confirm key is confirmed, the user status is fetched again,
		// and a message box is shown.
		ModuleHandler.API.Race.OnRegenerateRacePoint(DataManager.isSpecialRace, OnGetRegenerateRacePointInfo);
	}

	void OnGetRegenerateRacePointInfo(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			RaceEntity res = (RaceEntity)data;
			ConfirmAction(res.confirm_key);
			ModuleHandler.API.User.GetUserStatus(OnGetUserStatus);
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_REGENERATE_POINT);
		}
		else
		{
			Debug.Log("Error when regenerate race point: " + errorCode);
		}
	}

	void OnGetUserStatus(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			UserEntity res = (UserEntity)data;
			// The status reply replaces loginUserInfo, so the previous token is copied onto the
			// new object first.
			res.token = DataManager.loginUserInfo.token;
			DataManager.loginUserInfo = res;
		}
	}

	public void SetRaceJoinDetailActive(bool isActive, RaceEntity raceData = null)
	{
		// raceData is only passed on when activating, and deactivating just hides the detail
		// object.
		RaceDetail.gameObject.SetActive(isActive);
		if (isActive)
		{
			RaceDetail.OnSetRaceInfo(raceData);
		}
	}

	public void ViewRaceDetailWindow(bool isActive, RaceEntity raceData)
	{
		// Moves to the race-detail step, hides the list panels through ChangeWindow, and then
		// hands the race to RaceDetailManager.
		onCase = ONCASE.SHOW_RACE_DETAIL;
		ChangeWindow();
		RaceDetailManager raceDetail = raceInformationWindowObject.GetComponent<RaceDetailManager>();
		raceDetail.SetOnActive(raceData);
	}

	public void SetRaceRegisterWindowActive(bool isActive)
	{
		// Shows or hides the register window, its board and the race-detail register button
		// together.
		raceRegisterWindowObj.SetActive(isActive);
		boardRegistObject.SetActive(isActive);
		registerBtnOnRaceDetail.SetActive(isActive);
	}
}
