/*
 * Holds the stat changes a feed applies to a horse and turns them into display text. GetEffect
 * reads only the seven stat fields plus effect_value1 and effect_value2. Each non-zero one becomes
 * its own newline-terminated line, in a fixed order: speed, stamina, physical, temper, gate,
 * power, guts, then condition (effect_value2) and tired (effect_value1). The other fields, the
 * horse reference and confirm_key are carried for callers.
 */
using UnityEngine;

public class FeedEffectEntity : DataRow
{
	public int speed = 0;
	public int stamina = 0;
	public int physical = 0;
	public int temper = 0;
	public int gate = 0;
	public int power = 0;
	public int guts = 0;
	public int tired = 0;
	public int condition = 0;

	public int delta_value1 = 0;
	public int effect_value1 = 0;
	public int effect_value2 = 0;
	public int delta_value2 = 0;

	public int tired_after_feed = 0;
	public int condition_after_feed = 0;

	public HorseEntity horseInfo;

	public string confirm_key;

    /// <summary>
    /// Stat lines show only direction: a positive value picks VALUE_UP and a negative one
    /// VALUE_DOWN, and the size of the value is not printed. Zero fields are skipped entirely, so
    /// the &gt;= 0 test never meets zero here.
    /// </summary>
    public string GetEffect()
    {
        string effect = string.Empty;

	    if (speed != 0)
	    {
	        effect += string.Format("{0}{1}{2}\n", TextDefine.HorseStatsJP.SPEED, TextDefine.HorseStatsJP.VALUE_CHANGE, (speed >= 0)? TextDefine.HorseStatsJP.VALUE_UP : TextDefine.HorseStatsJP.VALUE_DOWN);
        }
        if (stamina != 0)
        {
            effect += string.Format("{0}{1}{2}\n", TextDefine.HorseStatsJP.STAMINA, TextDefine.HorseStatsJP.VALUE_CHANGE, (stamina >= 0) ? TextDefine.HorseStatsJP.VALUE_UP : TextDefine.HorseStatsJP.VALUE_DOWN);
        }

        if (physical != 0)
        {
            effect += string.Format("{0}{1}{2}\n", TextDefine.HorseStatsJP.PHYSICAL, TextDefine.HorseStatsJP.VALUE_CHANGE, (physical >= 0) ? TextDefine.HorseStatsJP.VALUE_UP : TextDefine.HorseStatsJP.VALUE_DOWN);
        }

        if (temper != 0)
        {
            effect += string.Format("{0}{1}{2}\n", TextDefine.HorseStatsJP.TEMPER, TextDefine.HorseStatsJP.VALUE_CHANGE, (temper >= 0) ? TextDefine.HorseStatsJP.VALUE_UP : TextDefine.HorseStatsJP.VALUE_DOWN);
        }

        if (gate != 0)
        {
            effect += string.Format("{0}{1}{2}\n", TextDefine.HorseStatsJP.GATE, TextDefine.HorseStatsJP.VALUE_CHANGE, (gate >= 0) ? TextDefine.HorseStatsJP.VALUE_UP : TextDefine.HorseStatsJP.VALUE_DOWN);
        }

        if (power != 0)
        {
            effect += string.Format("{0}{1}{2}\n", TextDefine.HorseStatsJP.POWER, TextDefine.HorseStatsJP.VALUE_CHANGE, (power >= 0) ? TextDefine.HorseStatsJP.VALUE_UP : TextDefine.HorseStatsJP.VALUE_DOWN);
        }
        if (guts != 0)
        {
            effect += string.Format("{0}{1}{2}\n", TextDefine.HorseStatsJP.GUTS, TextDefine.HorseStatsJP.VALUE_CHANGE, (guts >= 0) ? TextDefine.HorseStatsJP.VALUE_UP : TextDefine.HorseStatsJP.VALUE_DOWN);
        }

	    // Condition and tired lines also print the size as a percentage, taken with Mathf.Abs and
	    // wrapped in the [c]…[/c] colour markup, while the sign chooses the UP or DOWN label. For
	    // example, effect_value2 = -10 yields CONDITION, VALUE_CHANGE, padding, a coloured "10%"
	    // and CONDITION_DOWN.
	    if (effect_value2 != 0)
	    {
	        effect += string.Format("{0}{1}      [c][0489B1]{2}%[-][/c]{3}\n", TextDefine.HorseStatsJP.CONDITION, TextDefine.HorseStatsJP.VALUE_CHANGE, Mathf.Abs(effect_value2), (effect_value2 >= 0) ? TextDefine.HorseStatsJP.CONDITION_UP : TextDefine.HorseStatsJP.CONDITION_DOWN);
        }
        if (effect_value1 != 0)
        {
            effect += string.Format("{0}{1}      [c][0489B1]{2}%[-][/c]{3}\n", TextDefine.HorseStatsJP.TIRED, TextDefine.HorseStatsJP.VALUE_CHANGE, Mathf.Abs(effect_value1), (effect_value1 >= 0) ? TextDefine.HorseStatsJP.TIRED_UP :  TextDefine.HorseStatsJP.TIRED_DOWN);
        }
        // When every checked field is zero, nothing was appended, so a fixed fallback message with
        // trailing padding is returned instead of an empty string.
        if (string.IsNullOrEmpty(effect))
	    {
	        effect = "効果なし\n      ";
	    }
	    return effect;
    }
}
