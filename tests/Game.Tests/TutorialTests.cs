// The tutorial: a new device's first steps, and the farm's naming panel that ends it with the login bonus.
using UnityEngine;
using Xunit;

[Collection("game")]
public class TutorialTests
{
    [Fact]
    public void NamingPanelEndsTheTutorialWithTheLoginBonus()
    {
        var w = new System.IO.StreamWriter("/tmp/jtut-log2.txt") { AutoFlush = true }; System.Console.SetOut(w);
        using (GameHarness game = new GameHarness())
        {
            game.Server.Log = System.Console.WriteLine;
            game.Server.World.User["client_tutorial_level"] = "FINISH";
            game.LogIn();
            game.Tap("LoginStampPanelManager/nextBtn");
            game.Tap("PopupSelif(Clone)");
            game.RunUntil(() => game.Find("changeNamePanel") != null, 300, "naming panel");
            System.Console.WriteLine("SCREEN1\n" + game.Screen());
            game.Type("txtUserName", "ハヤテ");
            game.Tap("btnChangeName");
            game.Frames(200);
            System.Console.WriteLine("SCREEN2\n" + game.Screen());
            game.Tap("PopupSelif(Clone)");
            game.Frames(300);
            System.Console.WriteLine("STATE " + TutorialControl.currentState);
            System.Console.WriteLine("SCREEN3\n" + game.Screen());
        }
    }
}
