/*
 * Data shown before a race: the race, the entered horse and jockey, the field of horses,
 * race-point costs, any event bonus, and a horse state paired with a list of active skill ids.
 */
using System.Collections.Generic;

public class BeforeRaceEntity : DataRow
{
	public RaceEntity race;
	public HorseEntity horse;
	public int minusrace_point;
	public int need_point;
	public int point_after_recover;//レース後のリカバリーで回復するレース馬力 -> 速度に回復しない
	public JockeyEntity jockey;
	
	public List<HorseEntity> listHorses = new List<HorseEntity>();
	/// <summary>
	/// Not initialized here, so it stays null unless it is filled.
	/// </summary>
	public EventRaceBonus eventRaceBonus;


	public List<int> listHorseSkillActive;
	public HorseEntity horseDataAfterSkillActive;
}



public class EventRaceBonus{
	// 参加レースで消費される予定のレース馬力
	public int need_rp;
	// 上昇分のレース馬力
	public int rise_rp;
	// 参加レースで消費される予定の速度
	public int rise_point;
	public int tired_down;
	// 必要なドリームコイン
	public int need_Drcoin;
}
