/*
 * Data row for the menu layout; each lookup goes through GetItem, which returns the first item
 * whose parsed ItemType equals the given type, or null.
 */
using System.Collections.Generic;

public class MenuLayoutEntity: DataRow
{
    public List<MenuItemEntity> items = new List<MenuItemEntity>();

    public int GetBadgeNumber(MenuItemType type)
    {
        MenuItemEntity item = GetItem(type);
        // A type with no matching item gives 0 rather than throwing.
        if (item != null)
        {
            return item.badge;
        }
        return 0;
    }

    public int GetBadgeTimer(MenuItemType type)
    {
        MenuItemEntity item = GetItem(type);
        if (item != null)
        {
            // Returns the same badge field that GetBadgeNumber returns.
            return item.badge;
        }
        return 0;
    }

    public MenuItemEntity GetItem(MenuItemType type)
    {
        return items.Find(i => i.ItemType == type);
    }
}
