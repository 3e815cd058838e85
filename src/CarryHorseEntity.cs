/*
 * Horse holding summary: capacity limits, counts split by sex and card, the horse list and a cache
 * key.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

public class CarryHorseEntity : DataRow
{
	public int max_horse_save_entry;
	public int total_count;
	public int total_without_race_horses_count;
	public int max_space;
	public int male_count;
	public int male_card_count;
	public int female_count;
	public int female_card_count;
	public int foal_count;
	public int list_total_count;
	
	/// <summary>
	/// Starts as an empty list, so it is not null unless it is replaced.
	/// </summary>
	public List<HorseEntity> listHorse = new List<HorseEntity>();

    public string cache_key;
}
