/*
 * Shows an injury effect for a horse. After two seconds it shows a message naming the horse, the
 * cause of the injury and the number of injury weeks. ShowEffectInjury stores the horse, adds the
 * object to the popup camera, mutes other popups and starts the delayed message; OnDisable lifts
 * the mute. The skip button destroys the object and hides the message box. Instance finds the
 * scene object or creates it from its prefab under UIRoot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InjuryAnimationManager : MonoBehaviour 
{
	public static InjuryAnimationManager instance = null;
	public static InjuryAnimationManager Instance
	{
		get
		{
			if (instance == null) 
			{
				//retrieve the existing instance if exist or create new instance
				GameObject	gamePanelObj = GameObject.Find("InjuryAnimationObject");
				if ( gamePanelObj == null ) {
					gamePanelObj = Instantiate( ResourcesManager.Load( "Prefabs/InjuryAnimationObject" ) as GameObject ) as GameObject;
					gamePanelObj.name = "InjuryAnimationObject";
					gamePanelObj.transform.parent = UIRoot.Instance.transform;
					gamePanelObj.transform.localScale = new Vector3( 1,1,1 );
					gamePanelObj.transform.localPosition = Vector3.zero;
				}
				
				instance = gamePanelObj.GetComponent<InjuryAnimationManager>();
			}
			return instance;
		}
		
	}
	
	[SerializeField]
	private GameObject panelButton;

	[SerializeField]
	private GUIButton btnSkip;
	
	private HorseEntity horse;

	void Start()
	{
		btnSkip.onClick = OnlickSkip;
	}

	public void ShowEffectInjury(HorseEntity horse)
	{
		this.horse = horse;
		ScriptCameraPopup.Instance.AddToCamera( this.gameObject );
		PopupManager.ForceMute = true;
		gameObject.SetActive(true);
		StartCoroutine( DelayShowPopup() );
	}

	IEnumerator DelayShowPopup()
	{
		yield return new WaitForSeconds(2f);
		
		string cause = string.Empty;
		
		// The race is given as the cause only when the horse's last race exists and turn_passed is
		// 0; every other case reads as training.
		if(horse != null && horse.last_race != null && horse.last_race.turn_passed == 0)
		{
			cause = TextDefine.TEXT_RACE;
		}
		else
		{
			cause = TextDefine.TEXT_TRAINING;
		}
		
		string message = string.Format ( TextDefine.SHOW_GRAZING,horse.name, cause , horse.injury_week.ToString() );
		
		MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, message);

		// The button panel appears only after the message, so skipping is possible only from that
		// point.
		this.panelButton.gameObject.SetActive(true);
	}
	
	void OnDisable()
	{
		PopupManager.ForceMute = false;
	}

	void OnlickSkip()
	{
		// Unity defers Destroy to the end of the frame, so the Hide call that follows still runs.
		Destroy(this.gameObject);
		MessageBoxCommon.Instance.Hide();
	}
	
}
