// Horse jobs: the horse list, selling, mating count and rarity, the horse detail, retiring and foals.
using UnityEngine;
using Xunit;

[Collection("game")]
public class HorseTests
{
    static void Dump(Transform t, int d)
    {
        System.Console.WriteLine(new string(' ', d * 2) + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " " + string.Join(",", System.Linq.Enumerable.Select(t.GetComponents<Component>(), c => c.GetType().Name)));
        for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), d + 1);
    }

    [Fact]
    public void Scratch()
    {
        var w = new System.IO.StreamWriter("/tmp/jhorse-log.txt") { AutoFlush = true }; System.Console.SetOut(w);
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            System.Console.WriteLine("=== FARM\n" + game.Screen());
            DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
            DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.FOAL;
            game.Load("ListCarryHorse");
            game.Frames(600);
            System.Console.WriteLine("=== LIST\n" + game.Screen());
            Dump(game.Find<ListCarryHorseManager>().transform, 0);
        }
    }
}
