// scratch (jrace2), not committed
using UnityEngine;
using Xunit;

[Collection("game")]
public class ScratchJrace2
{
    [Fact]
    public void Run()
    {
        var w = new System.IO.StreamWriter("/tmp/jrace2-log.txt") { AutoFlush = true }; System.Console.SetOut(w);
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            JsonBook(game);
            System.Collections.Generic.List<HorseEntity> horses = null;
            ModuleHandler.API.Horse.GetAllHorse((code, message, data) => horses = data);
            game.RunUntil(() => horses != null, 300, "horse list");
            DataManager.selectedHorse = horses.Find(h => h.horse_id == 11);
            DataManager.raceID = DataManager.selectedHorse.raceRegistered.race_id;
            game.Load("BeforeRace");
            game.RunUntil(() => game.Find("HorseJoinRaceObject 7") != null, 300, "the entrants");
            game.Tap("gotoRaceButton");
            game.Scene("GamePlay", 1000);
            System.Console.WriteLine("=== GAMEPLAY LOADED");
            for (int i = 0; i < 40; i++)
            {
                game.Frames(100);
                System.Console.WriteLine("=== state " + (GamePlay.Instance != null ? GamePlay.Instance.CurrentState.ToString() : "none") + " scene " + Application.loadedLevelName);
            }
            System.Console.WriteLine(game.Screen());
        }
    }

    static void JsonBook(GameHarness game)
    {
        var book = (System.Text.Json.Nodes.JsonObject)game.Server.World.Find("races", "race_id", 302).DeepClone();
        book["turn_left"] = 0; book["race_week"] = 2; book["race_month"] = 4; book["race_weather"] = "fine";
        game.Server.World.Find("horses", "id", 11)["racebook"] = book;
    }
}
