using UnityEngine;

public class ItemSlider : MonoBehaviour 
{
	public UILabel	nameSound;
	public UISlider volume;
	public UIButton buttonDel;
	public UIButton buttonApply;
	public UIToggle check;
	public UILabel	indicator;
	public UIInput		inputInterval;
	
	private float timeRepeat;
	private float baseTimeRepeat;
	private float timeCount;
	
	void Start () 
	{
		EventDelegate.Add (volume.onChange, OnChange);
		EventDelegate.Add (buttonApply.onClick, Apply);
	}
	
	void Update ()
	{
		timeCount += Time.deltaTime;
		timeRepeat -= Time.deltaTime;
		
		// Repeats only while checked and after a positive interval is applied; the reset uses the
		// applied interval.
		if ( check.value && baseTimeRepeat > 0.0f && timeRepeat <= 0.0f )
		{
			timeRepeat = baseTimeRepeat;
		}
		
	}
	
	public void Remove ()
	{
		DebugSoundRace.Instance.RemoveSound (nameSound.name);
		Destroy(gameObject);
	}
	
	public void Apply ()
	{
		// An unparsable interval sets the applied interval to 0, which stops the repeat.
		if(float.TryParse(inputInterval.value, out baseTimeRepeat))
		{
			timeRepeat = baseTimeRepeat;
		}
	}
	
	public void SetInfo(string name, int number)
	{
		nameSound.text = name;
		// The object name gets the number appended so that Remove can identify this entry among
		// those with the same sound name.
		nameSound.name = name + number;
	}
	
	public void OnChange ()
	{
		// Shows slider 0 to 1 as a whole percentage, e.g. 0.456 gives 46.
		indicator.text = Mathf.RoundToInt (volume.value * 100).ToString();
	}
}
