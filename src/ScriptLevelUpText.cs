/*
 * Shows one level-up label on a sprite and moves it to a target over showTime seconds. It starts
 * fading dissapearTime seconds later and then destroys the whole GameObject, so each instance
 * shows only one message.
 */
using UnityEngine;
using System.Collections;

public class ScriptLevelUpText : MonoBehaviour {
	
	private const string NAME_METHOD_MOVING = "StartMoving";
	[SerializeField] private UILabel text1;
	[SerializeField] private UI2DSprite sprite1; 
	[SerializeField] private Transform target; 
	[SerializeField] private float dissapearTime = 2f;
	[SerializeField] private float showTime = 2f;
	
	public void AddTextBonus(string bonus)
	{
		// An enabled sprite means the label is already in use, and the new text is ignored.
		if (!sprite1.enabled) {
			sprite1.enabled = true;
			text1.text = bonus;
			
		}
	}

	public void ShowLvUpText(string bonus){
		AddTextBonus (bonus);
		StartMoving ();
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void StartMoving(float duration)
	{
		iTween.MoveTo (sprite1.gameObject, target.position, duration);
	}
	
	private void text1Dissapear()
	{
		StartCoroutine( FadeOutTarget(sprite1));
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
			target.color = Color.Lerp(original, nothing, Time.realtimeSinceStartup - startTime);
			
			yield return new WaitForEndOfFrame();
		}
		// This runs once alpha reaches 0, about one real second into the fade.
		Destroy (gameObject);
	}
	
	public void StartAfter(float sec)
	{
		if (!IsInvoking (NAME_METHOD_MOVING)) {
			Invoke (NAME_METHOD_MOVING,  sec);
			
		} else {
			CancelInvoke(NAME_METHOD_MOVING);
			Invoke(NAME_METHOD_MOVING,  sec);
			
			
		}
	}
	
	public void StartMoving()
	{
		CancelInvoke (NAME_METHOD_MOVING);
		StartMoving (showTime);

		Invoke ( "text1Dissapear" , dissapearTime);

	}
}
