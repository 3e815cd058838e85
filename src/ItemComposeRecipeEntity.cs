/// <summary>
/// Data row for a cooking recipe with texts, image, time string, status and a material list that
/// stays null until assigned.
/// </summary>
public class ItemComposeRecipeEntity: DataRow
{
    public string title;
    public string img_url;
    public int having;
    public int cooking_id;
    public string time;
    public string description;

    public bool status;

    public System.Collections.Generic.List<ItemComposeMaterialEntity> materialList;
}
