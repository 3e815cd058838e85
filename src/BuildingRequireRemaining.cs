/// <summary>
/// Title and value string pair; unlike the other entities here, it does not derive from DataRow.
/// </summary>
public class BuildingRequireRemaining
{
	public string title;
	public string value;
}
