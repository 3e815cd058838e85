/*
 * Tournament data. AllTournamentEntity groups the tournament list with the current and old
 * entries, and TournamentTimeEntity holds one tournament's schedule, round state, race and horse
 * lists. The long fields ending in _time are read as seconds. The countdown properties turn them
 * into TimeSpan values, and isAvailableTournament ages them by the time elapsed since
 * updateMilestone.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AllTournamentEntity : DataRow
{
	public List< TournamentTimeEntity > listTournamentData = new List<TournamentTimeEntity>();
	public TournamentTimeEntity currentTournamentData;
    public TournamentTimeEntity oldTournamentData;

    public string message;
}


public class TournamentTimeEntity : DataRow
{
    /// <summary>
    /// Elapsed time is measured as Time.realtimeSinceStartup minus this value, so with the default
    /// 0 the whole time since app start is subtracted.
    /// </summary>
    public float updateMilestone;

    public bool is_coming_soon; //大会が開催中止の場合はtrue.開催中止じゃなければfalse

	public string tournament_start;
	public string tournament_start_short;
	public string tournament_end;
	public string tournament_end_short;
	public string registration_deadline_from;
	public string registration_deadline_to;

	//大会登録開始
	public long registration_deadline_from_time;

	//大会登録終了
	public long registration_deadline_to_time;

	//大会開催日時
	public long tournament_start_time;
	public long tournament_start_view_time;		    

	//大会終了日時
	public long tournament_end_time;

	//結果閲覧期限
	public string tournament_view_end;
	public long tournament_view_end_time;

	public List< HorseEntity > registeredHorses = new List<HorseEntity>();

	public int register_point;

	public int recover_point_need;

	/*
	 出走レース
	 */
	public int entry_race_id;

	public int tournament_id;

	public TournamentRoundEntity roundEntity;

	public BattleRaceEntity raceInfo;

	public int tournament_order_number;

	public string name;

	public int tournament_level;//SRではOPENレースが何回目の開催かを数えるのに使ってる
	
	public List<int> race_viewed_list = new List<int>();

	public List<HorseEntity> listOwnerHorseJoin = new List<HorseEntity>();

	public List<TournamentResultListEntity> resultList;
	public List<TournamentResultItemEntity> ListSchedule{
		// Flattens each ListRace in resultList into one list in order, skipping a null ListRace.
		// It returns null, not an empty list, when resultList is null or empty.
		get{
			if(resultList == null || resultList.Count == 0){
				return null;
			}
			List<TournamentResultItemEntity> results = new List<TournamentResultItemEntity>();
			for(int i=0;i<resultList.Count;i++){
				if(resultList[i].ListRace != null){
					for(int j=0;j<resultList[i].ListRace.Count;j++){
						results.Add(resultList[i].ListRace[j]);
					}
				}
			}
			return results;
		}
	}


	public bool isAvailableTournament{
		get{
			// Example: start 100, view end 500 and 150 seconds elapsed give 100-150 < 0, so
			// started, and 500-150 >= 0, so not ended; the tournament is available.
			bool isGameStarted = this.tournament_start_time - ( Time.realtimeSinceStartup - updateMilestone) < 0;
			bool isGameEnded = this.tournament_view_end_time - ( Time.realtimeSinceStartup - updateMilestone) < 0;

			return isGameStarted && !isGameEnded;
		}
	}

	/*
	 登録開始残り時間
	 */
	public TimeSpan StartRegistrationTimeCountdown{
		get{
			// This and the countdowns below use the stored seconds as they are, without
			// subtracting elapsed time, unlike isAvailableTournament.
			return TimeSpan.FromSeconds( (double)registration_deadline_from_time );
		}
	}

	/*
	 登録終了残り時間
	 */
	public TimeSpan EndRegistrationTimeCountdown{
		get{
			return TimeSpan.FromSeconds( (double)registration_deadline_to_time );
		}
	}

	/*
	 大会開始残り時間
	 */
	public TimeSpan BattleStartTimeCountdown{
		get{
			return TimeSpan.FromSeconds( (double)tournament_start_time );
		}
	}

	/*
	 観戦時期短縮終了時間
	 */
	public TimeSpan ViewTimeCountdown{
		get{
			return TimeSpan.FromSeconds( (double)tournament_start_view_time );
		}
	}
}
