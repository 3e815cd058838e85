/// <summary>
/// Data row for one item with effect id and four effect values, price, quantity, feed values and an
/// open level of 15 by default. IsUnlimited is true only when id equals ITEM_ID_DEFAULT_UNLIMIT.
/// GetEffect returns a body weight text built from effect_value3 when effect_id is 12, and the
/// no-effect text for any other id.
/// </summary>
public class ItemEntity : DataRow
{
    private const int ITEM_ID_DEFAULT_UNLIMIT = 1;

    public int id;

    public int effect_id;

    public int effect_value1;

    public int effect_value2;

    public int effect_value3;

    public int effect_value4;

    public int price;

    public int quantity;

    public string name = "チョイナオール";

    public string explanation = string.Empty;

    public int level;

    public int tired_after_feed;

    public int condition_after_feed;

    public int condition_week_before;

    public int condition_week_after;

    public int open_level = 15;

    public string text_img_url = string.Empty;

    public string img_url = string.Empty;

    public bool IsUnlimited()
    {
        if (id == ITEM_ID_DEFAULT_UNLIMIT)
        {
            return true;
        }
        return false;
    }

    public string GetEffect()
    {
        string value = "効果なし";

        switch (effect_id)
        {
            case 12:

                value = "馬体重: +" + effect_value3;
                break;

            default:

                break;
        }

        return value;
    }
}
