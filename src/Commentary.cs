/// <summary>
/// One commentary entry with its time, type, gate number and text.
/// </summary>
public class Commentary : DataRow
{
  public int time;
  public int type;
  public int gate_no;
  public string text;
}
