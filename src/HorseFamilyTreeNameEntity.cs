/// <summary>
/// Holds names for the ancestors of one horse as one string field per position. Each field name is
/// a path of titi and haha segments, and every level adds one segment to each name above it,
/// doubling the count: 2, 4, 8, 16 and 32 fields, 62 in all. For example titi_haha sits under titi,
/// and titi_haha_titi and titi_haha_haha sit under titi_haha. Levels are marked by the existing cap
/// comments, and the longest names have five segments.
/// </summary>
public class HorseFamilyTreeNameEntity : DataRow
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
	
	//cap 6
	public string titi_titi_titi_titi_titi;
	public string titi_titi_titi_titi_haha;
	public string titi_titi_titi_haha_titi;
	public string titi_titi_titi_haha_haha;
	public string titi_titi_haha_titi_titi;
	public string titi_titi_haha_titi_haha;
	public string titi_titi_haha_haha_titi;
	public string titi_titi_haha_haha_haha;
	public string titi_haha_titi_titi_titi;
	public string titi_haha_titi_titi_haha;
	public string titi_haha_titi_haha_titi;
	public string titi_haha_titi_haha_haha;
	public string titi_haha_haha_titi_titi;
	public string titi_haha_haha_titi_haha;
	public string titi_haha_haha_haha_titi;
	public string titi_haha_haha_haha_haha;

	public string haha_titi_titi_titi_titi;
	public string haha_titi_titi_titi_haha;
	public string haha_titi_titi_haha_titi;
	public string haha_titi_titi_haha_haha;
	public string haha_titi_haha_titi_titi;
	public string haha_titi_haha_titi_haha;
	public string haha_titi_haha_haha_titi;
	public string haha_titi_haha_haha_haha;
	public string haha_haha_titi_titi_titi;
	public string haha_haha_titi_titi_haha;
	public string haha_haha_titi_haha_titi;
	public string haha_haha_titi_haha_haha;
	public string haha_haha_haha_titi_titi;
	public string haha_haha_haha_titi_haha;
	public string haha_haha_haha_haha_titi;
	public string haha_haha_haha_haha_haha;
}
