// Stable jobs: the stable screen, training with its animation, the next turn with auto training.
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StableTests
{
    static string Text(string name)
    {
        UILabel label = ScreenPrinter.FindComponent<UILabel>(name);
        return label == null ? null : label.text;
    }

    static JsonObject Horse(GameHarness game, int id)
    {
        return game.Server.World.Find("horses", "id", id);
    }

    // Logged in, in the stable with its horses shown.
    static void EnterStable(GameHarness game)
    {
        game.LogIn();
        game.Load("Stables");
        game.RunUntil(() => Text("HorseInfoPanel/nameLabel") == (string)Horse(game, 11)["name"], 1200, "the first horse's info");
    }

    // Opens training on the selected horse and waits for the track carousel.
    static void OpenTraining(GameHarness game)
    {
        game.Tap("trainingBtn");
        game.RunUntil(() => ScriptTrainingPrepareManager.Instance.readyToNext && DataManager.trainingBonus != null, 600, "the training tracks and bonuses");
    }

    [Fact]
    public void TheStableShowsItsHorsesTheSelectedHorseAndTheWeek()
    {
        using (GameHarness game = new GameHarness())
        {
            EnterStable(game);
            JsonObject horse = Horse(game, 11);
            JsonObject turn = (JsonObject)game.Server.World.User["turn"];
            Assert.Equal(horse["age"]["year"].ToString(), Text("HorseInfoPanel/lblHorseAge"));
            Assert.Equal(horse["race_count"].ToString(), Text("HorseInfoPanel/lbltime"));
            Assert.Equal(horse["win_count"].ToString(), Text("HorseInfoPanel/lblWin"));
            Assert.Equal(turn["week"].ToString(), Text("weekTitleObj/lblWeekTitle"));
            Assert.Equal(turn["month"].ToString(), Text("weekTitleObj/lblMonthTitle"));
            Assert.Equal(new[] { "ミドリノカゼ", "アオバスター" }, System.Array.ConvertAll(Object.FindObjectsOfType<HorseInCellItem>(), c => c.GetComponentInChildren<UILabel>().text)[..2]);
            Assert.Equal(11, DataManager.selectedHorse.horse_id);
        }
    }

    [Fact]
    public void TrainingOnATrackPlaysTheAnimationRaisesTheStatsAndReturnsToTheStable()
    {
        using (GameHarness game = new GameHarness())
        {
            EnterStable(game);
            int speed = game.Server.World.Int(Horse(game, 11), "speed_percentage");
            OpenTraining(game);
            Assert.Equal(9, DataManager.TrainingTrack);
            game.Tap("TrainingButton");
            game.Scene("TrainingAnimation", 600);
            game.RunUntil(() => ScreenPrinter.FindComponent<UISprite>("ScriptTrainingAnimationManager/TitleTrainingTrackName")?.spriteName == "track9", 600, "the track's title");
            Assert.Equal(1, game.Server.World.Int((JsonObject)Horse(game, 11)["horse_status"], "training"));
            Assert.True(game.Server.World.Int(Horse(game, 11), "speed_percentage") > speed);
            game.Scene("Stables", 1200);
            game.RunUntil(() => Text("trainingBtn") != null && DataManager.selectedHorse != null && DataManager.selectedHorse.horseStatus.training == 1, 1200, "the trained horse in the stable");
            Assert.False(ScreenPrinter.Find("trainingBtn").GetComponent<UIButton>().isEnabled);
        }
    }

    [Fact]
    public void TrainingAHorseTheServerSaysIsTrainedShowsItsErrorAndStaysInTheStable()
    {
        using (GameHarness game = new GameHarness())
        {
            EnterStable(game);
            OpenTraining(game);
            ((JsonObject)Horse(game, 11)["horse_status"])["training"] = 1;
            game.Tap("TrainingButton");
            game.RunUntil(() => Text("messageBoxSimple/textContent") == "この馬は今週もう調教しました。", 600, "the server's refusal");
            Assert.True(ScriptTrainingPrepareManager.Instance.readyToNext);
            Assert.Equal("Stables", Application.loadedLevelName);
        }
    }

    [Fact]
    public void NextTurnTrainsTheUntrainedHorsesAndMovesTheCalendarOn()
    {
        using (GameHarness game = new GameHarness())
        {
            EnterStable(game);
            int week = (int)game.Server.World.User["turn"]["week"];
            int speed = game.Server.World.Int(Horse(game, 12), "speed_percentage");
            game.Tap("autoTurnButton");
            game.Tap("MessageBoxRemember/btnOk");
            game.RunUntil(() => (int)game.Server.World.User["turn"]["week"] == week + 1, 1800, "the next turn");
            Assert.True(game.Server.World.Int(Horse(game, 12), "speed_percentage") > speed);
            game.RunUntil(() => DataManager.loginUserInfo.turnEntity.week == week + 1, 600, "the client's new week");
        }
    }
}
