// A race's world number from the server: 0 JRA, 1 local, above 1 overseas.
public enum RaceTrackType
{
    JAPAN = 0,
    LOCAL = 1,
    EU = 2,
    AMERICAN = 3,
    TURF_WOLRD_TOUR = 4,
    LANVAZA_LEAD = 5
}
