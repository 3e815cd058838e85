/*
 * Data row of a horse's race record: one race's type, name, distance, level, finish and date, then
 * finish counts split by turf, dirt and total, and a race list.
 */
using System.Collections.Generic;

public class HorseRaceHistoryEntity : DataRow
{
    public string race_type;
    public string race_name;
    public string race_distance;
    public string race_level;
    public string goal_rank;
    public int month;
    public int week;
	/// <summary>
	/// Each surface group has counts for 1st, 2nd, 3rd and ge_3 finishes, a use count and a
	/// goalrank1 rate as float.
	/// </summary>
	public int goalrank1_turf;
	public int goalrank2_turf;
	public int goalrank3_turf;
	public int goalrank_ge_3_turf;
	public int use_count_turf;
	public float goalrank1_turf_rate;
    public int goalrank1_dirt;
	public int goalrank2_dirt;
	public int goalrank3_dirt;
	public int goalrank_ge_3_dirt;	
	public int use_count_dirt;
	public float goalrank1_dirt_rate;
	public int goalrank1_total;
	public int goalrank2_total;
	public int goalrank3_total;
	public int goalrank_ge_3_total;
	public int use_count_total;
	public float goalrank1_total_rate;
		
    /// <summary>
    /// Not initialized here, so it stays null until assigned.
    /// </summary>
    public List<RaceEntity> listRace;
}
