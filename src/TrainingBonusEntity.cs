/*
 * Training bonus breakdown: flat facility, partner count and skill bonuses, plus named bonus
 * values carrying partner id lists, which DoTrainingEntity builds for the racetrack and combo
 * bonuses.
 */
using System.Collections;
using System.Collections.Generic;

public class TrainingBonusEntity : DataRow
{
	public TrainingBonusValueEntity racetrack_bonus;
	public int facility_bonus;
	public int partner_number_bonus;
	public int skill_bonus;

	public bool has_combo;
	public List< TrainingBonusValueEntity > combo_bonus;
}

public class TrainingBonusValueEntity : DataRow {

	public string name;
	public int bonus;

	public List< int > partners = new List<int>();
	
	public TrainingBonusValueEntity () {}
	public TrainingBonusValueEntity (string name, int bonus, IList list) {
		this.name = name;
		this.bonus = bonus;

		// list must be non-null and every item must parse as an int, or the constructor throws.
		foreach(var item in list) {
			partners.Add (int.Parse(item.ToString()));
		}
	}
}
