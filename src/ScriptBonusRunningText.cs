/*
 * Shows up to six bonus labels on sprites, moves them to their targets and then fades them out.
 * AddTextBonus puts text into a free slot, StartAfter schedules the move by method name, and the
 * parameterless StartMoving starts the moves and schedules each fade. A sprite's enabled flag
 * marks its slot as taken, and nothing here clears it.
 */
using UnityEngine;
using System.Collections;

public class ScriptBonusRunningText : MonoBehaviour {

	private const string NAME_METHOD_MOVING = "StartMoving";
	[SerializeField] private float timer1;
	[SerializeField] private float timer2;
	[SerializeField] private float timer3;

	//UI
	[SerializeField] private UILabel text1;
	[SerializeField] private UILabel text2;
	[SerializeField] private UILabel text3;
	[SerializeField] private UILabel text4;
	[SerializeField] private UILabel text5;
	[SerializeField] private UILabel text6;

	//UI Y
	[SerializeField] private UI2DSprite sprite1; 
	[SerializeField] private UI2DSprite sprite2; 
	[SerializeField] private UI2DSprite sprite3; 
	[SerializeField] private UI2DSprite sprite4; 
	[SerializeField] private UI2DSprite sprite5; 
	[SerializeField] private UI2DSprite sprite6; 

	//TARGET
	[SerializeField] private Transform target, target2,target3,target4,target5,target6; 


	public void AddTextBonus(string bonus)
	{
		Debug.Log ("bonus"+bonus);
		// Slots fill from 6 down to 1, so the first bonus goes to sprite6; once all six sprites
		// are enabled, a further bonus is dropped.
		if (!sprite6.enabled) {
			sprite6.enabled = true;
			text6.text = bonus;

		}
		else if (!sprite5.enabled) {
			sprite5.enabled = true;
			text5.text = bonus;
		}
		else if (!sprite4.enabled) {
			sprite4.enabled = true;
			text4.text = bonus;
		}
		else if (!sprite3.enabled) {
			sprite3.enabled = true;
			text3.text = bonus;
		}
		else if (!sprite2.enabled) {
			sprite2.enabled = true;
			text2.text = bonus;


		}
		else if (!sprite1.enabled) {
			sprite1.enabled = true;
			text1.text = bonus;

		}

	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartMoving(float duration)
	{
		Debug.Log ("Start Moving");
		// Durations are staggered in pairs: sprites 1 and 4 take duration, 2 and 5 take 2.5
		// seconds more, and 3 and 6 take 4 seconds more, so with 3 they arrive at 3, 5.5 and 7
		// seconds.
		iTween.MoveTo (sprite1.gameObject, target.position, duration);
		iTween.MoveTo (sprite2.gameObject, target2.position, duration+2.5f);
		iTween.MoveTo (sprite3.gameObject, target3.position, duration+4f);
		iTween.MoveTo (sprite4.gameObject, target4.position, duration);
		iTween.MoveTo (sprite5.gameObject, target5.position, duration+2.5f);
		iTween.MoveTo (sprite6.gameObject, target6.position, duration+4f);
	}

	private void text1Dissapear()
	{
		StartCoroutine( FadeOutTarget(sprite1));
	}

	private void text2Dissapear()
	{
		StartCoroutine( FadeOutTarget(sprite2));
	}

	private void text3Dissapear()
	{
		StartCoroutine( FadeOutTarget(sprite3));
	}

	private void text4Dissapear()
	{
		StartCoroutine( FadeOutTarget(sprite4));
	}

	private void text5Dissapear()
	{
		StartCoroutine( FadeOutTarget(sprite5));
	}

	private void text6Dissapear()
	{
		StartCoroutine( FadeOutTarget(sprite6));
	}


	private IEnumerator FadeOutTarget(UI2DSprite target)
	{
		Debug.Log ("Start dissapear");
		float startTime = Time.realtimeSinceStartup;
		Color original = target.color;
		Color nothing = target.color;
		nothing.a = 0f;
		
		while (target.color.a > 0f)
		{
			// The lerp factor is elapsed real seconds, which Color.Lerp clamps to 1, so alpha
			// reaches 0 about one second in whatever Time.timeScale is, and then the loop ends.
			target.color = Color.Lerp(original, nothing, Time.realtimeSinceStartup - startTime);
			
			yield return new WaitForEndOfFrame();
		}
	}

	public void StartAfter(float sec)
	{
		// Both branches leave one pending call, so calling again restarts the countdown instead of
		// queuing a second move.
		if (!IsInvoking (NAME_METHOD_MOVING)) {
			Invoke (NAME_METHOD_MOVING,  sec);
	
		} else {
			CancelInvoke(NAME_METHOD_MOVING);
			Invoke(NAME_METHOD_MOVING,  sec);
	
	
		}
	}

	public void StartMoving()
	{
		// Drops a move still pending from StartAfter, so it won't fire again after this direct
		// start.
		CancelInvoke (NAME_METHOD_MOVING);
		StartMoving (3f);
		// Fades use the same pairing as the move durations and are timed by Invoke, which runs on
		// scaled time.
		Invoke ( "text1Dissapear" , timer1);
		Invoke ( "text2Dissapear" , timer2);
		Invoke ( "text3Dissapear" , timer3);

		Invoke ( "text4Dissapear" , timer1);
		Invoke ( "text5Dissapear" , timer2);
		Invoke ( "text6Dissapear" , timer3);
	}
}
