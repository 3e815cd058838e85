/// <summary>
/// Base class of the data rows; it gives subclasses a lookup from a rarity number to its name.
/// </summary>
public class DataRow
{
	private readonly static string[] RARITY_NAME_STRING = new string[] { string.Empty, "N", "R", "SR", "UR", "SCR", "LGR", "SLGR"};
	
	protected static string GetRarityString(int rarity)
	{
		// A negative rarity or one past the table maps to index 0, which holds string.Empty. So 8
		// returns string.Empty and 3 returns SR.
		if (rarity < 0 || RARITY_NAME_STRING.Length <= rarity)
		{
			rarity = 0;
		}
		return RARITY_NAME_STRING[rarity];
	}
}
