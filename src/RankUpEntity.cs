/// <summary>
/// Data row with the rank before a rank-up and the next rank.
/// </summary>
public class RankUpEntity:DataRow
{
    public int before_rank;
    public int nextrank;
}
