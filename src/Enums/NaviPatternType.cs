// Navigator dialog layouts; the number names the prefab folder Prefabs/NaviSerif/Pattern<n>.
public enum NaviPatternType
{
    PATTERN_1 = 1,
    PATTERN_2 = 2,
    PATTERN_5 = 5,
    PATTERN_8 = 8,
    PATTERN_10 = 10,
    PATTERN_11 = 11
}
