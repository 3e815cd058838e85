/// <summary>
/// Data row for one jockey skill: kind, id, name, level, active flag, confirm key.
/// </summary>
public class JockeySkillEntity:DataRow
{
    public int kind;
    public int skill_id;
    public string name;
    public int level;
    public bool active;
    public string confirm_key;
}
