// Button targets and prefab contents of the battle race screens: official races, ranking, tournaments.
using UnityEngine;

public static partial class SceneWiring
{
    static void WireBattle()
    {
        // the tournament's final panel: its prefab holds it hidden until the final is shown
        Prefab(typeof(ScriptTournamentVictoryPanel), c => c.gameObject.SetActive(false));
        Materials(typeof(UserInfoManager), "jockey", 2);
    }
}
