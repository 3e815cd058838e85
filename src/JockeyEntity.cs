/*
 * Data row for one jockey: rank, rarity, price, places, type, flags, effect values, free, pre,
 * main and recommended flags, win stats, images and ticket info. Its skill list starts empty, so
 * it can be read before any skills are added.
 */
using System.Collections.Generic;

public class JockeyEntity : DataRow
{
    public int id;
    public string name;
    public string rank;
    public int rarity;
    public int price;
    public int place_1;
    public int place_2;
    public int type;//0:主 1:副
    public int flags;
    public int use_count;
    public float effect_percentage;//%間隔の技ボーナス
    public float effect_suitable;//5種類の適正
    public float influence;//影響力
    public bool is_free;
    public bool is_pre_jockey;
    public bool is_main_jockey;
    public bool is_recommended;
    public int win_count;
    public int win_per;
    public string img_url;
    public string jockey_ticket_url;

    public int ticket_number;
    public int ticket_having;
    public string ticket_name;

    public List<JockeySkillEntity> jockeySkill = new List<JockeySkillEntity>();
}
