/// <summary>
/// Data row with a mating evaluation text, a short distance string and a mating score.
/// </summary>
public class SpcecialMating: DataRow
{
    public string mating_evaluation;
    public string short_distance;
    public int mating_score;
}
