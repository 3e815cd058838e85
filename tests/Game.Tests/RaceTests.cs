// Race jobs: register, the registered race, before the race, the race replay, its result and the debug race.
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class RaceTests
{
    // The stable's horse list, as StableManager asks for it; the stable selects the horse before a race screen loads.
    static HorseEntity PickHorse(GameHarness game, int id)
    {
        List<HorseEntity> horses = null;
        ModuleHandler.API.Horse.GetAllHorse((code, message, data) => horses = data);
        game.RunUntil(() => horses != null, 300, "horse list");
        DataManager.selectedHorse = horses.Find(h => h.horse_id == id);
        return DataManager.selectedHorse;
    }

    // The world's horse 11 registered for the race 302 this week, as [race/register] leaves it.
    static void Book(GameHarness game)
    {
        JsonObject book = (JsonObject)game.Server.World.Find("races", "race_id", 302).DeepClone();
        book["turn_left"] = 0;
        book["race_week"] = 2;
        book["race_month"] = 4;
        game.Server.World.Find("horses", "id", 11)["racebook"] = book;
    }

    [Fact]
    public void RegisterARaceWithAJockey()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            PickHorse(game, 11);
            game.Load("RaceRegister");
            game.Tap("gridOfListRace/raceInfoBarObject(Clone)0");
            game.RunUntil(() => game.Find("HorseJoinRaceObject 7") != null, 300, "the entrants");
            Assert.Equal("皐月賞", game.Find<RaceDetailManager>().lblRaceName.text);
            game.Tap("gotoNextButton");
            game.Tap("gridOfListJockey/JockeyObject(Clone)0");
            game.Tap("registerBtn");
            game.Scene("Stables", 1000);
            Assert.Equal(301, (int)game.Server.World.Find("horses", "id", 11)["racebook"]["race_id"]);
            Assert.Equal("皐月賞", PickHorse(game, 11).raceRegistered.race_name);
        }
    }

    [Fact]
    public void Scratch()
    {
        var w = new System.IO.StreamWriter("/tmp/jrace-log.txt") { AutoFlush = true }; System.Console.SetOut(w);
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            Book(game);
            PickHorse(game, 11);
            System.Console.WriteLine("=== SEL");
            game.Load("RaceDetail");
            game.Frames(300);
            System.Console.WriteLine("=== INFO\n" + game.Screen());
            game.Tap("cancelRaceButton");
            game.Frames(50);
            System.Console.WriteLine("=== CANCEL\n" + game.Screen());
            game.Tap("messageBoxYesNo/buttonYes");
            game.Scene("Stables", 1000);
            System.Console.WriteLine("=== BOOK " + game.Server.World.Find("horses", "id", 11)["racebook"]);
        }
    }
}
