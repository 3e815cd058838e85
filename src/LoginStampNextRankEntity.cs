/// <summary>
/// Data row with a card key and the money needed for the next rank.
/// </summary>
public class LoginStampNextRankEntity:DataRow
{
    public int card_key;
    public int money_need;
}
