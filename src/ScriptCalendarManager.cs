/*
 * Plays the week-change calendar popup. Show parses race data, fills the race panel from the
 * second entry, and starts timed coroutines. The page flips at 0.1 s and the page sound plays at
 * 1.2 s. At about 1.9 s the calendar slides 700 units right and the blur turns off. At about 2.6 s
 * the finish callbacks run and the popup destroys itself. SetLastDate and SetCurrentDate should be
 * called first to put the month and week textures on the front and back pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScriptCalendarManager : MonoBehaviour {

	public delegate void OnFinishAnimation();

	public OnFinishAnimation finish;

	[SerializeField]
	Blur blureEffect;

	[SerializeField]
	SkinnedMeshRenderer front;
	
	[SerializeField]
	MeshRenderer back;
	
	[SerializeField]
	Material customMat;
	
	[SerializeField]
	Animation flipAnimation;

	[SerializeField]
	Animation flipAnimation1;
	
	[SerializeField]
	TweenPosition tweenMove;

	[SerializeField]
	GameObject WeekRaceInformationObj;

	[SerializeField]
	GameObject objectToOff1;

	[SerializeField]
	GameObject objectToOff2;
	
	private static ScriptCalendarManager instance;

	/// <summary>
	/// Reuses a scene object named "CalendarCamera" if present. Otherwise it instantiates the
	/// prefab at y = 500 and copies the UIRoot scale, which needs a UIRoot in the scene.
	/// </summary>
	public static ScriptCalendarManager Instance{
		get{
			if(instance == null)
			{
				GameObject temp = GameObject.Find("CalendarCamera");
				if(temp == null) {
					temp = Instantiate(ResourcesManager.Load("Prefabs/CalendarCamera" , true)) as GameObject;
					temp.name = "CalendarCamera";
					temp.transform.position = new Vector3(0, 500, 0);
					temp.transform.localScale = GameObject.FindObjectOfType<UIRoot>().transform.localScale;
				}
				instance = temp.GetComponent<ScriptCalendarManager>();
			}
			return instance;
		}
	}
	
	public static bool isRunning = false;
	
	private GameObject dummyObject;
	
	private float timerDelay = 0;

	private void Awake() {
		tweenMove.gameObject.SetActive (false);
	}

	public void Show(IList data)
	{
		isRunning = true;
		tweenMove.gameObject.SetActive (true);
		List<WeekRaceInfoEntity> raceData = new List<WeekRaceInfoEntity>();
		// Each entry must have a "race" list. Its items become the entity's listRace.
		foreach (IDictionary d in data)
		{
			WeekRaceInfoEntity entity = Utils.GetObject<WeekRaceInfoEntity>(d);
			IList races = (IList)d["race"];
			foreach(IDictionary r in races) {
				WeekRaceEntity raceEntity = Utils.GetObject<WeekRaceEntity>(r);
				entity.listRace.Add(raceEntity);
			}
			
			raceData.Add(entity);
		}

		// An empty placeholder is registered with the popup camera and destroyed together with the
		// calendar in DestroyThis.
		dummyObject = new GameObject();
		ScriptCameraPopup.Instance.AddToCamera(dummyObject);	
		this.gameObject.SetActive(true);
		tweenMove.gameObject.SetActive (true);
		tweenMove.ResetToBeginning ();
		tweenMove.enabled = true;
		objectToOff1.SetActive (true);
		objectToOff2.SetActive (true);

		ScriptWeekRaceItemManager temp = WeekRaceInformationObj.GetComponent<ScriptWeekRaceItemManager> ();
		// Only raceData[1] is shown, so data needs at least two entries or the indexing throws.
		if(raceData[1].listRace.Count > 0) {
			for(int i=0; i<= raceData[1].listRace.Count - 1; i++ ) {
				temp.SetRaceData(i,raceData[1].listRace[i].race_grade,raceData[1].listRace[i].race_name);
			}
		}
		temp.SetDate (raceData [1].week, raceData [1].month);

		StartCoroutine(delayAction());
		StartCoroutine(delayPlaySound());
	}

	private IEnumerator delayPlaySound() {
		yield return new WaitForSeconds(1.2f);
		SoundList.playSe(SoundList.Se.PAGE, false);
	}

	public void Show(OnFinishAnimation callback, IList raceData)
	{
		// Callbacks accumulate with +=. DestroyThis invokes all of them once, then clears them.
		this.finish += callback;
		Show(raceData);
	}

	public void SetLastDate(int week, int month) {
		// Week 0 wraps to week 4 of the previous month. For example, week 0 of month 1 becomes
		// week 4 of month 12.
		if (week == 0) {
			week = 4;
			month--;
			if (month == 0)
				month = 12;
		}

		Texture monthTexture = ResourcesManager.Load<Texture> ("Textures/NumberCalendar/" + month + "L", true);
		Texture dayTexture =ResourcesManager.Load<Texture> ("Textures/NumberCalendar/" + week + "S", true);
		// Missing number textures fall back to the "1" textures.
		if (monthTexture == null)
			monthTexture = ResourcesManager.Load<Texture> ("Textures/NumberCalendar/" + 1 + "L", true);
		if (dayTexture == null)
			dayTexture = ResourcesManager.Load<Texture> ("Textures/NumberCalendar/" + 1 + "S", true);
		
		
		front.material.SetTexture("_DecalTex1",monthTexture);
		front.material.SetTexture("_DecalTex2",dayTexture);

		FakeRaceDate (week , month);


	}

	/// <summary>
	/// Passes the front-page week and month to the race information panel.
	/// </summary>
	private void FakeRaceDate(int week,int month) {
		ScriptWeekRaceItemManager temp = WeekRaceInformationObj.GetComponent<ScriptWeekRaceItemManager> ();
		int dayC = week;
		int monC = month;
		temp.SetDate (dayC, monC);
		if(dayC >= 4) {
			dayC = 1;
			monC += 1;
			if(monC == 13)
				monC = 1;
		}
		else {
			dayC += 1;
		}
	}

	/// <summary>
	/// Same texture lookup as SetLastDate but for the back page, and week 0 is not wrapped here.
	/// </summary>
	public void SetCurrentDate(int week, int month) {
		Texture monthTexture = ResourcesManager.Load<Texture> ("Textures/NumberCalendar/" + month + "L", true);
		Texture dayTexture =ResourcesManager.Load<Texture> ("Textures/NumberCalendar/" + week + "S", true);
		if (monthTexture == null)
			monthTexture = ResourcesManager.Load<Texture> ("Textures/NumberCalendar/" + 1 + "L", true);
		if (dayTexture == null)
			dayTexture = ResourcesManager.Load<Texture> ("Textures/NumberCalendar/" + 1 + "S", true);
		
		
		back.material.SetTexture("_DecalTex1",monthTexture);
		back.material.SetTexture("_DecalTex2",dayTexture);
	}

	public void FlipPage()
	{
		flipAnimation["CalendarFlip_v3"].speed = 1;
		flipAnimation.enabled = true;
		flipAnimation.Play();
		flipAnimation1["CalendarFlip_v3"].speed = 1;
		flipAnimation1.enabled = true;
		flipAnimation1.Play();
		Phase2 ();
	}

	public void Phase2() {
		StartCoroutine(MoveOut());
		StartCoroutine(DestroyThis());
	}

	private IEnumerator delayAction() {
		yield return new WaitForSeconds(0.1f);
		FlipPage ();
	}

	/// <summary>
	/// Runs 1.8 s after Phase2. It slides from wherever the tween object is now to 700 units right
	/// over 0.6 s.
	/// </summary>
	private IEnumerator MoveOut() {
		yield return new WaitForSeconds(1.8f);
		tweenMove.from = tweenMove.transform.localPosition;
		tweenMove.to = tweenMove.transform.localPosition + new Vector3 (700, 0, 0);
		tweenMove.animationCurve = AnimationCurve.EaseInOut (0, 0, 1, 1);
		tweenMove.duration = 0.6f;
		tweenMove.ResetToBeginning ();
		tweenMove.enabled = true;
		objectToOff1.SetActive (false);
		objectToOff2.SetActive (false);
		blureEffect.enabled = false;
	}

	/// <summary>
	/// Popup sounds stay muted for as long as the calendar is active. OnDisable lifts the mute,
	/// which also covers destruction.
	/// </summary>
	void OnEnable()
	{
		PopupManager.ForceMute = true;
	}

	void OnDisable()
	{
		isRunning = false;
		PopupManager.ForceMute = false;
	}

	private IEnumerator DestroyThis() {
		// 2.5 s after Phase2, which is after the 1.8 s + 0.6 s slide has ended.
		yield return new WaitForSeconds(2.5f);
		isRunning = false;
		ScriptCameraPopup.Instance.BlurOff();
		if(finish != null)
		{
			finish();
			// Cleared so the callbacks cannot run a second time.
			finish = null;
		}
		if(dummyObject != null)
		{
			DestroyImmediate(dummyObject.gameObject);
		}
		DestroyImmediate(this.gameObject);
	}
}
