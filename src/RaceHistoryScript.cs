/*
 * Debug race launcher: the player picks a course, ground, season and race options, then a distance
 * button, and the script fetches a sample race result from the server and loads the gameplay scene
 * with a race built from those choices. Start restores the last saved choices and hooks
 * OnListCourseChange to the course and ground popups, which rebuilds the ground options and the
 * distance buttons. Pressing a distance calls OnItemPressed, whose server callback fills
 * DataManager, loads the scene and only then saves the choices back to PlayerPrefs.
 */
using Meta.APP.Constants;
using System;
using System.Collections.Generic;
using UnityEngine;
public class RaceHistoryScript : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs keys shared by LoadChoose and StorageChoose; renaming one loses the value saved
	/// earlier for that control.
	/// </summary>
	private const string KEY_CHOOSE_COURSE = "KEY_CHOOSE_COURSE";
	private const string KEY_CHOOSE_GROUND = "KEY_CHOOSE_GROUND";
	private const string KEY_CHOOSE_SEASON = "KEY_CHOOSE_SEASON";
	private const string KEY_CHOOSE_RACEOUT = "KEY_CHOOSE_RACEOUT";
	private const string KEY_CHOOSE_FULLGATE = "KEY_CHOOSE_FULLGATE";

	[SerializeField] private UIPopupList popupList;
	[SerializeField] private UIPopupList popupGround;
	[SerializeField] private UIPopupList popupSeason;
	[SerializeField] private UIToggle chkRaceOut;
	[SerializeField] private UIToggle chkFullGate;
    [SerializeField] private GUIButton btnBack;

	/// <summary>
	/// Per-course distance tables set in the inspector; a course name missing from this list falls
	/// back to the fixed distance list in OnListCourseChange.
	/// </summary>
	[SerializeField] private List<RaceHistoryDetails> raceDetails;

	private UITable menu;

	private void Awake ()
	{
		// Takes the first UITable found in the scene as the container for distance buttons;
		// DrawDistance and OnListCourseChange need it to be non-null.
		menu = FindObjectOfType<UITable>();
        Init();

		btnBack.onClick = delegate {
			AutoFade.LoadLevel("Login");
			        };
	}

	private void LoadChoose ()
	{
		popupList.value = PlayerPrefs.GetString(KEY_CHOOSE_COURSE);
		popupGround.value = PlayerPrefs.GetString(KEY_CHOOSE_GROUND);
		popupSeason.value = PlayerPrefs.GetString(KEY_CHOOSE_SEASON);
		// Toggles are stored as 1 or 0, and with no saved value the default 0 leaves them off.
		chkRaceOut.value = PlayerPrefs.GetInt(KEY_CHOOSE_RACEOUT, 0) != 0;
		chkFullGate.value = PlayerPrefs.GetInt(KEY_CHOOSE_FULLGATE, 0) != 0;
	}

	private void StorageChoose ()
	{
		PlayerPrefs.SetString(KEY_CHOOSE_COURSE, popupList.value);
		PlayerPrefs.SetString(KEY_CHOOSE_GROUND, popupGround.value);
		PlayerPrefs.SetString(KEY_CHOOSE_SEASON, popupSeason.value);
		PlayerPrefs.SetInt(KEY_CHOOSE_RACEOUT, chkRaceOut.value ? 1 : 0);
		PlayerPrefs.SetInt(KEY_CHOOSE_FULLGATE, chkFullGate.value ? 1 : 0);
	}

	private void Start ()
	{
		GameManager.isDebugMode = true;
		GameModel.Instance.listHorse = new List<HorseResultData>();

		LoadChoose();

		// Both popups share one handler, so changing either the course or the ground rebuilds the
		// ground options and the distance list.
		popupList.onChange.Add(new EventDelegate(OnListCourseChange));
		popupGround.onChange.Add(new EventDelegate(OnListCourseChange));

		// Called once directly so the distance buttons match the restored choices before any
		// change event arrives.
		OnListCourseChange();
	}

	private void OnListCourseChange ()
	{
		// Matching is by exact RaceName against the popup text; if names repeat, the first entry
		// wins.
		RaceHistoryDetails p = raceDetails.Find(item => item.RaceName == popupList.value);

		List<int> lstDistances;
		
		if (p == null)
		{
			// No table for this course, so every known distance is offered, whatever the ground.
			lstDistances = new List<int>() { 1000, 1150, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900,
				2000, 2012, 2100, 2200, 2300, 2400, 2423, 2410, 2500, 2600, 3000, 3200, 3400, 3600, 4000
            };
		}
		else
		{
			var tempGround = popupGround.value;
			var ground = tempGround;

			// Ground options are rebuilt for each course and list only grounds that have at least
			// one distance.
			popupGround.Clear();
			if (p.GrassDistances.Length > 0) popupGround.AddItem("Grass");
			if (p.SoilDistances.Length > 0) popupGround.AddItem("Soil");

			// Keeps the previous ground when the course supports it and otherwise switches to the
			// other one; e.g. Grass on a course with no grass distances becomes Soil. Any other
			// previous value is kept, and the Soil table is then used because only "Grass" selects
			// the grass table.
			if (tempGround == "Grass" && p.GrassDistances.Length == 0)
				ground = "Soil";
			else if (tempGround == "Soil" && p.SoilDistances.Length == 0)
				ground = "Grass";

			popupGround.value = ground;

			lstDistances = new List<int>(ground == "Grass" ? p.GrassDistances : p.SoilDistances);
		}

		DrawDistance(lstDistances);

		// The table is enabled and repositioned after the buttons are created so the new children
		// get laid out.
		menu.enabled = true;
		menu.Reposition();
	}
	void DrawDistance(List<int> lst)
	{
		// Old buttons are destroyed first, so each call shows only the given distances.
		Utils.DestroyAllChilren(menu.transform);
		for (int i = 0; i < lst.Count; i++)
		{
			GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/ItemMenuQuest")) as GameObject;
			// Parented with unit scale and zero position so that the table's Reposition alone
			// decides the layout.
			obj.transform.parent = menu.transform;
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localPosition = Vector3.zero;
			// Each button reports its distance back through OnItemPressed.
			obj.GetComponent<ButtonMenuQuest>().SetInfo(OnItemPressed, lst[i]);
		}
		menu.Reposition();
	}
	void Init()
	{

	}

	void OnItemPressed(Dictionary<string, object> data, int distance, string race_name)
	{
		DataManager.isDebugMode = true;
		DataManager.raceDistance = distance;
		DataManager.raceName = race_name;

		// The server request uses a nearby distance while the race keeps the exact one: 1000 and
		// 1150 ask for 1200, 1300 for 1400, 1900 for 1800, and other values that are not whole
		// hundreds are floored, e.g. 2423 becomes 2400 and 2012 becomes 2000.
		int d = distance;
		if (distance == 1000 || distance == 1150)
		{
			d = 1200;
		}
		else if (distance == 1300)
		{
			d = 1400;
		}
		else if (distance == 1900)
		{
			d = 1800;
		}
		else if (distance % 100 != 0)
		{
			d = (distance / 100) * 100;
		}

		// The first path segment is 0 when full gate is checked, otherwise 1 for Grass and 2 for
		// any other ground; e.g. unchecked Soil at 2423 m requests result/2/2400.
		var url = "result/" + (chkFullGate.value ? "0" : (popupGround.value == "Grass" ? "1" : "2")) + "/" + d + "?debug=1&device_id=123456";
		
		GameManager.GetRaceSample(url, delegate(string obj)
		{
			// Course names, in kanji or romanized form, map to track ids; any name not listed,
			// Tokyo included, keeps 5.
			int track = 5;
			if (popupList.value == "札幌" || popupList.value == "Sapporo") track = 1;
			else if (popupList.value == "函館" || popupList.value == "Hakodate") track = 2;
			else if (popupList.value == "福島" || popupList.value == "Fukushima") track = 3;
			else if (popupList.value == "新潟" || popupList.value == "Niigata") track = 4;
			else if (popupList.value == "中山" || popupList.value == "Nakayama") track = 6;
			else if (popupList.value == "中京" || popupList.value == "Chukyo") track = 7;
			else if (popupList.value == "京都" || popupList.value == "Kyoto") track = 8;
			else if (popupList.value == "阪神" || popupList.value == "Hanshin") track = 9;
			else if (popupList.value == "小倉" || popupList.value == "Kokura") track = 10;
			else if (popupList.value == "Morioka") track = 14;
			else if (popupList.value == "Funabasi") track = 17;
			else if (popupList.value == "Oohi") track = 18;
			else if (popupList.value == "Kawasaki") track = 19;

			else if (popupList.value == "Ascot") track = 29;
			else if (popupList.value == "Epsom") track = 30;
			else if (popupList.value == "Chantilly") track = 40;
			else if (popupList.value == "Longcharm") track = 42;
			else if (popupList.value == "Meidan") track = 44;
			else if (popupList.value == "Shatin") track = 46;

			else if (popupList.value == "Churchill Downs") track = 53;
			else if (popupList.value == "Belmont Park") track = 57;
			else if (popupList.value == "Pimlico") track = 58;

			DataManager.loginUserInfo = new UserEntity();
			// Season sets the starting month: Spring 1, Summer 4, Autumn 7, Winter 10, and any
			// other value such as Night gives 13.
			DataManager.loginUserInfo.turnEntity.month = popupSeason.value == "Spring" ? 1 :
				(popupSeason.value == "Summer" ? 4 :
					(popupSeason.value == "Autumn" ? 7 :
						(popupSeason.value == "Winter" ? 10 : 13)
						));

			DataManager.selectedRace = new RaceEntity
			{
				track_id = track,
				track = Roman2kanji(popupList.value),
				race_distance = distance,
				night_race = popupSeason.value == "Night" ? 1 : 0,
				race_out = chkRaceOut.value
			};

			// World group from the track id: 20 and above gives 2, 1 to 10 gives 0, and everything
			// else gives 1; e.g. Morioka at 14 gives 1 and Ascot at 29 gives 2.
			DataManager.selectedRace.world = track >= 20 ? 2 : (track > 0 && track <= 10 ? 0 : 1);
			DataManager.groundType = popupGround.value == "Grass" ? PathParams.GroundType.Grass : PathParams.GroundType.Soil;
			DataManager.raceDistance = distance;
			GameManager.LoadScene(Scene.GamePlay);

			// Choices are saved only when this callback runs, after the scene load has been
			// requested.
			StorageChoose();
		});
		// Runs right after the request is sent, before the callback, using the screen shape at
		// that moment.
		GameManager.isPortrait = (Screen.width < Screen.height);
	}

	/// <summary>
	/// Maps romanized Japanese course names to kanji; any other string, kanji input included, is
	/// returned unchanged.
	/// </summary>
	private string Roman2kanji(string roman)
	{
		if (roman == "Sapporo") return "札幌";
		if (roman == "Hakodate") return "函館";
		if (roman == "Fukushima") return "福島";
		if (roman == "Niigata") return "新潟";
		if (roman == "Nakayama") return "中山";
		if (roman == "Chukyo") return "中京";
		if (roman == "Kyoto") return "京都";
		if (roman == "Hanshin") return "阪神";
		if (roman == "Kokura") return "小倉";
		if (roman == "Tokyo") return "東京";
		return roman;
	}

	/// <summary>
	/// Filled in the inspector; an empty distance array removes that ground from the ground popup
	/// for this course.
	/// </summary>
	[Serializable]
	public class RaceHistoryDetails
	{
		public string RaceName;
		public int[] GrassDistances;
		public int[] SoilDistances;
	}
}
