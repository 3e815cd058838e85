/*
 * Skill upgrade result: confirmation text and key, status, experience and breeding counters, and
 * lists of new and current skills.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillUpgrade : DataRow
{
	public string message_confirm;
	public int get_number_skill;
	public int status;
	public string confirm_key;
	public int breeding_point_extra_type;
	public int experience_point;
	public int breeding_count;
	public int total_experience_point;

	/// <summary>
	/// Both lists start empty rather than null.
	/// </summary>
	public List< HorseSkillEnity > newSkill = new List< HorseSkillEnity >();
	public List< HorseSkillEnity > currentSkill = new List< HorseSkillEnity >();
}
