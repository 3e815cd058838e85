// The tutorial: a new device's highlighted first gacha, and the farm's naming panel that ends it with the login bonus.
using UnityEngine;
using Xunit;

[Collection("game")]
public class TutorialTests
{
    static string Box()
    {
        UILabel text = ScreenPrinter.FindComponent<UILabel>("MessageBoxCommon/messageBoxSimple/textContent");
        return text == null ? null : text.text;
    }

    // Today's stamp shows in steps (the popup's button moves on) until the panel's next button closes it.
    internal static void CloseLoginStamp(GameHarness game)
    {
        game.RunUntil(() => game.Find<LoginStampPanelManager>() != null, 600, "the login stamp panel");
        for (int i = 0; i < 10 && game.Find("LoginStampPanelManager/nextBtn") == null; i++)
        {
            game.Tap("LoginStampPanelManager/popupBtn");
        }
        game.Tap("LoginStampPanelManager/nextBtn");
        game.RunUntil(() => game.Find<LoginStampPanelManager>() == null, 300, "the stamp panel closed");
    }

    // The account stands at the tutorial's last step: the Farm, the guide's line, then the naming panel.
    static void ReachNamingPanel(GameHarness game)
    {
        game.Server.World.User["client_tutorial_level"] = "FINISH";
        game.LogIn();
        Assert.Equal(TutorialPharse.FINISH, TutorialControl.currentState);
        CloseLoginStamp(game);
        Assert.Null(game.Find("changeNamePanel"));
        game.Tap("PopupSelif(Clone)");
        game.RunUntil(() => game.Find("changeNamePanel") != null, 300, "the naming panel");
    }

    [Fact]
    public void NewDeviceIsShownTheHighlightedGachaButton()
    {
        using (GameHarness game = new GameHarness())
        {
            game.Scene("Login", 6000);
            game.RunUntil(() => IntroManager.Instance != null, 300, "IntroManager");
            if (game.Find<PopupConfirmSetting>() != null)
            {
                game.Tap("PopupConfirmSetting/okButton");
            }
            game.Tap("btnStart");
            game.Tap("PopupAgreement/agreeButton", 600);
            game.Scene("GachaFinal", 6000);
            game.RunUntil(() => TutorialButton.isShowing, 600, "the highlighted gacha button");
            Assert.Equal("TutorialBox(Clone)", game.Find("onceGachaBtn").transform.parent.name);
            Assert.Equal(TutorialPharse.HORSE_GACHA, TutorialControl.currentState);
        }
    }

    [Fact]
    public void NamingPanelEndsTheTutorialWithTheLoginBonus()
    {
        using (GameHarness game = new GameHarness())
        {
            ReachNamingPanel(game);
            game.Type("txtUserName", "ハヤテ");
            game.Tap("btnChangeName");
            game.RunUntil(() => game.Find("changeNamePanel") == null, 300, "the naming panel closed");
            Assert.Equal("ハヤテ", (string)game.Server.World.User["nickname"]);
            Assert.Equal("ハヤテ", DataManager.loginUserInfo.nickname);
            game.RunUntil(() => game.Find("MainMenuManager/userName").GetComponent<UILabel>().text == "ハヤテ", 300, "the name on the farm");
            Assert.Equal(TutorialPharse.COMPLETE, TutorialControl.currentState);

            game.Tap("PopupSelif(Clone)");
            game.RunUntil(() => game.Find<LoginStampPanelManager>() != null, 600, "the login bonus stamps");
            Assert.Equal("COMPLETE", (string)game.Server.World.User["client_tutorial_level"]);
            CloseLoginStamp(game);
            MenuTests.OpenMenuItem(game, MenuItemType.profile);
            game.RunUntil(() => ScreenPrinter.FindComponent<UILabel>("GeneralProfile/lblName")?.text == "ハヤテ", 600, "the name on the profile");
        }
    }

    [Fact]
    public void AnEmptyNameIsRefusedWithoutARequest()
    {
        using (GameHarness game = new GameHarness())
        {
            ReachNamingPanel(game);
            string before = (string)game.Server.World.User["nickname"];
            game.Type("txtUserName", "");
            game.Tap("btnChangeName");
            game.RunUntil(() => Box() == TextDefine.USER_NAME_NOT_BE_NULL, 300, "the refusal box");
            game.Frames(60);
            Assert.NotNull(game.Find("changeNamePanel"));
            Assert.Equal(before, (string)game.Server.World.User["nickname"]);
            Assert.Equal(TutorialPharse.FINISH, TutorialControl.currentState);
        }
    }
}
