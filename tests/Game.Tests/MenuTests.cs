// Menu, options, present box, quests, login stamp and news, reached from the Farm as a player would.
using System.Linq;
using System.Text.Json.Nodes;
using SoundSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// In the "game" collection, so it never runs in parallel with the other game tests.
/// </summary>
[Collection("game")]
public class MenuTests
{
    // The Farm's menu button, then the menu item of this kind.
    internal static void OpenMenuItem(GameHarness game, MenuItemType type)
    {
        game.Tap("MainMenuManager/bottomMenu");
        // Menu items are built from the server's layout, so this waits until an active item of
        // that type is listed.
        game.RunUntil(() => Items().Any(i => i.data.ItemType == type), 300, "menu item " + type);
        // Lets 45 frames pass before tapping the item through UICamera, and one frame after so the
        // opened window exists when the caller continues.
        game.Frames(45);
        UICamera.Tap(Items().First(i => i.data.ItemType == type).gameObject);
        game.Frames(1);
    }

    /// <summary>
    /// Skips items that have no data or are inactive in the hierarchy, so hidden or unfilled
    /// entries are neither counted nor tapped.
    /// </summary>
    static GameMenuItem[] Items()
    {
        return Object.FindObjectsOfType<GameMenuItem>().Where(i => i.data != null && i.gameObject.activeInHierarchy).ToArray();
    }

    /// <summary>
    /// Reads .text with no null check, so callers use it only once the label is known to be on
    /// screen.
    /// </summary>
    static string Text(GameHarness game, string name)
    {
        return ScreenPrinter.FindComponent<UILabel>(name).text;
    }

    [Fact]
    public void MenuShowsTheServersLayoutAndTheStatus()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.Tap("MainMenuManager/bottomMenu");
            game.RunUntil(() => Items().Length > 0, 300, "menu items");
            string[] names = game.Server.World.Arr("menu_layout").Select(i => (string)i["name"]).ToArray();
            // Both lists are sorted before comparing, so only the set of names has to match and
            // not their order on screen.
            Assert.Equal(names.OrderBy(n => n), Items().Select(i => i.transform.Find("name").GetComponent<UILabel>().text).OrderBy(n => n));
            Assert.Equal((string)game.Server.World.User["nickname"], Text(game, "MainMenuManager/userName"));
            // The server's turn point is compared as text because the status label shows it as a
            // string.
            Assert.Equal(game.Server.World.User["turn"]["point"].ToString(), Text(game, "MainMenuManager/turnPoint"));
        }
    }

    [Fact]
    public void OptionsSwitchSoundAndSendPushAndAutoCombination()
    {
        using (GameHarness game = new GameHarness())
        {
            // settings is a live reference into the server's world, so later reads see what the
            // client sends.
            JsonObject settings = (JsonObject)game.Server.World.User["settings"];
            // Set false before login, so opening the options must send the push setting before the
            // wait on true can pass.
            settings["notification_setting"] = false;
            game.LogIn();
            OpenMenuItem(game, MenuItemType.option);
            game.RunUntil(() => (bool)settings["notification_setting"], 300, "push setting sent");
            Assert.Equal(TextDefine.LABEL_PUSH_NOTIFICATION_NOT_SUPPORT, Text(game, "gameOptionWindowObj/lblPushNotificationStatus"));

            // Tapping the On button turns BGM off and swaps in the Off button.
            game.Tap("gameOptionWindowObj/buttonBgmOn");
            Assert.False(SaveGameSetting.EnableBGM);
            Assert.NotNull(game.Find("gameOptionWindowObj/buttonBgmOff"));
            // With BGM off, a clip played on channel 0 gets volume 0.
            SoundManager.Instance.setChannel(new AudioClip(), 0);
            SoundManager.Instance.play(0, true, true);
            Assert.Equal(0f, SoundManager.Instance.GetComponentsInChildren<AudioSource>()[0].volume);
            // Tapping Off turns BGM back on.
            game.Tap("gameOptionWindowObj/buttonBgmOff");
            Assert.True(SaveGameSetting.EnableBGM);
            // A slider value of 0.5 is saved as 50 and applied as volume 0.5, compared to 3
            // decimal places.
            ScreenPrinter.FindComponent<UISlider>("gameOptionWindowObj/barBgmVolumeObject").value = 0.5f;
            Assert.Equal(50, SaveGameSetting.ValueBGM);
            Assert.Equal(0.5f, SoundManager.Instance.GetComponentsInChildren<AudioSource>()[0].volume, 3);

            // Only the R auto combination is sent; the N flag stays false on the server.
            game.Tap("gameOptionWindowObj/btnAutoCombination_R");
            game.RunUntil(() => (bool)settings["auto_card_combination_r"], 300, "auto combination sent");
            Assert.True(SaveGameSetting.EnableAutoCombination_R);
            Assert.False((bool)settings["auto_card_combination_n"]);
        }
    }

    [Fact]
    public void PresentBoxReceivesOneThenAll()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            OpenMenuItem(game, MenuItemType.present);
            game.RunUntil(() => game.Find("parentContainer/PresentItem(Clone)") != null, 300, "present rows");
            // Only PresentItem clones under the present tab's container are counted: two at the
            // start.
            Assert.Equal(2, ScreenPrinter.Walk(game.Find("tabPresent/parentContainer").transform).Count(t => t.name == "PresentItem(Clone)"));
            // The server keeps money as a string, so it is parsed before and after.
            int money = int.Parse((string)game.Server.World.User["user_status"]["user_money"]);

            // Receiving the first row marks present 501 with status 1, adds 1000 money and drops
            // the badge from 2 to 1.
            game.Tap("PresentItem(Clone)/btnRecive");
            game.Tap("ReceivedPresentBoxPopup/okBtn");
            game.RunUntil(() => Text(game, "tabPresent/lblBadgeNumber") == "1", 300, "one present left");
            Assert.Equal(1, (int)game.Server.World.Find("presents", "id", 501)["status"]);
            Assert.Equal(money + 1000, int.Parse((string)game.Server.World.User["user_status"]["user_money"]));

            // Receive all empties the list, brings item 104's amount to 8 and sets present_count
            // to 0.
            game.Tap("PresentBox/btnReciveAll");
            game.Tap("ReceivedPresentBoxPopup/okBtn");
            game.RunUntil(() => game.Find("parentContainer/PresentItem(Clone)") == null, 300, "an empty box");
            Assert.Equal(8, (int)game.Server.World.Find("items", "item_id", 104)["amount"]);
            Assert.Equal(0, (int)game.Server.World.User["user_status"]["present_count"]);
        }
    }

    [Fact]
    public void QuestsListKindsShowDetailAndGiveTheReward()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            OpenMenuItem(game, MenuItemType.quest);
            // "Quest 0" is the first row of the normal quest grid.
            game.RunUntil(() => game.Find("gridOfListNormalQuest/Quest 0") != null, 300, "normal quests");
            Assert.Equal("はじめての調教", Text(game, "gridOfListNormalQuest/Quest 0/lblQuestName"));

            game.Tap("gridOfListNormalQuest/Quest 0/moreInfoBtn");
            game.RunUntil(() => game.Find("QuestPopup/questDetailPopupWindow") != null, 300, "quest detail");
            // The detail label holds the clear condition and its hint, joined by a newline.
            Assert.Equal("調教を1回する\n馬を調教しよう", Text(game, "QuestPopup/lblQuestConditionClear"));
            game.Tap("QuestPopup/backButtonQuestDetail");

            int presents = game.Server.World.Arr("presents").Count;
            // Receiving sets quest 1's status to 9 and adds a new present to the world.
            game.Tap("gridOfListNormalQuest/Quest 0/receivableBtnObj");
            game.RunUntil(() => game.Find("gridOfListNormalQuest/Quest 0/receivedBtnObj") != null, 300, "quest received");
            Assert.Equal(9, (int)game.Server.World.Find("quests", "quest_id", 1)["status"]);
            Assert.Equal(presents + 1, game.Server.World.Arr("presents").Count);
            // The message box's content label confirms the reward.
            Assert.Equal(TextDefine.MESSAGE_QUEST_REWARD_RECEIVED, Text(game, "textContent"));

            // The limit tab's first quest shows the not-yet button, since it cannot be received.
            game.Tap("QuestPopup/showLimitQuestBtn");
            Assert.Equal("レースに勝とう", Text(game, "gridOfListLimitQuest/Quest 0/lblQuestName"));
            Assert.NotNull(game.Find("gridOfListLimitQuest/Quest 0/notYetBtnObj"));
        }
    }

    [Fact]
    public void LoginStampShowsAtLoginAndFromTheMenu()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // At login the stamp panel opens by itself.
            game.RunUntil(() => game.Find("LoginStampPanelManager/itemGrid/loginStampItem(Clone)") != null, 600, "the stamp grid");
            Assert.Equal("1日目", Text(game, "itemGrid/loginStampItem(Clone)/titleName"));
            // Taps the popup button up to 10 times, 60 frames apart, until the next button
            // appears; the cap keeps the loop from running forever.
            for (int i = 0; i < 10 && game.Find("LoginStampPanelManager/nextBtn") == null; i++)
            {
                game.Tap("LoginStampPanelManager/popupBtn");
                game.Frames(60);
            }
            game.Tap("LoginStampPanelManager/nextBtn");
            game.RunUntil(() => game.Find("LoginStampPanelManager") == null, 300, "the stamp panel closed");

            OpenMenuItem(game, MenuItemType.login_stamp);
            game.RunUntil(() => game.Find("LoginStampPanelManager/itemGrid/loginStampItem(Clone)") != null, 300, "the viewed stamp grid");
            // While the panel opened from the menu is up, no active menu items are listed.
            Assert.Empty(Items());
            // The grid opened from the menu holds two stamp items.
            Assert.Equal(2, ScreenPrinter.Walk(game.Find("LoginStampPanelManager/itemGrid").transform).Count(t => t.name == "loginStampItem(Clone)"));
            game.Tap("LoginStampPanelManager/nextBtn");
            game.RunUntil(() => game.Find("LoginStampPanelManager") == null, 300, "the stamp panel closed");
            // Closing the panel opened from the menu returns to the menu's list.
            Assert.NotNull(game.Find("menuList/layoutView"));
        }
    }

    // A rank viewed on the stamp panel opened from the menu keeps the menu's close callback.
    [Fact]
    public void LoginStampRankViewedFromTheMenuClosesBackToTheMenu()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            TutorialTests.CloseLoginStamp(game);

            OpenMenuItem(game, MenuItemType.login_stamp);
            game.RunUntil(() => game.Find("LoginStampPanelManager/itemGrid/loginStampItem(Clone)") != null, 300, "the viewed stamp grid");
            // Viewing a rank on the panel before closing is the case under test; 30 frames pass so
            // the rank view can take effect before next is tapped.
            game.Tap("LoginStampPanelManager/rRankBtn");
            game.Frames(30);
            game.Tap("LoginStampPanelManager/nextBtn");
            game.RunUntil(() => game.Find("LoginStampPanelManager") == null, 300, "the stamp panel closed");
            // The close still lands on the menu list, so the rank view kept the menu's close
            // callback.
            Assert.NotNull(game.Find("menuList/layoutView"));
        }
    }

    [Fact]
    public void NewsListsPagesShowsDetailAndGoesBack()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // The News scene is loaded directly.
            game.Load("News");
            // The first page holds 10 news items.
            game.RunUntil(() => game.Find<NewsManager>() != null && game.Find<NewsManager>().news.Count == 10, 600, "the first news page");
            // The first row shows the title, then on a new line the date wrapped in NGUI colour
            // tags.
            Assert.Equal("春のキャンペーン開催\n[c][ffcc00]2024-04-07[-]", ScreenPrinter.FindComponent<UILabel>("grid/News0").text);

            NewsManager news = game.Find<NewsManager>();
            // A drag of 1300 on the scroll view loads the next page, which brings the list from 10
            // items to 12.
            news.scrollView.Drag(new Vector2(0, 1300));
            game.RunUntil(() => news.news.Count == 12, 300, "the second news page");

            // Tapping the second row switches the manager to its detail state.
            game.Tap("grid/News1");
            Assert.Equal(NewsState.NewsDetail, news.state);
            Assert.Equal("4/10に実施します。", Text(game, "NewsDetail/content"));
            game.Frames(60);
            // The first back returns from the detail to the list without leaving the scene.
            game.Tap("TopBarManager/backButton");
            Assert.Equal(NewsState.NewsList, news.state);
            game.Frames(60);
            // The last scene is read before the second back, which leaves News for that scene.
            string last = SceneManager.Instance.GetLastScene();
            game.Tap("TopBarManager/backButton");
            game.Scene(last);
        }
    }
}
