/*
 * Data row for one menu entry with layout numbers and two derived values: ItemType parses the type
 * string to MenuItemType, and IsShowWebview tests action as a url.
 */
using System;
using UnityEngine;

public class MenuItemEntity : DataRow
{
    public string type;
    public string image;
    public string action;
    public bool visible;
    public bool enable;
    public int order;
    public int badge;
    public string name;

    public int line;

    public BadgeNumber.TypeBadge badgeType;

    public int width;
    public int height;

    public float padding_x;
    public float padding_y;

    public float icon_pos_x;
    public float icon_pos_y;
    public int icon_width;
    public int icon_height;
    public int font_size;

    public MenuItemType ItemType
    {
        get
        {
            // Null, or any string that is not an exact, case-sensitive member name, returns other
            // here instead of reaching Enum.Parse, which would throw.
            if (type != null && Enum.IsDefined(typeof(MenuItemType), type))
            {
                return (MenuItemType)Enum.Parse(typeof(MenuItemType), type);
            }

            return MenuItemType.other;
        }
    }

    /// <summary>
    /// A null or empty action gives false before Utils.IsUrlValid is called.
    /// </summary>
    public bool IsShowWebview { get { return !string.IsNullOrEmpty(action) && Utils.IsUrlValid(action); } }
}
