/*
 * Option sets for setting up a battle race. Most choice lists are paired with an int default index
 * into that list, and nothing here checks that the index falls inside the list. Condition lists
 * share one key-value type. Each track option carries its own grass and dirt distance lists, each
 * with a default.
 */
using System.Collections.Generic;

public class BattleRaceOptionEntity : DataRow
{
	public List< int > listDistanceGrassOption = new List<int>();
	/// <summary>
	/// Position in listDistanceGrassOption that is chosen by default; each default*Index field
	/// below plays the same role for the list above it.
	/// </summary>
	public int defaultDistanceGrassIndex;

	public List< int > listDistanceDirtOption = new List<int>();
	public int defaultDistanceDirtIndex;

	public List< BattleRaceConditionOptionEntity > listGroundOption = new List<BattleRaceConditionOptionEntity>();
	public int defaultGroundIndex;

	public List< BattleRaceConditionOptionEntity > listAgeLimitOption = new List<BattleRaceConditionOptionEntity>();
	public int defaultAgeIndex;

	public List< BattleRaceConditionOptionEntity > listRunStartTimeOption = new List<BattleRaceConditionOptionEntity>();
	public int defaultTimeIndex;

	public List< BattleRaceConditionOptionEntity > listSexLimitOption = new List<BattleRaceConditionOptionEntity>();
	public int defaultSexLimitIndex;

	public string time_server;

	public bool is_created_max_race;
	
	public List< BattleRaceTrackOptionEntity > listTrackOption = new List<BattleRaceTrackOptionEntity>();

	public int defaultTrackIndex;

	public int cost;

	public int current_race;

	public List< BattleRaceConditionOptionEntity > listRankLimitOption = new List<BattleRaceConditionOptionEntity>();

	public int defaultRankLimitIndex;
	public bool option_rank_free_battle;
}


/// <summary>
/// Key-value pair for one selectable condition, shared by the ground, age, start time, sex and rank
/// limit lists.
/// </summary>
public class BattleRaceConditionOptionEntity
{
	public int key;
	public string value;
}

/// <summary>
/// One selectable track with an image URL and its own grass and dirt distance lists, beside the
/// top-level distance lists in BattleRaceOptionEntity.
/// </summary>
public class BattleRaceTrackOptionEntity
{
	public int key;
	public string value;
	public string img_url;

	public List< int > listDistanceGrassOption = new List<int>();
	public int defaultDistanceGrass;

	public List< int > listDistanceDirtOption = new List<int>();
	public int defaultDistanceDirt;
}
