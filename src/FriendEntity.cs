/*
 * Data row for one friend, holding profile counts, farm name and a list of CodePresent entries.
 * Equals treats two FriendEntity objects as equal when their friend_id values match.
 */
using System.Collections.Generic;

public class FriendEntity : DataRow
{
	public string confirm_key;
	public string invite_code;
	public int friend_id = 0;
	public string nickname;
	public int sum_of_horses = 0;
	public int count_win_g1 = 0;
	public int trophy = 0;
	public string farm_name;

	public List<CodePresent> listInfo = new List<CodePresent>();

	/// <summary>
	/// The type check is exact, so a subclass instance passed as other falls through to base.Equals
	/// rather than comparing friend_id.
	/// </summary>
	public override bool Equals(object other)
	{
		if (other.GetType() == typeof(FriendEntity))
		{
			bool result = friend_id == (((FriendEntity)other).friend_id);
			return result;
		}
		return base.Equals(other);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}

public class CodePresent
{
	public string type;
	public string name;
	public int amount = 0;
}
