// Gacha: the top menu, the confirm popup, the draw and its results, and a draw the points don't cover.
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
        game.Load("GachaFinal");
        game.RunUntil(() => game.Find("GachaMenuObject0") != null, 600, "the gacha menu");
    }

    static int Horses(GameHarness game)
    {
        return game.Server.World.Arr("horses").Count;
    }

    [Fact]
    public void DrawOnceConfirmsThePriceThenShowsTheWonHorse()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenGacha(game);
            Assert.Equal("50", game.Find("onceGachaBtn/lblPrice").GetComponent<UILabel>().text);
            Assert.Equal("450", game.Find("tenGachaBtn/lblPrice").GetComponent<UILabel>().text);
            game.Tap("rightArrowObj");
            Assert.Equal("プレミアムガチャ", GachaManagerNew.Instance.currentGacha.gacha_name);
            Assert.Equal("500", game.Find("onceGachaBtn/lblPrice").GetComponent<UILabel>().text);
            game.Tap("leftArrowObj");
            int before = Horses(game);

            game.Tap("onceGachaBtn");
            game.RunUntil(() => game.Find("GachaDrawConfirmPopupManager") != null, 300, "the confirm popup");
            Assert.Equal("50", game.Find("lblCPInUse").GetComponent<UILabel>().text);
            Assert.Equal("300", game.Find("lblUserCP").GetComponent<UILabel>().text);
            game.Tap("yesButton");
            game.RunUntil(() => game.Find("GachaAnimation_Racehorse") != null, 600, "the draw animation");
            game.Frames(60);
            FingerGestures.RaiseTap(Vector2.zero, true);
            game.RunUntil(() => game.Find("btnPlayAgain/lblPrice") != null, 600, "the results");

            HorseEntity won = GachaManagerNew.Instance.GetListHorseResult.Single();
            Assert.Contains(won.name, new[] { "ガチャノホシ", "ハヤテミドリ" });
            Assert.Equal(before + 1, Horses(game));
            Assert.NotNull(game.Server.World.Find("horses", "id", won.user_card_id));
            JsonObject status = (JsonObject)game.Server.World.User["user_status"];
            Assert.Equal(150, (int)status["charge_point_free"]);
            Assert.Equal(100, (int)status["charge_point_paid"]);
            game.RunUntil(() => game.Find("userCP")?.GetComponent<UILabel>().text == "250", 300, "the balance after the draw");
            Assert.Equal("50", game.Find("btnPlayAgain/lblPrice").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void TooFewPointsShowTheShopPromptAndDrawNothing()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenGacha(game);
            int before = Horses(game);
            game.Tap("rightArrowObj");
            game.Tap("onceGachaBtn");
            game.Tap("yesButton");
            game.RunUntil(() => game.Screen().Contains("コインが足りません"), 300, "the shop prompt");
            game.Frames(60);
            Assert.Null(game.Find("GachaAnimation_Racehorse"));
            Assert.Equal(before, Horses(game));
            Assert.Equal(300, (int)game.Server.World.User["user_status"]["charge_point"]);
        }
    }
}
