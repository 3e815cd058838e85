/// <summary>
/// Kinds of a battle race, as create_race sends them: public or private, one or several horses
/// per owner.
/// </summary>
public class BattleRaceItemEntity
{
    public enum TYPE
    {
        PRIVATE = 0,
        PUBLIC = 1
    }

    public enum TYPE_MULTI_HORSE
    {
        SINGLE_HORSE = 0,
        MULTI_HORSE = 1
    }
}
