// Which race the recovered race point is for, sent as the use-item type.
public enum RACE_POINT_TYPE
{
    RACE_POINT_SINGLE = 1,
    RACE_POINT_TOURNAMENT = 2
}
