/*
 * Data row for the player's ranking status and any level change: current and previous rank and
 * level, medals, wins, needs for the next level, coins, bonus lists, and bonuses for medals and
 * wins.
 */
using System.Collections.Generic;
public class RankingStatusEntity : DataRow
{
    public int user_id;
    public string user_name;
    public int rank;
    public int level;
    public int order_number;
    public int change;
    public int medal;
    public int win_in_rank;
    public int total_race;
    public int goal_rank_1;
    public int need_medal;
    public int need_win;
    public int need_coin;
    public int next_rank;
    public int next_level;
    public int previos_rank;
    public int previos_level;
    public long current_coin;
    public bool is_levelup;
    public int status;
    public List<RankUpBonusItem> list_bonus;
    public List<RankUpBonusItem> prize_race_rank;
    public int medal_bonus;
    public int win_bonus;
    public bool is_levelup_max;

    public Define.Rank Rank
    {
        get
        {
            // Reads and writes the rank int as Define.Rank; the casts are unchecked, so
            // out-of-range ints pass through as unnamed members.
            return (Define.Rank)rank;
        }
        set
        {
            rank = (int)value;
        }
    }

    public OfficialRankingStatusEnum rankingStatus
    {
        get
        {
            // Read-only view of status as OfficialRankingStatusEnum; there is no setter, so status
            // can only be changed through the int.
            return (OfficialRankingStatusEnum)status;
        }
    }

}
