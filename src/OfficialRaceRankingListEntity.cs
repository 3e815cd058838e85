/*
 * Data row for a ranking screen: current rank and level, the player's own row, the ranking list
 * and requirements.
 */
using System.Collections.Generic;
public class OfficialRaceRankingListEntity : DataRow
{
    public int rank;
    public int level;
    public MyOfficialRaceRankingEntity my_rank;
    public List<OfficialRaceRankingEntity> rank_list;
    public int need_medal;
    public int need_win;
}
