/// <summary>
/// Record for one card shown on a loading screen: name, rarity, rank, image, description, catch
/// copy, race result, seven numbered year and race name pairs, achievements, major wins, places,
/// user, video url and card type. isLoaded starts false and is the only field given an initial
/// value.
/// </summary>
public class LoadingScreenEntity
{
    public int id;
    public string card_name;
    public int base_rarity;
    public int user_rank;
    public string img_url_s;
    public int media_system_id;
    public string description;
    public string catchcopy;
    public string race_result;
    public int campaign_id;
    public int sex;
    public string archivements;
    public string year1;
    public string race_name_1;
    public string year2;
    public string race_name_2;
    public string year3;
    public string race_name_3;
    public string year4;
    public string race_name_4;
    public string year5;
    public string race_name_5;
    public string year6;
    public string race_name_6;
    public string year7;
    public string race_name_7;
    public string major_wins;
    public int place;
    public int birth_place;
    public int user_id;
    public string video_url;
    public bool isLoaded = false;
    public int card_type;
}
