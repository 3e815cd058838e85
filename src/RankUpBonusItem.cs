/// <summary>
/// Plain record of one rank-up bonus: id, type, name, image url, prize count.
/// </summary>
public class RankUpBonusItem
{
    public int id;
    public int type;
    public string name;
    public string img_url;
    public int prize_count;
}
