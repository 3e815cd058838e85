/// <summary>
/// Data row for a cooking result: item, amount, recipe id, image url and status flag.
/// </summary>
public class HarvestCookingResultEntity:DataRow
{
    public int item_id;
    public int amount;
    public int cooking_id;
    public string img_url;
    public bool status;
}
