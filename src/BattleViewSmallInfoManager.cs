/*
 * Fills the backdrop's small race panel from a RaceEntity: name, track, distance with an m suffix,
 * weather sprite, turf text and a race-number label.
 */
using UnityEngine;

public class BattleViewSmallInfoManager : MonoBehaviour {
	public static BattleViewSmallInfoManager Instance;
	public UILabel lblRaceName;
	public UILabel lblRaceID;
	public UILabel lblTrackName;
	public UILabel lblRaceDistance;
	public UILabel lblWeatherCondition;
	public UILabel lblKindCondition;
	
	public UISprite raceKindIcon;
	public UISprite raceWeatherIcon;
	
	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Display(RaceEntity raceData) {
		lblRaceName.text = raceData.race_name;
		lblTrackName.text = raceData.track_name;
		lblRaceDistance.text = raceData.race_distance.ToString() + "m";
		
		// Only a grass ground name changes the kind icon; other grounds keep its current sprite.
		if (raceData.ground_name == TextDefine.LABEL_TRAINING_GRASS_TRACK) {
			raceKindIcon.spriteName = "icon";
		} 
		
		raceWeatherIcon.spriteName = raceData.weatherSpriteName;
		
		// A race_id of 0 blanks the label; 7, for example, renders as (第7R).
		if (raceData.race_id != 0) {
			lblRaceID.text = "(第" + raceData.race_id + "R)";
		} else {
			lblRaceID.text = string.Empty;
		}
		
		lblKindCondition.text = raceData.turf_ground;
	}
}
