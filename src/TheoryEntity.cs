/// <summary>
/// Data row for one mating theory: name, type, comment, rank, points, up and down arrows.
/// </summary>
public class TheoryEntity:DataRow
{
    public string name;
    public int type;
    public string comment;
    public int rank;
    public int point;
    public int arrows_up;
    public int arrows_down;
}
