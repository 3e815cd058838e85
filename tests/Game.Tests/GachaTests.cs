// Gacha: the top menu and its highlighted horses, the confirm popup, one and ten draws and their results, the retry gacha, a draw the points don't cover.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class GachaTests
{
    static void OpenGacha(GameHarness game)
    {
        game.LogIn();
        // Taps sent during the transition onto the farm would be lost, so the menu is tapped only
        // after it ends.
        game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 600, "the farm shown");
        game.Tap("MainMenuManager/MenuGacha");
        // GachaMenuObject0 appears only once the gacha menu is built.
        game.RunUntil(() => game.Find("GachaMenuObject0") != null, 600, "the gacha menu");
    }

    static int Horses(GameHarness game)
    {
        // Counts the horses in the server's world, not the client's.
        return game.Server.World.Arr("horses").Count;
    }

    static string Text(GameHarness game, string name)
    {
        // Returns null rather than throwing when the object is absent, so it can be polled inside
        // RunUntil.
        return game.Find(name)?.GetComponent<UILabel>().text;
    }

    // the draw animation, then a tap on it skips to the results
    static void Animation(GameHarness game)
    {
        game.RunUntil(() => game.Find("GachaAnimation_Racehorse") != null, 600, "the draw animation");
        // The animation runs 60 frames before the tap that skips it.
        game.Frames(60);
        FingerGestures.RaiseTap(Vector2.zero, true);
    }

    [Fact]
    public void DrawOnceConfirmsThePriceThenShowsTheWonHorse()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenGacha(game);
            // The first gacha costs 50 for one draw and 450 for ten.
            Assert.Equal("50", game.Find("onceGachaBtn/lblPrice").GetComponent<UILabel>().text);
            Assert.Equal("450", game.Find("tenGachaBtn/lblPrice").GetComponent<UILabel>().text);
            // The right arrow moves to the next gacha, which costs 500. The left arrow goes back
            // to the first.
            game.Tap("rightArrowObj");
            Assert.Equal("プレミアムガチャ", GachaManagerNew.Instance.currentGacha.gacha_name);
            Assert.Equal("500", game.Find("onceGachaBtn/lblPrice").GetComponent<UILabel>().text);
            game.Tap("leftArrowObj");
            // The horse count is taken before the draw so the won horse shows as one more.
            int before = Horses(game);

            game.Tap("onceGachaBtn");
            game.RunUntil(() => game.Find("GachaDrawConfirmPopupManager") != null, 300, "the confirm popup");
            // The confirm popup shows the cost of 50 against the balance of 300.
            Assert.Equal("50", game.Find("lblCPInUse").GetComponent<UILabel>().text);
            Assert.Equal("300", game.Find("lblUserCP").GetComponent<UILabel>().text);
            game.Tap("yesButton");
            Animation(game);
            // Waits for both the play-again price and the won horse's name.
            game.RunUntil(() => game.Find("btnPlayAgain/lblPrice") != null && game.Find("HorseDetail/lblHorseName") != null, 600, "the results");

            // Single fails unless the one draw won exactly one horse.
            HorseEntity won = GachaManagerNew.Instance.GetListHorseResult.Single();
            // The won horse is one of the two highlighted on the menu.
            Assert.Contains(won.name, new[] { "ガチャノホシ", "ハヤテミドリ" });
            Assert.Equal(won.name, Text(game, "HorseDetail/lblHorseName"));
            Assert.Equal(won.RankSprite, game.Find("HorseDetail/rankSprite").GetComponent<UISprite>().spriteName);
            Assert.Equal(before + 1, Horses(game));
            // The horse the client shows is stored on the server under its user_card_id.
            Assert.NotNull(game.Server.World.Find("horses", "id", won.user_card_id));
            JsonObject status = (JsonObject)game.Server.World.User["user_status"];
            // The 250 left after the draw splits into 150 free and 100 paid.
            Assert.Equal(150, (int)status["charge_point_free"]);
            Assert.Equal(100, (int)status["charge_point_paid"]);
            game.RunUntil(() => game.Find("userCP")?.GetComponent<UILabel>().text == "250", 300, "the balance after the draw");
            // Play-again costs the same as one draw.
            Assert.Equal("50", game.Find("btnPlayAgain/lblPrice").GetComponent<UILabel>().text);

            // Going back to the top removes the result's horse detail and its play-again button.
            game.Tap("btnShowGachaTop2");
            game.RunUntil(() => game.Find("tenGachaBtn/lblPrice") != null, 300, "the gacha top");
            Assert.Null(game.Find("HorseDetail"));
            Assert.Null(game.Find("btnPlayAgain"));
        }
    }

    [Fact]
    public void RetryGachaDrawsAgainFreeAndKeepsOnlyTheConfirmedHorseEvenAfterLeaving()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenGacha(game);
            int before = Horses(game);
            game.Tap("rightArrowObj");
            // Two presses of the right arrow reach the retry gacha, the third in the list.
            game.Tap("rightArrowObj");
            Assert.Equal("やり直しガチャ", GachaManagerNew.Instance.currentGacha.gacha_name);
            game.Tap("onceGachaBtn");
            game.Tap("yesButton");
            Animation(game);
            game.RunUntil(() => game.Find("btnRetry") != null && Text(game, "HorseDetail/lblHorseName") == "ヤリナオシ", 600, "the first result");
            // A retry result offers no play-again, and no horse is stored yet.
            Assert.Null(game.Find("btnPlayAgain"));
            Assert.Equal(before, Horses(game));

            game.Tap("btnRetry");
            Assert.Equal("もう一度やり直しガチャ引きますか？", Text(game, "lblTextConfirmGaha"));
            // The redraw is free.
            Assert.Equal("無料", Text(game, "lblCPInUse"));
            game.Tap("yesButton");
            Animation(game);
            game.RunUntil(() => game.Find("btnConfirm") != null, 600, "the second result");
            // The id of the second result is kept, to check later that this horse is the one
            // stored.
            int kept = GachaManagerNew.Instance.GetListHorseResult.Single().user_card_id;
            // The server's pending draw counts two tries and no horse yet. The balance went from
            // 300 to 200 for the first try, since the second was free.
            Assert.Equal(2, (int)game.Server.World.Root["gacha_pending"]["result"]["buy_times"]);
            Assert.Equal(200, (int)game.Server.World.User["user_status"]["charge_point"]);

            // the draw stays pending: back on the gacha screen its result comes again, with the notice
            game.Load("Farm");
            // Leaving to the Farm and loading GachaFinal again brings back the pending result.
            game.Scene("Farm");
            game.Load("GachaFinal");
            game.RunUntil(() => game.Find("btnConfirm") != null && Text(game, "HorseDetail/lblHorseName") == "ヤリナオシ", 600, "the pending result");
            Assert.Equal("TEXT_MESSAGE_RETRY_GACHA", Text(game, "messageBoxSimple/textContent"));
            // While a result is pending, the menu stays hidden.
            Assert.Null(game.Find("GachaMenuObject0"));
            game.Tap("MessageBoxCommon/buttonYes");
            // Confirming stores the kept horse and clears the pending draw, and the menu comes
            // back.
            game.Tap("btnConfirm");
            game.RunUntil(() => game.Find("GachaMenuObject0") != null && Text(game, "onceGachaBtn/lblPrice") == "50", 600, "the gacha menu again");
            // Of the two tries, only the confirmed horse is added.
            Assert.Equal(before + 1, Horses(game));
            Assert.NotNull(game.Server.World.Find("horses", "id", kept));
            Assert.Null(game.Server.World.Root["gacha_pending"]);
        }
    }

    [Fact]
    public void TenDrawListsEveryWonHorse()
    {
        using (GameHarness game = new GameHarness())
        {
            JsonObject status = (JsonObject)game.Server.World.User["user_status"];
            // A balance of 1000 with 900 free covers the 450 for ten draws.
            status["charge_point"] = 1000;
            status["charge_point_free"] = 900;
            OpenGacha(game);
            int before = Horses(game);
            game.Tap("tenGachaBtn");
            Assert.Equal("450", Text(game, "lblCPInUse"));
            game.Tap("yesButton");
            Animation(game);
            game.RunUntil(() => game.Find("btnPlayAgain/lblPrice") != null, 600, "the results");
            // Counts every lblHorseName object in the scene, which has to reach one row for each
            // of the ten horses.
            game.RunUntil(() => ScreenPrinter.Roots().SelectMany(ScreenPrinter.Walk).Count(t => t.name == "lblHorseName") == 10, 300, "ten rows");
            Assert.Equal(10, GachaManagerNew.Instance.GetListHorseResult.Count);
            Assert.Equal(before + 10, Horses(game));
            // 1000 less 450 leaves 550.
            Assert.Equal(550, (int)status["charge_point"]);
            Assert.Equal("450", Text(game, "btnPlayAgain/lblPrice"));
        }
    }

    [Fact]
    public void SwipeShowsTheNextHighlightedHorse()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenGacha(game);
            game.RunUntil(() => Text(game, "HorseItem 0/HorseNameAndRank/horseName") == "ガチャノホシ", 300, "the first highlighted horse");
            // A left swipe low on the screen, at 70% of its height, moves to the next highlighted
            // horse.
            FingerGestures.RaiseSwipe(new Vector2(100, Screen.height * 0.7f), FingerGestures.SwipeDirection.Left, 1f);
            game.RunUntil(() => Text(game, "HorseItem 1/HorseNameAndRank/horseName") == "ハヤテミドリ", 300, "the second highlighted horse");
            // currentIndex 1 is the second highlighted horse.
            Assert.Equal(1, GachaManagerNew.Instance.currentIndex);
            Assert.Equal(game.Find("pageObj/Page0").transform.localPosition, game.Find("pageObj/CurrentPage").transform.localPosition);
        }
    }

    [Fact]
    public void TooFewPointsShowTheShopPromptAndDrawNothing()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenGacha(game);
            int before = Horses(game);
            // One press of the right arrow reaches the 500 gacha, which the balance of 300 doesn't
            // cover.
            game.Tap("rightArrowObj");
            game.Tap("onceGachaBtn");
            game.Tap("yesButton");
            game.RunUntil(() => game.Screen().Contains("コインが足りません"), 300, "the shop prompt");
            // 60 more frames give an animation time to start, so its absence shows that no draw
            // began.
            game.Frames(60);
            Assert.Null(game.Find("GachaAnimation_Racehorse"));
            Assert.Equal(before, Horses(game));
            // The refused draw leaves the horses and the 300 balance as they were.
            Assert.Equal(300, (int)game.Server.World.User["user_status"]["charge_point"]);
            // Declining the shop prompt closes it.
            game.Tap("MessageBoxCommon/buttonNo");
            game.RunUntil(() => !game.Screen().Contains("コインが足りません"), 60, "the prompt closed");
        }
    }
}
