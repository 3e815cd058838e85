/// <summary>
/// Data row of three flags about recommending or automatically advancing to the next turn.
/// </summary>
public class NextTurn : DataRow
{
    public bool recommend_next_turn;
    public bool auto_next_turn;
    public bool next_turn_before_enter_stable;
}
