// Menu item kinds, parsed from the type strings of the server's menu layout.
public enum MenuItemType
{
    noid,
    other,
    coin_shopping,
    shop,
    gacha,
    friend,
    option,
    present,
    quest,
    profile,
    login_stamp,
    news
}
