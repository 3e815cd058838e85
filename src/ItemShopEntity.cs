/// <summary>
/// Data row for one shop product: platform and payment product ids, price, points, images for new,
/// recommend and event marks, campaign id, sale limit, remaining number and time, and install day.
/// </summary>
public class ItemShopEntity:DataRow
{
    public int platform_id;
    public string id;
    public string name = "Item name";
    public string platform_product_id;
    public string payment_product_id;
    public int price;
    public int point;
    public string img_url;
    public string created;
    public string updated;
    public string message = string.Empty;
    public string img_new;
    public string img_recommend;
    public string img_event;
    public int campaign_id;
    public int limit_sale;
    public int remaining_number;
    public int remain_time;
    public int install_day;
}
