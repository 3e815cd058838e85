/*
 * Data row for a facility group, holding its id, name, description, actived count, is_new flag and
 * a FacilityEntity list that starts empty.
 */
using System.Collections.Generic;

public class FacilityGroupEntity : DataRow {
	public int group_id = 1;
	public string group_name;
	public string description;
	public int actived_number = 1;
	public bool is_new;
	public List<FacilityEntity> facilities = new List<FacilityEntity>();
}
