// Stable jobs: the stable screen, training with its animation, feeding, grazing and the hot spring, the next turn, the half-year report.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StableTests
{
    /// <summary>
    /// Returns null when the label is missing, so waits can poll it before the screen is built.
    /// </summary>
    static string Text(string name)
    {
        UILabel label = ScreenPrinter.FindComponent<UILabel>(name);
        return label == null ? null : label.text;
    }

    /// <summary>
    /// Returns the server's live horse record, so changes made to it here change what the server
    /// answers.
    /// </summary>
    static JsonObject Horse(GameHarness game, int id)
    {
        return game.Server.World.Find("horses", "id", id);
    }

    // Logged in, in the stable with its horses shown.
    static void EnterStable(GameHarness game)
    {
        game.LogIn();
        game.Load("Stables");
        // The stable counts as loaded once the info panel shows horse 11's server name, with that
        // horse selected.
        game.RunUntil(() => Text("HorseInfoPanel/nameLabel") == (string)Horse(game, 11)["name"], 1200, "the first horse's info");
    }

    // Horse 11 registered for race 302, run in so many weeks, as [race/register] leaves it.
    static void Book(GameHarness game, int turnLeft)
    {
        // A JsonNode can have only one parent, so race 302 is deep-cloned before being attached to
        // the horse. Editing the copy also leaves the races list unchanged.
        JsonObject book = (JsonObject)game.Server.World.Find("races", "race_id", 302).DeepClone();
        book["turn_left"] = turnLeft;
        book["race_week"] = 2;
        book["race_month"] = 4;
        Horse(game, 11)["racebook"] = book;
    }

    // Horse 11 trained this week and runs its race this week: the stable goes straight to feeding.
    static void TrainedForThisWeeksRace(GameHarness game)
    {
        // turn_left 0 puts the race in the current week.
        Book(game, 0);
        ((JsonObject)Horse(game, 11)["horse_status"])["training"] = 1;
    }

    // Opens training on the selected horse and waits for the track carousel.
    static void OpenTraining(GameHarness game)
    {
        game.Tap("trainingBtn");
        // readyToNext alone is not enough: the training bonuses must also be loaded before
        // TrainingButton is tapped.
        game.RunUntil(() => ScriptTrainingPrepareManager.Instance.readyToNext && DataManager.trainingBonus != null, 600, "the training tracks and bonuses");
    }

    [Fact]
    public void TheMenuBarsStableButtonTakesThePlayerFromTheFarmToTheStable()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.Tap("MainMenuManager/MenuHorseList");
            game.Scene("Stables", 600);
            game.RunUntil(() => Text("HorseInfoPanel/nameLabel") == (string)Horse(game, 11)["name"], 1200, "the first horse's info");
        }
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
            // Only the labels of the first two horse cells are compared.
            Assert.Equal(new[] { "ミドリノカゼ", "アオバスター" }, System.Array.ConvertAll(Object.FindObjectsOfType<HorseInCellItem>(), c => c.GetComponentInChildren<UILabel>().text)[..2]);
            // Horse 11 is selected when the stable opens.
            Assert.Equal(11, DataManager.selectedHorse.horse_id);
        }
    }

    [Fact]
    public void TheStableShowsItsHorsesWhenTheChambersEffectInfoFails()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // The route table is static and shared by every test, so the error reply is swapped in
            // and the old handler is put back in finally. Otherwise the error would stay for later
            // tests.
            var effect = GameServer.Routes.Table["facility/next_effect_info"];
            GameServer.Routes.Table["facility/next_effect_info"] = r => GameServer.Reply.Error("CUS_SAMPLE_REFUSED", "できません。");
            try
            {
                game.Load("Stables");
                game.RunUntil(() => Text("HorseInfoPanel/nameLabel") == (string)Horse(game, 11)["name"], 1200, "the first horse's info");
            }
            finally
            {
                GameServer.Routes.Table["facility/next_effect_info"] = effect;
            }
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
            // The carousel starts on track 9, which is why the animation's title sprite must be
            // track9.
            Assert.Equal(9, DataManager.TrainingTrack);
            game.Tap("TrainingButton");
            game.Scene("TrainingAnimation", 600);
            game.RunUntil(() => ScreenPrinter.FindComponent<UISprite>("ScriptTrainingAnimationManager/TitleTrainingTrackName")?.spriteName == "track9", 600, "the track's title");
            // By the time the title shows, the server has marked horse 11 trained and raised its
            // speed_percentage.
            Assert.Equal(1, game.Server.World.Int((JsonObject)Horse(game, 11)["horse_status"], "training"));
            Assert.True(game.Server.World.Int(Horse(game, 11), "speed_percentage") > speed);
            game.Scene("Stables", 1200);
            game.RunUntil(() => Text("trainingBtn") != null && DataManager.selectedHorse != null && DataManager.selectedHorse.horseStatus.training == 1, 1200, "the trained horse in the stable");
            // After training, the training button stays disabled for that horse.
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
            // After the refusal the carousel stays ready, and no scene change happens.
            Assert.True(ScriptTrainingPrepareManager.Instance.readyToNext);
            Assert.Equal("Stables", Application.loadedLevelName);
        }
    }

    [Fact]
    public void AHorseDueToRaceIsFedTheFoodSwipedToAndGoesOnToTheRace()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            TrainedForThisWeeksRace(game);
            game.Load("Stables");
            game.RunUntil(() => Text("FeedingItemManager/lblFoodName") == "にんじん", 1200, "the feed list");
            Assert.Equal("75%", Text("FeedingItemManager/lblConditionRateBefore"));
            game.Frames(45);
            // After 45 frames, dragging the feed list 160 units to the left changes the selected
            // food. The label must then show the other food.
            ScreenPrinter.FindComponent<UIScrollView>("FeedingItemManager/scrollViewOfListItem").Drag(new Vector2(-160f, 0f));
            Assert.Equal("りんご", Text("FeedingItemManager/lblItemName"));
            game.Tap("FeedingItemManager/feedingBtn");
            game.RunUntil(() => (int)Horse(game, 11)["horse_status"]["feed"] == 1, 600, "the feeding");
            // Feeding uses one of item 102, leaving 2, and sets the server condition to 8000. The
            // client's selected horse must match it, with tiredness 0.
            Assert.Equal(2, (int)game.Server.World.Find("items", "item_id", 102)["amount"]);
            Assert.Equal(8000, (int)Horse(game, 11)["condition"]);
            game.RunUntil(() => Text("FeedingItemManager/effectTextLabel")?.Contains("5%") == true, 600, "the feed's effect");
            Assert.Equal(8000, DataManager.selectedHorse.condition);
            Assert.Equal(0, DataManager.selectedHorse.tired);
            game.Scene("BeforeRace", 1200);
        }
    }

    // From the training carousel, the rest (1000 four weeks, 1001 eight weeks, 1002 hot spring) and its panel's OK.
    static void Rest(GameHarness game, int rest)
    {
        OpenTraining(game);
        // Sets the rest by its id instead of swiping the carousel.
        ScriptTrainingPrepareManager.Instance.ChooseTrack.SetValue(rest);
        game.Tap("TrainingButton");
        game.Tap("RequiredReleasePanelX/btnOk");
    }

    [Fact]
    public void GrazingFourWeeksSendsTheHorseToPastureAndTheStableShowsItAway()
    {
        using (GameHarness game = new GameHarness())
        {
            EnterStable(game);
            Rest(game, 1000);
            // Grazing sets pasturage_week to 4 and tiredness to 0 on the server.
            game.RunUntil(() => (int?)Horse(game, 11)["pasturage_week"] == 4, 600, "the grazing");
            Assert.Equal(0, (int)Horse(game, 11)["tired"]);
            game.Tap("backgroundBtn");
            game.RunUntil(() => DataManager.selectedHorse.horse_id == 11 && DataManager.selectedHorse.pasturage_week == 4 && StableManager.Instance.CurrentState == StableManager.STABLE_GUI_STATE.Normal, 1200, "the stable again");
            // A horse out grazing can't be sent grazing again, so the button is disabled.
            Assert.False(ScreenPrinter.Find("ButtonGrazing").GetComponent<UIButton>().isEnabled);
        }
    }

    [Fact]
    public void GrazingAHorseWhoseRaceIsWithinTheWeeksCancelsTheRaceFirst()
    {
        using (GameHarness game = new GameHarness())
        {
            // The horse is booked with turn_left 2, inside the four grazing weeks. Grazing
            // therefore asks to cancel the race first, and pasturage_week stays unset until that
            // is accepted.
            Book(game, 2);
            EnterStable(game);
            Rest(game, 1000);
            game.RunUntil(() => game.Find("CancelRaceConfirm") != null, 300, "the race's cancel confirmation");
            Assert.Null(Horse(game, 11)["pasturage_week"]);
            game.Tap("CancelRaceConfirm/btnRequestAccept");
            game.RunUntil(() => (int?)Horse(game, 11)["pasturage_week"] == 4, 600, "the grazing");
            // Accepting the cancel removes the booking both on the server and on the client's
            // selected horse.
            Assert.Null(Horse(game, 11)["racebook"]);
            Assert.Null(DataManager.selectedHorse.raceRegistered);
        }
    }

    [Fact]
    public void FeedingTheServerRefusesShowsItsMessageAndLeavesTheHorseUnfed()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            TrainedForThisWeeksRace(game);
            game.Load("Stables");
            game.RunUntil(() => Text("FeedingItemManager/lblFoodName") == "にんじん", 1200, "the feed list");
            // Item 104 is emptied after the list has loaded. The client still offers it, and the
            // server refuses the feed.
            game.Server.World.Find("items", "item_id", 104)["amount"] = 0;
            game.Tap("FeedingItemManager/feedingBtn");
            game.RunUntil(() => Text("messageBoxSimple/textContent") == "エサが足りません。", 600, "the server's refusal");
            Assert.Equal(0, (int)Horse(game, 11)["horse_status"]["feed"]);
            Assert.Equal(0, DataManager.selectedHorse.horseStatus.feed);
            // Even 300 frames later, the scene is still Stables with the feeding screen up. The
            // refusal does not move on to the race.
            game.Frames(300);
            Assert.Equal("Stables", Application.loadedLevelName);
            Assert.True(FeedingItemManager.isShowing);
        }
    }

    [Fact]
    public void WithNoFoodLeftTheFeedingScreenFinishesLoadingWithFeedingOff()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            TrainedForThisWeeksRace(game);
            // Zeroes every item of type 1 before the stable loads. The feeding screen must still
            // finish loading, with the button disabled and no fade running.
            foreach (JsonObject item in game.Server.World.Arr("items").OfType<JsonObject>().Where(i => (int)i["type"] == 1))
            {
                item["amount"] = 0;
            }
            game.Load("Stables");
            game.RunUntil(() => FeedingItemManager.isShowing, 1200, "the feeding screen");
            game.RunUntil(() => !game.Find("FeedingItemManager/feedingButton").GetComponent<UIButton>().isEnabled && !AutoFade.Fading, 600, "the empty feed list shown with feeding off");
        }
    }

    [Fact]
    public void TheHotSpringUsesATicketAndATurnPointAndRestsTheHorse()
    {
        using (GameHarness game = new GameHarness())
        {
            EnterStable(game);
            int point = game.Server.World.Int((JsonObject)game.Server.World.User["turn"], "point");
            // The player starts with two tickets of item 126. One hot spring leaves 1 ticket and
            // uses one turn point, on the server and then on the client.
            Assert.Equal(2, DataManager.ItemOnsenData.count);
            Rest(game, 1002);
            game.RunUntil(() => (int)game.Server.World.Find("items", "item_id", 126)["amount"] == 1, 600, "the ticket used");
            Assert.Equal(0, (int)Horse(game, 11)["tired"]);
            Assert.Equal(point - 1, game.Server.World.Int((JsonObject)game.Server.World.User["turn"], "point"));
            game.RunUntil(() => DataManager.ItemOnsenData.count == 1 && DataManager.loginUserInfo.turnEntity.point == point - 1, 600, "the client's ticket and points");
        }
    }

    [Fact]
    public void WithNoTicketTheHotSpringOffersOneForCoinsAndUsesIt()
    {
        using (GameHarness game = new GameHarness())
        {
            // With no ticket, the offer is accepted. It costs 300 coins and the ticket count stays
            // at 0.
            game.Server.World.Find("items", "item_id", 126)["amount"] = 0;
            EnterStable(game);
            int coins = game.Server.World.Int((JsonObject)game.Server.World.User["user_status"], "charge_point");
            Rest(game, 1002);
            game.Tap("buttonYesPurchase");
            game.RunUntil(() => (int)Horse(game, 11)["tired"] == 0, 600, "the hot spring");
            Assert.Equal(coins - 300, game.Server.World.Int((JsonObject)game.Server.World.User["user_status"], "charge_point"));
            Assert.Equal(0, (int)game.Server.World.Find("items", "item_id", 126)["amount"]);
            Assert.Equal(coins - 300, DataManager.loginUserInfo.userStatus.charge_point);
        }
    }

    [Fact]
    public void FromJuneToJulyTheHalfYearReportShowsEachHorsesGrowthPageByPage()
    {
        using (GameHarness game = new GameHarness())
        {
            // The calendar is set to week 4 of June before entering. The next turn moves into July
            // and brings up the half-year report.
            JsonObject turn = (JsonObject)game.Server.World.User["turn"];
            turn["month"] = 6;
            turn["week"] = 4;
            EnterStable(game);
            game.Tap("autoTurnButton");
            game.Tap("MessageBoxRemember/btnOk");
            game.RunUntil(() => Text("GrowRecord/horseName") == "ミドリノカゼ", 2400, "the half-year report");
            Assert.Equal(7, (int)turn["month"]);
            // The page counter reads 1/2 for two horses. After next, the second horse is shown and
            // the button sprite changes to OK.
            Assert.Equal("1/2", Text("GrowRecord/dataCount"));
            Assert.Equal(Horse(game, 11)["race_count"].ToString(), Text("GrowRecord/Lose"));
            Assert.Equal("4", Text("GrowRecord/grazingWeeks"));
            game.Tap("GrowRecord/nextButton");
            Assert.Equal("アオバスター", Text("GrowRecord/horseName"));
            Assert.Equal("btn_text_OK", ScreenPrinter.FindComponent<UISprite>("GrowRecord/okieSprite").spriteName);
            game.Tap("GrowRecord/okieSprite");
            game.RunUntil(() => game.Find("GrowRecord") == null, 60, "the report closed");
        }
    }

    [Fact]
    public void NextTurnTrainsTheUntrainedHorsesAndMovesTheCalendarOn()
    {
        using (GameHarness game = new GameHarness())
        {
            EnterStable(game);
            int week = (int)game.Server.World.User["turn"]["week"];
            int speed = game.Server.World.Int(Horse(game, 12), "speed_percentage"), tired = game.Server.World.Int(Horse(game, 12), "tired");
            // Booking horse 11 with turn_left 2 means a single turn should leave it at 1.
            Book(game, 2);
            game.Tap("autoTurnButton");
            game.Tap("MessageBoxRemember/btnOk");
            // the training panel counts each horse's tiredness on to its new value
            System.Reflection.FieldInfo num = typeof(ColorNumber).GetField("num", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Reads the private num field through reflection. The wait ends only when horse 12's
            // server tiredness has changed and a numberTired counter has reached that exact value.
            game.RunUntil(() => game.Server.World.Int(Horse(game, 12), "tired") != tired && Object.FindObjectsOfType<ColorNumber>()
                .Any(n => n.name == "numberTired" && (int)num.GetValue(n) == game.Server.World.Int(Horse(game, 12), "tired")), 900, "the panel's tiredness counted");
            // The week moves on by one. Horse 12 was untrained, so the turn trained it and its
            // speed_percentage rose.
            game.RunUntil(() => (int)game.Server.World.User["turn"]["week"] == week + 1, 1800, "the next turn");
            Assert.True(game.Server.World.Int(Horse(game, 12), "speed_percentage") > speed);
            Assert.Equal(1, (int)Horse(game, 11)["racebook"]["turn_left"]);
            // The client's own turn record catches up with the server's new week.
            game.RunUntil(() => DataManager.loginUserInfo.turnEntity.week == week + 1, 600, "the client's new week");
        }
    }
}
