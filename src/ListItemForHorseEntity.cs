/*
 * Data row wrapping a list of horse items, which starts empty.
 */
using System.Collections.Generic;

public class ListItemForHorseEntity:DataRow
{
    public List<ItemForHorseEntity> listItemData = new List<ItemForHorseEntity>();
}
