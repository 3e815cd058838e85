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
        book["race_weather"] = "fine";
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
    public void RegisteredRaceIsShownAndCancelled()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            Book(game);
            PickHorse(game, 11);
            game.Load("RaceDetail");
            game.RunUntil(() => game.Find("girdRace/HorseJoinRaceInfo2(Clone)") != null, 300, "the entrants");
            Assert.Equal("春風ステークス", game.Find("raceObject/lblRaceName").GetComponent<UILabel>().text);
            game.Tap("cancelRaceButton");
            game.Tap("messageBoxYesNo/buttonYes");
            game.Scene("Stables", 1000);
            Assert.Null(game.Server.World.Find("horses", "id", 11)["racebook"]);
        }
    }

    // The stable hands the registered race to the before-race screen: go runs the race on the server and loads GamePlay.
    [Fact]
    public void BeforeRaceShowsTheFieldAndGoesToTheRace()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            Book(game);
            DataManager.raceID = PickHorse(game, 11).raceRegistered.race_id;
            game.Load("BeforeRace");
            game.RunUntil(() => game.Find("HorseJoinRaceObject 7") != null, 300, "the entrants");
            Assert.Equal("春風ステークス", BeforeRaceManager.Instance.lblRaceName.text);
            Assert.Equal("ミドリノカゼ", BeforeRaceManager.Instance.ownerHorse.lblHorseName.text);
            game.Tap("gotoRaceButton");
            game.Scene("GamePlay", 1000);
            Assert.Equal(7, (int)game.Server.World.User["turn"]["point"]);
            Assert.Null(game.Server.World.Find("horses", "id", 11)["racebook"]);
        }
    }

    // Too few race points: go opens the recovery window and sends no race.
    [Fact]
    public void TooFewRacePointsOpenTheRecoveryWindow()
    {
        using (GameHarness game = new GameHarness())
        {
            game.Server.World.User["turn"]["point"] = 0;
            game.LogIn();
            Book(game);
            DataManager.raceID = PickHorse(game, 11).raceRegistered.race_id;
            game.Load("BeforeRace");
            game.RunUntil(() => game.Find("HorseJoinRaceObject 7") != null, 300, "the entrants");
            Assert.False(BeforeRaceManager.Instance.windowPopup.gameObject.activeSelf);
            game.Tap("gotoRaceButton");
            game.RunUntil(() => BeforeRaceManager.Instance.windowPopup.gameObject.activeSelf, 100, "the recovery window");
            game.Frames(100);
            Assert.Equal("BeforeRace", Application.loadedLevelName);
            Assert.NotNull(game.Server.World.Find("horses", "id", 11)["racebook"]);
        }
    }

    // A horse already registered for a race is refused a second registration: the server's error box shows.
    [Fact]
    public void SecondRegistrationIsRefused()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            Book(game);
            PickHorse(game, 11);
            game.Load("RaceRegister");
            game.Tap("gridOfListRace/raceInfoBarObject(Clone)0");
            game.Tap("gotoNextButton");
            game.Tap("gridOfListJockey/JockeyObject(Clone)0");
            game.Tap("registerBtn");
            game.RunUntil(() => game.Screen().Contains("このレースには登録できません。"), 300, "the error box");
            Assert.Equal("RaceRegister", Application.loadedLevelName);
            Assert.Equal(302, (int)game.Server.World.Find("horses", "id", 11)["racebook"]["race_id"]);
        }
    }
}
