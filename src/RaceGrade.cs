/// <summary>
/// Plain record pairing a race name with its grade string.
/// </summary>
public class RaceGrade
{
    public string race_name;
    public string race_grade;
}
