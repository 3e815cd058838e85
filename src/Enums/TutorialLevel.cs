// Server tutorial levels of the phases that report to tutorial/next_tutorial (same numbers as TutorialPharse).
public enum TutorialLevel
{
    START = TutorialPharse.START,
    FIRST_MEET_OWNER = TutorialPharse.FIRST_MEET_OWNER,
    HORSE_GACHA = TutorialPharse.HORSE_GACHA,
    HORSE_GACHA_FINISH = TutorialPharse.HORSE_GACHA_FINISH,
    HORSE_BREED = TutorialPharse.HORSE_BREED,
    HORSE_MATING = TutorialPharse.HORSE_MATING,
    HORSE_ENTER_STABLE = TutorialPharse.HORSE_ENTER_STABLE,
    HORSE_ENTER_STABLE_CHOOSE_PARTNER = TutorialPharse.HORSE_ENTER_STABLE_CHOOSE_PARTNER,
    REQUIRE_TRAINING_FIRST = TutorialPharse.REQUIRE_TRAINING_FIRST,
    TRAINING_FIRST = TutorialPharse.TRAINING_FIRST,
    TRAINING_FIRST_END = TutorialPharse.TRAINING_FIRST_END,
    NEXT_TURN_FIRST = TutorialPharse.NEXT_TURN_FIRST,
    REQUIRE_TRAINING_SECOND = TutorialPharse.REQUIRE_TRAINING_SECOND,
    TRAINING_SECOND = TutorialPharse.TRAINING_SECOND,
    TRAINING_SECOND_END = TutorialPharse.TRAINING_SECOND_END,
    NEXT_TURN_SECOND = TutorialPharse.NEXT_TURN_SECOND,
    RACE_REGISTER = TutorialPharse.RACE_REGISTER
}
