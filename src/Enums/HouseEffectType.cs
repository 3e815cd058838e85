// Facility effect types, sent by name as effect_type.
public enum HouseEffectType
{
    EFFECT_REMAIN_HOUSE
}
