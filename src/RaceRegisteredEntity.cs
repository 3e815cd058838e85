/*
 * Data row for a race a horse is registered in, holding raw ints and strings and turning some of
 * them into display values. raceGrade and Race_ground are typed views over the race_grade and
 * race_ground ints. The two sprite-name properties read raceGrade to choose the icon background
 * and title sprites. weatherKind maps the race_weather string onto the private WEATHER_KIND
 * numbers and falls back to fine.
 */
using System;
using UnityEngine;

public class RaceRegisteredEntity: DataRow
{  
    /// <summary>
    /// Member names have to match the race_weather text exactly, since weatherKind compares the
    /// string against each member's ToString; the numbers are what weatherKind returns.
    /// </summary>
    private enum WEATHER_KIND
    {
        fine = 0,
        cloud = 1,
        rain = 2,
        heavyrain = 3,
        snow = 4,
    }

	public int horse_id;
	public int race_ground;
	public int rp_point;
	/// <summary>
	/// Kept apart from race_weather; only race_weather feeds weatherKind.
	/// </summary>
	public string print_weather;
	public int prize;
	public string sex;
	public string track;
	public int user_id;
	public int year;
	public int turn;
	public string condition;
	public int race_id;
	public int race_grade;
	public int race_week;
	public int race_month;
	public int jockey_id;
	public int tactics;
	public string com_ids;
	public int campaign_id;
	public int turn_left;
	public string name;
	public int id;
	public string ground;
	public float race_distance;
	public string race_weather;
	public int turn_passed;
	public int race_condition;
	public int race_age;
	public string age;
	public string ground_condition;
	public int rank;
	public int popularity_rank;
	public bool is_slope;
	public bool is_left_turn;
	public bool is_right_turn;
	public int count_won_this_race;
	public bool is_straight_turn;
	
	/**
   * Race Grade Enum
   */
    public Define.RACE_GRADE_TYPE raceGrade
    {
        get
        {
            // Cast without checking, so a race_grade that is not in RACE_GRADE_TYPE reaches the
            // default branches of the sprite properties below.
            return (Define.RACE_GRADE_TYPE)race_grade;
        }
        set
        {
            // Writes back into race_grade, the single int that both the field and this property
            // read.
            race_grade = (int)value;
        }
    }

    public Define.RaceGroundType Race_ground
    {
        get
        {
            // Same int-backed pattern as raceGrade, applied to the ground type.
            return (Define.RaceGroundType)race_ground;
        }
        set
        {
            race_ground = (int)value;
        }
    }

    public String raceIconBackgroundSpriteName
    {
        get
        {
            // G1, G2 and G3 get gold, silver and bronze shoes; every other grade, ungraded classes
            // included, also gets the bronze one.
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G1)
            {
                return "GoldHorseShoe";
            }
            else if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G2)
            {
                return "SilverHorseShoe";
            }
            else if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G3)
            {
                return "BronzeHorseShoe";
            }
            return "BronzeHorseShoe";
        }
    }

    public String raceIconTitleSpriteName
    {
        get
        {
            // Checks run in order and the first match wins; for example RACE_GRADE_CLASS_G2 fails
            // every earlier check and returns GII.
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_NOT_WIN)
            {
                return "NotWin";
            }
            
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_MAIDEN_NEW)
            {
                return "Maiden";
            }
            
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_1)
            {
                return "Over1YearOld";
            }
            
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_2)
            {
                return "Over2yearsold";
            }
            
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_3)
            {
                return "Over3YearsOld";
            }
            
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_OP)
            {
                return "Open";
            }
            
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_OP_SP)
            {
                // Both open classes share the Open title sprite.
                return "Open";
            }
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_STAKES)
            {
                return "ImportantRace";
            }
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G1)
            {
                return "GI";
            }
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G2)
            {
                return "GII";
            }
            if (raceGrade == Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G3)
            {
                return "GIII";
            }
            // Any grade not listed, such as an unnamed value from the unchecked cast, shows the
            // NotWin title.
            return "NotWin";
        }
    }


    public int weatherKind
    {
        get
        {
            // The comparison is exact and case-sensitive, so rain returns 2 while Rain falls
            // through to the fine default.
            if (race_weather == WEATHER_KIND.fine.ToString())
            {
                return (int)WEATHER_KIND.fine;
            }
            else if (race_weather == WEATHER_KIND.rain.ToString())
            {
                return (int)WEATHER_KIND.rain;
            }
            else if (race_weather == WEATHER_KIND.cloud.ToString())
            {
                return (int)WEATHER_KIND.cloud;
            }
            else if (race_weather == WEATHER_KIND.heavyrain.ToString())
            {
                return (int)WEATHER_KIND.heavyrain;
            }
            else if (race_weather == WEATHER_KIND.snow.ToString())
            {
                return (int)WEATHER_KIND.snow;
            }

            // Unmatched text, null or empty included, counts as fine, which is 0.
            return (int)WEATHER_KIND.fine;
        }
    }
}
