/*
 * The player's own ranking row, adding next rank and level needs, level-up flags and a bonus list.
 */
using System.Collections.Generic;
public class MyOfficialRaceRankingEntity : OfficialRaceRankingEntity
{
    public int need_coin;
    public int next_rank;
    public int need_medal;
    public int need_win;
    public bool is_levelup;
    public int next_level;
    public bool is_levelup_max;
    public List<RankUpBonusItem> list_bonus;
}
