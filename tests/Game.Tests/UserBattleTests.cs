// User battle jobs: the user battle menu, preparing a race, registering, viewing, choosing by saved horse.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel with each other, so these tests do not
/// overlap the other "game" tests.
/// </summary>
[Collection("game")]
public class UserBattleTests
{
    /// <summary>
    /// Logs in, waits until the loading transition has ended so the farm accepts taps, then opens
    /// the user battle menu; every test starts here.
    /// </summary>
    static void OpenUserBattle(GameHarness game)
    {
        game.LogIn();
        game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 600, "the farm shown");
        game.Tap("UserBattleButton");
        game.Scene("UserBattle");
    }

    static void OpenBattlePreparation(GameHarness game)
    {
        OpenUserBattle(game);
        game.Tap("btnBattleCreate");
        game.Scene("BattlePreparation");
        // Waits until both the course grid (at least a seventh entry, named "6") and the race
        // chooser's current target exist, so later taps and the default course selection are in
        // place.
        game.RunUntil(() => game.Find("chooseRace/Grid/6/TextName") != null && game.Find<ScriptBattlePreparationManager>().chooseRace.currentTarget != null, 600, "the courses");
    }

    [Fact]
    public void TheMenuOpensItsScenesAndGoesBackToTheFarm()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenUserBattle(game);
            // Each tuple pairs a menu button with the scene it should open and the back button
            // inside that scene.
            foreach ((string button, string scene, string back) in new[] { ("btnBattleRegister", "BattleRegister", "UserBattleRegisterManager/backButton"),
                ("btnBattleCreate", "BattlePreparation", "ButtonPanel/btnBack"), ("btnBattleView", "BattleView", "BattleViewManager/backButton"),
                ("btnHorseInfoView", "ChooseBattleByHorseSave", "ChooseBattleByHorseSaveManager/backButton") })
            {
                // Checking for the menu at the top of every pass proves that the previous scene's
                // back button returned to it.
                game.Scene("UserBattle");
                game.Tap(button);
                game.Scene(scene);
                // The back button is tapped only after that scene's loading transition has
                // finished.
                game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 600, scene + " shown");
                game.Tap(back);
            }
            game.Scene("UserBattle");
            game.Tap("btnBack");
            // The farm gets a longer limit (6000) than the other scene waits.
            game.Scene("Farm", 6000);
        }
    }

    [Fact]
    public void CreateIsOffOnceTheRaceLimitIsReached()
    {
        using (GameHarness game = new GameHarness())
        {
            JsonArray races = game.Server.World.Arr("battle_races");
            // Three races owned by the logged-in user are added before the menu opens, so the menu
            // sees the limit as soon as it loads.
            foreach (int id in new[] { 801, 802, 803 })
            {
                // A JsonNode can have only one parent, so the first race is deep-cloned as a
                // complete template instead of being added again.
                JsonObject mine = (JsonObject)races[0].DeepClone();
                mine["race_id"] = id;
                // The user id is cloned for the same reason: it already belongs to the user
                // object.
                mine["race_owner_id"] = game.Server.World.User["id"].DeepClone();
                races.Add(mine);
            }
            OpenUserBattle(game);
            UserBattleManager menu = null;
            // The manager is looked up inside the poll because it may not exist yet; the wait ends
            // once the Create button's UIButton is disabled.
            game.RunUntil(() => (menu = game.Find<UserBattleManager>()) != null && !menu.btnBattleCreate.GetComponent<UIButton>().isEnabled, 600, "Create turned off");
        }
    }

    static string Text(GameHarness game, string name)
    {
        // Throws if no object with that name is found, so call it only after the element has been
        // waited for.
        return game.Find(name).GetComponent<UILabel>().text;
    }

    static JsonObject Race(GameHarness game, string name)
    {
        return game.Server.World.Find("battle_races", "race_name", name);
    }

    static bool Entered(GameHarness game, string race, int horse)
    {
        // A race without an "entries" array counts as not entered: the cast gives null, and null
        // is not equal to true.
        return (Race(game, race)["entries"] as JsonArray)?.Any(e => (int)e == horse) == true;
    }

    [Fact]
    public void CreatingARaceSendsTheChosenOptionsAndGoesOnToItsHorses()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenBattlePreparation(game);
            game.Type("textInput", "みどり特別");
            game.Tap("sexLimitOption/牝馬限定");
            game.Tap("btnNext");
            game.Tap("btnOK");
            // Name, fillies-only limit, then next, OK to confirm, and continue to the horse
            // registration scene.
            game.Tap("btnContinue");
            game.Scene("BattleRegister");
            game.RunUntil(() => game.Find("セーブスター") != null, 600, "the saved horses");
            JsonObject race = Race(game, "みどり特別");
            Assert.Equal("牝馬限定", (string)race["race_sex"]);
            // The test never picks a distance, so 1600 is the value already selected when the
            // screen opened.
            Assert.Equal(1600, (int)race["race_distance"]);
            Assert.Equal("みどり特別", Text(game, "raceInfoObj/lblRaceName"));
            // the saved colt does not meet the fillies-only race
            Assert.True(game.Find("セーブスター").GetComponent<HorseSaveForBattleManager>().warningObj.activeSelf);
        }
    }

    [Fact]
    public void TapsAfterLeavingWithTheDistanceListOpenDoNotReachTheLeftList()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenBattlePreparation(game);
            // The list reference is taken before leaving, because the preparation scene's objects
            // can no longer be looked up by name afterwards.
            ScriptScrollableListManager list = game.Find<ScriptBattlePreparationManager>().chooseTrack;
            // Opens the distance list, then leaves the scene while it is still open.
            game.Tap("chooseTrack");
            game.Tap("ButtonPanel/btnBack");
            game.Scene("UserBattle");
            // the first tap after opening is swallowed, the second would close the list
            FingerGestures.RaiseTap(Vector2.zero);
            FingerGestures.RaiseTap(Vector2.zero);
            // A still-active grid shows that neither tap reached the list after the scene changed.
            Assert.True(list.grid.gameObject.activeSelf);
        }
    }

    [Fact]
    public void RegisteringASavedHorseEntersItAndReturnsToTheRaceList()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenUserBattle(game);
            game.Tap("btnBattleRegister");
            game.Scene("BattleRegister");
            game.Tap("みどり杯");
            Assert.Equal("保存馬一覧", Text(game, "sceneTitle"));
            game.Tap("セーブスター/registerBtn");
            game.Tap("registerHorseWithBattleBtn");
            // The entry is checked in the server world, not on screen, by polling for horse 51 in
            // the race's entries.
            game.RunUntil(() => Entered(game, "みどり杯", 51), 300, "the horse entered");
            // After entering, the title goes back to the race list title and the same race is
            // listed again.
            game.RunUntil(() => Text(game, "sceneTitle") == "出走前のレース" && game.Find("みどり杯") != null, 300, "the race list again");
        }
    }

    [Fact]
    public void TheRaceListsAreFetchedWholeAndPagedFiveAtATime()
    {
        using (GameHarness game = new GameHarness())
        {
            JsonArray races = game.Server.World.Arr("battle_races");
            // Six clones with new ids and names are added after the existing races.
            for (int i = 1; i <= 6; i++)
            {
                JsonObject more = (JsonObject)races[0].DeepClone();
                more["race_id"] = 810 + i;
                more["race_name"] = "追加杯" + i;
                races.Add(more);
            }
            OpenUserBattle(game);
            game.Tap("btnBattleRegister");
            game.Scene("BattleRegister");
            game.RunUntil(() => game.Find("追加杯4") != null, 300, "page 1");
            // With five races per page, 追加杯4 being last on page 1 means one race lists ahead of
            // the additions, so 追加杯5 begins page 2.
            Assert.Null(game.Find("追加杯5"));
            Assert.Equal("2", Text(game, "lblTotalPageOfListBattle"));
            game.Tap("nextPageOfListBattleBtn");
            // Page 2 must replace page 1, not append to it, so 追加杯4 has to be gone.
            game.RunUntil(() => game.Find("追加杯6") != null && game.Find("追加杯4") == null, 300, "page 2");
            Assert.Equal("2", Text(game, "lblCurrentPageOfListBattle"));
        }
    }

    [Fact]
    public void ViewingARaceShowsItsRunners()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenUserBattle(game);
            game.Tap("btnBattleView");
            game.Scene("BattleView");
            game.Tap("みどり杯");
            // The first runner row is named with index 0; its presence means the runner list has
            // loaded.
            game.RunUntil(() => game.Find("gridOfListHorseJoinBattle/HorseJoinRaceBattle 0") != null, 300, "the runners");
            Assert.Equal("出馬表", Text(game, "sceneTitle"));
            Assert.Equal("みどり杯", Text(game, "raceOnChooseInfo/lblRaceName"));
            Assert.Equal("セーブスター", Text(game, "HorseJoinRaceBattle 0/lblHorseNameInBattleRace"));
        }
    }

    [Fact]
    public void TheSecondPageOfRacesForASavedHorseHoldsOnlyRacesItFits()
    {
        using (GameHarness game = new GameHarness())
        {
            JsonArray races = game.Server.World.Arr("battle_races");
            // Ten clones are added: 追加杯1 to 5 are open to any sex, and 牝馬杯1 to 5 are fillies-only.
            for (int i = 1; i <= 10; i++)
            {
                JsonObject more = (JsonObject)races[0].DeepClone();
                more["race_id"] = 820 + i;
                more["race_name"] = i <= 5 ? "追加杯" + i : "牝馬杯" + (i - 5);
                more["race_sex"] = i <= 5 ? "" : "牝馬限定";
                races.Add(more);
            }
            OpenUserBattle(game);
            game.Tap("btnHorseInfoView");
            game.Scene("ChooseBattleByHorseSave");
            game.Tap("セーブスター/registerBtn");
            game.RunUntil(() => game.Find("追加杯4") != null, 300, "page 1");
            // Only the open races count here: one existing race plus five additions make two
            // pages, and the fillies-only ones add none.
            Assert.Equal("2", Text(game, "lblTotalPageOfListBattle"));
            game.Tap("nextPageOfListBattleBtn");
            game.RunUntil(() => game.Find("追加杯5") != null && game.Find("追加杯4") == null, 300, "page 2");
            // the saved colt does not meet the fillies-only races
            Assert.Null(game.Find("牝馬杯1"));
        }
    }

    [Fact]
    public void ASavedHorseEntersARaceItFitsAndThenHasNoneLeft()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenUserBattle(game);
            game.Tap("btnHorseInfoView");
            game.Scene("ChooseBattleByHorseSave");
            // The first manager is kept so that a new instance later shows the scene has been
            // reloaded.
            ChooseBattleByHorseSaveManager first = game.Find<ChooseBattleByHorseSaveManager>();
            game.Tap("セーブスター/registerBtn");
            game.Tap("みどり杯");
            game.Tap("registerHorseWithBattleBtn");
            game.RunUntil(() => Entered(game, "みどり杯", 51), 300, "the horse entered");
            // Waiting for the reload prevents the next tap from landing on the old scene's button.
            game.RunUntil(() => game.Find<ChooseBattleByHorseSaveManager>() != first, 300, "the scene reloading");
            // the only user race is taken: the game says so and goes back to the horses
            game.Tap("セーブスター/registerBtn");
            // The message is matched through the game's own text constant, so the check follows
            // any change to that text.
            game.RunUntil(() => game.Find("MessageBoxCommon") != null && game.Screen().Contains(TextDefine.HAVE_NO_RACE_COMBILITY), 300, "the no-race message");
            game.RunUntil(() => Text(game, "sceneTitle") == "保存馬一覧" && game.Find("セーブスター/registerBtn") != null, 300, "the horse list again");
        }
    }
}
