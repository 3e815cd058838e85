/*
 * Defines a tournament schedule entry and a race result item whose computed properties read
 * round_type: 1, 2 and 3 are final, semi and quarter rounds, values above 3 are qualifiers, and
 * the owner's joined horses give the best rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class TournamentScheduleEntity : DataRow
{
	public string name;
	public string time;
}

public class TournamentResultItemEntity : DataRow
{
	public int total_layer;
	public bool is_win;
	public string start_time;
	public bool owner_joined;
	public int race_id;
	public int rank;
	public int layer_index;
	public int round_type;
	public bool last_qualifier;
	public long start_countdown;
	public string sub_race_name;
	public List<HorseEntity> listOwnerHorseSaveJoin = new List<HorseEntity>();
	
	public TournamentResultListEntity.ROUNDTYPE RoundType
	{
		get
		{
			if (this.round_type == 1)
			{
				return TournamentResultListEntity.ROUNDTYPE.Final;
			}
			else if (this.round_type == 2)
			{
				return TournamentResultListEntity.ROUNDTYPE.Semi;
			}
			else if (this.round_type == 3)
			{
				return TournamentResultListEntity.ROUNDTYPE.Quarter;
			}
			else if (this.round_type > 3)
			{
				return TournamentResultListEntity.ROUNDTYPE.Other;
			}
			// Zero and negative round_type values fall through to None.
			return TournamentResultListEntity.ROUNDTYPE.None;
		}
	}
	
	public TournamentRoundEntity.TOURNAMENT_ROUND_TYPE DefineRoundType
	{
		get
		{
			// Values below 4 are cast straight to the enum, so they must match its numbering; 4
			// and above become Qualifier, or LastQualifier when last_qualifier is set.
			if (this.round_type >= 4)
			{
				if (this.last_qualifier == false)
				{
					return TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Qualifier;
				}
				return TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.LastQualifier;
			}
			else
			{
				return (TournamentRoundEntity.TOURNAMENT_ROUND_TYPE)this.round_type;
			}
		}
	}
	
	public int currentQualifierRoundNumb
	{
		get
		{
			// With four or more layers a qualifier reports layer_index; with exactly three layers
			// round type 4 counts as qualifier 1; every other case gives 0.
			if (this.total_layer >= 4 && this.round_type >= 4)
			{
				return this.layer_index;
			}
			else if (this.total_layer == 3 && this.round_type == 4)
			{
				return 1;
			}
			
			return 0;
		}
	}
	
	public int BestRankOfHorseJoined
	{
		get
		{
			int best_rank = 0;
			foreach (HorseEntity horse in this.listOwnerHorseSaveJoin)
			{
				// Zero means no rank seen yet, e.g. ranks "3" then "1" give 1; an empty list
				// returns 0 and a non-numeric rank makes int.Parse throw.
				if (best_rank == 0 || int.Parse(horse.rank) < best_rank)
				{
					best_rank = int.Parse(horse.rank);
				}
			}
			return best_rank;
		}
	}
}
