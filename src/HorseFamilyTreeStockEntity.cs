/// <summary>
/// Holds stock text for the ancestors of one horse, using the same titi/haha path naming as
/// HorseFamilyTreeNameEntity, but only down to four-segment names: 2, 4, 8 and 16 fields, 30 in
/// all. Each name adds one segment to a name at the level above, and the cap comments mark the
/// levels.
/// </summary>
public class HorseFamilyTreeStockEntity : DataRow
{
	//cap 2
	public string titi;
	public string haha;

	//cap 3
	public string titi_titi;
	public string titi_haha;
	public string haha_titi;
	public string haha_haha;

	//cap 4
	public string titi_titi_titi;
	public string titi_titi_haha;
	public string titi_haha_titi;
	public string titi_haha_haha;
	public string haha_titi_titi;
	public string haha_titi_haha;
	public string haha_haha_titi;
	public string haha_haha_haha;

	//cap 5
	public string titi_titi_titi_titi;
	public string titi_titi_titi_haha;
	public string titi_titi_haha_titi;
	public string titi_titi_haha_haha;
	public string titi_haha_titi_titi;
	public string titi_haha_titi_haha;
	public string titi_haha_haha_titi;
	public string titi_haha_haha_haha;

	public string haha_titi_titi_titi;
	public string haha_titi_titi_haha;
	public string haha_titi_haha_titi;
	public string haha_titi_haha_haha;
	public string haha_haha_titi_titi;
	public string haha_haha_titi_haha;
	public string haha_haha_haha_titi;
	public string haha_haha_haha_haha;
}
