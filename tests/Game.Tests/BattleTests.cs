// Battle race jobs: the battle race top, free battles, official races and ranking, tournaments.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs classes of one collection one after another, never side by side.
/// DefaultDirtOnATrackWithOnlyGrassTakesGrassAndItsDistance swaps an entry of the static
/// GameServer.Routes.Table, so no other class in the "game" collection can run while that swap is
/// in place.
/// </summary>
[Collection("game")]
public class BattleTests
{
    /// <summary>
    /// Finds the named object and returns its UILabel text. When Find gives null, this throws,
    /// which is why every wait condition below checks Find(...) != null before calling Text.
    /// </summary>
    static string Text(GameHarness game, string name)
    {
        return game.Find(name).GetComponent<UILabel>().text;
    }

    // Taps the n-th row of a list, as a player picks one row among several alike.
    static void TapChild(GameHarness game, string list, int n)
    {
        // n is zero-based, so the wait needs childCount > n. For n = 1 the list must hold at least
        // two rows before GetChild(1) is read.
        game.RunUntil(() => game.Find(list) != null && game.Find(list).transform.childCount > n, 300, "row " + n + " of " + list);
        game.Frames(45);
        // The row is tapped through UICamera.Tap by index, not through game.Tap by name, because
        // rows of one list can share a name. Frames(45) runs before the tap and Frames(1) after
        // it.
        UICamera.Tap(game.Find(list).transform.GetChild(n).gameObject);
        game.Frames(1);
    }

    /// <summary>
    /// Scans the server world's battle_races for the first JsonObject whose key holds exactly code.
    /// The key is race_code unless another, such as race_name, is passed. Returns null when nothing
    /// matches, which TheOwnerMakesARacePrivateThenCancelsIt relies on to see a race removed.
    /// </summary>
    static JsonObject Race(GameHarness game, string code, string key = "race_code")
    {
        return game.Server.World.Arr("battle_races").OfType<JsonObject>().FirstOrDefault(r => (string)r[key] == code);
    }

    // Logs in, opens the battle race top and its free battle menu.
    static void OpenFreeBattles(GameHarness game)
    {
        game.LogIn();
        game.Tap("btnListHorseSave");
        game.Scene("BattleRace");
        // Both the static instance and lblCountCreateRace must exist before battleWithFriendBtn is
        // tapped. The mode wait that follows reads BattleRaceTopView.Instance, so the instance
        // must be set first.
        game.RunUntil(() => BattleRaceTopView.Instance != null && game.Find("lblCountCreateRace") != null, 600, "the battle race top");
        game.Tap("battleWithFriendBtn");
        // Callers start from TOP_MENU mode, where registerBattleBtn, createBattleBtn and
        // viewBattleBtn are tapped.
        game.RunUntil(() => BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.TOP_MENU, 300, "the free battle menu");
    }

    [Fact]
    public void EntersAFreeBattleWithASavedHorse()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFreeBattles(game);
            game.Tap("registerBattleBtn");
            // RaceObj is the race row's name. Its confirm popup must show the fixed race name
            // before okBtn is tapped.
            game.Tap("RaceObj");
            Assert.Equal("みどり杯", Text(game, "panelShowRaceInfoConfirmPopup/battleRaceInfo/lblBattleRaceName"));
            game.Tap("panelShowRaceInfoConfirmPopup/okBtn");
            game.Tap("ListCardHorseObject/gridOfListCardHorse/HorseSaveInfoItem");
            game.Tap("confirmPopupYesBtn");
            // The entry is checked in the server world, not on screen. The wait ends once B701
            // gains an entries array, and its first element must be 51, the saved horse id that
            // StartTournament also uses.
            game.RunUntil(() => Race(game, "B701")["entries"] != null, 300, "the entry");
            Assert.Equal(51, (int)Race(game, "B701")["entries"][0]);
        }
    }

    [Fact]
    public void CreatesAFreeBattleWithTheTypedNameAndChosenOptions()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFreeBattles(game);
            game.Tap("createBattleBtn");
            game.Type("CreateBattleRace/raceNameInput", "みどりの春杯");
            game.Tap("CreateBattleRace/chooseSexLimitBtn");
            // Row 1 is the second option of the sex limit list. Its label becomes
            // lblSexLimitTitle, and the same text must later appear in the stored race_sex.
            TapChild(game, "gridOfListOption", 1);
            Assert.Equal("牝馬限定", Text(game, "lblSexLimitTitle"));
            game.Tap("CreateBattleRace/createBattleBtn");
            game.Tap("ListCardHorseObject/gridOfListCardHorse/HorseSaveInfoItem");
            game.Tap("confirmChooseListHorseSaveBtn");
            Assert.Equal("みどりの春杯", Text(game, "confirmCreateBattleRaceObj/lblBattleRaceName"));
            game.Tap("confirmCreateBattleRaceObj/doneBtn");
            // The new race is looked up by race_name because its race_code comes from the server.
            // The creator's saved horse must already be its first entry.
            game.RunUntil(() => Race(game, "みどりの春杯", "race_name") != null, 300, "the new race");
            JsonObject race = Race(game, "みどりの春杯", "race_name");
            Assert.Equal("牝馬限定", (string)race["race_sex"]);
            Assert.Equal(51, (int)race["entries"][0]);
            game.Tap("registerBattleBtn");
            // Each code is wrapped in double quotes before Screen() is searched, so B701 and the
            // server-given code must each appear as a whole quoted value. The wait ends only when
            // both are listed.
            game.RunUntil(() => game.Screen().Contains("\"B701\"") && game.Screen().Contains("\"" + race["race_code"] + "\""), 300, "both free races listed");
        }
    }

    [Fact]
    public void AnEmptyRaceNameIsRefusedAndNoRaceIsMade()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFreeBattles(game);
            game.Tap("createBattleBtn");
            // Waiting until lblTrackTitle shows the first track's name means the create options
            // have arrived before the empty name is typed and submitted.
            game.RunUntil(() => game.Find("lblTrackTitle") != null && Text(game, "lblTrackTitle") == "東京", 300, "the create options");
            game.Type("CreateBattleRace/raceNameInput", "");
            game.Tap("CreateBattleRace/createBattleBtn");
            game.RunUntil(() => game.Find("messageBoxSimple/textContent") != null, 300, "the error box");
            Assert.Equal("レース名を確認してください。", Text(game, "messageBoxSimple/textContent"));
            // The refusal is checked three ways: the message box text, no horse list opened, and
            // battle_races still holding the two races the world starts with.
            Assert.Null(game.Find("ListCardHorseObject"));
            Assert.Equal(2, game.Server.World.Arr("battle_races").Count);
        }
    }

    [Fact]
    public void DefaultDirtOnATrackWithOnlyGrassTakesGrassAndItsDistance()
    {
        // Keeps the original create_race_options handler. The replacement calls it and edits its
        // reply. The finally block puts it back even when an assert fails, since Routes.Table is
        // static and shared.
        var options = GameServer.Routes.Table["battle_race/create_race_options"];
        GameServer.Routes.Table["battle_race/create_race_options"] = r =>
        {
            JsonObject o = (JsonObject)options(r);
            // Makes ground entry 2 the default and removes distance key "2" from the first track,
            // so the default ground has no distance there. The screen must then fall back and show
            // 1600m.
            o["ground"][2]["default"] = 2;
            o["track_list"][0]["distance"].AsObject().Remove("2");
            return o;
        };
        try
        {
            // The harness is created after the handler is swapped, so this game's options request
            // gets the edited reply.
            using (GameHarness game = new GameHarness())
            {
                OpenFreeBattles(game);
                game.Tap("createBattleBtn");
                game.RunUntil(() => game.Find("lblTrackTitle") != null && Text(game, "lblTrackTitle") == "東京", 300, "the create options");
                Assert.Equal("1600m", Text(game, "lblDistanceTitle"));
            }
        }
        finally
        {
            GameServer.Routes.Table["battle_race/create_race_options"] = options;
        }
    }

    [Fact]
    public void ViewsAFreeBattleBeforeItsRaceAndComesBack()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFreeBattles(game);
            game.Tap("viewBattleBtn");
            game.Tap("RaceObj");
            // viewBattleBtn followed by the race row leads to BeforeRace with
            // DataManager.isFromBattle set, checked right after the scene loads.
            game.Scene("BeforeRace");
            Assert.True(DataManager.isFromBattle);
            game.RunUntil(() => game.Find("lblRaceName") != null && Text(game, "lblRaceName") == "みどり杯", 600, "the battle race's horses");
            Assert.Equal("セーブスター", Text(game, "HorseJoinRaceObject 0/lblHorseNameInBattleRace"));
            game.Tap("backButton");
            game.Scene("BattleRace");
            game.RunUntil(() => BattleRaceTopView.Instance != null, 300, "the battle race top");
            // Going back from BeforeRace lands on MAIN_BATTLE_MENU, not on the TOP_MENU the player
            // came from.
            Assert.Equal(BattleRaceTopView.ON_MODE.MAIN_BATTLE_MENU, BattleRaceTopView.Instance.OnChooseMode);
        }
    }

    [Fact]
    public void FindsARaceByItsCodeAndTellsWhenNoneMatches()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFreeBattles(game);
            game.Tap("registerBattleBtn");
            game.Type("RegisterBattleRace/searchContent", "B701");
            game.Tap("findRaceBtn");
            // The first search must open the confirm popup with B701's race name. cancelBtn closes
            // it before the second search.
            game.RunUntil(() => game.Find("panelShowRaceInfoConfirmPopup/battleRaceInfo") != null
                && Text(game, "panelShowRaceInfoConfirmPopup/battleRaceInfo/lblBattleRaceName") == "みどり杯", 300, "the race found");
            game.Tap("panelShowRaceInfoConfirmPopup/cancelBtn");
            game.Type("RegisterBattleRace/searchContent", "Z999");
            game.Tap("findRaceBtn");
            // The unknown code Z999 opens the same popup, showing
            // TextDefine.MESSAGE_CANNOT_FIND_BATTLE_RACE_BY_RACE_CODE in lblMessageConfirm.
            game.RunUntil(() => game.Find("panelShowRaceInfoConfirmPopup/lblMessageConfirm") != null
                && Text(game, "panelShowRaceInfoConfirmPopup/lblMessageConfirm") == TextDefine.MESSAGE_CANNOT_FIND_BATTLE_RACE_BY_RACE_CODE, 300, "the not-found message");
        }
    }

    [Fact]
    public void TheOwnerMakesARacePrivateThenCancelsIt()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFreeBattles(game);
            // B701 is copied with DeepClone because a System.Text.Json node can have only one
            // parent, and adding the original again would throw. The user id node is cloned for
            // the same reason. The copy gets new ids and code, the player as owner, and
            // access_type 0.
            JsonObject mine = (JsonObject)Race(game, "B701").DeepClone();
            mine["race_id"] = 703;
            mine["id"] = 703;
            mine["race_code"] = "B703";
            mine["race_owner_id"] = game.Server.World.User["id"].DeepClone();
            mine["access_type"] = 0;
            game.Server.World.Arr("battle_races").Add(mine);
            game.Tap("registerBattleBtn");
            // The wait covers loading the list until the owned race's row shows its edit button.
            game.RunUntil(() => game.Find("RaceObj/editBattleRaceBtn") != null, 300, "the owner's edit button");
            game.Tap("RaceObj/editBattleRaceBtn");
            Assert.Equal("B703", Text(game, "lblBattleRaceID"));
            game.Tap("notPublicBattleRaceBtn");
            // notPublicBattleRaceBtn must turn access_type from 0 to 1 in the server world.
            // MessageBoxCommon's yes button then closes the message shown before the race is
            // cancelled.
            game.RunUntil(() => (int)Race(game, "B703")["access_type"] == 1, 300, "the race made private");
            game.Tap("MessageBoxCommon/buttonYes");
            game.Tap("cancelBattleRaceBtn");
            game.Tap("messageBoxYesNo/buttonYes");
            // Cancelling, confirmed through the yes/no box, removes B703 from battle_races, so
            // Race returns null.
            game.RunUntil(() => Race(game, "B703") == null, 300, "the race cancelled");
        }
    }

    // Logs in, opens the battle race top and its official race menu (the player's rank from the badge reply).
    static void OpenOfficialRaces(GameHarness game)
    {
        game.LogIn();
        game.Tap("btnListHorseSave");
        game.Scene("BattleRace");
        game.RunUntil(() => BattleRaceTopView.Instance != null && game.Find("lblCountCreateRace") != null, 600, "the battle race top");
        game.Tap("battleWithRank");
        // The official race menu's buttons are tapped from TOP_MENU_OFFICIAL_RACE mode.
        game.RunUntil(() => BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.TOP_MENU_OFFICIAL_RACE, 300, "the official race menu");
    }

    static string[] Rows(GameHarness game)
    {
        // Reads userNameLbl from each gridObj child in child order, so the comparisons below
        // depend on row order. gridObj is looked up again for each row.
        return Enumerable.Range(0, game.Find("gridObj").transform.childCount)
            .Select(i => game.Find("gridObj").transform.GetChild(i).Find("userNameLbl").GetComponent<UILabel>().text).ToArray();
    }

    [Fact]
    public void EntersAnOfficialRaceWithASavedHorse()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenOfficialRaces(game);
            Assert.Equal("7", Text(game, "officialRaceMenu/lblNeedMedal"));
            Assert.Equal("2", Text(game, "officialRaceMenu/lblNeedWin"));
            game.Tap("officialRaceMenu/registerBattleBtn");
            game.RunUntil(() => game.Find("gridOfListRace/RaceObj") != null, 300, "the official races");
            Transform rows = game.Find("gridOfListRace").transform;
            // gridOfListRace may hold children with other names, but exactly one must be named
            // RaceObj.
            Assert.Equal(1, Enumerable.Range(0, rows.childCount).Count(i => rows.GetChild(i).name == "RaceObj"));
            Assert.Equal("初級", Text(game, "RaceObj/lblRankName"));
            game.Tap("RaceObj");
            Assert.Equal("公式戦 春", Text(game, "panelShowOfficialRaceInfoConfirmPopup/officialRaceInfo/lblBattleRaceName"));
            game.Tap("panelShowOfficialRaceInfoConfirmPopup/okBtn");
            game.Tap("ListCardHorseObject/gridOfListCardHorse/HorseSaveInfoItem");
            game.Tap("confirmPopupYesBtn");
            game.RunUntil(() => Race(game, "O702")["entries"] != null, 300, "the entry");
            Assert.Equal(51, (int)Race(game, "O702")["entries"][0]);
            // B701 still has no entries, so the horse went into the official race O702 only.
            Assert.Null(Race(game, "B701")["entries"]);
        }
    }

    [Fact]
    public void TheRankingShowsATierAndLevelAndARowOpensItsOwnersProfile()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenOfficialRaces(game);
            game.Tap("viewRankingBtn");
            // The player's own tier opens first, with three rows in the order compared next.
            game.RunUntil(() => game.Find("gridObj") != null && game.Find("gridObj").transform.childCount == 3, 300, "the player's tier");
            Assert.Equal(new[] { "アオイ", "ミドリ", "カケル" }, Rows(game));
            // ownerBG is checked active on the second row only.
            Assert.True(game.Find("gridObj").transform.GetChild(1).Find("ownerBG").gameObject.activeSelf);
            game.Tap("RankingView/intermediateBtn");
            // The intermediate tier holds a single row. Rows is read again on each wait check
            // until it matches.
            game.RunUntil(() => Rows(game).SequenceEqual(new[] { "ミナト" }), 300, "the intermediate tier without the player");
            UICamera.Tap(game.Find("gridObj").transform.GetChild(0).gameObject);
            game.RunUntil(() => game.Find("horseOwnerInformation/lblName") != null && Text(game, "horseOwnerInformation/lblName") == "ミナト", 300, "the owner's profile");
            game.RunUntil(() => game.Find("OfficialRank/officialBattleMedal") != null && Text(game, "OfficialRank/officialBattleMedal") == "8", 300, "the owner's medals");
            // A tuple compares officialBattleWinCount and lblFirsth in one assert, once the medal
            // label has reached 8.
            Assert.Equal(("4", "9"), (Text(game, "OfficialRank/officialBattleWinCount"), Text(game, "totalRace/lblFirsth")));
            game.Tap("RankingView/horseOwnerBackBtn");
            game.Tap("RankingView/gotoMyRankBtn");
            game.RunUntil(() => Rows(game).Length == 3, 300, "the player's own tier again");
        }
    }

    [Fact]
    public void TheOfficialMenuShowsARankChangeOnce()
    {
        using (GameHarness game = new GameHarness())
        {
            // battle_info lives in the server world, so edits made here reach the game in later
            // replies. status 2 is set before the official menu first opens.
            JsonObject info = (JsonObject)game.Server.World.Root["analyze"]["battle_info"];
            info["status"] = 2;
            OpenOfficialRaces(game);
            game.RunUntil(() => game.Find<RankDownAnim>() != null, 300, "the rank down animation");
            Assert.Equal("img_text_Rank_2", game.Find("rankClassPrev").GetComponent<UISprite>().spriteName);
            game.Tap("hideBtn");
            game.RunUntil(() => game.Find<RankDownAnim>() == null, 300, "the animation closed");
            // Before reopening, battle_info changes to status 1 with previos_rank 1, previos_level
            // 1 and level 2. Leaving to the main menu and tapping battleWithRank again shows the
            // menu anew.
            info["status"] = 1;
            info["previos_rank"] = 1;
            info["previos_level"] = 1;
            info["level"] = 2;
            game.Tap("backToMainBattleRaceMenuBtn");
            game.Tap("battleWithRank");
            game.RunUntil(() => game.Find<RankUpAnimation>() != null, 300, "the rank up animation");
            // The rank down animation must not return alongside the rank up one.
            Assert.Null(game.Find<RankDownAnim>());
        }
    }

    // Logs in, opens the battle race top and taps its tournament row.
    static void OpenTournament(GameHarness game)
    {
        game.LogIn();
        game.Tap("btnListHorseSave");
        game.Scene("BattleRace");
        game.Tap("gridOfListTournamentTop/TournamentTopMenuObj");
        game.RunUntil(() => BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.TOURNAMENT, 300, "the tournament");
    }

    [Fact]
    public void RegistersASavedHorseForTheTournamentAndShowsItsSchedule()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenTournament(game);
            Assert.Equal("2024-04-10 20:00 - 2024-04-12 22:00", Text(game, "tournamentMenu/TournamentTimeLabel"));
            game.Tap("tournamentMenu/RegButton");
            game.Tap("ListCardHorseObject/gridOfListCardHorse/HorseSaveInfoItem");
            // Registration is confirmed with buttonYesPurchase in the yes/no box, not with
            // confirmPopupYesBtn as for races.
            game.Tap("CustomMessageBox/messageBoxYesNo/buttonYesPurchase");
            game.RunUntil(() => game.Find("tournamentMenu/horseList/HorseSaveInfoItem(Clone)") != null, 300, "the registered horse");
            Assert.Equal("セーブスター", Text(game, "horseList/HorseSaveInfoItem(Clone)/lblHorseName"));
            // The server world records the saved horse as the tournament's first entry.
            Assert.Equal(51, (int)game.Server.World.Root["tournament"]["entries"][0]);
            game.Tap("tournamentMenu/ScheduleButton");
            game.RunUntil(() => game.Find("SchedulePanel/gridObject/item10002") != null, 300, "the schedule");
            Assert.Equal("第1回戦", Text(game, "item10002/roundName1"));
            // The schedule is checked on two items: item10002's first round name as text and
            // item10001's second round as the final sprite.
            Assert.Equal("text_img_final", game.Find("item10001/roundName2").GetComponent<UISprite>().spriteName);
        }
    }

    // The tournament begun, with the player's saved horse run in its first round and the final still to come.
    static void StartTournament(GameHarness game)
    {
        // Edits the tournament in the server world. It must run before OpenTournament so the first
        // tournament reply already carries the changes.
        JsonObject t = (JsonObject)game.Server.World.Root["tournament"];
        // Sets negative times on the start, the registration deadline, the first round and its
        // race countdown. That race is also marked joined, won at rank 1, and holding the saved
        // horse 51.
        t["tournament_start_time"] = -3600;
        t["registration_deadline_to_time"] = -7200;
        t["entries"] = new JsonArray(51);
        JsonObject first = (JsonObject)t["rounds"][0];
        first["start_datetime"] = -3600;
        first["list_race"][0]["start_countdown"] = -3600;
        first["list_race"][0]["owner_joined"] = true;
        first["list_race"][0]["rank"] = 1;
        first["list_race"][0]["is_win"] = true;
        first["list_race"][0]["owner_horse_save_list"] = new JsonArray(new JsonObject { ["horse_id"] = 51, ["name"] = "セーブスター", ["rank"] = "1" });
        // Sets all six stat percentages of horse 51 to 1000 in the world's horses.
        foreach (string stat in new[] { "speed", "stamina", "power", "guts", "gate", "temper" })
        {
            game.Server.World.Find("horses", "id", 51)[stat + "_percentage"] = 1000;
        }
    }

    // The first round's unseen race opens BeforeRace; its race and result lead to the preliminaries animation and the round passed.
    [Fact]
    public void TakesTheRegisteredHorseFromItsRoundThroughTheRaceToTheRoundsResult()
    {
        using (GameHarness game = new GameHarness())
        {
            StartTournament(game);
            OpenTournament(game);
            game.Tap("tournamentMenu/OpenButton");
            // The first round's race must show button2 while button1 is missing.
            game.RunUntil(() => game.Find("GridResult/race10002/button2") != null, 300, "the first round's unseen race");
            Assert.Null(game.Find("race10002/button1"));
            game.Tap("race10002/button2");
            game.Scene("BeforeRace");
            game.RunUntil(() => game.Find("lblRaceName") != null && Text(game, "lblRaceName") == "みどり杯", 600, "the round's horses");
            Assert.Equal("セーブスター", Text(game, "HorseJoinRaceObject 0/lblHorseNameInBattleRace"));
            game.Tap("gotoRaceButton");
            game.Scene("GamePlay", 1000);
            // btFinish ends the race. GamePlay must reach GameState.Victory within 4000 before
            // RaceResultFinal loads.
            game.Tap("btFinish");
            game.RunUntil(() => GamePlay.Instance.CurrentState == GameState.Victory, 4000, "the finish");
            game.Scene("RaceResultFinal", 2000);
            game.RunUntil(() => game.Find("Grid/item1/lblHorseNameInBattleRace") != null, 300, "the result list");
            Assert.Equal("セーブスター", Text(game, "item1/lblHorseNameInBattleRace"));
            // OKButton on the result leads to TournamentPreliminariesAnimationManager, whose
            // NextButton returns to BattleRace.
            game.Tap("OKButton", 600);
            game.RunUntil(() => game.Find<TournamentPreliminariesAnimationManager>() != null, 300, "the preliminaries animation");
            game.Tap("NextButton");
            game.Scene("BattleRace", 600);
            // The passed round shows its titlePosition text and its position label. The final
            // still shows only its round sprite.
            game.RunUntil(() => game.Find("GridResult/race10002/titlePosition") != null && Text(game, "race10002/titlePosition") == "通過", 600, "the round passed");
            Assert.Equal("1着", Text(game, "race10002/position"));
            Assert.Equal("text_img_final", game.Find("race10001/roundName2").GetComponent<UISprite>().spriteName);
        }
    }

    // The final run and won by the player's horse.
    static void EndTournament(GameHarness game)
    {
        // Builds on StartTournament, so the first round is already run. The final (rounds[1]) then
        // gets the same joined, won, rank-1 setup, and t["final"] lists its field with 51 first.
        StartTournament(game);
        JsonObject t = (JsonObject)game.Server.World.Root["tournament"];
        JsonObject final = (JsonObject)t["rounds"][1]["list_race"][0];
        t["rounds"][1]["start_datetime"] = -60;
        final["start_countdown"] = -60;
        final["owner_joined"] = true;
        final["rank"] = 1;
        final["is_win"] = true;
        final["owner_horse_save_list"] = new JsonArray(new JsonObject { ["horse_id"] = 51, ["name"] = "セーブスター", ["rank"] = "1" });
        t["final"] = new JsonArray(51, 902, 900, 901);
        OpenTournament(game);
    }

    // The victory panel shows the first three and, on asking, the final's whole field.
    [Fact]
    public void TheFinalsVictoryPanelShowsTheWinnersAndTheFullFinalList()
    {
        using (GameHarness game = new GameHarness())
        {
            EndTournament(game);
            Assert.Equal("結果発表", Text(game, "tournamentMenu/TournamentRegistrationTitle"));
            game.Tap("tournamentMenu/ViewFinalButton");
            game.RunUntil(() => game.Find("FinalPanel/gridHorseWin") != null && game.Find("gridHorseWin").transform.childCount == 3, 300, "the first three");
            Assert.Equal("ハヤブサ", game.Find("gridHorseWin").transform.GetChild(1).Find("lblHorseName").GetComponent<UILabel>().text);
            game.Tap("FinalPanel/fullPanelButton");
            game.RunUntil(() => game.Find("listHorseFull/Grid/item4") != null, 300, "the final's field");
            Assert.Equal("サクラシップ", Text(game, "listHorseFull/Grid/item4/lblName"));
            Assert.Equal("セーブスター", Text(game, "listHorseFull/Grid/item1/lblName"));
            // item1, which holds the player's horse, carries the icon_You marker; item2's marker
            // must differ.
            Assert.Equal("icon_You", game.Find("listHorseFull/Grid/item1/marker").GetComponent<UISprite>().spriteName);
            Assert.NotEqual("icon_You", game.Find("listHorseFull/Grid/item2/marker").GetComponent<UISprite>().spriteName);
        }
    }

    // The won final's race, watched from the victory panel, ends in the awards with the first three.
    [Fact]
    public void TheWonFinalsRaceEndsInTheAwards()
    {
        using (GameHarness game = new GameHarness())
        {
            EndTournament(game);
            game.Tap("tournamentMenu/ViewFinalButton");
            // ViewFinalRaceButton takes the final's race through BeforeRace, GamePlay and
            // RaceResultFinal, the same path a round's race takes.
            game.Tap("FinalPanel/ViewFinalRaceButton");
            game.Scene("BeforeRace");
            game.RunUntil(() => game.Find("HorseJoinRaceObject 0") != null, 600, "the final's horses");
            game.Tap("gotoRaceButton");
            game.Scene("GamePlay", 1000);
            game.Tap("btFinish");
            game.RunUntil(() => GamePlay.Instance.CurrentState == GameState.Victory, 4000, "the finish");
            game.Scene("RaceResultFinal", 2000);
            game.Tap("OKButton", 600);
            game.RunUntil(() => game.Find<TournamentAwardsAnimationManager>() != null, 300, "the awards");
            Transform awards = game.Find<TournamentAwardsAnimationManager>().transform;
            Assert.Equal("セーブスター", awards.GetChild(0).Find("horseName_main").GetComponent<UILabel>().text);
            // The second awards child must match the result list's item2 name, which is still
            // found when the awards appear.
            Assert.Equal(Text(game, "Grid/item2/lblHorseNameInBattleRace"), awards.GetChild(1).Find("horseName_main").GetComponent<UILabel>().text);
            game.Tap("nextBtn");
            game.RunUntil(() => game.Find<TournamentAwardsAnimationManager>() == null, 300, "the awards closed");
            // Closing the awards leaves no rankUpPopup.
            Assert.Null(game.Find("rankUpPopup"));
        }
    }

    // The meetings list ([tournament/list_meeting]) opens a tournament and closes once its data arrives.
    [Fact]
    public void TheMeetingsListOpensATournament()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenTournament(game);
            // The tournament is opened first and then left for the main menu, where
            // btnMoreTournament is tapped.
            game.Tap("backToMainBattleRaceMenuBtn");
            game.Tap("btnMoreTournament");
            game.RunUntil(() => game.Find("ListTournament/gridOfListTournament/TournamentObj") != null, 300, "the meetings");
            Assert.Equal("春の大会", Text(game, "TournamentObj/lblTournamentEntryName"));
            // This game registers no horse, so the meeting row shows
            // TextDefine.LABEL_NO_HORSE_JOIN_TOURNAMENT.
            Assert.Equal(TextDefine.LABEL_NO_HORSE_JOIN_TOURNAMENT, Text(game, "TournamentObj/lblTournamentViewContent"));
            game.Tap("ListTournament/gridOfListTournament/TournamentObj");
            game.RunUntil(() => game.Find("ListTournament") == null, 300, "the list closed");
            // Once the list has closed, the view is in TOURNAMENT mode with the same time label as
            // when the tournament is opened directly.
            Assert.Equal(BattleRaceTopView.ON_MODE.TOURNAMENT, BattleRaceTopView.Instance.OnChooseMode);
            Assert.Equal("2024-04-10 20:00 - 2024-04-12 22:00", Text(game, "tournamentMenu/TournamentTimeLabel"));
        }
    }
}
