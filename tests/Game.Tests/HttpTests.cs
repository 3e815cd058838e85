// The HTTP layer under every screen: a lost connection's retry box, and the server's error replies.
using FENVELIX.WelleVik.API;
using UnityEngine;
using Xunit;

/// <summary>
/// The "game" collection makes xUnit run these tests one after another with the other game test
/// classes, which share static state such as ModuleHandler.API and GameServer.Routes.Table.
/// </summary>
[Collection("game")]
public class HttpTests
{
    /// <summary>
    /// Returns the text of the yes/no box's content label, or null while no such box is on screen,
    /// so wait conditions can poll it every frame without throwing.
    /// </summary>
    static string Box()
    {
        UILabel text = ScreenPrinter.FindComponent<UILabel>("messageBoxYesNo/textContent");
        return text == null ? null : text.text;
    }

    [Fact]
    public void ALostConnectionAsksToRetryAndYesResendsWhenTheServerIsBack()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // The server is stopped only after login, so the request sent next is the one that
            // times out.
            game.StopServer();
            UserEntity user = null;
            ModuleHandler.API.User.GetUserStatus((error, message, data) => user = (UserEntity)data);
            game.RunUntil(() => Box() == TextDefine.MESSAGE_CONNECT_TIME_OUT, 600, "the time-out box");
            // The server has to be back before Yes is tapped, because Yes resends the request and
            // the test needs that request's reply.
            game.StartServer();
            game.Tap("messageBoxYesNo/buttonYes");
            // user stays null until a reply reaches the callback, so this waits for the resent
            // request rather than the first one, which never answered.
            game.RunUntil(() => user != null, 600, "the resent request's reply");
            // The nickname comes from the server's world data, which shows the callback got the
            // parsed reply.
            Assert.Equal((string)game.Server.World.User["nickname"], user.nickname);
        }
    }

    [Fact]
    public void NoOnTheTimeOutBoxGoesBackToLogin()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.StopServer();
            ModuleHandler.API.User.GetUserStatus((error, message, data) => { });
            game.RunUntil(() => Box() == TextDefine.MESSAGE_CONNECT_TIME_OUT, 600, "the time-out box");
            // The server is back here too, so reaching Login comes from the No button and not from
            // another failed request.
            game.StartServer();
            game.Tap("messageBoxYesNo/buttonNo");
            game.Scene("Login");
        }
    }

    [Fact]
    public void AnErrorReplyShowsTheServersMessageAndHandsTheCodeToTheCaller()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // The real handler is kept so it can be put back after the stub has served its one
            // request.
            var status = GameServer.Routes.Table["user/status"];
            GameServer.Routes.Table["user/status"] = r => GameServer.Reply.Error("CUS_SAMPLE_REFUSED", "できません。", "yes/no");
            string code = null;
            // On an error the callback's second argument carries the error code, so code stays
            // null until the error reply is handled.
            ModuleHandler.API.User.GetUserStatus((error, message, data) => code = message);
            game.RunUntil(() => code != null, 600, "the error callback");
            // Restored before the asserts, so a failing assert still leaves the shared route table
            // as the other tests expect.
            GameServer.Routes.Table["user/status"] = status;
            Assert.Equal("CUS_SAMPLE_REFUSED", code);
            // The box shows the server's own message rather than a fixed client text.
            Assert.Equal("できません。", Box());
        }
    }
}
