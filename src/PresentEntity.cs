/*
 * Data row for one present sent between users: type, item id, amount, status, date strings, days
 * left, attached horse, card, item and product data, and a badge url.
 */
using System;

public class PresentEntity : DataRow
{
    public int to_user_id;

    public int id;

    public int type;

    public int item_id;

    public int amount;

    public int from_user_id;

    public int status;

    public string created;

    public string updated;

    public string expiry_date;

    public int total_day_left;

    public HorseEntity horseEntity;

    public CardEntity cardEntity;

    public ItemEntity itemEntity;

    public ProductEntity productEntity;

    public System.String indicate;

    public string badge_url;
}
