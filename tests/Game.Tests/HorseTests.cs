// Horse jobs: the horse list with its sort and filter, a card's simple view and lock, selling, the card detail.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class HorseTests
{
    // The horse list opened as the menu item opens it (foal tab, show mode), through the game's own loader.
    static void OpenList(GameHarness game)
    {
        game.LogIn();
        DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.FOAL;
        ScriptLongLoadingManager.Instance.LoadSceneForced("ListCarryHorse");
        game.Scene("ListCarryHorse");
        game.RunUntil(() => Rows().Length > 0, 600, "horse rows");
    }

    static string[] Rows()
    {
        return Object.FindObjectsOfType<HorseInfoItemManager>().Where(r => r.transform.parent.name == "gridOfListCarryHorse")
            .OrderBy(r => -r.transform.localPosition.y).Select(r => r.horseData.name).ToArray();
    }

    static void Breeding(GameHarness game)
    {
        game.Tap("showBreedButton");
        game.RunUntil(() => Rows().Contains("ミドリノオウ"), 600, "the breeding horses");
    }

    [Fact]
    public void HorseListSortsAndFiltersAndKeepsTheChoice()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            Assert.Equal(new[] { "" }, Rows());
            Breeding(game);
            Assert.Equal(new[] { "ミドリノオウ", "ミドリノハナ" }, Rows());
            game.Tap("optionSortButton");
            game.Tap("gridOfListSort/age");
            game.RunUntil(() => Rows().First() == "ミドリノハナ", 600, "the youngest first");
            game.Tap("filterMenuButton");
            game.Tap("gridOfListFitler/male");
            game.Tap("confirmButton");
            game.RunUntil(() => Rows().Length == 1, 600, "the stallion alone");
            Assert.Equal("ミドリノオウ", Rows()[0]);
            Assert.Equal("1", game.Find("lblNumberValue").GetComponent<UILabel>().text);

            ScriptLongLoadingManager.Instance.LoadSceneForced("ListCarryHorse");
            game.RunUntil(() => ListCarryHorseManager.Instance != null && Rows().Length > 0, 600, "the list again");
            Breeding(game);
            Assert.Equal(new[] { "ミドリノオウ" }, Rows());
            CacheSortFilterData.CacheData kept = CacheSortFilterData.Instance.GetData(EnumSortFilterScene.Brood_Horse_List);
            Assert.Equal(1, kept.sortOption);
            Assert.Equal(new[] { 1 }, kept.filterOption);
        }
    }

    [Fact]
    public void SimpleViewShowsTheCardAndLocksIt()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            Breeding(game);
            game.Tap("HorseDetailItem");
            game.RunUntil(() => game.Find("HorseInfoSimple(Clone)/lblHorseName") != null, 300, "the simple view");
            Assert.Equal("ミドリノオウ", game.Find("HorseInfoSimple(Clone)/lblHorseName").GetComponent<UILabel>().text);
            Assert.Equal("ミドリノハナ", game.Find("HorseInfoSimple(Clone)/lblMotherName").GetComponent<UILabel>().text);

            game.Tap("btnLockHorse");
            game.RunUntil(() => DataManager.selectedHorse.lock_temp, 300, "the lock");
            Assert.True((bool)game.Server.World.Find("horses", "id", 31)["lock_temp"]);
            Assert.NotNull(game.Find("HorseInfoSimple(Clone)/objLock"));
            Assert.False(game.Find("btSell").GetComponent<UIButton>().isEnabled);

            game.Tap("btBack");
            game.RunUntil(() => game.Find("HorseInfoSimple(Clone)") == null && Rows().Length == 2, 600, "the list reloaded");
        }
    }

    [Fact]
    public void SellingACardShowsCountsAndMoneyThenTakesItAway()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            Breeding(game);
            game.Tap("HorseDetailItem");
            game.Tap("btSell");
            game.RunUntil(() => game.Find("listCarryHorseToSell/lblNumHorseBefore") != null, 300, "the sale");
            string Label(string name) => game.Find("listCarryHorseToSell/" + name).GetComponent<UILabel>().text;
            Assert.Equal(("4", "3", "500000", "4000"), (Label("lblNumHorseBefore"), Label("lblNumHorseAfter"), Label("lblUserMoneyBefore"), Label("lblUserMoneyAfter")));
            game.Tap("okButton");
            Assert.Contains("1", Label("lblMessage"));
            game.Tap("okButton");
            game.RunUntil(() => Rows().SequenceEqual(new[] { "ミドリノハナ" }), 600, "the card gone");
            Assert.Null(game.Server.World.Find("horses", "id", 31));
            Assert.Equal("504000", (string)game.Server.World.User["user_status"]["user_money"]);
            game.RunUntil(() => DataManager.loginUserInfo.UserMoney == "504000", 300, "the money shown");
        }
    }

    [Fact]
    public void CardDetailShowsItsTabsAndLocksTheCard()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            Breeding(game);
            game.Tap("HorseDetailItem");
            game.Tap("btDetail");
            game.Scene("HorseInformationDetail");
            string Label(string name) => game.Find(name)?.GetComponent<UILabel>().text;
            game.RunUntil(() => !string.IsNullOrEmpty(Label("horseBasicInfoTab/lblHorseName")), 600, "the detail");
            Assert.Equal(("ミドリノオウ", "ミドリノハナ", "3"), (Label("horseBasicInfoTab/lblHorseName"), Label("horseBasicInfoTab/lblMotherName"), Label("horseBasicInfoTab/lblCountBreeding")));

            GUIButton[] tabs = (GUIButton[])typeof(HorseInformationDetailManager).GetField("listMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(HorseInformationDetailManager.Instance);
            game.Frames(45);
            UICamera.Tap(tabs[3].gameObject);
            game.RunUntil(() => game.Find("horseBloodLineTab") != null && game.Find("horseBasicInfoTab") == null, 300, "the pedigree tab");

            game.Tap("lockButton");
            game.RunUntil(() => (bool?)game.Server.World.Find("horses", "id", 31)["lock_temp"] == true, 300, "the lock");
            Assert.False(game.Find("sellButton").GetComponent<UIButton>().isEnabled);
        }
    }
}
