/*
 * Data row for one facility a user owns, with grid position, rotation and level, integer flag
 * fields, update and creation date strings, two float values, a hash, an integer date and a group
 * id; integer fields start at zero.
 */
using UnityEngine;

public class FacilityTrainingUserOwnEntity : DataRow
{
	public int user_id = 0;
	public int id = 0;
	public int facility_id = 0;
	public int facility_type = 0;
	public int facility_x = 0;
	public int facility_y = 0;
	public int facility_rotate = 0;
	public int facility_level = 0;
	public int unfinished_flg = 0;
	public int removing_flg = 0;
	public int reserve_flg = 0;
	public int newarrival_flg = 0;
	public string update_date;
	public string create_date;
    public float value_data;
	public float value_data_2;
    public string hash;
    public int date;
	public int group_id = 0;
}
