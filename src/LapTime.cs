/// <summary>
/// Plain record of one lap: distance, lap number and time as integers.
/// </summary>
public class LapTime
{
    public int distance;
    public int lap;
    public int time;
}
