/*
 * Data row for one facility a user owns, with its id, type, grid position, rotation and level,
 * four integer flag fields, date strings, a hash and an integer date; integer fields start at
 * zero.
 */
using UnityEngine;

public class FacilityUserOwnEntity : DataRow {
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
    public string hash;
    public int date;
}
