// The start: a new device goes from Splash through Login to the tutorial's first screen.
using UnityEngine;
using Xunit;

[Collection("game")]
public class StartTests
{
    [Fact]
    public void NewDeviceReachesTheTutorialGacha()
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
            game.RunUntil(() => game.Find<PopupAgreement>() != null || Application.loadedLevelName != "Login", 600, "agreement or next scene");
            if (game.Find<PopupAgreement>() != null)
            {
                game.Tap("PopupAgreement/agreeButton");
            }
            game.Scene("GachaFinal", 6000);
            Assert.Equal(TutorialPharse.HORSE_GACHA, TutorialControl.currentState);
            Assert.False(string.IsNullOrEmpty(DataManager.loginUserInfo.token));
            Assert.Equal((string)game.Server.World.User["nickname"], DataManager.loginUserInfo.nickname);
        }
    }
}
