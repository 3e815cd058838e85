/*
 * Holds one item granted after a race, keeping its kind as a raw int that the Type property reads
 * and writes as ItemType.
 */
using System;

public class AfterRaceItemEntity
{
    public int type;

    public int card_id;

    public int rarity;

    public int quantity;

    public int user_card_type;

    public string name = "Name have not been set";

    public string item_image_url = string.Empty;

    public string item_description = string.Empty;

    public bool defaultImage;

    public ItemType Type
    {
        get
        {
            // The cast is not checked, so an int outside ItemType's named members comes back as an
            // unnamed enum value.
            return (ItemType)type;
        }
        set
        {
            type = (int)value;
        }
    }
}
