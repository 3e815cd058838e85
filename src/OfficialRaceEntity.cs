/*
 * Official race extending RaceEntity with a code, datetime strings, remaining time, entered
 * horses, owner, rank, level and flags.
 */
using System.Collections.Generic;
public class OfficialRaceEntity : RaceEntity
{
    public string race_code;
    public string create_time;
    public string view_limit_datetime;
    public string start_datetime;
    public string entry_limit_datetime;
    public long remain_time;
    public List<HorseEntity> listHorse = new List<HorseEntity>();
    public bool isTournament;
    public string race_owner_name;
    public int rank;
    public int level;
    public bool not_viewed;
    public int is_cancel_race;

    public string text_display;

    public Define.Rank RankOfficial {
        get
        {
            // Casts rank without a range check; the setter writes the enum back as an int, so rank
            // and RankOfficial always agree.
            return (Define.Rank)rank;
        }
        set
        {
            rank = (int)value;
        }
    }
}
