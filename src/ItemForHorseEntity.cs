/// <summary>
/// Data row for an item usable on a horse: counts, price, texts, rarity, effect id and a
/// HorseEntity created empty. ItemEffect casts effect_id to ITEM_TYPE unchecked, so ids outside the
/// listed values give unnamed enum values, not OTHER. RankSprite passes rarity to the static
/// GetRankSprite, which maps 1 to 7 to N, R, SR, UR, SCR, LGR and LGR+ and anything else to
/// Unranked. It then appends an underscore and user_card_type when that is positive: rarity 3 with
/// type 2 gives SR_2, while type 0 gives SR.
/// </summary>
public class ItemForHorseEntity:DataRow
{
    public enum ITEM_TYPE
    {
        EFFECT_RECUPERATE_RACE_POINT = 0,
        EFFECT_TIRERD_AND_CONDITION = 20,
        EFFECT_ONSEN_RECOVER_TIRED = 126,
        EFFECT_ADDING_POINT = 127,
        EFFECT_LINKED_CARD = 129,
        EFFECT_BREED_POINT_AND_EXPERIENCE = 130,
        EFFECT_RANKUP_RARITY = 131,
        OTHER = 132,
    }

    public int item_id;
    public string item_name;
    public int user_item_count;
    public int horse_use_count;
    public int item_price;
    public bool active ;
    public string item_explanation;
    public string message_content;
    public string img_url;
    public int experience_point;
    public int rarity;
    public int effect_id;
    public HorseEntity horseData = new HorseEntity();

    public ITEM_TYPE ItemEffect
    {
        get
        {
            return (ITEM_TYPE)effect_id;
        }
    }

    public string RankSprite
    {
        get
        {
            return GetRankSprite(rarity);
        }
    }

    public static string GetRankSprite(int rarity, int user_card_type = 0)
    {
        string sprite = string.Empty;
        switch (rarity)
        {
            case 1:
                sprite = "N";
                break;
            case 2:
                sprite = "R";
                break;
            case 3:
                sprite = "SR";
                break;
            case 4:
                sprite = "UR";
                break;
            case 5:
                sprite = "SCR";
                break;
            case 6:
                sprite = "LGR";
                break;
            case 7:
                sprite = "LGR+";
                break;
            default:
                sprite = "Unranked";
                break;
        }
        return string.Format(@"{0}{1}", sprite,(user_card_type>0)? "_"+ user_card_type : string.Empty);
    }
}
