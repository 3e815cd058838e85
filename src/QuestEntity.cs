/// <summary>
/// Data row for one user's quest: count, status, points, level, name, reward and condition texts,
/// new flag, items string, category, parent quest, type, period, start and end strings, and
/// remaining time.
/// </summary>
public class QuestEntity:DataRow
{
    public int user_id;
    public int quest_id;
    public int count;
    public int status;
    public int point;
    public int quest_level;
    public string quest_name;
    public string gift_exp;
    public string quest_condition_clear;
    public string quest_desc;
    public int new_quest;
    public string items;
    public int quest_category;
    public int parent_quest_id;
    public int init_condition_quest;
    public int quest_type;
    public string period_time;
    public string detail_desc;
    public string quest_start_time;
    public string quest_end_time;
    public int remain_time;
}
