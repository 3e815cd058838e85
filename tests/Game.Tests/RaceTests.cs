// Race jobs: register, the registered race, before the race, the race replay, its result and the debug race.
using System.Collections.Generic;
using System.Linq;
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

    // From the before-race screen of the booked race to the race: the server runs it and GamePlay loads.
    static void ToTheRace(GameHarness game)
    {
        Book(game);
        DataManager.raceID = PickHorse(game, 11).raceRegistered.race_id;
        game.Load("BeforeRace");
        game.RunUntil(() => game.Find("HorseJoinRaceObject 7") != null, 300, "the entrants");
        game.Tap("gotoRaceButton");
        game.Scene("GamePlay", 1000);
    }

    // The server's run of the last race, as [race/result] stored it.
    static JsonNode LastRun(GameHarness game)
    {
        return game.Server.World.Arr("race_history").OfType<JsonObject>().Last()["run"];
    }

    // The race menu's button (replay bt1, digest bt2, result bt3), the menu opened by its switch first.
    static void MenuButton(GameHarness game, string button)
    {
        game.Tap("chkMenu/btOn");
        game.Tap(button);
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

    // Logs in, registers horse 11 and opens the before-race screen of its race, as the stable hands it on.
    static void OpenBeforeRace(GameHarness game)
    {
        game.LogIn();
        Book(game);
        DataManager.raceID = PickHorse(game, 11).raceRegistered.race_id;
        game.Load("BeforeRace");
        game.RunUntil(() => game.Find("HorseJoinRaceObject 7") != null, 300, "the entrants");
    }

    // The stable hands the registered race to the before-race screen: go runs the race on the server and loads GamePlay.
    [Fact]
    public void BeforeRaceShowsTheFieldAndGoesToTheRace()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenBeforeRace(game);
            Assert.Equal("春風ステークス", BeforeRaceManager.Instance.lblRaceName.text);
            Assert.Equal("ミドリノカゼ", BeforeRaceManager.Instance.ownerHorse.lblHorseName.text);
            game.Tap("gotoRaceButton");
            game.Scene("GamePlay", 1000);
            Assert.Equal(7, (int)game.Server.World.User["turn"]["point"]);
            Assert.Null(game.Server.World.Find("horses", "id", 11)["racebook"]);
        }
    }

    // The tactic button opens the picker; right, then closing it shows and keeps the tactic for the horse, and the race
    // is run with it (sent one-based).
    [Fact]
    public void TheChosenTacticIsKeptAndSent()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenBeforeRace(game);
            HorseJoinRaceManager mine = BeforeRaceManager.Instance.ownerHorse;
            Assert.Equal(0, DataManager.onChooseTactic);
            game.Tap(mine.name + "/tacticBtn");
            Assert.True(mine.chooseTacticObj.activeSelf);
            game.Tap(mine.name + "/chooseTacticObj/rightBtn");
            game.Tap(mine.name + "/chooseTacticObj/backgroundBtn");
            Assert.False(mine.chooseTacticObj.activeSelf);
            Assert.True(mine.listTacticsSprite[1].gameObject.activeSelf);
            Assert.False(mine.listTacticsSprite[0].gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("HORSE_11"));
            game.Tap("gotoRaceButton");
            game.Scene("GamePlay", 1000);
            Assert.Equal(2, (int)game.Server.World.Arr("race_history").OfType<JsonObject>().Last()["tactic"]);
        }
    }

    // Too few race points with a race-point ticket: accepting the recovery window spends a ticket, refills the points,
    // and go then runs the race.
    [Fact]
    public void ATicketRecoversRacePointsForTheRace()
    {
        using (GameHarness game = new GameHarness())
        {
            game.Server.World.User["turn"]["point"] = 0;
            JsonObject ticket = game.Server.World.Find("items", "item_id", Define.ITEM_ID_RACEPOINT);
            int tickets = (int)ticket["amount"];
            OpenBeforeRace(game);
            game.Tap("gotoRaceButton");
            game.RunUntil(() => BeforeRaceManager.Instance.windowPopup.gameObject.activeSelf, 100, "the recovery window");
            Assert.Contains("（残り " + tickets + "本）", game.Screen());
            Assert.Equal("BeforeRace", Application.loadedLevelName);
            game.Tap("windowPopup/AcceptButton");
            game.RunUntil(() => !BeforeRaceManager.Instance.windowPopup.gameObject.activeSelf, 300, "the window closed");
            Assert.Equal(tickets - 1, (int)ticket["amount"]);
            Assert.Equal(10, DataManager.loginUserInfo.racePoint.point);
            game.Tap("gotoRaceButton");
            game.Scene("GamePlay", 1000);
            Assert.Equal(9, (int)game.Server.World.User["turn"]["point"]);
        }
    }

    // Too few race points and no ticket: the window shows the coins the recovery charges, and accepting spends them.
    [Fact]
    public void WithoutATicketTheWindowShowsTheCoinsItCharges()
    {
        using (GameHarness game = new GameHarness())
        {
            game.Server.World.User["turn"]["point"] = 0;
            game.Server.World.Find("items", "item_id", Define.ITEM_ID_RACEPOINT)["amount"] = 0;
            OpenBeforeRace(game);
            game.Tap("gotoRaceButton");
            game.RunUntil(() => BeforeRaceManager.Instance.windowPopup.gameObject.activeSelf, 100, "the recovery window");
            Assert.Equal("50", game.Find("windowPopup/lblRecoverPoint").GetComponent<UILabel>().text);
            game.Tap("windowPopup/AcceptButton");
            game.RunUntil(() => (int)game.Server.World.User["turn"]["point"] == 10, 300, "the points refilled");
            Assert.Equal(250, (int)game.Server.World.User["user_status"]["charge_point"]);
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

    // The server refuses to run the race: its box shows over the before-race screen, and the long loading overlay is off.
    [Fact]
    public void ARefusedRaceShowsTheServersBoxWithoutTheLoadingOverlay()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenBeforeRace(game);
            var result = GameServer.Routes.Table["race/result"];
            GameServer.Routes.Table["race/result"] = r => GameServer.Reply.Error("CUS_SAMPLE_REFUSED", "レースを開始できません。");
            game.Tap("gotoRaceButton");
            game.RunUntil(() => game.Screen().Contains("レースを開始できません。"), 300, "the error box");
            GameServer.Routes.Table["race/result"] = result;
            game.Frames(60);
            Assert.False(ScriptLongLoadingManager.Instance.IsShowLoading);
            Assert.Equal("BeforeRace", Application.loadedLevelName);
        }
    }

    // The race runs the server's distances per second: commentary by the second, the finish order is the goal order.
    [Fact]
    public void TheRaceReplaysTheServersRun()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            ToTheRace(game);
            game.RunUntil(() => game.Find("btFinish") != null, 300, "the loaded track");
            Assert.Equal("春風ステークス", game.Find("lblChangpoin").GetComponent<UILabel>().text);
            game.Tap("btFinish");
            game.RunUntil(() => game.Screen().Contains("スタートしました！"), 600, "the start's commentary");
            Assert.Equal(GameState.Playing, GamePlay.Instance.CurrentState);
            game.RunUntil(() => GamePlay.Instance.CurrentState == GameState.Victory, 4000, "the finish");
            List<int> order = LastRun(game)["race_data"]["goal"].AsArray().Select(g => (int)g["gate_no"]).ToList();
            Assert.Equal(order.Take(GamePlay.Instance.Results.Count), GamePlay.Instance.Results);
            Assert.Equal(order[0], GamePlay.Instance.GetHorseByRank(1).horseNumber);
            game.Scene("RaceResultFinal", 2000);
        }
    }

    // The first commentary line, the server's line at the gate, is typed out before the start.
    [Fact]
    public void TheGateCommentaryIsShownBeforeTheStart()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            ToTheRace(game);
            game.RunUntil(() => game.Find("btFinish") != null, 300, "the loaded track");
            game.Tap("btFinish");
            game.RunUntil(() => game.Screen().Contains("各馬ゲートイン完了。"), 600, "the gate's commentary");
            Assert.Equal(GameState.Waitting, GamePlay.Instance.CurrentState);
        }
    }

    // The race menu: the digest (at the gate) jumps to the last 400 m, replay puts the field back in the gate, result ends it.
    [Fact]
    public void TheMenuGoesToTheDigestReplayAndResult()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            ToTheRace(game);
            game.Tap("btFinish");
            Assert.Equal(GameState.Waitting, GamePlay.Instance.CurrentState);
            MenuButton(game, "bt2");
            Assert.Equal(GameState.Playing, GamePlay.Instance.CurrentState);
            Assert.InRange(GamePlay.Instance.GetFirseHorse().horseMovingDistance, 1100f, 1600f);
            game.RunUntil(() => GamePlay.Instance.CurrentState == GameState.Victory, 1200, "the finish after the digest");
            MenuButton(game, "bt1");
            Assert.Equal(GameState.Waitting, GamePlay.Instance.CurrentState);
            Assert.All(GamePlay.Instance.Horses, h => Assert.Equal(0f, h.horseMovingDistance));
            game.RunUntil(() => GamePlay.Instance.CurrentState == GameState.Playing, 600, "the start again");
            MenuButton(game, "bt3");
            game.Scene("RaceResultFinal", 1000);
        }
    }

    // The result lists the field in goal order with the player's row, pays the rank's prize; next goes to the stable.
    [Fact]
    public void TheResultListsTheFieldAndPaysThePrize()
    {
        using (GameHarness game = new GameHarness())
        {
            long money = long.Parse((string)game.Server.World.User["user_status"]["user_money"]);
            game.LogIn();
            ToTheRace(game);
            game.Tap("btFinish");
            MenuButton(game, "bt3");
            game.Scene("RaceResultFinal", 1000);
            JsonNode run = LastRun(game);
            JsonObject mine = run["result_data"]["1"].AsObject();
            int place = (int)mine["goal_rank"];
            JsonArray prizes = game.Server.World.Find("races", "race_id", 302)["list_prize"].AsArray();
            long prize = place <= prizes.Count ? (long)prizes[place - 1] : 0;
            game.RunUntil(() => game.Find("item" + place + "/marker") != null, 300, "the player's row");
            Assert.Equal((string)mine["name"], game.Find("item" + place + "/lblName").GetComponent<UILabel>().text);
            JsonNode winner = run["result_data"].AsObject().Select(e => e.Value).First(r => (int)r["goal_rank"] == 1);
            Assert.Equal((string)winner["name"], game.Find("item1/lblName").GetComponent<UILabel>().text);
            Assert.Equal(money + prize, long.Parse((string)game.Server.World.User["user_status"]["user_money"]));
            game.Tap("OKButton", 600);
            Assert.Equal(prize.ToString(), game.Find("smallNumberWin").GetComponent<UILabel>().text);
            game.Tap("NextButton");
            game.Scene("Stables", 600);
        }
    }

    // A win in a normal race gives the first-win reward and shows the race's bingo cell flipped; replay runs the race again.
    [Fact]
    public void AWinGivesTheRewardAndFlipsTheRacesBingoCell()
    {
        using (GameHarness game = new GameHarness())
        {
            JsonObject horse = game.Server.World.Find("horses", "id", 11);
            foreach (string stat in new[] { "speed", "stamina", "power", "guts", "gate", "temper" })
            {
                horse[stat + "_percentage"] = 1000;
            }
            int carrots = (int)game.Server.World.Find("items", "item_id", 104)["amount"];
            game.LogIn();
            // the login stamp panel holds popups back (and the bingo with them) until the player closes it
            for (int i = 0; i < 10 && game.Find("LoginStampPanelManager/nextBtn") == null; i++)
            {
                game.Tap("LoginStampPanelManager/popupBtn");
                game.Frames(60);
            }
            game.Tap("LoginStampPanelManager/nextBtn");
            ToTheRace(game);
            game.Tap("btFinish");
            MenuButton(game, "bt3");
            game.Scene("RaceResultFinal", 1000);
            Assert.Equal(1, (int)LastRun(game)["result_data"]["1"]["goal_rank"]);
            game.RunUntil(() => game.Find("BingoEffectPanel(Clone)/messageLineLabel") != null, 900, "the race's bingo cell and line");
            Assert.Equal("春風ステークス      で1着", game.Find("BingoEffectPanel(Clone)/cellMessage").GetComponent<UILabel>().text);
            game.Tap("skipButton");
            Assert.Equal(carrots + 1, (int)game.Server.World.Find("items", "item_id", 104)["amount"]);
            Assert.Equal("にんじん", GameModel.listRaceReward[0].name);
            game.Tap("btReplay");
            game.Scene("GamePlay", 600);
            game.Tap("btFinish");
            game.RunUntil(() => GamePlay.Instance.CurrentState == GameState.Playing, 300, "the replayed race");
        }
    }

    // The debug build's guest button opens the debug race menu: a course, ground and distance run the server's sample
    // race, then back to the menu, which keeps the choice.
    [Fact]
    public void DebugRaceRunsTheSampleRaceAndComesBack()
    {
        using (GameHarness game = new GameHarness())
        {
            game.Scene("Login", 2000);
            game.Tap("btnGuest");
            game.Scene("RaceHistory", 600);
            game.RunUntil(() => game.Screen().Contains("芝1400m"), 100, "the first course's turf distances");
            UIPopupList course = (UIPopupList)typeof(RaceHistoryScript).GetField("popupList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(game.Find<RaceHistoryScript>());
            course.value = "中山";
            game.Find("popupGround").GetComponent<UIPopupList>().value = "Grass";
            game.RunUntil(() => game.Screen().Contains("芝2500m"), 100, "the course's turf distances");
            game.Tap("UITable/ItemMenuQuest(Clone)");
            game.Scene("GamePlay", 600);
            Assert.Equal(1200, DataManager.raceDistance);
            Assert.Equal(PathParams.GroundType.Grass, DataManager.groundType);
            Assert.Equal(6, DataManager.selectedRace.track_id);
            game.Tap("btFinish");
            MenuButton(game, "bt3");
            game.Scene("RaceHistory", 1000);
            game.RunUntil(() => game.Screen().Contains("芝2500m"), 100, "the kept course and ground");
        }
    }
}
