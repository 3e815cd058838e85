/// <summary>
/// Onsen item record whose count defaults to -1 rather than 0.
/// </summary>
public class ItemOnsenEntity
{
    public int item_id;

    public string item_name;

    public int item_price;

    public int count_limit;

    public int count = -1;
}
