// Shop and store: the product list, the confirm, the store purchase (unpaid, or one a test lets succeed) and the history.
using UnityEngine;
using Xunit;

[Collection("game")]
public class ShopTests
{
    [Fact]
    public void Scratch()
    {
        var w = new System.IO.StreamWriter("/tmp/jshop-log.txt") { AutoFlush = true }; System.Console.SetOut(w);
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.Frames(100);
            System.Console.WriteLine("=== OPEN");
            MainMenuManager.Instance.OnClickAddMoreGold();
            game.Frames(200);
            System.Console.WriteLine("SCREEN\n" + game.Screen());
        }
    }
}
