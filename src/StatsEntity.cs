/*
 * Data row for one ranked stat with percentage, rank text and level, raw and cap values, and cap
 * rank defaults 24 and SSS.
 */
using UnityEngine;

public class StatsEntity : DataRow
{
    //数値をランク化
    public float percentage;
    public string rankText;
    public int rankLevel;
    public int rawValue;
    public int capValue;
    //キャップ値に応じたランク
    public int capRank = 24;
    public string capRankText = "SSS";
}
