/// <summary>
/// Plain record of a race skill definition: id, name, explanation, gender and hair colour values,
/// rarity, max level, condition strings, use percent, effect and a datetime string.
/// </summary>
public class HorseSkillRace
{
    public int id;
    public string name;
    public string explain;
    public int gender;
    public int hair_color;
    public int harmful;
    public int rare;
    public int max_level;
    public string ignore_skill_id;
    public string extend_condition;
    public string reveice_condition;
    public string select_condition;
    public string delete_condition;
    public string deny_condition;
    public string ndition;
    public int use_percent;
    public string effect;
    public string datetime;
}
