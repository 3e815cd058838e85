/*
 * Holds one page of battle races with paging state and a cache key; the official variant adds its
 * own list of official races alongside the inherited battle race list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleRaceListEntity : DataRow
{
	public int current_page;
	public int total_page;
	public bool is_last_page;
	public string last_time;
	public int list_total_count;
	
	public string cache_key;
	
	public List<BattleRaceEntity> listBattleRaceEntity = new List<BattleRaceEntity>();
}


public class OfficialRaceListEntity : BattleRaceListEntity
{
	public List<OfficialRaceEntity> listOfficialRaceEntity = new List<OfficialRaceEntity>();
}
