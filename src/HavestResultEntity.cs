/// <summary>
/// Data row for one harvest result: item, added amount, type, processing time and image URL.
/// </summary>
public class HavestResultEntity : DataRow
{
	public string item_id;
	public int add;
	public string type;
	public float process_time;
	public int amount = 0;
	public int cooking_id;
	public bool status;
    public string img_url;
}
