/// <summary>
/// Data row for one recipe material: item, name, amount, image and held count.
/// </summary>
public class ItemComposeMaterialEntity:DataRow
{
    public int item_id;
    public string name;
    public int amount;
    public string img_url;
    public int having;
}
