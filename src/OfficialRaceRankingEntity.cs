/// <summary>
/// Plain record of one player's row in an official race ranking: position, rank, level, change,
/// medals, races and wins.
/// </summary>
public class OfficialRaceRankingEntity
{
    public int user_id;
    public string user_name;
    public int order_number;
    public int rank;
    public int level;
    public int change;
    public int medal;
    public int total_race;
    public int win_in_rank;
}
