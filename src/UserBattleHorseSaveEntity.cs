/*
 * Holds a page of saved horses, its page numbers, and the confirm key returned by race entry.
 */
using System.Collections.Generic;

public class UserBattleHorseSaveEntity : DataRow
{
    public List<HorseEntity> listHorseSaveForBattle = new List<HorseEntity>();
    public int current_page = 0;
    public int total_page = 0;
    public string confirm_key = string.Empty;
}
