/// <summary>
/// The web page action that sent the player into the game: the horse it names, its owner and the raw action data.
/// </summary>
public class WebViewData
{
    public string action_value;
    public string user_id;
    public string horse_type;
    public string new_user_card_id;
    public System.Collections.IDictionary originData;
}
