// Horse detail pages; the value indexes HorseInfoItemManager's infoPages.
public enum HorseInfoPage
{
    Information,
    Performance,
    Parent,
    Memo,
    TheoryBonus,
    Blood,
    TeamPersonalTraining,
    RaceHistory,
    Ability,
    Training,
    BackgroundInformation
}
