/*
 * Holds course index, race type, distance and course values for a battle track.
 */
using UnityEngine;

public class BattleTrackValueEntity : DataRow
{
	public int raceCourseIndex;
	public int raceType;
	
	public int race_distance;
	public int race_course;
}
