/*
 * Defines the integer ids of farm facility types and which of them are monuments. The ids are
 * const ints rather than an enum. monumentIconDict maps each statue id to its icon sprite name,
 * and IsHouseMonument counts an id as a monument exactly when it is a key there. The dictionary is
 * a public, mutable static, so entries added or removed at runtime change both the icon lookup and
 * IsHouseMonument's answer.
 */
using UnityEngine;
using System.Collections.Generic;

public static class FACILITY_TYPE 
{

	/// <summary>
	/// 施設定義
	/// </summary>
	public const int NONE = 0;
	public const int TYPE_BLANK =  1;
	public const int TYPE_FOREST = 2;
	public const int TYPE_GROUND = 3;
	public const int TYPE_OFFICE = 4;
	public const int TYPE_CHAMBER_HORSE = 5;
	public const int TYPE_CHAMBER_FOAL = 6;
	public const int TYPE_CHAMBER_BREED = 7;
	public const int TYPE_CHAMBER_STALLION = 8;
	/// <summary>
	/// Ids 9 to 20 equal Define.facility_type's training codes, and Define.TrainingRaceIndex and
	/// TrainingBeforeRace list some of them as strings.
	/// </summary>
	public const int TYPE_TURF = 9;
	public const int TYPE_DIRT = 10;
	public const int TYPE_GATE = 11;
	public const int TYPE_HILL = 12;
	public const int TYPE_WOODCHIP = 13;		
	public const int TYPE_POLYTRACK = 14;		
	public const int TYPE_SWIMMING_POOL = 15;
	public const int TYPE_HEATED_POOL = 16;
	public const int TYPE_OBSTACLE = 17;
	public const int TYPE_TREADMILL = 18;
	public const int TYPE_WATER_TREADMILL = 19;
	public const int TYPE_FOREST_PASS = 20;
	public const int TYPE_GRASSLAND = 21;
	public const int TYPE_TAMING = 22;
	public const int TYPE_TAMING_LARGE = 23;
	public const int TYPE_SLOPE_COURSE_FOR_FOAL = 24;
	public const int TYPE_TURF_COURSE_FOR_FOAL = 25;
	public const int TYPE_DART_COURSE_FOR_FOAL = 26;
	public const int TYPE_SWIMMING_POOL_FOR_FOAL = 27;
	public const int TYPE_GATE_FOR_FOAL = 28;
	public const int TYPE_CLINIC = 29;
	public const int TYPE_ADVANCED_MEDICAL = 30;
	public const int TYPE_SAVE_HORSE = 31;
	public const int TYPE_SAVE_HORSE_G1 = 32;
	public const int TYPE_AGRICULTURAL = 33;
	public const int TYPE_WASHING_PLACE = 34;
	public const int TYPE_RIDING = 35;
	public const int TYPE_TOURIST = 36;
	public const int TYPE_GORGEOUS_TOURIST = 37;
	public const int TYPE_SOUVENIR_SHOP =38;
	public const int TYPE_TOURIST_GUIDE = 39;
	/// <summary>
	/// Ids jump from 39 to 52 and from 57 to 61, so the set is not contiguous and can't be walked
	/// as a range.
	/// </summary>
	public const int TYPE_BUILDER = 52;
	public const int TYPE_FRIEND = 53;
	public const int TYPE_GARDEN = 54;	//植物園
	public const int TYPE_VINYL	= 55;	//ビニールハウス
	public const int TYPE_WATERWAY = 56;
	public const int TYPE_COMPOSTING = 57;
	public const int TYPE_ITEM_COMPOSE = 61; // アイテム合成
	public const int TYPE_G1_BRONZE_STATUE = 62;
	public const int TYPE_DERBY_BRONZE_STATUE = 63;
	public const int TYPE_DOMESTIC_BRONZE_STATUE = 64;
	public const int TYPE_50_G1_COPPER_STATUE = 65;
	public const int TYPE_100_G1_SILVER_STATUE = 66;
	public const int TYPE_500_G1_GOLD_STATUE = 67;
	public const int TYPE_1000_G1_CRYSTAL_STATUE = 68;
	public const int TYPE_MARE_CROWN_BRONZE_STATUE = 69;
	public const int TYPE_CROWN_BRONZE_STATUE = 70;
	public const int TYPE_CENTER_G1_GOLD_STATUE = 71;
	public const int TYPE_BIG_CENTER_GOLD_STATUE = 72;
	public const int TYPE_NO1_PERSONAL_RANKING_CRYSTAL_STATUE = 73;
	public const int TYPE_10_PERSONAL_RANKING_GOLD_STATUE = 74;
	public const int TYPE_50_PERSONAL_RANKING_SILVER_STATUE = 75;
	public const int TYPE_200_PERSONAL_RANKING_COPPER_STATUE = 76;
	public const int TYPE_500_PERSONAL_RANKING_BRONZE_STATUE = 77;
	public const int TYPE_NO1_TEAM_RANKING_CRYSTAL_STATUE = 78;
	public const int TYPE_10_TEAM_RANKING_GOLD_STATUE = 79;
	public const int TYPE_50_TEAM_RANKING_SILVER_STATUE = 80;
	public const int TYPE_200_TEAM_RANKING_COPPER_STATUE = 81;
	public const int TYPE_500_TEAM_RANKING_BRONZE_STATUE = 82;
	public const int TYPE_WIN_TOURNAMENT_CRYSTAL_STATUE = 83;
	public const int TYPE_FINAL_TOURNAMENT_GOLD_STATUE = 84;
	public const int TYPE_SEMIFINAL_TOURNAMENT_SILVER_STATUE = 85;
	/// <summary>
	/// Far outside the other ids and not a monument key.
	/// </summary>
	public const int TYPE_TREE_AROUND = 999;

	/// <summary>
	/// Holds the 24 ids 62 to 85, one entry each. Several tiers share a sprite; for example, 62 and
	/// 63 both use the Brass icon. Indexing it with any other id throws KeyNotFoundException, so
	/// check with IsHouseMonument or use TryGetValue first.
	/// </summary>
	public static Dictionary<int, string> monumentIconDict = new Dictionary<int, string>() {
		{ TYPE_G1_BRONZE_STATUE, "icon_farm_Monument_Brass" },
		{ TYPE_DERBY_BRONZE_STATUE, "icon_farm_Monument_Brass" },
		{ TYPE_DOMESTIC_BRONZE_STATUE, "icon_farm_Monument_Bronze" },
		{ TYPE_50_G1_COPPER_STATUE, "icon_farm_Monument_Bronze" },
		{ TYPE_100_G1_SILVER_STATUE, "icon_farm_Monument_Silver" },
		{ TYPE_500_G1_GOLD_STATUE, "icon_farm_Monument_Gold" },
		{ TYPE_1000_G1_CRYSTAL_STATUE, "icon_farm_Monument_Crystal" },
		{ TYPE_MARE_CROWN_BRONZE_STATUE, "icon_farm_Monument_Silver" },
		{ TYPE_CROWN_BRONZE_STATUE, "icon_farm_Monument_Silver" },
		{ TYPE_CENTER_G1_GOLD_STATUE, "icon_farm_Monument_Gold" },
		{ TYPE_BIG_CENTER_GOLD_STATUE, "icon_farm_Monument_Gold" },
		{ TYPE_NO1_PERSONAL_RANKING_CRYSTAL_STATUE, "icon_farm_Monument_Crystal" },
		{ TYPE_10_PERSONAL_RANKING_GOLD_STATUE, "icon_farm_Monument_Gold" },
		{ TYPE_50_PERSONAL_RANKING_SILVER_STATUE, "icon_farm_Monument_Silver" },
		{ TYPE_200_PERSONAL_RANKING_COPPER_STATUE, "icon_farm_Monument_Bronze" },
		{ TYPE_500_PERSONAL_RANKING_BRONZE_STATUE, "icon_farm_Monument_Brass" },
		{ TYPE_NO1_TEAM_RANKING_CRYSTAL_STATUE, "icon_farm_Monument_Crystal" },
		{ TYPE_10_TEAM_RANKING_GOLD_STATUE, "icon_farm_Monument_Gold" },
		{ TYPE_50_TEAM_RANKING_SILVER_STATUE, "icon_farm_Monument_Silver" },
		{ TYPE_200_TEAM_RANKING_COPPER_STATUE, "icon_farm_Monument_Bronze" },
		{ TYPE_500_TEAM_RANKING_BRONZE_STATUE, "icon_farm_Monument_Brass" },
		{ TYPE_WIN_TOURNAMENT_CRYSTAL_STATUE, "icon_farm_Monument_Crystal" },
		{ TYPE_FINAL_TOURNAMENT_GOLD_STATUE, "icon_farm_Monument_Gold" },
		{ TYPE_SEMIFINAL_TOURNAMENT_SILVER_STATUE, "icon_farm_Monument_Silver" },
	};

	/// <summary>
	/// Example: 73 gives true, while 61 and 999 give false. While the dictionary is unchanged, only
	/// 62 to 85 return true.
	/// </summary>
	public static bool IsHouseMonument(int _facility_type)
	{
		if (monumentIconDict.ContainsKey(_facility_type))
		{
			return true;
		}
		return false;
	}
}
