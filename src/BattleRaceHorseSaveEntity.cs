/*
 * Holds one page of saved horses for a battle race, with paging counts and a confirmation key.
 */
using UnityEngine;
using System.Collections.Generic;
public class BattleRaceHorseSaveEntity : DataRow
{
	public int current_page;
	public int total_page;
	public int list_total_count;
	public List<HorseEntity> listHorseSaveForBattleRace = new List<HorseEntity>();
	
	public string confirm_key = string.Empty;
}
