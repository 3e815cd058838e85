/// <summary>
/// Data row holding a mating pattern name and its two skill strings.
/// </summary>
public class EvalutionMating: DataRow
{
    public string pattern_name;
    public string skill_up;
    public string skill_normal;
}
