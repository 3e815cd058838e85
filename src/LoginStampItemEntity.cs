/// <summary>
/// Data row for one stamp reward: type, times, amount, rarity, image, name, money flag,
/// description, status.
/// </summary>
public class LoginStampItemEntity : DataRow
{
    public int stamp_type;

    public int times;

    public int amount;

    public int rarity;

    public string img_url;

    public string item_name;

    public bool is_money_item = false;

    public string description;

    public int status;
}
