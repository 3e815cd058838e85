// Mating count recovery screen phases.
public enum RECOVER_MATING_PHASE
{
    CHOOSE_MATERIALS,
    CONFIRM_RECOVER,
    EDIT_SKILL
}
