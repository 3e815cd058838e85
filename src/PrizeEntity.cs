/// <summary>
/// Holds four integer prize values: prize_1 to prize_3 and prize_other.
/// </summary>
public class PrizeEntity : DataRow
{
    public int prize_1;
    public int prize_2;
    public int prize_3;
    public int prize_other;

}
