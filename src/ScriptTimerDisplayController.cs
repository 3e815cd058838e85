/*
 * Runs a countdown balloon that keeps the time left in minutes, measured against
 * Time.realtimeSinceStartup. The static AddTimer finds or instantiates the timer under a target,
 * applies a layout and then calls SetTime, which schedules UpdateTimer every second. Each tick
 * recomputes the minutes left and passes them to AdjustDisplayAnimation, which picks the text, the
 * background layout and the animator trigger; then OnChangeTime is raised. At zero the tick raises
 * OnTimeOut and destroys the object. SetLayout restyles only when the layout changes, so repeated
 * per-tick calls leave the sprite alone.
 */
using UnityEngine;
using System;

public class ScriptTimerDisplayController : MonoBehaviour
{
	public enum StdPosition
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
		CONNER_RIGHT,
		CONNER_LEFT,
	};

	public enum AnimTriggerType{
		SALE,
		COUNTDOWN_HOUR,
		COUNTDOWN_MIN,
		LUCH_GACHA,
	};

	public enum StdLayout
	{
		SALE,
		COUNTDOWN,
		DEFAULT,
		LUCH_GACHA,
		COUNTDAY,
	};

    private static Vector3[] definedPosition = new Vector3[] {
		new Vector3(0, 150.0f, 0), 	//Top
		new Vector3(0, -150.0f, 0),//Bottom
		new Vector3(-150.0f, 5.0f, 0),	//Left
		new Vector3(150.0f, 5.0f, 0),	//Right
		new Vector3(80, 150.0f, 0),	//Conner top right 
		new Vector3(-80, 150.0f, 0),	//Conner top left 
	};

	private const string prefix="あと";
	private const string prefixTime = "残り";
	private const string sufMin="分";
	private const string sufDay = "日";
	private const string sufHour="時間";
	private const string sufTime = "回";

	[SerializeField]
	private UILabel prefixText;
	[SerializeField]
	private UILabel numberText;
	[SerializeField]
	private UILabel suffixText;
	[SerializeField]
	private Transform textObject;

	[SerializeField]
	private Animator displayAnim;
	[SerializeField]
	private Transform animationMainObject;

	public GameObject backgroundEffect;
	public UISprite backgroundSprite;

	/// <summary>
	/// Starts as DEFAULT, so a first SetLayout(DEFAULT) returns early and the prefab keeps its own
	/// sprite setup.
	/// </summary>
	private StdLayout currentLayout = StdLayout.DEFAULT;
	private float timeStart;
	private float timeTarget;
	[SerializeField]
	private float timeDisplay;
	private float duration;
	/// <summary>
	/// Remaining time in minutes
	/// </summary>
	public float timeLeft
	{
		get { return timeDisplay;}
	}
	public float timeLeftSec{
		get { return (timeDisplay * 60);}
	}

	public Action OnChangeTime;
	public Action OnLastHour;
	public Action OnTimeOut;
	/// <summary>
	/// When 0 it is parsed from TextDefine on first use, and it is then compared with the whole
	/// minutes left.
	/// </summary>
	public long SaleTextThreshold;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetTime (float value){
		
		timeStart = Time.realtimeSinceStartup;
		// Stores an absolute target in minutes. At 120 s since startup with a value of 30, the
		// target is 32, and each tick subtracts the current minutes from it.
		timeTarget = Time.realtimeSinceStartup/60 + value;
		// Ticks start now and repeat each second; UpdateTimer skips any tick while the object is
		// inactive in the hierarchy.
		InvokeRepeating("UpdateTimer", 0.0f, 1.0f);

		gameObject.SetActive (true);
	}

	public void SetTimeLeft(float value){
		// Only moves the target; the per-second updates come from the repeating invoke that
		// SetTime started.
		timeTarget = Time.realtimeSinceStartup/60 + value;
		animationMainObject.gameObject.SetActive (true);
	}
	/// <summary>
	/// Set animation for display
	/// </summary>
	private void SetDisplayAnimation(AnimTriggerType anim_type){
		switch (anim_type) {
			case AnimTriggerType.SALE:
				displayAnim.SetTrigger ("SALE");
				break;
			case AnimTriggerType.COUNTDOWN_HOUR:
				displayAnim.SetTrigger ("COUNTDOWN_HOUR");
				break;
			case AnimTriggerType.COUNTDOWN_MIN:
				displayAnim.SetTrigger ("COUNTDOWN_MIN");
				break;
			case AnimTriggerType.LUCH_GACHA:
				displayAnim.SetTrigger ("SALE");
				break;
			default:
				displayAnim.SetTrigger ("SALE");
				break;
				
		}
	}

	public void SetLayout (StdLayout layout)
	{
		if (currentLayout == layout) {
			return;
		}
		currentLayout = layout;

		// Text is switched back on first, so COUNTDOWN and default layouts show it again after
		// SALE or LUCH_GACHA hid it.
		textObject.gameObject.SetActive (true);
		backgroundSprite.transform.localPosition = Vector3.zero;

		switch (layout) {
			case StdLayout.SALE:
				backgroundSprite.gameObject.SetActive (true);
				backgroundSprite.spriteName = "bln_base_sale";
				backgroundSprite.MakePixelPerfect ();
				backgroundEffect.gameObject.SetActive (false);
				textObject.gameObject.SetActive (false);
				SetDisplayAnimation (AnimTriggerType.SALE);
				break;
			case StdLayout.COUNTDOWN:
				backgroundSprite.gameObject.SetActive (true);
				backgroundSprite.spriteName = "bln_base_countdown_2";
				backgroundSprite.MakePixelPerfect ();
				backgroundEffect.gameObject.SetActive (true);
				break;
			case StdLayout.LUCH_GACHA:
				backgroundSprite.gameObject.SetActive (true);
				backgroundSprite.spriteName = "baloon_Lunchtime";
				backgroundSprite.MakePixelPerfect ();
				backgroundEffect.gameObject.SetActive (false);
				textObject.gameObject.SetActive (false);
				SetDisplayAnimation (AnimTriggerType.SALE);
				break;
			default:
				backgroundSprite.gameObject.SetActive (true);
				backgroundSprite.spriteName = "bln_base_countdown_2";
				backgroundSprite.MakePixelPerfect ();
				backgroundEffect.gameObject.SetActive (true);
				break;
		}
	}


	#region TIMER
	private void UpdateTimer(){
		if (!gameObject.activeInHierarchy)
			return;
		timeDisplay = timeTarget - Time.realtimeSinceStartup/60;
		if (timeDisplay <= 0){
			animationMainObject.gameObject.SetActive(false);
			if (OnTimeOut != null){
				OnTimeOut();
			} 
			Destroy(gameObject);
		}else{
			//Conditions
			animationMainObject.gameObject.SetActive(true);
			AdjustDisplayAnimation(timeDisplay);
			//Actions:
			if(OnChangeTime != null){
				OnChangeTime();
			}
		}
	}

	private void AdjustDisplayAnimation(float value)
	{
		// Rounds up to whole minutes, so 0.2 minutes left still counts as 1 and gets the minute
		// layout.
		int min = Mathf.CeilToInt (value);

		if (SaleTextThreshold == 0) {
			SaleTextThreshold = long.Parse ( TextDefine.TIMER_THRESHHOLD_IN_SECOND_AS_STRING );
		}
		
		// With 90.2 minutes, min is 91, giving a label of 01:31. The day count uses integer
		// division, so 3000 minutes gives 2.
		string strHour = (min / 60).ToString("D2");
		string strMin = (min % 60).ToString ("D2");
		string strDay = Mathf.RoundToInt(min / 1440).ToString();

		if (min > (1440)) {
			numberText.text = strDay;
			// A timer set up with COUNTDAY is switched to COUNTDOWN the first time more than a day
			// remains.
			if ( currentLayout == StdLayout.COUNTDAY )
			{
				prefixText.text = prefix;
				suffixText.text = sufDay;
				suffixText.gameObject.SetActive (true);
				SetLayout (StdLayout.COUNTDOWN);
				SetDisplayAnimation (AnimTriggerType.COUNTDOWN_HOUR);
			}
				
		} else {
			numberText.text = strHour + ":" + strMin;
		}

		// Branch order matters. The gacha layout is never replaced, and the sale look applies
		// above the threshold only from DEFAULT or SALE. Only after those do the day, hour and
		// minute limits choose the countdown style.
		if (currentLayout == StdLayout.LUCH_GACHA ){
			prefixText.text = prefix;
			suffixText.text = sufDay;

			
			SetLayout (StdLayout.LUCH_GACHA);
			SetDisplayAnimation (AnimTriggerType.LUCH_GACHA);
			
		}else if(min > SaleTextThreshold &&
			(currentLayout == StdLayout.DEFAULT ||
			currentLayout == StdLayout.SALE)){
			prefixText.text = prefix;
			suffixText.text = sufDay;
			
			SetLayout (StdLayout.SALE);
			SetDisplayAnimation (AnimTriggerType.SALE);
		}else if(min > (1440)){
			prefixText.text = prefix;
			suffixText.text = sufDay;
			SetLayout (StdLayout.COUNTDOWN);
			SetDisplayAnimation (AnimTriggerType.COUNTDOWN_HOUR);
			suffixText.gameObject.SetActive (true);
		}else if(min > 60){
			prefixText.text = prefix;
			suffixText.text = sufHour;
			SetLayout(StdLayout.COUNTDOWN);
			SetDisplayAnimation (AnimTriggerType.COUNTDOWN_HOUR);
		}
		else if (min > 0){
			prefixText.text = prefix;
			suffixText.text = sufMin;
			SetLayout(StdLayout.COUNTDOWN);
			SetDisplayAnimation (AnimTriggerType.COUNTDOWN_MIN);
			// Runs on every tick while 1 to 60 minutes remain, so OnLastHour fires each second,
			// not just once.
			On60MinLeft();
		}
		else if (OnTimeOut != null && animationMainObject.gameObject.activeSelf)
		{
			OnTimeOut();
			Destroy(gameObject);
		}
	}

	public void On60MinLeft(){
		if(OnLastHour != null){
			OnLastHour();
		}
	}
	#endregion

	#region STATIC Methods

	public static GameObject AddTimer(Transform target, float time, Vector3 position, StdLayout layout = StdLayout.DEFAULT)
	{
		ScriptTimerDisplayController timerDisplay = null;
		// During the early tutorial states, or when time is not positive, no timer is shown: an
		// existing child timer is destroyed and null is returned.
		if (TutorialControl.currentState <= TutorialControl.TutorialState.GM_MESSAGE_TIP_SHOW_ASK ||
			time <= 0.0f) {
			foreach (Transform child in target.transform) {
				ScriptTimerDisplayController childScript = child.GetComponent<ScriptTimerDisplayController> ();

				if (childScript != null) {
					timerDisplay = childScript;
				}
			}


			if (timerDisplay != null) {
				GameObject.Destroy (timerDisplay.gameObject);
			}

			return null;

		}

		// The target is activated for the child search and then set back to its earlier
		// activeSelf.
		bool wasActive = target.gameObject.activeSelf;
		target.gameObject.SetActive (true);
		foreach (Transform child in target.transform) {
			ScriptTimerDisplayController childScript = child.GetComponent<ScriptTimerDisplayController> ();
			
			if (childScript != null) {
				timerDisplay = childScript;
			}
		}
		target.gameObject.SetActive (wasActive);

		GameObject timerObject = null;
		if (timerDisplay == null) {
			timerObject = (GameObject)GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefabs/TimerDisplay", true));
			timerObject.transform.SetParent(target);
			timerObject.transform.localScale = Vector3.one;
			timerObject.transform.localPosition = position;
			timerDisplay = timerObject.GetComponent<ScriptTimerDisplayController>();
		}

		// The layout is set before SetTime starts the ticks, because AdjustDisplayAnimation
		// branches on currentLayout.
		timerDisplay.SetLayout(layout);
		timerDisplay.SetTime(time);

		// Returns null when an existing timer was reused, so callers get an object back only for a
		// new instance.
		return timerObject;
    }

	public static GameObject AddTimerGacha(Transform target, float time, Vector3 position, StdLayout layout = StdLayout.DEFAULT)
	{
		// Behaves exactly like AddTimer; any gacha look comes only from the layout passed in.
		return AddTimer (target, time, position, layout);
	}

	public static void SelfDestroy(Transform target)
	{
		ScriptTimerDisplayController timerDisplay = null;
		foreach (Transform child in target.transform) {
			ScriptTimerDisplayController childScript = child.GetComponent<ScriptTimerDisplayController>();
			if (childScript != null) {
				timerDisplay = childScript;
			}
		}
		if (timerDisplay != null) {
			GameObject.Destroy(timerDisplay.gameObject);
		}
	}
	#endregion
}
