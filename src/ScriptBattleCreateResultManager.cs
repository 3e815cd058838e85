/*
 * Shows the result panel for a newly created race. LoadRaceInfo destroys any "ResultPanel" next to
 * the position marker, creates a fresh copy of the panel prefab at the marker's position and
 * scale, hides the marker, and has the copy's BattleRaceManager display the race. The back handler
 * returns to the UserBattle scene.
 */
using UnityEngine;

public class ScriptBattleCreateResultManager : MonoBehaviour {
	public Transform HorseInfoPanel;
	public Transform HorseInfoPanelPosition;

	void OnEnable() {
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnCLickBack(){
		AutoFade.LoadLevel("UserBattle" ) ;
	}

	public void LoadRaceInfo(RaceEntity entity){
		// The lookup is by name among the marker parent's children. Whether the panel is found
		// here or created just below, it is destroyed at the next step, so each call ends with a
		// newly instantiated panel.
		Transform info = HorseInfoPanelPosition.parent.FindChild("ResultPanel") ;
		if(info == null){
			info = Instantiate(HorseInfoPanel) as Transform ;
			info.name = "ResultPanel" ;
			info.parent = HorseInfoPanelPosition.parent ;
			info.position = HorseInfoPanelPosition.position ;
			info.localScale = HorseInfoPanelPosition.localScale;
		}
		Destroy(info.gameObject) ;
		info = Instantiate(HorseInfoPanel) as Transform ;
		info.name = "ResultPanel" ;
		info.parent = HorseInfoPanelPosition.parent ;
		info.position = HorseInfoPanelPosition.position ;
		info.localScale = HorseInfoPanelPosition.localScale;
		
		HorseInfoPanelPosition.gameObject.SetActive(false);
		info.GetComponent<BattleRaceManager>().DisplayInfoOnly(entity);

	}
}
