/*
 * One distance entry in the track list. AddValue labels it with the distance in metres (1600 is
 * shown as "1600m"), copies the type, distance and course number, and sets the entry's image
 * sprite.
 */
using UnityEngine;

public class ScriptBattleTrackValue : MonoBehaviour {
	public int raceType;
	public int distance;
	public int race_course;
	public string spriteName;
	
	public UISprite optionImage;
	
	public void AddValue(BattleTrackValueEntity value, string spriteName){
		GetComponent<ScriptScrollableListItem>().optionText.text = value.race_distance + "m";
		raceType = value.raceType;
		distance = value.race_distance;
		race_course = value.race_course;
		optionImage.spriteName = spriteName;
	}
}
