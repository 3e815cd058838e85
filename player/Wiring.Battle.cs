// Button targets and prefab contents of the battle race screens: free and official race lists, ranking, tournaments.
using UnityEngine;

public static partial class SceneWiring
{
    static void WireBattle()
    {
        // the tournament's final panel: its prefab holds it hidden until the final is shown
        Prefab(typeof(ScriptTournamentVictoryPanel), c => c.gameObject.SetActive(false));
        Materials(typeof(UserInfoManager), "jockey", 2);
        // the tournament's victory panel is the final panel's own object
        Prefab(typeof(ScriptTournamentRegistrationManager), c =>
        {
            Object.Destroy(FieldObject(c, "VictoryPanel"));
            Field(c.GetType(), "VictoryPanel").SetValue(c, FieldObject(c, "FinalPanel").transform);
        });
        Engine.RegisterPrefab("Prefabs/BattleRace/BattleRaceTournamentAwardsAnimation", typeof(TournamentAwardsAnimationManager));
        // BeforeRace holds the official race info hidden until an official race is shown
        Closed(typeof(BeforeRaceManager), "battleOfficialInfoObj");
        // a race row's height in the battle and official race lists
        Value(typeof(ListBattleRaceView), "itemWidthOrHeight", 150f);
        Value(typeof(ListOffcialRaceView), "itemWidthOrHeight", 150f);
    }
}
