/*
 * Data row for one shop campaign: schedule strings, remaining time, a banner flag and the shop
 * items it offers.
 */
using System.Collections.Generic;

public class CampaignShopEntity:DataRow
{
    public string platform_id;
    public string id;
    public string campaign_name;
    public string description;
    public string show_start_date;
    public string sale_start_date;
    public string sale_end_date;
    public string message_time;
    public int remain_time;
    public bool show_banner;

    /// <summary>
    /// Starts as an empty list, so it can be iterated before any items are added.
    /// </summary>
    public List<ItemShopEntity> shopitems = new List<ItemShopEntity>();
}
