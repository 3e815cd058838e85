/*
 * Adds a tournament name, numeric start time and race list to the result item, and declares the
 * ROUNDTYPE enum both classes use.
 */
using UnityEngine;
using System.Collections.Generic;

public class TournamentResultListEntity : TournamentResultItemEntity
{
	public enum ROUNDTYPE
	{
		None,
		Final,
		Semi,
		Quarter,
		Other
	}
	
	public string name;
	public long start_datetime;
	
	public List<TournamentResultItemEntity> ListRace = new List<TournamentResultItemEntity>();
	
	/// <summary>
	/// Declared with new, so calls through a TournamentResultItemEntity reference use the base
	/// mapping, which returns the same values.
	/// </summary>
	public new ROUNDTYPE RoundType
	{
		get
		{
			if (this.round_type <= 0)
			{
				return ROUNDTYPE.None;
			}
			else if (this.round_type == 1)
			{
				return ROUNDTYPE.Final;
			}
			else if (this.round_type == 2)
			{
				return ROUNDTYPE.Semi;
			}
			else if (this.round_type == 3)
			{
				return ROUNDTYPE.Quarter;
			}
			return ROUNDTYPE.Other;
		}
	}
}
