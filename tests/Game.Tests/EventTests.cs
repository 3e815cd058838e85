// Bingo, race campaigns, event banners and tickers, on the screens that host them.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class EventTests
{
    // A 7x7 sheet: cells for which cleared says so are cleared already; flips are the cells a race clears now.
    static void Sheet(GameHarness game, System.Func<int, int, bool> cleared, params int[] flips)
    {
        // Cell ids run row by row from 1 to 49 as y*7+x+1, so (6,0) is id 7 and (3,3) is id 25.
        // The flip_cell entries turn an id back into x=(id-1)%7 and y=(id-1)/7, and colour codes
        // cycle G1 to G3 by column.
        JsonArray layout = new JsonArray();
        for (int y = 0; y < 7; y++)
        {
            for (int x = 0; x < 7; x++)
            {
                layout.Add(new JsonObject
                {
                    ["id"] = y * 7 + x + 1, ["x"] = x, ["y"] = y, ["color_code"] = "G" + (x % 3 + 1), ["race_info"] = "レース" + (y * 7 + x + 1),
                    ["status"] = cleared(x, y) ? 1 : 0, ["is_myself_flip"] = 1
                });
            }
        }
        // The sheet is marked changed here; after the skip, the stable test checks that the server
        // has cleared this flag.
        game.Server.World.Root["bingo"] = new JsonObject
        {
            ["changed"] = true, ["layout"] = layout, ["flip_cell"] = new JsonArray(flips.Select(id => (JsonNode)new JsonObject
            {
                ["id"] = id, ["x"] = (id - 1) % 7, ["y"] = (id - 1) / 7, ["name"] = "ミドリノカゼ", ["point"] = 10, ["cell_info"] = "春風ステークス[grade]G3[-]で1着", ["is_myself_flip"] = 1
            }).ToArray())
        };
    }

    /// <summary>
    /// The null-conditional steps make a missing object or label count as not shown instead of
    /// throwing. This lets the check be polled while a screen is still loading.
    /// </summary>
    static bool Shown(GameHarness game, string name, string text)
    {
        return game.Find(name)?.GetComponent<UILabel>()?.text == text;
    }

    [Fact]
    public void BingoInTheStableFlipsTheRacesCellAndCompletesItsLine()
    {
        using (GameHarness game = new GameHarness())
        {
            // The top row is cleared except its last cell. Flipping id 7, cell (6,0), completes
            // that row, so exactly one line is announced.
            Sheet(game, (x, y) => y == 0 && x < 6, 7);
            game.LogIn();
            game.Load("Stables");
            game.RunUntil(() => Shown(game, "messageLineLabel", string.Format(TextDefine.TEXT_BINGO_COMPLETE_LINE, 1)), 900, "the completed line");
            Assert.Equal(49, Object.FindObjectsOfType<BingoCell>().Length);
            Assert.Equal("ミドリノカゼ", game.Find("BingoEffectPanel(Clone)/ownerMessage").GetComponent<UILabel>().text);
            // The grade label must show G3, the part of cell_info between the [grade] and [-]
            // marks.
            Assert.Equal("G3", game.Find("gradeMessageLb").GetComponent<UILabel>().text);
            BingoCell flipped = Object.FindObjectsOfType<BingoCell>().Single(c => c._Data.id == 7);
            Assert.True(flipped.transform.Find("clearSprite").gameObject.activeSelf);
            Assert.True(StableManager.Instance.IsShowingBingoEffect);

            game.Tap("skipButton");
            game.RunUntil(() => game.Find("BingoEffectPanel(Clone)") == null, 60, "the sheet closed");
            Assert.False(StableManager.Instance.IsShowingBingoEffect);
            // After the skip, the server's sheet is no longer marked changed, and cell id 7 (index
            // 6 of the layout) is cleared.
            Assert.False((bool)game.Server.World.Root["bingo"]["changed"]);
            Assert.Equal(1, (int)game.Server.World.Root["bingo"]["layout"][6]["status"]);
        }
    }

    [Fact]
    public void AFullSheetIsCelebratedAndTheCallbackRunsOnceOnSkipOrAtOnceWhenNothingChanged()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // Every cell except the centre is cleared, and the flip is the centre, id 25. The
            // whole sheet therefore completes, and no single-line message appears.
            Sheet(game, (x, y) => x != 3 || y != 3, 25);
            int calls = 0;
            BingoEffectManager.RequestBingo(BingoEffectManager.BingoMode.stable_mode, () => calls++);
            game.RunUntil(() => game.Find("completeSheetTextObj") != null && game.Find("messageSheetLabel") != null, 900, "the full sheet");
            Assert.Null(game.Find("messageLineLabel"));
            // The callback must not run while the celebration stays on screen, even after 120
            // frames. It must run exactly once after the skip.
            game.Frames(120);
            Assert.Equal(0, calls);
            game.Tap("skipButton");
            game.Frames(30);
            Assert.Equal(1, calls);

            // A second request, with nothing new on the sheet, must call back without opening the
            // panel.
            BingoEffectManager.RequestBingo(BingoEffectManager.BingoMode.stable_mode, () => calls++);
            game.RunUntil(() => calls == 2, 300, "the callback of an unchanged sheet");
            Assert.Null(game.Find("BingoEffectPanel(Clone)"));
        }
    }

    static string[] Campaigns()
    {
        // Collects the names of the active campaign items, sorted so the checks do not depend on
        // the order the list builds them in.
        return Object.FindObjectsOfType<RaceCampaignItem>().Where(c => c.gameObject.activeInHierarchy)
            .Select(c => c.transform.Find("lblCampaignName").GetComponent<UILabel>().text).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void RaceCampaignsAreListedOnTheFarmAndInTheStable()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.Tap("RaceCampaignManager/mainButton");
            game.RunUntil(() => Campaigns().Length == 1, 300, "the campaign list");
            Assert.Equal("春の賞金アップ", Campaigns()[0]);
            Assert.Equal("芝レースの賞金アップ", game.Find("RaceCampaignItem_1/lblCampaignDescription").GetComponent<UILabel>().text);
            Assert.Equal("23", game.Find("RaceCampaignManager/recentTimer/lblNumber").GetComponent<UILabel>().text);

            // The same list must also open from the stable's own button.
            game.Load("Stables");
            game.Tap("RaceCampaignManager/mainButton", 900);
            game.RunUntil(() => Campaigns().Length == 1, 300, "the campaign list in the stable");
        }
    }

    [Fact]
    public void WhenTheSoonestCampaignEndsTheListIsAskedForAgain()
    {
        using (GameHarness game = new GameHarness())
        {
            // Adds a second campaign with a short time_to_end_dt of 3. The badge must count both
            // campaigns before this one ends.
            game.Server.World.Arr("campaigns").Add(new JsonObject
            {
                ["campaign_id"] = 2, ["name"] = "週末ボーナス", ["effect"] = "", ["icon_type"] = "bonus", ["description"] = "まもなく終了", ["banner_image"] = "",
                ["detail_url"] = "", ["end_dt"] = "", ["time_to_end_dt"] = 3
            });
            game.LogIn();
            game.RunUntil(() => Shown(game, "RaceCampaignManager/badgeNumber/labelNumber", "2"), 300, "the badge of two campaigns");
            game.Tap("RaceCampaignManager/mainButton");
            game.RunUntil(() => Campaigns().Length == 2, 300, "both campaigns");
            // Waits up to 6000 frames for the short campaign to end and the list to be fetched
            // again with only the first campaign. The game's own data list must shrink to one as
            // well.
            game.RunUntil(() => Campaigns().Length == 1, 6000, "the list after the short campaign ended");
            Assert.Equal("春の賞金アップ", Campaigns()[0]);
            Assert.Single(DataManager.listRaceCampaign);
        }
    }

    static void Banner(GameHarness game, int id, string action)
    {
        // Copies the first banner of the first event_icons group and gives it its own id, action
        // and place. Its y is 350-id*100, so ids 2, 3 and 4 land at 150, 50 and -50, one under
        // another at x -250.
        JsonObject icon = (JsonObject)game.Server.World.Arr("event_icons")[0]["icons"][0].DeepClone();
        icon["id"] = id;
        icon["icon_action"] = action;
        icon["position"] = new JsonArray(-250, 350 - id * 100, 0);
        game.Server.World.Arr("event_icons")[0]["icons"].AsArray().Add(icon);
    }

    [Fact]
    public void FarmBannerOpensTheGachaItsSceneParamNames()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // The first banner in the server's world leads to the gacha screen, where the gacha it
            // names must load.
            game.Tap("Widget_Icon_1/event_icon_1");
            game.Scene("GachaFinal");
            game.RunUntil(() => GachaManagerNew.Instance?.currentGacha != null, 600, "the gacha");
            Assert.Equal("プレミアムガチャ", GachaManagerNew.Instance.currentGacha.gacha_name);
        }
    }

    [Fact]
    public void BannersOpenAPageAWordOrTheBattleScreenWithItsTickers()
    {
        using (GameHarness game = new GameHarness())
        {
            // Covers three kinds of banner action: a URL opens the web view on that address, plain
            // text is shown in a message box, and a scene name loads that scene.
            Banner(game, 2, "http://127.0.0.1/event/page.html");
            Banner(game, 3, "イベントは終了しました");
            Banner(game, 4, "BattleRace");
            game.LogIn();
            game.Tap("event_icon_2");
            Assert.Equal("http://127.0.0.1/event/page.html", WebViewManager.Instance.Url);
            Assert.True(WebViewManager.Instance.gameObject.activeSelf);
            WebViewManager.Instance.Close();
            game.Tap("event_icon_3");
            game.RunUntil(() => game.Screen().Contains("イベントは終了しました"), 60, "the banner's word");
            game.Tap("MessageBoxCommon/buttonYes");

            game.Tap("event_icon_4");
            game.Scene("BattleRace");
            // The battle screen must list one ticker, whose label holds the event's entry text.
            game.RunUntil(() => Object.FindObjectsOfType<TickerItem>().Length == 1, 300, "the ticker");
            Assert.Equal("みどり杯 エントリー受付中", Object.FindObjectOfType<TickerItem>().GetComponentInChildren<UILabel>().text);
        }
    }
}
