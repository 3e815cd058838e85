/// <summary>
/// Pairs a FacilityEntity with a MapStatus, both created new when the row is constructed.
/// </summary>
public class UpgradedFacilityEntity : DataRow {
	public FacilityEntity facility = new FacilityEntity();
	public MapStatus mapStatus = new MapStatus();
}
