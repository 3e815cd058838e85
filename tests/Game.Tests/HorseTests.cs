// Horse jobs: the horse list with its sort and filter, a card's simple view and lock, selling, the card detail, mating count and rarity, a foal's naming and partners, retiring.
using System.Linq;
using System.Text.Json.Nodes;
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

    // The list opened as the stable and foal menus' buttons open it (a tab, a mode), once the farm has finished loading.
    static void OpenListIn(GameHarness game, LIST_CARRY_HORSE_MODE mode, ListCarryHorseManager.HORSE_KIND_TAB tab = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED)
    {
        game.LogIn();
        game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 1200, "the farm loaded");
        DataManager.onTabCarryListButton = tab;
        DataManager.chooseListCarryHorseMode = mode;
        ScriptLongLoadingManager.Instance.LoadScene("ListCarryHorse");
        game.Scene("ListCarryHorse");
        game.RunUntil(() => Rows().Length > 0, 600, "horse rows");
    }

    static string Text(GameHarness game, string name)
    {
        return game.Find(name)?.GetComponent<UILabel>().text;
    }

    [Fact]
    public void MatingCountRisesByCombiningABreedingHorseAndTheListComesBack()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenListIn(game, LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT);
            game.Tap("HorseDetailItem");
            game.Tap("gridOfListMaterial/HorseDetailItem");
            Assert.Equal("120", Text(game, "horseBaseToRecoverMatingObj/lblAfterValue"));
            game.Tap("btnShowListMaterialForRecover");
            game.Tap("recoverMatingObj/panelOfListMaterialForRecover/btnOK");
            game.Tap("recoverMatingObj/panelOfListMaterialForRecover/btnOK");
            game.RunUntil(() => game.Find("IncreaseCompounding_Animation") != null, 300, "the combination");
            Assert.Equal("ミドリノオウ", Text(game, "IncreaseCompounding_Animation/horseName"));

            FingerGestures.RaiseTap(Vector2.zero, true);
            game.RunUntil(() => Text(game, "messageBoxSimple/textContent") == "ミドリノオウが配合回数強化されました", 600, "the list again");
            Assert.Equal(LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT, ListCarryHorseManager.Instance.CurrentMode);
            Assert.Null(game.Server.World.Find("horses", "id", 41));
            JsonObject stallion = game.Server.World.Find("horses", "id", 31);
            Assert.Equal((4, 20), ((int)stallion["count_breeding"], (int)stallion["experience_point"]));
            game.RunUntil(() => Rows().SequenceEqual(new[] { "ミドリノオウ" }), 300, "the material gone");
        }
    }

    [Fact]
    public void RarityRisesByCombiningACardOfTheSameHorseAndTheListComesBack()
    {
        using (GameHarness game = new GameHarness())
        {
            JsonObject copy = (JsonObject)game.Server.World.Find("horses", "id", 31).DeepClone();
            copy["id"] = 32;
            copy["horse_id"] = 32;
            copy["user_card_id"] = 32;
            game.Server.World.Arr("horses").Add(copy);
            OpenListIn(game, LIST_CARRY_HORSE_MODE.UPGRADE_RARITY);
            game.Tap("HorseDetailItem");
            game.Tap("slbList/HorseDetailItem");
            game.RunUntil(() => DataManager.horseDataAfter?.rarity == 5, 300, "the card foreseen");
            game.Tap("btnUpgradeRarity");
            game.Tap("rarityUpgradeObject/panelOfListMaterialForRecover/btnOK");
            game.Tap("rarityUpgradeObject/panelOfListMaterialForRecover/btnOK");
            game.RunUntil(() => game.Find("RarityUp_AnimationObj/horseRarityIconAfter") != null, 300, "the rarity animation");
            string Sprite(string name) => game.Find("RarityUp_AnimationObj/" + name).GetComponent<UISprite>().spriteName;
            Assert.Equal(("UR_1", "SCR_1"), (Sprite("horseRarityIconBefore"), Sprite("horseRarityIconAfter")));

            game.Tap("RarityUp_AnimationObj/btnClose");
            game.RunUntil(() => Text(game, "messageBoxSimple/textContent") == "ミドリノオウがレアリティ強化されました", 600, "the list again");
            Assert.Null(game.Server.World.Find("horses", "id", 32));
            Assert.Equal(5, (int)game.Server.World.Find("horses", "id", 31)["rarity"]);
            game.RunUntil(() => Rows().SequenceEqual(new[] { "ミドリノオウ", "ミドリノハナ" }), 300, "the material gone");
        }
    }

    [Fact]
    public void AFoalIsNamedGivenPartnersAndEntersTheStable()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenListIn(game, LIST_CARRY_HORSE_MODE.ONLY_SHOW, ListCarryHorseManager.HORSE_KIND_TAB.FOAL);
            game.Tap("HorseDetailItem");
            game.Tap("btMate");
            game.Scene("HorseInformationDetail");
            game.RunUntil(() => Text(game, "foalEnterCageInfoObj/contentCharacter") == "まずはこの子の名前を決めましょう。", 600, "the naming");

            game.Tap("completeInputNameButton");
            Assert.Equal("馬名を入力してください", Text(game, "messageBoxSimple/textContent"));
            game.Tap("MessageBoxCommon/buttonYes");
            game.Tap("autoHorseNameButton");
            game.RunUntil(() => game.Find("nameInput").GetComponent<UIInput>().value == "ミドリノツバサ", 300, "a name made up");
            game.Type("nameInput", "ミドリノホシ");
            game.Tap("completeInputNameButton");
            game.RunUntil(() => Text(game, "foalObj/lblHorseName") == "ミドリノホシ", 300, "the name taken");
            Assert.Equal("ミドリノホシ", (string)game.Server.World.Find("horses", "id", 21)["name"]);

            game.Tap("btnAutoPickTrainingPartner");
            game.RunUntil(() => game.Find("listPartnerSlot/lblPartnerName") != null, 300, "the partners");
            game.Tap("okEnterCageButton");
            game.Tap("okConfirmButton");
            game.Tap("backgroundBtn");
            game.Scene("Stables");
            JsonObject foal = game.Server.World.Find("horses", "id", 21);
            Assert.Equal("race", (string)foal["kind"]);
            Assert.Equal(new[] { 11, 12 }, foal["partners"].AsArray().Select(p => (int)p["horse_partner_id"]));
        }
    }

    [Fact]
    public void ARaceHorseRetiresFromItsDetailAndItsCeremonyBegins()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 1200, "the farm loaded");
            game.Load("Stables");
            game.RunUntil(() => Text(game, "HorseInfoPanel/nameLabel") == "ミドリノカゼ" && !ScriptLongLoadingManager.Instance.inTransition, 1200, "the stable");
            game.Tap("detailHorseBtn");
            game.Scene("HorseInformationDetail");
            game.RunUntil(() => Text(game, "horseBasicInfoTab/lblHorseName") == "ミドリノカゼ" && !ScriptLongLoadingManager.Instance.inTransition, 600, "the race horse's detail");

            game.Tap("retireBtn");
            Assert.Equal(" 馬を引退させます。よろしいですか？", Text(game, "messageBoxYesNo/textContent"));
            game.Tap("messageBoxYesNo/buttonYes");
            game.Scene("RetireCeremony");
            Assert.Equal("retired", (string)game.Server.World.Find("horses", "id", 11)["kind"]);
            Assert.Equal((RetireFlow.Common, 302), (DataManager.selectedHorse.Flow, DataManager.selectedHorse.history.representive_race.race_id));
        }
    }
}
