// Server tutorial levels of the phases that report to tutorial/next_tutorial: their own numbers from 100 (NextStep
// sends the level after the current phase's, 105 to 106, and skips 110).
public enum TutorialLevel
{
    START = 100,
    FIRST_MEET_OWNER,
    HORSE_GACHA,
    HORSE_GACHA_FINISH,
    HORSE_BREED,
    HORSE_MATING,
    HORSE_ENTER_STABLE,
    HORSE_ENTER_STABLE_CHOOSE_PARTNER,
    REQUIRE_TRAINING_FIRST,
    TRAINING_FIRST,
    TRAINING_FIRST_END,
    NEXT_TURN_FIRST,
    REQUIRE_TRAINING_SECOND,
    TRAINING_SECOND,
    TRAINING_SECOND_END,
    NEXT_TURN_SECOND,
    RACE_REGISTER
}
