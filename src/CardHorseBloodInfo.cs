/// <summary>
/// Subclass of HorseEntity whose second constructor sets only name, card_id, card_type, rarity,
/// horse_id and user_card_id; every other field keeps its HorseEntity default.
/// </summary>
public class CardHorseBloodInfo :HorseEntity
{
    public CardHorseBloodInfo() { }

    public CardHorseBloodInfo(string name, int card_id, int card_type, int rarity, int horse_id, int user_card_id)
    {
        this.name = name;
        this.card_id = card_id;
        this.card_type = card_type;
        this.rarity = rarity;
        this.horse_id = horse_id;
        this.user_card_id = user_card_id;
    }
}
