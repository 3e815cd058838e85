/// <summary>
/// Ranking change for an event: old and new points and ranks, with an effect title and a banner
/// image.
/// </summary>
public class EventRankingEntity : DataRow
{
    public int event_id;
    public string ranking_effect_title;
    public int point_old;
    public int poin_new;
    public int rank_old;
    public int rank_new;
    public string banner_img;
}
