/*
 * Data record for one battle race, extending RaceEntity with timing strings, a remaining time, the
 * entered horses and a tournament flag.
 */
using UnityEngine;
using System.Collections.Generic;
public class BattleRaceEntity : RaceEntity
{
	public string race_code;
	public string create_time;
	public string view_limit_datetime;
	public string start_datetime; //時間表示
	public string entry_limit_datetime;
	public long remain_time;
	public List<HorseEntity> listHorse = new List<HorseEntity>(); 
	
	public bool isTournament;
	
	//------------------------------------
	//野試合
	public string race_owner_name;
}
