/// <summary>
/// Data row pairing a comeback bonus item with the amount given.
/// </summary>
public class ComebackBonusEntity:DataRow
{
    public ItemEntity item;

    public int amount;
}
