/// <summary>
/// Data row for one entry in a payment history list: product, points and point total, type and
/// status codes, and timestamps kept as strings.
/// </summary>
public class ItemHistoryEntity:DataRow
{
    public string id;
    public string user_id;
    public string product_id;
    public string product_name;
    public string name = "Item name";
    public int point;
    public int point_total;
    public int type;
    public int status;
    public string created;
    public string updated;
    public string type_name;

}
