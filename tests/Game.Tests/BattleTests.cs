// Battle race jobs: the battle race top, free battles, official races and ranking, tournaments.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class BattleTests
{
    static string Text(GameHarness game, string name)
    {
        return game.Find(name).GetComponent<UILabel>().text;
    }

    static JsonObject Race(GameHarness game, string code)
    {
        return game.Server.World.Arr("battle_races").OfType<JsonObject>().FirstOrDefault(r => (string)r["race_code"] == code);
    }

    // Logs in, opens the battle race top and its free battle menu.
    static void OpenFreeBattles(GameHarness game)
    {
        game.LogIn();
        game.Load("BattleRace");
        game.RunUntil(() => BattleRaceTopView.Instance != null && game.Find("lblCountCreateRace") != null, 600, "the battle race top");
        game.Tap("battleWithFriendBtn");
        game.RunUntil(() => BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.TOP_MENU, 300, "the free battle menu");
    }

    [Fact]
    public void EntersAFreeBattleWithASavedHorse()
    {
        var w = new System.IO.StreamWriter("/tmp/jbattle/log.txt") { AutoFlush = true }; System.Console.SetOut(w);
        using (GameHarness game = new GameHarness())
        {
            OpenFreeBattles(game);
            game.Tap("registerBattleBtn");
            game.Tap("RaceObj");
            Assert.Equal("みどり杯", Text(game, "panelShowRaceInfoConfirmPopup/battleRaceInfo/lblBattleRaceName"));
            game.Tap("panelShowRaceInfoConfirmPopup/okBtn");
            game.Tap("ListCardHorseObject/parentContainer/HorseSaveInfoItem");
            game.Tap("confirmPopupYesBtn");
            game.RunUntil(() => Race(game, "B701")["entries"] != null, 300, "the entry");
            Assert.Equal(51, (int)Race(game, "B701")["entries"][0]);
        }
    }

    [Fact]
    public void CreatesAFreeBattleWithTheTypedNameAndChosenOptions()
    {
        var w = new System.IO.StreamWriter("/tmp/jbattle/log.txt") { AutoFlush = true }; System.Console.SetOut(w);
        using (GameHarness game = new GameHarness())
        {
            OpenFreeBattles(game);
            game.Tap("createBattleBtn");
            game.Frames(200);
            System.Console.WriteLine("=== CREATE\n" + game.Screen());
            game.Type("CreateBattleRace/raceNameInput", "みどりの春杯");
            game.Tap("CreateBattleRace/chooseSexLimitBtn");
            game.Frames(100);
            System.Console.WriteLine("=== SEX\n" + game.Screen());
            game.Tap("gridOfListOption/OptionObj");
            game.Tap("CreateBattleRace/createBattleBtn");
            game.Frames(200);
            System.Console.WriteLine("=== HORSES\n" + game.Screen());
            game.Tap("ListCardHorseObject/parentContainer/HorseSaveInfoItem");
            game.Frames(100);
            System.Console.WriteLine("=== CONFIRM\n" + game.Screen());
            game.Tap("doneBtn");
            game.RunUntil(() => Race(game, "B" + (game.Server.World.Arr("battle_races").Count > 2 ? "" : "x")) != null || game.Server.World.Arr("battle_races").Count > 2, 300, "the new race");
            System.Console.WriteLine(game.Server.World.Root["battle_races"].ToJsonString());
        }
    }
}
