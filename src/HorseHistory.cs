/*
 * Gathers a horse's career summary and builds one display text from it in ToRepresentive.
 */
using System;
using System.Collections.Generic;

public class HorseHistory
{
    public string name;
    public string blood;
    public string debut;
    public string review;
    public List<RaceGrade> lstGrade = new List<RaceGrade>();
    public Trophy tropy = new Trophy();
    public List<Tuple> lstPartner = new List<Tuple>();
    public int winning_money;
    public string print_winning_money;
    public RaceRetire representive_race;
    public RaceRetire retired_race;

    public string ToRepresentive()
    {
        // Blood, name and debut always come first, each followed by a blank line.
        var value = blood + "\n\n" + name + "\n\n" + debut + "\n\n";
        // Each race block is added only when it exists and its content is not the empty string, so
        // a missing race leaves no gap.
        if (representive_race != null && representive_race.content != string.Empty)
            value += representive_race.content + "\n\n";

        if (retired_race != null && retired_race.content != string.Empty)
            value += retired_race.content + "\n\n";

        value += review;

        // Turns literal backslash-n pairs in the stored text into real line breaks, so "a\\nb"
        // shows as two lines.
        return value.Replace("\\n", "\n");
    }
}
