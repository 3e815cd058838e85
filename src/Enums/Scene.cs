namespace Meta.APP.Constants
{
    // Scenes loaded through GameManager.LoadScene; each name is the scene's name.
    public enum Scene
    {
        Farm,
        Stables,
        BeforeRace,
        GamePlay,
        RaceResultFinal,
        RetireCeremony
    }
}
