/// <summary>
/// Data row for one facility effect, holding a from/to float pair, bonus text, an is_extra flag and
/// three effect label strings.
/// </summary>
public class FacilityEffect : DataRow
{
    public float from;
    public float to;
    public string bonus;
    public bool is_extra;
    public string effect_type;
    public string effect_name;
    public string effect_unit;
}
