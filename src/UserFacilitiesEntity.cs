using System.Collections.Generic;

public class UserFacilitiesEntity : DataRow
{
	public string trophy_url;//Url trophy for New Horse GP
	
	/// <summary>
	/// These start empty, with a default map, until data fills them.
	/// </summary>
	public List<FacilityEntity> facilites = new List<FacilityEntity>();
	public MapStatus mapStatus = new MapStatus();
	public int direction = -1; //left or right
	
	//-------------------------
	public UserFacilitiesEntity(){}
}
