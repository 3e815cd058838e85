// Rarity upgrade screen phases.
public enum UPGRADE_PHASE
{
    CHOOSE_MATERIALS,
    CONFIRM
}
