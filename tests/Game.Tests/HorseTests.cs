// Horse jobs: the horse list with its sort and filter, a card's simple view and lock, selling, the card detail, mating count and rarity, a foal's naming and partners, retiring.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The "game" collection is defined in GameHarness.cs with parallelization turned off, so these
/// tests run one at a time. They need that because every harness shares one static server, the
/// process's environment variables, and the static fields that it resets for each test.
/// </summary>
[Collection("game")]
public class HorseTests
{
    // The horse list opened from the menu bar (foal tab, show mode).
    static void OpenList(GameHarness game)
    {
        // LogIn puts the engine's device id into the world's user and taps through the login
        // prompts for up to 6000 frames. It then waits for the Farm scene, so each test starts on
        // the farm with the world the harness constructor just reloaded.
        game.LogIn();
        // Tap waits up to 300 frames for the named object, pauses 45 frames, taps it and runs one
        // more frame. If the object never appears, RunUntil throws with the current screen
        // printed.
        game.Tap("MainMenuManager/MenuListCarryHorse");
        game.Scene("ListCarryHorse");
        // The rows come only after the list data arrives, so the test waits for a non-empty grid
        // rather than just the scene name.
        game.RunUntil(() => Rows().Length > 0, 600, "horse rows");
    }

    /// <summary>
    /// Gives the names of the row managers placed directly under gridOfListCarryHorse, from the top
    /// of the screen down. Ordering by negative local y puts the highest row first: rows at y 0,
    /// -120 and -240 come out in that order. Row managers under any other parent are left out.
    /// </summary>
    static string[] Rows()
    {
        return Object.FindObjectsOfType<HorseInfoItemManager>().Where(r => r.transform.parent.name == "gridOfListCarryHorse")
            .OrderBy(r => -r.transform.localPosition.y).Select(r => r.horseData.name).ToArray();
    }

    static void Breeding(GameHarness game)
    {
        // The wait is on a breeding horse's name, not on a row count, because the foal tab's rows
        // stay up until the breeding rows replace them.
        game.Tap("showBreedButton");
        game.RunUntil(() => Rows().Contains("ミドリノオウ"), 600, "the breeding horses");
    }

    [Fact]
    public void HorseListSortsAndFiltersAndKeepsTheChoice()
    {
        // A new harness reloads the server's world and uses a fresh data folder. Disposing it at
        // the end of the using block resets the engine and deletes that folder.
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            // The foal tab in show mode has one row, and its horse name is empty.
            Assert.Equal(new[] { "" }, Rows());
            Breeding(game);
            // The two rows with the same name are separate cards: the rarity test combines horse
            // 32 into horse 31.
            Assert.Equal(new[] { "ミドリノオウ", "ミドリノオウ", "ミドリノハナ" }, Rows());
            game.Tap("optionSortButton");
            game.Tap("gridOfListSort/age");
            // After choosing the age sort, the test waits until ミドリノハナ reaches the top row.
            game.RunUntil(() => Rows().First() == "ミドリノハナ", 600, "the youngest first");
            game.Tap("filterMenuButton");
            game.Tap("gridOfListFitler/male");
            game.Tap("confirmButton");
            // The filter takes effect only on confirm, so the wait is for the row count to fall
            // from three to two.
            game.RunUntil(() => Rows().Length == 2, 600, "the stallions alone");
            Assert.Equal(new[] { "ミドリノオウ", "ミドリノオウ" }, Rows());
            // The count label shows the number of rows after filtering, not the number of cards
            // owned.
            Assert.Equal("2", game.Find("lblNumberValue").GetComponent<UILabel>().text);

            // LoadSceneForced loads the list scene again even though it is the current scene. The
            // wait below needs both the new manager instance and rows before it goes on.
            ScriptLongLoadingManager.Instance.LoadSceneForced("ListCarryHorse");
            game.RunUntil(() => ListCarryHorseManager.Instance != null && Rows().Length > 0, 600, "the list again");
            Breeding(game);
            // After the reload the breeding tab is still sorted and filtered to the two stallions,
            // so the choice outlives the scene load.
            Assert.Equal(new[] { "ミドリノオウ", "ミドリノオウ" }, Rows());
            // The per-scene cache holds the values the age-sort and male-filter taps left: sort
            // option 1 and filter list {1}.
            CacheSortFilterData.CacheData kept = CacheSortFilterData.Instance.GetData(EnumSortFilterScene.Brood_Horse_List);
            Assert.Equal(1, kept.sortOption);
            Assert.Equal(new[] { 1 }, kept.filterOption);
        }
    }

    [Fact]
    public void AFoalsRowShowsItsFirstPageAlone()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            // Takes the first row under the list grid, which is the foal tab's single row.
            HorseInfoItemManager row = Object.FindObjectsOfType<HorseInfoItemManager>().First(r => r.transform.parent.name == "gridOfListCarryHorse");
            // infoPages is private, so it is read by reflection. It is indexed by the
            // HorseInfoPage enum value.
            GameObject[] pages = (GameObject[])typeof(HorseInfoItemManager).GetField("infoPages", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(row);
            // Goes over every enum value and keeps the pages whose object is active. Only
            // TeamPersonalTraining may be left.
            Assert.Equal(new[] { HorseInfoPage.TeamPersonalTraining }, System.Enum.GetValues<HorseInfoPage>().Where(p => pages[(int)p].activeSelf));
        }
    }

    [Fact]
    public void SimpleViewShowsTheCardAndLocksIt()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            Breeding(game);
            // Find returns the first object with this name. On the breeding tab in its default
            // order, that is the ミドリノオウ row, card 31.
            game.Tap("HorseDetailItem");
            // The simple view is an instantiated prefab, which is why "(Clone)" is part of its
            // path.
            game.RunUntil(() => game.Find("HorseInfoSimple(Clone)/lblHorseName") != null, 300, "the simple view");
            Assert.Equal("ミドリノオウ", game.Find("HorseInfoSimple(Clone)/lblHorseName").GetComponent<UILabel>().text);
            Assert.Equal("ミドリノハナ", game.Find("HorseInfoSimple(Clone)/lblMotherName").GetComponent<UILabel>().text);

            game.Tap("btnLockHorse");
            // The wait reads the client's selected horse. The next line checks the same flag on
            // the server's horse 31.
            game.RunUntil(() => DataManager.selectedHorse.lock_temp, 300, "the lock");
            Assert.True((bool)game.Server.World.Find("horses", "id", 31)["lock_temp"]);
            Assert.NotNull(game.Find("HorseInfoSimple(Clone)/objLock"));
            // A locked card can't be sold, so the sell button turns disabled.
            Assert.False(game.Find("btSell").GetComponent<UIButton>().isEnabled);

            game.Tap("btBack");
            // Going back reloads the list. The wait needs both the simple view gone and all three
            // rows back.
            game.RunUntil(() => game.Find("HorseInfoSimple(Clone)") == null && Rows().Length == 3, 600, "the list reloaded");
        }
    }

    [Fact]
    public void SimpleViewOpensTheWholePedigreeOnDemand()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            Breeding(game);
            game.Tap("HorseDetailItem");
            game.Tap("btnViewHorseBlood");
            // The pedigree tab's private mother-name label is fetched once by reflection, and its
            // text is polled until the tab fills it in.
            UILabel mother = (UILabel)typeof(HorseBloodLineTab).GetField("M1_Name", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(HorseBloodLineTab.Instance);
            game.RunUntil(() => mother.text == "ミドリノハナ", 300, "the pedigree");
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
            // A local helper that reads a label inside the sale popup by its child name.
            string Label(string name) => game.Find("listCarryHorseToSell/" + name).GetComponent<UILabel>().text;
            // The four labels are compared as one tuple, so a failure reports all of them
            // together.
            Assert.Equal(("4", "3", "500000", "4000"), (Label("lblNumHorseBefore"), Label("lblNumHorseAfter"), Label("lblUserMoneyBefore"), Label("lblUserMoneyAfter")));
            game.Tap("okButton");
            Assert.Contains("1", Label("lblMessage"));
            game.Tap("okButton");
            // Selling removes card 31, which leaves one ミドリノオウ and ミドリノハナ.
            game.RunUntil(() => Rows().SequenceEqual(new[] { "ミドリノオウ", "ミドリノハナ" }), 600, "the card gone");
            Assert.Null(game.Server.World.Find("horses", "id", 31));
            // Worked number: the server's money is 500000 plus the 4000 the popup showed, which is
            // 504000.
            Assert.Equal("504000", (string)game.Server.World.User["user_status"]["user_money"]);
            // The client's money figure updates after the server does, so it is polled rather than
            // asserted at once.
            game.RunUntil(() => DataManager.loginUserInfo.UserMoney == "504000", 300, "the money shown");
        }
    }

    // A sale the server refuses leaves OK working: once the card may be sold, OK sells it.
    [Fact]
    public void ARefusedSaleCanBeSentAgain()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            Breeding(game);
            game.Tap("HorseDetailItem");
            game.Tap("btSell");
            // The first OK only moves the sale to its confirmation step. The card is still for
            // sale here.
            game.Tap("okButton");
            // Find returns the world's own JsonObject, so changing it changes what the server
            // holds. Locking the card makes the next sale request fail.
            JsonObject card = game.Server.World.Find("horses", "id", 31);
            card["lock_temp"] = true;
            game.Tap("okButton");
            game.RunUntil(() => game.Find("messageBoxSimple/textContent") != null, 300, "the error box");
            game.Tap("MessageBoxCommon/buttonYes");
            // The card is unlocked after the error box is closed, so the same OK button is pressed
            // again on the same popup.
            card["lock_temp"] = false;
            game.Tap("okButton");
            game.RunUntil(() => game.Server.World.Find("horses", "id", 31) == null, 300, "the card sold");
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
            // Label returns null while the object is missing, and IsNullOrEmpty covers both that
            // and a label not yet filled in.
            game.RunUntil(() => !string.IsNullOrEmpty(Label("horseBasicInfoTab/lblHorseName")), 600, "the detail");
            // Horse 31 starts with a breeding count of 3. The mating test expects 4 after one
            // combination.
            Assert.Equal(("ミドリノオウ", "ミドリノハナ", "3"), (Label("horseBasicInfoTab/lblHorseName"), Label("horseBasicInfoTab/lblMotherName"), Label("horseBasicInfoTab/lblCountBreeding")));

            // The tab buttons are a private array reached by reflection. Index 3 opens the
            // pedigree tab, as the wait below checks.
            GUIButton[] tabs = (GUIButton[])typeof(HorseInformationDetailManager).GetField("listMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(HorseInformationDetailManager.Instance);
            // The tab is tapped through its object rather than by name, so the 45-frame pause that
            // Tap would make is made here by hand.
            game.Frames(45);
            UICamera.Tap(tabs[3].gameObject);
            // Switching tabs removes the basic-info tab, so the wait needs the pedigree tab
            // present and the basic tab gone.
            game.RunUntil(() => game.Find("horseBloodLineTab") != null && game.Find("horseBasicInfoTab") == null, 300, "the pedigree tab");

            game.Tap("lockButton");
            // The cast to bool? makes a missing or null lock flag compare as not true, so the wait
            // keeps going instead of throwing.
            game.RunUntil(() => (bool?)game.Server.World.Find("horses", "id", 31)["lock_temp"] == true, 300, "the lock");
            Assert.False(game.Find("sellButton").GetComponent<UIButton>().isEnabled);
        }
    }

    // The list opened as the stable and foal menus' buttons open it (a tab, a mode), once the farm has finished loading.
    static void OpenListIn(GameHarness game, LIST_CARRY_HORSE_MODE mode, ListCarryHorseManager.HORSE_KIND_TAB tab = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED)
    {
        game.LogIn();
        // The list is opened only after the farm's own transition has ended.
        game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 1200, "the farm loaded");
        // These static fields are what the list scene reads when it loads, so they must be set
        // before LoadScene. The harness puts statics back for each test, so these values don't
        // carry over.
        DataManager.onTabCarryListButton = tab;
        DataManager.chooseListCarryHorseMode = mode;
        ScriptLongLoadingManager.Instance.LoadScene("ListCarryHorse");
        game.Scene("ListCarryHorse");
        game.RunUntil(() => Rows().Length > 0, 600, "horse rows");
    }

    // The foal's stable entry from its row, at the guide's request for a name.
    static void OpenFoalNaming(GameHarness game)
    {
        // The foal tab in show mode has the foal's row first, and its mate button leads to the
        // detail scene.
        OpenListIn(game, LIST_CARRY_HORSE_MODE.ONLY_SHOW, ListCarryHorseManager.HORSE_KIND_TAB.FOAL);
        game.Tap("HorseDetailItem");
        game.Tap("btMate");
        game.Scene("HorseInformationDetail");
        // The guide's line is the sign that the naming step is showing. Text returns null until
        // the object exists.
        game.RunUntil(() => Text(game, "foalEnterCageInfoObj/contentCharacter") == "まずはこの子の名前を決めましょう。", 600, "the naming");
    }

    // The foal named ミドリノホシ and its partners picked.
    static void OpenFoalPartners(GameHarness game)
    {
        OpenFoalNaming(game);
        // Type keeps trying until ScreenPrinter accepts the text into the named input.
        game.Type("nameInput", "ミドリノホシ");
        game.Tap("completeInputNameButton");
        game.RunUntil(() => Text(game, "foalObj/lblHorseName") == "ミドリノホシ", 300, "the name taken");
        game.Tap("btnAutoPickTrainingPartner");
        game.RunUntil(() => game.Find("listPartnerSlot/lblPartnerName") != null, 300, "the partners");
    }

    /// <summary>
    /// Returns null instead of throwing when the object is absent, so waits can compare it while
    /// screens are still building.
    /// </summary>
    static string Text(GameHarness game, string name)
    {
        return game.Find(name)?.GetComponent<UILabel>().text;
    }

    [Fact]
    public void MatingCountRisesByCombiningABreedingHorseAndTheListComesBack()
    {
        using (GameHarness game = new GameHarness())
        {
            // The mode is set to mating-count recovery, and the tab is left at its default, the
            // breeding tab.
            OpenListIn(game, LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT);
            // The first tap picks the base horse. The second picks a card from the material grid.
            game.Tap("HorseDetailItem");
            game.Tap("gridOfListMaterial/HorseDetailItem");
            // The preview shows the value after combining before anything is sent.
            Assert.Equal("120", Text(game, "horseBaseToRecoverMatingObj/lblAfterValue"));
            game.Tap("btnShowListMaterialForRecover");
            // OK is tapped twice because the panel asks twice. Each Tap waits for the button
            // afresh.
            game.Tap("recoverMatingObj/panelOfListMaterialForRecover/btnOK");
            game.Tap("recoverMatingObj/panelOfListMaterialForRecover/btnOK");
            game.RunUntil(() => game.Find("IncreaseCompounding_Animation") != null, 300, "the combination");
            Assert.Equal("ミドリノオウ", Text(game, "IncreaseCompounding_Animation/horseName"));

            // A raw tap at the screen's origin ends the combination animation.
            FingerGestures.RaiseTap(Vector2.zero, true);
            game.RunUntil(() => Text(game, "messageBoxSimple/textContent") == "ミドリノオウが配合回数強化されました", 600, "the list again");
            // After the animation the list comes back in the same recovery mode.
            Assert.Equal(LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT, ListCarryHorseManager.Instance.CurrentMode);
            Assert.Null(game.Server.World.Find("horses", "id", 41));
            JsonObject stallion = game.Server.World.Find("horses", "id", 31);
            // Material card 41 is gone. The base card's breeding count rose from 3 to 4, and its
            // experience is 20.
            Assert.Equal((4, 20), ((int)stallion["count_breeding"], (int)stallion["experience_point"]));
            game.RunUntil(() => Rows().SequenceEqual(new[] { "ミドリノオウ", "ミドリノオウ" }), 300, "the material gone");
        }
    }

    [Fact]
    public void RarityRisesFromTheSimpleViewByCombiningASecondCardOfTheHorse()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenList(game);
            Breeding(game);
            game.Tap("HorseDetailItem");
            // Opens the rarity upgrade from the simple view of card 31.
            game.Tap("HorseInfoSimple(Clone)/btUpRarity");
            // Picks the other card of the same horse from the material list.
            game.Tap("slbList/HorseDetailItem");
            // horseDataAfter stays null until the preview is computed, hence the null-conditional.
            game.RunUntil(() => DataManager.horseDataAfter?.rarity == 5, 300, "the card foreseen");
            game.Tap("btnUpgradeRarity");
            game.Tap("rarityUpgradeObject/panelOfListMaterialForRecover/btnOK");
            game.Tap("rarityUpgradeObject/panelOfListMaterialForRecover/btnOK");
            game.RunUntil(() => game.Find("RarityUp_AnimationObj/horseRarityIconAfter") != null, 300, "the rarity animation");
            // The animation's "after" icon shows the new rarity's sprite.
            Assert.Equal("SCR_1", game.Find("RarityUp_AnimationObj/horseRarityIconAfter").GetComponent<UISprite>().spriteName);

            game.Tap("RarityUp_AnimationObj/btnClose");
            // The simple view is rebuilt, and its rank sprite must match the animation's.
            game.RunUntil(() => game.Find("HorseInfoSimple(Clone)/ranks")?.GetComponent<UISprite>().spriteName == "SCR_1", 600, "the simple view again");
            Assert.Null(game.Server.World.Find("horses", "id", 32));
            // Card 32 was used up, and card 31 now has rarity 5 on the server.
            Assert.Equal(5, (int)game.Server.World.Find("horses", "id", 31)["rarity"]);
        }
    }

    [Fact]
    public void AFoalIsNamedGivenPartnersAndEntersTheStable()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFoalNaming(game);

            // Completing with an empty name input brings up a message box instead of sending the
            // name.
            game.Tap("completeInputNameButton");
            Assert.Equal("馬名を入力してください", Text(game, "messageBoxSimple/textContent"));
            game.Tap("MessageBoxCommon/buttonYes");
            // The auto-name button fills the input with a made-up name, and the test then types
            // over it.
            game.Tap("autoHorseNameButton");
            game.RunUntil(() => game.Find("nameInput").GetComponent<UIInput>().value == "ミドリノツバサ", 300, "a name made up");
            game.Type("nameInput", "ミドリノホシ");
            game.Tap("completeInputNameButton");
            game.RunUntil(() => Text(game, "foalObj/lblHorseName") == "ミドリノホシ", 300, "the name taken");
            // The name is stored on the server's foal, horse 21, as soon as it is taken.
            Assert.Equal("ミドリノホシ", (string)game.Server.World.Find("horses", "id", 21)["name"]);

            game.Tap("btnAutoPickTrainingPartner");
            game.RunUntil(() => game.Find("listPartnerSlot/lblPartnerName") != null, 300, "the partners");
            game.Tap("okEnterCageButton");
            game.Tap("okConfirmButton");
            game.Tap("backgroundBtn");
            // The foal's entry ends in the Stables scene.
            game.Scene("Stables");
            JsonObject foal = game.Server.World.Find("horses", "id", 21);
            // On entering the stable the foal becomes a race horse with partners 11 and 12, in
            // that order.
            Assert.Equal("race", (string)foal["kind"]);
            Assert.Equal(new[] { 11, 12 }, foal["partners"].AsArray().Select(p => (int)p["horse_partner_id"]));
        }
    }

    [Fact]
    public void BackFromAPartnersInfoShowsTheFoalAgain()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFoalPartners(game);
            game.Tap("listPartnerSlot/avatarButton");
            game.RunUntil(() => game.Find("horseInfoObj/HorseInfoSimple(Clone)") != null, 300, "the partner's info");
            // Escape is sent as the device's back key.
            Engine.PressKey(KeyCode.Escape);
            game.RunUntil(() => game.Find("horseInfoObj/HorseInfoSimple(Clone)") == null, 300, "the partner's info closed");
            // Closing the partner's info brings the foal panel back, not just an empty partner
            // screen.
            Assert.True(ListPartnerToChooseManager.Instance.transform.Find("horseFoalObj").gameObject.activeSelf);
        }
    }

    [Fact]
    public void BackAfterTheFoalsEntryIsCancelledReturnsToItsNaming()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFoalPartners(game);
            // Entry is begun and then cancelled at its confirmation, leaving the partner step
            // open.
            game.Tap("okEnterCageButton");
            game.Tap("cancelButton");

            Engine.PressKey(KeyCode.Escape);
            game.RunUntil(() => Text(game, "foalEnterCageInfoObj/contentCharacter") == "まずはこの子の名前を決めましょう。", 300, "the naming again");
            // Going back returns the flow to its name-input case.
            Assert.Equal(FoalSelectPartner.OnCase.INPUT_NAME, FoalSelectPartner.Instance.onChooseCase);
        }
    }

    // The stable's race horse (ミドリノカゼ) opened in the detail screen as its detail button opens it.
    static void OpenRaceHorseDetail(GameHarness game)
    {
        game.LogIn();
        game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 1200, "the farm loaded");
        // Loads the stable scene directly. The wait below needs the race horse's name and the end
        // of the loading transition.
        game.Load("Stables");
        game.RunUntil(() => Text(game, "HorseInfoPanel/nameLabel") == "ミドリノカゼ" && !ScriptLongLoadingManager.Instance.inTransition, 1200, "the stable");
        game.Tap("detailHorseBtn");
        game.Scene("HorseInformationDetail");
        // The detail scene is ready only when its basic tab shows the same horse and the
        // transition is over.
        game.RunUntil(() => Text(game, "horseBasicInfoTab/lblHorseName") == "ミドリノカゼ" && !ScriptLongLoadingManager.Instance.inTransition, 600, "the race horse's detail");
    }

    [Fact]
    public void ARaceHorseIsSavedForBattlesFromItsDetailMenu()
    {
        using (GameHarness game = new GameHarness())
        {
            // Set before login so that the client's horse data shows a jockey. The save option is
            // tried on that horse.
            game.Server.World.Find("horses", "id", 11)["have_jockey"] = true;
            OpenRaceHorseDetail(game);
            game.Tap("mainButton");
            game.Tap("btnSaveHorse");
            game.RunUntil(() => Text(game, "messageBoxSimple/textContent") == "対戦馬データを保存しました!", 300, "the horse saved");
            // Exactly one saved copy of the horse must exist in the server's horses.
            Assert.Single(game.Server.World.Arr("horses").OfType<JsonObject>(), h => (string)h["kind"] == "saved" && (string)h["name"] == "ミドリノカゼ");
            // The sub-menu closes after the save.
            Assert.False(HorseSubMenu.Instance.isShowing);
        }
    }

    [Fact]
    public void ASavedHorsesDetailShowsItAndItsWholeRaceRecord()
    {
        using (GameHarness game = new GameHarness())
        {
            // Opens the list in the saved-horse mode, on the default breeding tab.
            OpenListIn(game, LIST_CARRY_HORSE_MODE.LIST_HORSE_SAVE);
            game.Tap("HorseDetailItem");
            game.Tap("btDetail");
            game.Scene("HorseInformationDetail");
            game.RunUntil(() => Text(game, "horseBasicInfoTab/lblHorseName") == "セーブスター", 600, "the saved horse's detail");
            GUIButton[] tabs = (GUIButton[])typeof(HorseInformationDetailManager).GetField("listMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(HorseInformationDetailManager.Instance);
            game.Frames(45);
            // Index 2 of the tab buttons opens the race record.
            UICamera.Tap(tabs[2].gameObject);
            game.Tap("moreDetailButton");
            // Each race in the full record is a child object named after the race.
            game.RunUntil(() => game.Find("moreInfoObj") != null && game.Find("scrollViewOfListRace/春風ステークス") != null, 300, "the whole record");
        }
    }

    [Fact]
    public void TheSavedHorseListShowsSavedHorsesAndRemovesOne()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenListIn(game, LIST_CARRY_HORSE_MODE.LIST_HORSE_SAVE);
            Assert.Equal(new[] { "セーブスター" }, Rows());
            game.Tap("HorseDetailItem");
            // Tapping a saved horse switches the global mode to the saved horse's simple view.
            Assert.Equal(LIST_CARRY_HORSE_MODE.HORSE_SAVE_SIMPLE, DataManager.chooseListCarryHorseMode);
            game.Tap("btRemoveHorseSave");
            // The warning begins with an NGUI red colour tag before its text.
            Assert.StartsWith("[c][ff0000]＜ご注意！＞", Text(game, "messageBoxYesNo/textContent"));
            game.Tap("messageBoxYesNo/buttonYes");
            // Confirming the removal leads to the BattleRace scene, and saved horse 51 is gone
            // from the server.
            game.Scene("BattleRace");
            Assert.Null(game.Server.World.Find("horses", "id", 51));
        }
    }

    [Fact]
    public void AnItemIsUsedOnARaceHorseFromItsDetailMenu()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenRaceHorseDetail(game);
            game.Tap("mainButton");
            game.Tap("btnListItem");
            // The parent is null-checked because a root object has none.
            game.RunUntil(() => Object.FindObjectsOfType<ItemForHorseObjectManager>().Any(i => i.transform.parent?.name == "gridOfListItem"), 300, "the items");
            game.Tap("gridOfListItem/ItemForHorseObject");
            // The item's count before and after use is shown as 2 and 1.
            Assert.Equal(("2", "1"), (Text(game, "lblCountItemBefore"), Text(game, "lblCountItemAfter")));
            game.Tap("confirmButton");
            game.RunUntil(() => Object.FindObjectOfType<ListItemForHorseManager>() == null, 300, "the list closed");
            Assert.Equal(1, (int)game.Server.World.Find("items", "item_id", 401)["amount"]);
            // Using item 401 leaves one in stock and sets horse 11's condition to 8500 on the
            // server.
            Assert.Equal(8500, (int)game.Server.World.Find("horses", "id", 11)["condition"]);
        }
    }

    [Fact]
    public void ARaceHorseRetiresAndItsCeremonyReplaysItsRaceThenGoesHome()
    {
        using (GameHarness game = new GameHarness())
        {
            // The race is cloned because a JsonNode can belong to only one parent. Booking horse
            // 11 makes retiring ask first about cancelling the race.
            game.Server.World.Find("horses", "id", 11)["racebook"] = game.Server.World.Arr("races")[0].DeepClone();
            OpenRaceHorseDetail(game);

            game.Tap("retireBtn");
            Assert.Equal("すでにレースを登録していますが、キャンセルしますか？", Text(game, "messageBoxYesNo/textContent"));
            game.Tap("messageBoxYesNo/buttonYes");
            // The expected text starts with a space, exactly as the game shows it.
            game.RunUntil(() => Text(game, "messageBoxYesNo/textContent") == " 馬を引退させます。よろしいですか？", 300, "the race cancelled");
            // Accepting the first box cancels the registration on the server before the retire
            // question appears.
            Assert.Null(game.Server.World.Find("horses", "id", 11)["racebook"]);
            game.Tap("messageBoxYesNo/buttonYes");
            game.Scene("RetireCeremony");
            Assert.Equal("retired", (string)game.Server.World.Find("horses", "id", 11)["kind"]);
            Assert.Equal((RetireFlow.Common, 302), (DataManager.selectedHorse.Flow, DataManager.selectedHorse.history.representive_race.race_id));

            // The manager is null until the ceremony scene creates it, hence the null-conditional.
            game.RunUntil(() => RetireManager.Instance?.curState == RetireState.Run1 && RetireModel.Instance.listRaceData != null, 600, "the race replayed");
            Assert.StartsWith("ミドリノカゼ\n父 :", Text(game, "paragrap3"));
            // Up to 900 frames are allowed for the replay to reach its second state before the
            // next button is tapped.
            game.RunUntil(() => RetireManager.Instance.curState == RetireState.Run2, 900, "the replay over");
            game.Tap("btNext");
            game.Scene("Farm");
        }
    }

    // A horse of normal rarity without a title, in the full ceremony, gets the normal retire text.
    [Fact]
    public void ANormalHorsesFullCeremonyShowsTheNormalRetireText()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenRaceHorseDetail(game);
            game.Tap("retireBtn");
            game.Tap("messageBoxYesNo/buttonYes");
            game.Scene("RetireCeremony");
            // The flow is forced to Full after the scene has loaded but before the replay starts.
            DataManager.selectedHorse.flow = (int)RetireFlow.Full;
            game.RunUntil(() => RetireManager.Instance?.curState == RetireState.Run1 && RetireModel.Instance.listRaceData != null, 600, "the race replayed");
            game.Tap("btNext");
            game.RunUntil(() => RetireManager.Instance.curState == RetireState.Scene3, 600, "the walk-off");
            // The private effectText object is reached by reflection for its Animator, whose
            // triggers show which retire text was chosen.
            Animator text = ((GameObject)typeof(RetireManager).GetField("effectText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(RetireManager.Instance)).GetComponent<Animator>();
            // The wait accepts either trigger, so the assertion that follows reports which one was
            // set instead of timing out.
            game.RunUntil(() => text.IsTriggerSet("retire_normal") || text.IsTriggerSet("retire_rare"), 600, "the retire text");
            Assert.True(text.IsTriggerSet("retire_normal"));
        }
    }

    // A detail request the server refuses: after its message the screen is free again and back returns to the stable.
    [Fact]
    public void ARefusedDetailRequestLeavesBackWorking()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 1200, "the farm loaded");
            game.Tap("MenuHorseList");
            game.RunUntil(() => Text(game, "HorseInfoPanel/nameLabel") == "ミドリノカゼ" && !ScriptLongLoadingManager.Instance.inTransition, 1200, "the stable");
            // Horse 11 is removed from the server only after the stable is showing it, so the
            // detail request fails.
            game.Server.World.Arr("horses").Remove(game.Server.World.Find("horses", "id", 11));
            game.Tap("detailHorseBtn");
            game.Scene("HorseInformationDetail");
            game.RunUntil(() => Text(game, "messageBoxSimple/textContent") == "馬が見つかりません。", 300, "the error box");
            game.Tap("MessageBoxCommon/buttonYes");
            // After the error box is closed, the loading transition must end before back can be
            // tapped.
            game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 300, "the loading over");
            game.Tap("backBtn");
            // Back from the failed detail screen returns to the stable.
            game.Scene("Stables");
        }
    }
}
