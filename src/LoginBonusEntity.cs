/*
 * Data row for one login bonus, with a text form built for display.
 */
using System;

public class LoginBonusEntity : DataRow
{
    public string title;
    public bool got_already;
    public string news_items;
    public int item_id;
    public string img_name;
    public string type_name;
    public string bonus_name;
    public int type;
    public int amount;

    public String DisplayFormat
    {
        get
        {
            // Joins bonus_name, a space, amount and TextDefine.LABEL_CURRENCY_MAI, so an amount of
            // 3 shows as the name, a space, 3 and that label.
            return bonus_name + " " + amount + TextDefine.LABEL_CURRENCY_MAI;
        }
    }
}
