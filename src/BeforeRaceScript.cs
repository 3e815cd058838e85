/*
 * Fills a pre-race screen from a response dictionary. GetResult keeps its "data" entry in the
 * shared info field, sets the course labels and starts ShowListHorse. ShowListHorse calls GetHorse
 * and GetCommentaryData to store horses, lap times and commentaries in GameModel, then adds one
 * table row per horse. GetHorse, GetBeforeRace and GetCommentaryData all read info, so GetResult
 * must run first. Clicking btRace increments the selected horse's race count and loads the
 * GamePlay scene.
 */
using Meta.APP.Constants;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BeforeRaceScript : MonoBehaviour {
	/// <summary>
	/// Response payload; null until GetResult assigns it.
	/// </summary>
	Dictionary<string, object> info;
	
	bool drawGui;
	public UILabel jockeyName;
	public UILabel horseName;
	public UILabel horseAge;
	public UILabel courseName;
	public UILabel courseDistance;
	public Texture[] strategies;
	void Awake () {
		Init();
	}
	void Start () {
		// GetHorse replaces this empty list later, so it is only a starting value.
		GameModel.Instance.listHorse = new List<HorseResultData>();
	}
	void OnEnable() {
		// Handler is removed before being added on each enable, so only one click handler stays
		// registered.
		UIEventListener btRace = UIEventListener.Get(GameObject.Find("btRace"));
		btRace.onClick -= btRace_click;
		btRace.onClick += btRace_click;
	}

	void btRace_click(GameObject target) 
	{
		DataManager.selectedHorse.countRace++;
		GameManager.LoadScene(Scene.GamePlay);
	}

	// Update is called once per frame
	void Update () {
	}
	
	void Init()
	{
	}
	
	void GetResult(Dictionary<string, object> rst)
	{
		info = rst["data"] as Dictionary<string, object>;
		// The distance is inserted after a fixed prefix, so 1600 becomes "芝1600m".
		courseDistance.text = string.Format("芝{0}m", DataManager.raceDistance.ToString());
		courseName.text = DataManager.raceName;
		StartCoroutine(ShowListHorse());
	}
	
	void GetBeforeRace()
	{
		List<object> beforeRace = info["before_race"] as List<object>;
		for(int i = 0; i < beforeRace.Count; i++)
		{
			// Entries are addressed by index i, so listHorse must be empty before the loop or
			// values land on the wrong horses.
			GameModel.Instance.listHorse.Add(new HorseResultData());
			List<object> list = ((IDictionary)beforeRace[i])["yosou"] as List<object>;
			// The first five yosou values are joined with no separator, so 1,2,3,4,5 gives
			// "12345"; fewer than five entries throws.
			string yosostr = list[0].ToString()+list[1].ToString()+list[2].ToString()+list[3].ToString()+list[4].ToString();
			GameModel.Instance.listHorse[i].youso = yosostr;
		}
		// Reads horsePlayer, so it must already be set before this runs.
		horseName.text = GameModel.Instance.horsePlayer.name;
		horseAge.text = GameModel.Instance.horsePlayer.age.ToString();
		jockeyName.text = GameModel.Instance.horsePlayer.jockey_name;
	}
	
	void GetHorse()
	{
		IDictionary raceData = ((IDictionary)info["racedata"])["race_data"] as IDictionary;
		IDictionary resultData = ((IDictionary)info["racedata"])["result_data"] as IDictionary;
		Dictionary<string ,object> horses = raceData["horse"] as Dictionary<string ,object>;
		Dictionary<string ,object> timeDatas = raceData["time_data"] as Dictionary<string ,object>;
		List<int>  numbers = new List<int>();
		GameModel.Instance.listHorse = new List<HorseResultData>();
		GameModel.Instance.listRaceData = new List<List<int>>();
		Debug.Log("-------------------------------------------------------");
		ObjectDictionary<HorseResultData> objs = new ObjectDictionary<HorseResultData>();
		// Horses are looked up by keys "1" to the horse count, so the keys must run from 1 with no
		// gaps.
		for(int i = 0; i < horses.Count; i++)
		{
			
			string key = (i+1).ToString();
			IDictionary dic = horses[key] as IDictionary;
			IDictionary dicData = resultData[key] as IDictionary;
			objs.Add(dic["entry_data"]);
			objs.Update(dicData);
			numbers.Add(int.Parse(key));
			// One lap-time list per horse, converted to ints and kept in the same order as the
			// horses.
			GameModel.Instance.listRaceData.Add((timeDatas[key] as List<object>).ConvertAll(o => System.Convert.ToInt32(o)));
		}
		GameModel.Instance.listHorse = objs.ToArary();
		List<object> beforeRace = info["before_race"] as List<object>;
		// Prediction entries are matched to horses by position; more entries than horses throws.
		for(int i = 0; i < beforeRace.Count; i++)
		{
			List<object> list = ((IDictionary)beforeRace[i])["yosou"] as List<object>;
			string yosoStr = list[0].ToString()+list[1].ToString()+list[2].ToString()+list[3].ToString()+list[4].ToString();
			GameModel.Instance.listHorse[i].youso = yosoStr;
		}
		Debug.Log("-------------------------------------------------------"+raceData["ground"].ToString());
		Debug.Log(numbers.Count);
		
		// The response value starts at 1 and the enum at 0, so ground "1" becomes GroundType 0.
		DataManager.groundType = (PathParams.GroundType)(int.Parse(raceData["ground"].ToString()) - 1);
		// Falls back to the first horse if the selected one is missing; an empty list still throws
		// below.
		int index = GameModel.Instance.listHorse.FindIndex(o => o.horse_id == DataManager.selectedHorse.horse_id);
		if(index < 0)
		{
			index = 0;
		}
		GameModel.Instance.horsePlayer = GameModel.Instance.listHorse[index];
		horseName.text = GameModel.Instance.horsePlayer.name;
		horseAge.text = GameModel.Instance.horsePlayer.age.ToString();
		jockeyName.text = GameModel.Instance.horsePlayer.jockey_name;
	}
	
	void GetCommentaryData()
	{
		List<object> comments = ((IDictionary)((IDictionary)info["racedata"])["race_data"])["commentary_data"] as List<object>;
		ObjectDictionary<Commentary> objs = new ObjectDictionary<Commentary>();
		foreach (object item in comments) {
			objs.Add(item);
		}
		GameModel.Instance.commentaries = objs.ToArary();
		
	}
	
	string[] ParseIds(string src) {
		// Braces act as separators and empty pieces are dropped, so "{3}{7}" gives ["3", "7"].
		string[] result = src.Split(new string[] { "{", "}" }, System.StringSplitOptions.RemoveEmptyEntries);
		return result;
	}
	
	IEnumerator ShowListHorse()
	{
		iTween.MoveTo(GameObject.Find("ListHorsePanel"), Vector3.zero, 1.0f);
		GetHorse();
		GetCommentaryData();
		UIList table = FindObjectOfType<UIList>();
		for (int i = 0 ; i < GameModel.Instance.listHorse.Count; i++) 
		{
			HorseResultData info = GameModel.Instance.listHorse[i];
			
			GameObject item = Instantiate(ResourcesManager.Load("Prefabs/RowBeforeRace1", true)) as GameObject;
			CellScript cell = item.GetComponent<CellScript>();
			// Column 0 shows the 1-based row position.
			cell.SetText(0, (i+1).ToString());
			cell.SetText(1, 0,  info.name);
			cell.SetText(1, 2,  info.youso);
			// A rank of 2 shows as "2番人気".
			cell.SetText(2,  info.popularity_rank.ToString()+"番人気");
			// Random.Range with ints excludes 4, so the strategy icon is picked at random from
			// indices 0 to 3.
			cell.SetImage(3, strategies[Random.Range(0,4)]);
			table.Add(item);
		}
		table.RePosition();
		// All rows are built before this single yield.
		yield return 0;
	}
}
