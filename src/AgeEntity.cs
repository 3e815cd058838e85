// 年齢
public class AgeEntity : DataRow
{
    // 年齢
    public int year;
    // 半年（？）
    public int turn;
}
