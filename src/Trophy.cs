/// <summary>
/// Plain record of a trophy name and rank, held by HorseHistory.
/// </summary>
public class Trophy
{
    public string trophy_name;
    public int trophy_rank;
}
