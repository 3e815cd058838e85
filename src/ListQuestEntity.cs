/*
 * Data row for a page of quests with paging numbers, limits, a duration string and a confirm key.
 */
using System.Collections.Generic;

public class ListQuestEntity:DataRow
{
    public List<QuestEntity> listQuests = new List<QuestEntity>();

    public string duration_time;
    public int max_receive;
    public int max_level;
    public int quest_count;
    public int page;
    public int page_count;
    public string confirm_key;
}
