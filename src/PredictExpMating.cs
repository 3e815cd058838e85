/*
 * Predicted experience for a user card, plus predicted skills, each given as an id and a percent.
 */
using UnityEngine;
using System.Collections.Generic;

public class PredictExpMating : DataRow
{
	public int user_card_id;
	public int predict_exp;
	public List< PredictSkillMating > predict_skill;
}

public class PredictSkillMating : DataRow{
	
	public int id;
	public int percent;
	
}
