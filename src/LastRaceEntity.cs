/// <summary>
/// Details of a horse's previous race. turn_passed starts at -1, and HorseEntity treats only
/// turn_passed 0 as blocking race registration and joining.
/// </summary>
public class LastRaceEntity : DataRow
{
    public int turn_passed = -1;
    public int id;
    public string race_name;
    public string race_nick;
    public string race_ground;
    public float distance;
    public int weather;
    public int race_condition;
    public int race_age;
    public string age;
    public string condition;
    public int turn;
    public int goal_rank;
    public int popularity_rank;
    public int month;
    public int week;
    public string weather_condition;

    // 競争種別アイコンURL
    public string icon_nation_url;
}
