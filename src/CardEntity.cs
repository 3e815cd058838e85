/// <summary>
/// Card record whose stats are stored as strings. It has two derived properties: a zero-based star
/// index limited to three steps, and a rank sprite that HorseEntity resolves from rarity and card
/// type.
/// </summary>
public class CardEntity : DataRow
{
	public int id;
	public string name;
	public int rarity;
	public int user_rank;
	public string img_url;
	public int media_system_id;
	public string description;
	public string catchcopy;
	public string race_result;
	public int campaign_id;
	public int sex;
	public string speed;
	public string stamina;
	public string power;
	public string guts;
	public string gate;
	public string temper;
	public string spirit;
	public string flexibility;
	public string physical;
	public string turf;
	public string dirt;
	public string muddy;
	public string distance;
	public string instantaneousforce;
	public string print_instantaneousforce;
	public string stock;
	public int haha_id;
	public int titi_id;
	public string father;
	public string mother;
	public string arr_color;
	public string growth_type;
	public string description_convert_kana;
	public int user_id;
	public int card_id;
	public int horse_id;
	public int get_sum_count;
	public int get_count;
	public int rare;
	public string create_date;
	public string modify_date;
	public string rare_name;
	public string card_name;
	public int rankup_star;
	public int card_type;

	public int not_rarity_up;

	public int RankupStarNumber{
		get{
			// Only 2 and 3 pass through; every other value, including 0, negatives and 4 or more,
			// falls back to 1. The result is therefore 0, 1 or 2: rankup_star 3 gives 2, and
			// rankup_star 5 gives 0.
			int index = (rankup_star > 1 && rankup_star <= 3) ? rankup_star : 1;
			return index - 1;
		}
	}

	public string RankSprite{
		get {
			return HorseEntity.GetRankSprite(this.rarity,this.card_type);
		}
	}
}
