/// <summary>
/// Data row reporting a jockey level-up: the skill with its level before and after, and the
/// jockey's name and image.
/// </summary>
public class JockeyBonusEntity:DataRow
{
    public bool is_jockey_level_up;
    public int skill_id;
    public string skill_name;
    public int skill_level_before;
    public int skill_level_after;

    public string jockey_name;
    public string jockey_img_url;
}
