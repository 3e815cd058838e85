/// <summary>
/// Data row for a purchasable item: image, name, price, texts, pay type, time and count left, buy
/// flag, reward, category and effect value.
/// </summary>
public class PurchaseItemEntity:DataRow
{
    public string img_id;
    public string img_url;
    public string name;
    public int price;
    public string description;
    public string explanation;
    public string id;
    public int pay_type;
    public int time_left;
    public int count_left;
    public bool can_buy;
    public RewardEntity reward;
    public int get_count;
    public int item_category_id;
    public string effect_value;
}
