/*
 * Data rows for facility effects: FacilityEffectInfo groups lists of EffectLevelInfo under integer
 * keys in data, and each entry carries a level, effect text, office level and two flags.
 */
using System.Collections.Generic;

public class FacilityEffectInfo : DataRow
{
    public int facility_type;
    public string unit;
    public Dictionary<int, List<EffectLevelInfo>> data;
}

public class EffectLevelInfo : DataRow
{
    public int level;
    public string effect;
    public int office_level;
    public bool status;
    public bool active;
}
