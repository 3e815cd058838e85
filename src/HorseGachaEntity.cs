/// <summary>
/// Data row for one horse offered by a gacha: card id, name, sex, rarity, texts, race and win
/// counts, sire and dam names with their stock, three g1, g2 and g3 groups of flag, track name and
/// time, a charge price and a confirm key.
/// </summary>
public class HorseGachaEntity : DataRow
{
    public int card_id;
    public string horse_name;
    public bool already_have;
    public int horse_sex;
    public int rarity_rank;
    public string catch_copy;
    public string description;
    public string color;
    public int race_count;
    public int win_count;
    public string titi_name;
    public string haha_name;

    
    public string titi_stock;
    public string haha_stock;

    public bool g1_track;
    public string g1_track_name;
    public int g1_time;

    public bool g2_track;
    public string g2_track_name;
    public int g2_time;

    public bool g3_track;
    public string g3_track_name;
    public int g3_time;

    public int price_charge;
    public string confirm_key;
}
