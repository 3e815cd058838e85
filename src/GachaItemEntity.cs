/*
 * Data rows for item gacha. GachaItemEntity holds purchase state (can_buy, time_left, remaining
 * tickets), sale window turns and dates, pricing and sums per breed, stallion and all, display
 * text, and lists of HorseGachaEntity and GachaKindEntity. Strings default to String.Empty except
 * img_id, img_url, explanation and item_id, which stay null.
 */
using System;
using System.Collections.Generic;

public	class		GachaItemEntity		: DataRow
	{
		// API result
		public bool can_buy = false;
		public int time_left = 0;
		public int remain_ticket = 0;
		public bool is_draw = false;
		public int sale_count = 0;
		public int sale_start_turn = 0;
		public int sale_end_turn = 0;
		public int draw_count = 0;
		public int price_charge = 0;
		public string img_id;
		public string img_url;
		public int price = 0;
		public string explanation;
		public string item_id;
		public string name = String.Empty;
		public int pay_type = 0;
		public string sale_start_date = String.Empty;
		public string sale_end_date = String.Empty;
		public string description = String.Empty;
		public int count_left = 0;
		public string gacha_type = String.Empty;
		/// <summary>
		/// Both lists start empty, while reward starts as null until assigned.
		/// </summary>
		public List<HorseGachaEntity> listHorseInGacha = new List<HorseGachaEntity>();
		public List<GachaKindEntity> listGachaKind = new List<GachaKindEntity>();
		public GachaRewardEntity reward = null;
		public int breed_price = 0;
		public int stallion_price = 0;
		public int all_price = 0;
		public int breed_sum	= 0;
		public int stallion_sum	= 0;
		public int all_sum = 0;
		
	}
	
public	class		GachaRewardEntity		: DataRow
	{
		public string name;
		public int rarity = 0;
		public int count = 0;
	}

/// <summary>
/// Holds only the can_buy and time_left pair, per kind entry of GachaItemEntity.listGachaKind.
/// </summary>
public	class		GachaKindEntity		: DataRow
	{
		public bool can_buy = false;
		public int time_left = 0;
}

public	class		GachaRecommendEntity		: DataRow
	{
		public string name;
		public int rarity_rank = 0;
		public string catch_copy;
	}

/// <summary>
/// Holds an integer type and a message string, with the message starting as String.Empty.
/// </summary>
public	class		GachaLunchEntity		: DataRow
	{
		public int gachaLunchAfterRaceType = 4;
		public string gachaLunchAfterRaceMessage = String.Empty;
	}
