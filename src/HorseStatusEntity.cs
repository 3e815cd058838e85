/// <summary>
/// Cooldown counters checked by the HorseEntity status methods. Those methods treat 0 as clear,
/// except feed, which counts as fed at exactly 1.
/// </summary>
public class HorseStatusEntity : DataRow
{
    // 教育クールタイム
    public int breed;
    // トレーニングクールタイム
    public int training;
    // 餌やりクールタイム
    public int feed;
    // 出走クールタイム
    public int raceview;

}
