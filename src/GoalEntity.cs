/// <summary>
/// Plain class, not a DataRow, holding one goal record's gate, time, position and difference
/// fields.
/// </summary>
public class GoalEntity
{
    public int gate_no;
    public string prev_sa;
    public int gtime;
    public int gpos;
    public int basin_sa;
    public int basin_sa_decimal_type;
    public string prev_goal_sa;
}
