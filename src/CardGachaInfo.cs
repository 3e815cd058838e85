/*
 * Data row of gacha card settings: rarity list, chosen rarity, rankup star and card type.
 */
using System.Collections.Generic;

public class CardGachaInfo : DataRow
{
    public List<int> list_rarities = new List<int>();

    public int rarity_choose;

    public int rankup_star;

    public int card_type;
}
