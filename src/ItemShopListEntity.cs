/*
 * Data row holding the shop's item and campaign lists, both starting empty.
 */
using System.Collections.Generic;

public class ItemShopListEntity : DataRow
{
    public List<ItemShopEntity> items = new List<ItemShopEntity>();
    public List<CampaignShopEntity> campaigns = new List<CampaignShopEntity>();
}
