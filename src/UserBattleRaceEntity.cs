/*
 * Data shapes for user battle races: a paged list whose items are RaceEntity objects, and a flat
 * race record whose string fields default to empty rather than null.
 */
using System.Collections.Generic;

public class UserBattleRaceListEntity : DataRow
{
    public int current_page = 0;
    public int total_page = 0;
    /// <summary>
    /// Starts empty, and the parser replaces it with the converted races.
    /// </summary>
    public List<RaceEntity> listUserBattleRaceEntity = new List<RaceEntity>();
}

public class UserBattleRaceEntity : DataRow
{
    public int race_id = 0;
    public int race_owner_id = 0;
    public string race_name = string.Empty;
    public string start_time = string.Empty;
    public string view_limit_datetime = string.Empty;
    public string ground_name = string.Empty;
    public string turf_ground = string.Empty;
    public int weather = 0;
    public string track_name = string.Empty;
    public int race_distance = 0;
    public int race_course = 0;
    public string race_age = string.Empty;
    public string race_sex = string.Empty;
    public bool meet_condition = false;
    public bool not_full_gate = false;
    public bool is_entry = false;
    public int meet_horse_id = 0;
    public string remain_time_string = string.Empty;
    public bool is_start = false;
    public bool is_recommend = false;
}
