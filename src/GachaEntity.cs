/*
 * Data rows for gacha screens. GachaEntity describes one gacha: payment, dates, banner images,
 * remaining buy counts, a Message, and lists of GachaSetEntity purchase options, highlighted
 * horses and OmakeGacha bonus tiers. GachaResultEntity carries what a draw returns: next price,
 * buy counts, rank-up cards, resulting horses and OmakeEntity bonuses. AllGachaEntity bundles
 * every GachaEntity with animation image URL lists and BestCardOwnerEntity entries. List fields
 * start empty rather than null.
 */
using System.Collections.Generic;

public class GachaEntity : DataRow
{
	public int gacha_id	= 0;
	public string gacha_name;
	public string gacha_serif_name;
	public string gacha_description;
	public int max_rank_up	= 0;
	public int payment_amount = 0;
	public string payment_type;
	public int payment_item_id = 0;
	public string start_date;
	public string reset_date;
	public string end_date;
	public string img_banner;
	public int super_gacha	= 0;
	public bool gacha_is_new;
	public string img_gacha;
	public bool using_banner;
	public bool using_title;
	public float remain_time;
	public float remain_time_global;
	public string webview_url;
	public int remain_buy_times	= 0;
	public Message message;
	public string min_rarity;
	public List<GachaSetEntity> gachaSet = new List<GachaSetEntity>();
	public List<HorseEntity> listHorseHighLight = new List<HorseEntity>();  
	public List<OmakeGacha> listOmake = new List<OmakeGacha>();
	public bool is_lunch;
	public bool can_play;

	/// <summary>
	/// Converts the stored integer super_gacha to SuperGacha on each read; the property has no
	/// setter, so the value is changed through super_gacha.
	/// </summary>
	public SuperGacha SuperGacha
	{
		get
		{
			return (SuperGacha)super_gacha;
		}
	}
}

/// <summary>
/// One bonus tier of a gacha, keyed by buy_times and gacha_set, with its OmakeItem entries; each
/// OmakeItem holds current and round counters alongside item id, name, amount and rarity.
/// </summary>
public class OmakeGacha : DataRow
{
	public int buy_times;
	public string header;
	public int gacha_set;
	public List<OmakeItem> item = new List<OmakeItem>();
}

public class OmakeItem
{
	public int item_id;
	public string item_name;
	public int amount;
	public string rarity;
	public int current;
	public int round;
}

/// <summary>
/// A purchase option within a gacha. payment_type starts as "POINT" and payment_amount is kept as a
/// string, unlike the integer payment_amount on GachaEntity.
/// </summary>
public class GachaSetEntity : DataRow
{
	public string gacha_set;
	public int current_price = 0;
	public string payment_type = "POINT";
	public string payment_amount;
	public int payment_item_id;
	public string img_item;
	public string img_price;
	public string item_name;
	public int buy_times;
	public bool pendding_times;
}

/// <summary>
/// Result of a draw: next_price and the buy counts describe the state after it, retry and can_play
/// are flags, and the three lists start empty.
/// </summary>
public class GachaResultEntity : DataRow
{
	public string confirm_key;
	public int next_price = 0;
	public bool retry;
	public int buy_times = 0;
	public int remain_buy_times = 0;
	public List<RankUpCardEntity> rankUpCard = new List<RankUpCardEntity>();
	public List<HorseEntity> listHorseResult = new List<HorseEntity>();
	public List<OmakeEntity> omakeResult = new List<OmakeEntity>();
	public bool can_play;
}

public class Message : DataRow
{
	public string content;
	public int animation = 0;
}

public class OmakeEntity : DataRow
{
	public string text;
	public int amount;
	public string img_url;
}

public class RankUpCardEntity : DataRow
{
	public int card_id = 0;
	public int limited_rankup = 0;
	public int base_rarity = 0;
	public int rankup_rarity = 0;
	public int rankup_card_id = 0;
	public string rankup_type;
	public int rankup_chance = 0;
}

// All Gacha
public class BestCardOwnerEntity : DataRow
{
	public string card_url;
	public int card_rarity = 0;
	public string owner_name;
	public string horse_name;
	public string gacha_name;
}

/// <summary>
/// Three lists of image URL strings, each starting empty, used by AllGachaEntity as img_animation.
/// </summary>
public class GachaHorseImageURLEntity : DataRow
{
	public List<string> normalImg = new List<string>();
	public List<string> rareImg = new List<string>();
	public List<string> lineImg = new List<string>();
}

public class AllGachaEntity : DataRow
{
	public GachaHorseImageURLEntity img_animation;
	public List<GachaEntity> gachas = new List<GachaEntity>();
	public List<BestCardOwnerEntity> best_card_owner = new List<BestCardOwnerEntity>();
}
