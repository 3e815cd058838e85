/// <summary>
/// Empty data row with only a parameterless constructor; it adds nothing to DataRow.
/// </summary>
public class BonusStatsEntity : DataRow
{
    public BonusStatsEntity(){}
}
