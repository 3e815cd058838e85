/*
 * Runs the battle-creation screen. Start hides the confirm and result panels, wires the course,
 * distance and option-selector callbacks, and requests the creation options from the server.
 * OnGetUserBattleOptions fills the course carousel and the distance list, then applies the default
 * options. Every option change goes through RefreshRaceInfo into LoadValue, which rebuilds the
 * shared raceInfo preview and redraws it. OnClickOK converts selector indices into server
 * parameters and sends the create request. OnGetRaceCreateResult replaces raceInfo with the
 * server's entity and shows the result panel, and OnClickContinue hands raceInfo to DataManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class ScriptBattlePreparationManager : MonoBehaviour {

	/// <summary>
	/// Instantiated once after loading, as the trailing "dummy2" child of the course grid.
	/// </summary>
	public Transform placeHolder ;
	
	public Transform PanelConfirm;
	public ScriptBattleCreateResultManager PanelNext ;

	public BattleRaceManager RaceBattleInfo ;
	public UIScrollView OptionsScrollView ;
	public Transform ButtonPanel ;
	
	public ScriptChooseBattleTrack chooseRace ;
	public ScriptScrollableListManager chooseTrack ;
	public ScriptBattleNameManager battleName ;
	
	public ScriptHorizontalSelectorManager capacityOption ;
	public ScriptHorizontalSelectorManager waitTimeOption ;
	public ScriptHorizontalSelectorManager weatherOption ;
	public ScriptHorizontalSelectorManager conditionOption ;
	public ScriptHorizontalSelectorManager sexLimitOption ;
	public ScriptHorizontalSelectorManager ageLimitOption ;
    public ScriptHorizontalSelectorManager horseCapOption;
	/// <summary>
	/// Realtime deadline before which OnClickRefresh ignores clicks.
	/// </summary>
	private float buttonTimer;
	
	public ScriptToggleButton isFullGateButton;
	
	/// <summary>
	/// Preview entity shared by the handlers. LoadValue rewrites it, and a successful create
	/// replaces it with the server's entity.
	/// </summary>
	RaceEntity raceInfo = new RaceEntity();
	
	/// <summary>
	/// On Android, the hardware back key behaves like the back button.
	/// </summary>
	void Update () {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
			OnClickBack();
	}

	void Start(){
		AutoFade.Prolong() ;
		PanelConfirm.gameObject.SetActive(false);
		PanelNext.gameObject.SetActive(false);
		chooseTrack.DelegateOpen = OnOpenTrackSelector;
		chooseTrack.DelegateClose = OnCloseTrackSelector;
		chooseRace.OnSelect = OnSelectRaceCourse;
		
		// The request is asynchronous, so the select delegates below are assigned before the
		// response can apply default values through LoadValue.
		GetOptions();
		Invoke("LateStart",0.01f) ;
		
		//event
        capacityOption.select = OnOptionChange;
        waitTimeOption.select = OnOptionChange;
        weatherOption.select = OnOptionChange;
        conditionOption.select = OnOptionChange;
        sexLimitOption.select = OnOptionChange;
        ageLimitOption.select = OnOptionChange;
        horseCapOption.select = OnOptionChange;
	}
	
	void LateStart(){
	}
	
	/// <summary>
	/// The clicked item is ignored, and every selector is re-read.
	/// </summary>
	private void OnOptionChange(ScriptHorizontalSelectItem item){
	    RefreshRaceInfo();
	}
	
	/// <summary>
	/// Passes each selector's current index back through LoadValue. Those items are already
	/// selected, so re-setting them raises no further callbacks, and the preview is rebuilt from
	/// the current state.
	/// </summary>
	public void RefreshRaceInfo(){
	    LoadValue(capacityOption.GetValue(),
            waitTimeOption.GetValue(),
            weatherOption.GetValue(),
            conditionOption.GetValue(),
            ageLimitOption.GetValue(),
            sexLimitOption.GetValue(),
            horseCapOption.GetValue()
        );
	}
	
	/// <summary>
	/// Only stores the name. Unlike OnBattleNameChange, it does not redraw the preview.
	/// </summary>
	public void OnNameChange(){
		raceInfo.race_name = battleName.GetValue() ;
	}
	
	/// <summary>
	/// Rebuilds the distance list from the picked course, with turf entries first and then dirt
	/// entries. It selects entry 0 and records the course name and that distance, without redrawing
	/// the preview.
	/// </summary>
	private void OnSelectRaceCourse(GameObject target){
		List<BattleTrackValueEntity> trackValue = new List<BattleTrackValueEntity>() ;
		trackValue.AddRange(target.GetComponent<ScriptBattleTrackItem>().listGrass);
		trackValue.AddRange(target.GetComponent<ScriptBattleTrackItem>().listDirt);
		chooseTrack.AddTrackListItem(trackValue);
		chooseTrack.SetCurrentValue(0);
		raceInfo.track_name = target.GetComponent<ScriptBattleTrackItem>().TextName.text;
		// Reads the distance entry that SetCurrentValue(0) has just made current.
		raceInfo.race_distance = chooseTrack.selectedObject.GetComponent<ScriptBattleTrackValue>().distance;
	}
	
	/// <summary>
	/// The response is handled by OnGetUserBattleOptions.
	/// </summary>
	public void GetOptions(){
		ModuleHandler.API.UserBattle.GetUserBattleCreateOptions(
			new DelegateHttpCallbackDictionary(OnGetUserBattleOptions));
	}
	
	/// <summary>
	/// On an error response the screen only fades out; a missing "track_list" or
	/// "turf"/"dart" entry throws.
	/// </summary>
	private void OnGetUserBattleOptions(string error, string msg, IDictionary data){
		if(!string.IsNullOrEmpty(error) || data == null){
			AutoFade.StartFadeOut();
			return;
		}
		// Each element is expected to be a dictionary with "key", "value", "turf" and "dart".
		// Elements that are not dictionaries are skipped.
		IList trackList = data["track_list"] as IList ;
		for(int i = 0 ;  i < trackList.Count ; i ++){
			IDictionary track = trackList[i] as IDictionary ;
			if(track != null){
				// The unboxing cast needs the key to be a boxed long, as MiniJSON produces for
				// whole numbers.
				long key = (long)track["key"] ;
				string name = track["value"].ToString() ;
				IDictionary turfData = track["turf"] as IDictionary;
				IList turfValue = turfData["value"] as IList;
				List<BattleTrackValueEntity> grassValues = new List<BattleTrackValueEntity>() ;
				foreach(IDictionary grass in turfValue){
					BattleTrackValueEntity tempGrass = Utils.GetObject<BattleTrackValueEntity>(grass) ;
					// Each entry is tagged as turf (1) or dirt (2) and with its course key, so the
					// distance list can later report the race type and course.
					tempGrass.raceType = (int)ScriptBattleTrackItem.raceType.turf;
					tempGrass.raceCourseIndex = (int)key ;
                    grassValues.Add(tempGrass);
				}
				
				// The "dart" entry supplies the course's dirt distances.
				IDictionary dartData = track["dart"] as IDictionary;
				IList dartValue = dartData["value"] as IList;
				List<BattleTrackValueEntity> dartValues = new List<BattleTrackValueEntity>() ;
				foreach(IDictionary dart in dartValue){
                    BattleTrackValueEntity tmpDart = Utils.GetObject<BattleTrackValueEntity>(dart);
				    tmpDart.raceType = (int)ScriptBattleTrackItem.raceType.dirt;
					tmpDart.raceCourseIndex = (int)key ;
					dartValues.Add(tmpDart);
				}
				chooseRace.AddBattleTrack(key.ToString(),name,grassValues,dartValues);
			}
		}
		
		// Adds a spacer after the courses. LoadRandomValue never picks the last child, which is
		// this spacer.
		Transform dummy = Instantiate(placeHolder) as Transform;
		chooseRace.Grid.AddChild(dummy);
		dummy.name  ="dummy2";
		dummy.localScale = Vector3.one;
		chooseRace.Grid.repositionNow = true;
		// Centres the carousel on child 1, which is also the lowest index LoadRandomValue can
		// choose.
		chooseRace.GetComponent<UIScrollView>().centerOnChild.CenterOn(chooseRace.Grid.GetChild(1));
		
		// Fills the distance list from the course the carousel reports as current, again turf
		// first and then dirt.
		List<BattleTrackValueEntity> trackValue = new List<BattleTrackValueEntity>() ;
		trackValue.AddRange(chooseRace.currentTarget.GetComponent<ScriptBattleTrackItem>().listGrass);
		trackValue.AddRange(chooseRace.currentTarget.GetComponent<ScriptBattleTrackItem>().listDirt);
		chooseTrack.AddTrackListItem(trackValue);
		
		// The defaults are applied only after both lists are filled, because LoadValue reads the
		// selected distance and the current course.
		LoadDefaultValue();
		
		AutoFade.StartFadeOut();
	}
	
	/// <summary>
	/// Re-enables the two scroll views disabled by OnOpenTrackSelector and records the chosen
	/// distance. The preview is redrawn only when a course is current.
	/// </summary>
	public void OnCloseTrackSelector(){
		OptionsScrollView.enabled = true;
		chooseRace.GetComponent<UIScrollView>().enabled = true;
		raceInfo.race_distance = chooseTrack.selectedObject.GetComponent<ScriptBattleTrackValue>().distance;
		
		if(chooseRace.currentTarget != null){
		    RefreshRaceInfo();
		}
	}
	
	/// <summary>
	/// Freezes both scroll views while the distance list is open, so drags reach only the list.
	/// </summary>
	public void OnOpenTrackSelector () {
		OptionsScrollView.enabled = false;
		chooseRace.GetComponent<UIScrollView>().enabled = false;
	}
	
	/// <summary>
	/// On an error or null data it does nothing, and the confirm panel stays open.
	/// </summary>
	private void OnGetRaceCreateResult(string error, string errorText, IDictionary data){
		if(!string.IsNullOrEmpty(error) || data == null) return;
		Debug.Log(Json.Serialize(data));
		ScriptCameraPopup.Instance.AddToCamera(PanelNext.gameObject);
		RaceEntity entity = Utils.GetObject<RaceEntity>((IDictionary)data);
		RaceBattleInfo.DisplayInfoOnly(entity) ;
		// The server entity takes the start time computed locally by LoadValue, so later screens
		// show that string.
		entity.start_time = raceInfo.start_time;
		raceInfo = entity;
		PanelConfirm.gameObject.SetActive(false);
		PanelNext.gameObject.SetActive(true);

		PanelNext.LoadRaceInfo(entity);
	}
	
	/// <summary>
	/// Only opens the confirmation panel; the request is sent from OnClickOK.
	/// </summary>
	public void OnClickNext(){
        ScriptCameraPopup.Instance.AddToCamera(PanelConfirm.gameObject);
		PanelConfirm.gameObject.SetActive(true);
		
		NaviManager.Instance.Show(NaviState.USER_BATTLE_CREATE_CONFIRM, NaviPatternType.PATTERN_8);
	}

	
	public void OnClickBack(){
		AutoFade.LoadLevel("UserBattle") ;
	}
	
	public void OnClickRefresh(){
		// Example: a click at 10.0 s sets the deadline to 10.45 s, so a click at 10.3 s is ignored
		// and one at 10.5 s is accepted. Real time is used, so the time scale does not affect it.
		if(buttonTimer < Time.realtimeSinceStartup){
			buttonTimer = Time.realtimeSinceStartup + 0.45f ;
			LoadRandomValue();
		}

	}
	
	/// <summary>
	/// Selects capacity index 1 and wait index 3, which LoadValue turns into 360 minutes. Every
	/// other option is set to index 0.
	/// </summary>
	private void LoadDefaultValue(){
	    LoadValue(
	    1,
            3,
            0,
            0,
            0,
            0,
            0
        );
	}
	
	private void LoadRandomValue(){
	    // The integer Random.Range excludes its upper bound, so child 0 and the last child are
	    // never picked. Example: with 5 children, only 1 to 3 can be chosen.
	    chooseRace.SetValueByIndex(Random.Range(1, chooseRace.Grid.transform.childCount - 1));
		
		// With exclusive upper bounds, weather falls in 1 to 5 and condition in 1 to 4, so neither
		// is ever 0. Horse cap is 0 or 1.
		LoadValue(
            Random.Range(0, 3),
			Random.Range(0, 6),
			Random.Range(1, 6),
			Random.Range(1, 5), 
			Random.Range(0, 5),
			Random.Range(0, 4),
			Random.Range( 0, 2 )
		);
	}
	
	/// <summary>
	/// Selecting a new item inside a selector fires OnOptionChange, which runs a nested LoadValue
	/// with the current indices. That nesting ends because already-selected items raise no
	/// callback. After the calls, the preview is built from the selectors' state, not from the
	/// arguments.
	/// </summary>
	private void LoadValue(int capacity,
	    int duration,
	    int weather,
	    int condition,
	    int age,
	    int sex,
	    int horseCount){
	    capacityOption.SetValue(capacity);
		waitTimeOption.SetValue(duration);
		weatherOption.SetValue(weather);
		conditionOption.SetValue(condition);
		sexLimitOption.SetValue(sex);
		ageLimitOption.SetValue(age);
		horseCapOption.SetValue(horseCount);

		// Condition index 0 leaves the previous turf_ground unchanged.
		if(conditionOption.GetValue() != 0)
		    raceInfo.turf_ground = conditionOption.selectedString ;
		
		raceInfo.race_name = battleName.textName.text ;
		raceInfo.race_distance = chooseTrack.selectedObject.GetComponent<ScriptBattleTrackValue>().distance ;
		raceInfo.track_name = chooseRace.currentTarget.GetComponent<ScriptBattleTrackItem>().TextName.text ;
		raceInfo.race_age = ageLimitOption.selectedString ;
		raceInfo.race_sex = sexLimitOption.selectedString ;
		// The wait option's label text is shown after a fixed prefix.
		raceInfo.remain_time_string = "あと" + waitTimeOption.selectedString ;
		
		// Index 0, or any index outside 1 to 5, keeps the previous weather string.
		switch(weatherOption.GetValue()){
		case 1:
			raceInfo.weather = "sunny" ;
			break;
		case 2:
			raceInfo.weather = "fine" ;
			break;
		case 3:
			raceInfo.weather = "light_rainy" ;
			break;
		case 4:
			raceInfo.weather = "rainy" ;
			break;
		case 5:
			raceInfo.weather = "snowy" ;
			break;
		}
		
		// Start time is local Now plus the wait; e.g. index 2 at 10:00 gives 13:00. The string
		// has no year and uses the current culture's short time.
		System.DateTime dateTime = System.DateTime.Now;
		switch(waitTimeOption.GetValue()){
		case 0:
			dateTime = dateTime.AddMinutes(30);
			break;
		case 1:
			dateTime = dateTime.AddMinutes(60);
			break;
		case 2:
			dateTime = dateTime.AddMinutes(180);
			break;
		case 3:
			dateTime = dateTime.AddMinutes(360);
			break;
		case 4:
			dateTime = dateTime.AddHours(12);
			break;
		case 5:
			dateTime = dateTime.AddHours(24);
			break;
		}
		raceInfo.start_time = dateTime.Day + "/" + dateTime.Month + "  " + dateTime.ToShortTimeString();
		
		// The preview panel is redrawn from raceInfo after each change.
		RaceBattleInfo.DisplayInfoOnly(raceInfo);
	}
	
	public void OnClickOK(){
	    string raceName = battleName.GetValue();
        // The course ID comes from the carousel, while type, distance and course number come from
        // the selected distance entry.
        int raceCourse = chooseRace.GetSelectedTrackItem().TrackID;
        int raceType = chooseTrack.selectedObject.GetComponent<ScriptBattleTrackValue>().raceType;
        int raceDistance = chooseTrack.selectedObject.GetComponent<ScriptBattleTrackValue>().distance;
        int raceCourseSelect = chooseTrack.selectedObject.GetComponent<ScriptBattleTrackValue>().race_course;
        // The capacity index is reversed: 0 sends 2, 1 sends 1 and 2 sends 0.
        int raceCapacity = 2 - capacityOption.GetValue();
        // Example: wait index 3 sends 5.
        int waitingTime = waitTimeOption.GetValue() + 2;
        
        // Weather shifts down by one: index 0 gives -1 (unspecified),
        // index 1 gives 0, index 3 gives 2.
        int raceWeather = weatherOption.GetValue() - 1;
	    
	    int raceCondition = conditionOption.GetValue();
	    // As with weather, index 0 is sent as -1.
	    if(raceCondition == 0) raceCondition = -1;
	    
	    // Age and sex limits are sent as raw selector indices.
	    int raceAgeLimit = ageLimitOption.GetValue();
	    
	    int raceSex = sexLimitOption.GetValue();
	    int raceHorseGate = horseCapOption.GetValue();
	    // Index 0 sends 5 gates, and any other index sends 18.
	    if(raceHorseGate == 0) raceHorseGate = 5; else raceHorseGate = 18;
	    
		ModuleHandler.API.UserBattle.CreateBattleRace(
			raceName,
            raceCourse,
            raceType,
            raceDistance,
            raceCourseSelect,
            raceCapacity,
            waitingTime,
            raceWeather,
            raceCondition,
            raceAgeLimit,
            raceSex,
            raceHorseGate,
			new DelegateHttpCallbackDictionary(OnGetRaceCreateResult)
		);
		NaviManager.Instance.Show(NaviState.USER_BATTLE_CREATE_CONFIRM, NaviPatternType.PATTERN_8);
	}
	
	/// <summary>
	/// LoadValue also reads the label, so the name is stored twice, and the preview is redrawn.
	/// </summary>
	public void OnBattleNameChange(){
		raceInfo.race_name = battleName.textName.text ;
		RefreshRaceInfo();
	}
	
	public void OnClickRandomName(){
		// The exclusive upper bound keeps the index in range, but the array must not be empty.
		string randomName = Define.BattleNameArray.array[Random.Range(0,Define.BattleNameArray.array.Length)] ;
		// Writes both the label and the input, so GetValue and the visible field agree.
		battleName.textName.text = randomName ;
		battleName.textInput.value = randomName;
		raceInfo.race_name = randomName ;
		RefreshRaceInfo();
	}
	
	public void OnClickContinue(){
		// After a successful create, this is the server's entity, with the local start time.
		DataManager.commonBattleRaceEntity = raceInfo;
		AutoFade.LoadLevel("BattleRegister");
	}
}
