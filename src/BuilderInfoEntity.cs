/// <summary>
/// Holds a building's builder counts, builder price and charge point; CanAddBuilder returns true
/// only while builder_number is below limited_builder_number, so equal or higher counts are
/// refused.
/// </summary>
public class BuilderInfoEntity : DataRow {
	public int building_number = 0;
	public int builder_number = 0;
	public int limited_builder_number = 0;
	public int builder_price = 0;
	public int charge_point = 0;
	
	public bool CanAddBuilder() {
		if (builder_number >= limited_builder_number) {
			return false;
		}
		return true;
	}
}
