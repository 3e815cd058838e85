// The farm: the own farm as it loads, building, editing, storing, removing and harvesting facilities.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class FarmTests
{
    /// <summary>
    /// Returns null rather than throwing when no object has this name, so RunUntil conditions can
    /// poll for a label before its popup exists.
    /// </summary>
    static string Label(GameHarness game, string name)
    {
        return game.Find(name)?.GetComponent<UILabel>().text;
    }

    // The label's text once the popup holding it shows.
    static string Shown(GameHarness game, string name)
    {
        // Waits up to 300 frames for the object to exist, so callers can read a label without
        // waiting for the popup themselves.
        game.RunUntil(() => game.Find(name) != null, 300, name);
        return Label(game, name);
    }

    /// <summary>
    /// Reads the server's world, not the client, and adds the free and paid coin parts. For
    /// example, the 300 at login less a 10-coin tree removal gives 290.
    /// </summary>
    static int Coins(GameHarness game)
    {
        JsonObject status = (JsonObject)game.Server.World.User["user_status"];
        return game.Server.World.Int(status, "charge_point_free") + game.Server.World.Int(status, "charge_point_paid");
    }

    /// <summary>
    /// Sets the total and the free part to the given value and the paid part to 0, so Coins then
    /// returns exactly that value. The tests here call it before logging in, so the client starts
    /// with the lowered balance.
    /// </summary>
    static void SetCoins(GameHarness game, int coins)
    {
        JsonObject status = (JsonObject)game.Server.World.User["user_status"];
        status["charge_point"] = coins;
        status["charge_point_free"] = coins;
        status["charge_point_paid"] = 0;
    }

    /// <summary>
    /// Looks for the scene's HouseScript whose data carries this id, skipping any without data. It
    /// returns null when there is none, which the tests use to tell that a facility was removed or
    /// stored.
    /// </summary>
    static HouseScript House(int id)
    {
        return Object.FindObjectsOfType<HouseScript>().FirstOrDefault(h => h.data != null && h.data.id == id);
    }

    // A tap on the 3D farm, at the screen point of a world position, as FingerGestures reports it.
    static void TapWorld(GameHarness game, Vector3 world)
    {
        // A tap sent while taps are blocked or a scene transition runs would be lost, so this
        // waits for both to clear, then waits 45 more frames before tapping.
        game.RunUntil(() => !HomeManager.isBlockTap && !ScriptLongLoadingManager.Instance.inTransition, 600, "the farm taking taps");
        game.Frames(45);
        // Projects the world position through the main camera to get the screen point
        // FingerGestures expects.
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        FingerGestures.RaiseTap(new Vector2(p.x, p.y));
        // One frame lets the game handle the tap before the caller goes on.
        game.Frames(1);
    }

    static void TapFacility(GameHarness game, int id)
    {
        // The facility's object may appear some frames after login, so this waits for it before
        // reading its position.
        game.RunUntil(() => House(id) != null, 600, "facility " + id);
        TapWorld(game, House(id).transform.position);
    }

    // The first tap switches the farm to its edit mode, the second opens the facility's popup.
    static void OpenFacility(GameHarness game, int id, FARM_GUI_STATE popup)
    {
        // Each use logs in first, so this helper must open a test and can't follow another login.
        game.LogIn();
        TapFacility(game, id);
        // Waiting for the Farm state between the taps keeps the second tap from landing while the
        // mode switch is still under way.
        game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Farm, 300, "the farm mode");
        TapFacility(game, id);
        // The popup state alone isn't enough, because taps can still be blocked while it opens.
        game.RunUntil(() => HomeGUIManager.Instance.CurrentState == popup && !HomeManager.isBlockTap, 300, popup.ToString());
    }

    [Fact]
    public void OwnFarmShowsFacilitiesSquaresHorsesBuildersAndOwner()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            JsonArray facilities = game.Server.World.Arr("facilities");
            // Every facility in the server's world must have its HouseScript before any of them is
            // compared.
            game.RunUntil(() => facilities.All(f => House((int)f["id"]) != null), 600, "the facilities");
            foreach (JsonObject f in facilities.OfType<JsonObject>())
            {
                HouseScript house = House((int)f["id"]);
                // A facility's corner square on the client must equal the facility_x and
                // facility_y the server sent.
                Assert.Equal(new Vector2((int)f["facility_x"], (int)f["facility_y"]), house.CornerSquare);
                Assert.Equal((string)f["facility_name"], house.data.facility_name);
            }
            // The open squares must be exactly these three corners, in this order.
            Assert.Equal(new[] { new Vector2(5, 5), new Vector2(6, 5), new Vector2(5, 6) }, HomeManager.Instance.openSquares.Select(s => s.CornerSquare));
            // One HorseScript is expected for each horse in the server's world.
            game.RunUntil(() => Object.FindObjectsOfType<HorseScript>().Length == game.Server.World.Arr("horses").Count, 300, "the farm horses");
            // The builder labels and the user labels below must match the world as it is loaded.
            Assert.Equal("2", Label(game, "HomeGUIManager/lblBuilderNumber"));
            Assert.Equal("2", Label(game, "HomeGUIManager/lblBuilderMax"));
            Assert.Equal("ミドリ", Label(game, "MainMenuManager/userName"));
            Assert.Equal("500000", Label(game, "MainMenuManager/userMoney"));
            Assert.Equal("300", Label(game, "MainMenuManager/userCP"));
        }
    }

    static void OpenDirtCourse(GameHarness game)
    {
        game.LogIn();
        // Opens the build menu through the switch button, then its first group and the first
        // facility listed there.
        game.Tap("HomePopup/btnSwitch");
        game.Tap("BottomButtonsPopup/btnBuild");
        game.Tap("GroupType(Clone)/btnGroup");
        game.Tap("HouseItem(Clone)");
        // Waits for the detail of the expected facility, not just for any detail popup.
        game.RunUntil(() => game.Find("ShopHouseDetail/lblName") != null && Label(game, "ShopHouseDetail/lblName") == "ダートコース", 300, "the detail");
    }

    [Fact]
    public void BuildPlacesTheChosenFacilityAndChargesItsPrice()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenDirtCourse(game);
            // Before building, the detail shows a price of 20000 and a build count of 0 out of 3.
            Assert.Equal("20000", Label(game, "ShopHouseDetail/lblPriceValue"));
            Assert.Contains("（0／3）", Label(game, "ShopHouseDetail/lblBuildCount"));
            game.Tap("ShopHouseDetail/btnBuild");
            // One press of rotate, so the server is expected to store facility_rotate 1.
            game.Tap("ConfirmButtonsPopup/btnRotate");
            JsonArray facilities = game.Server.World.Arr("facilities");
            // The count is taken before the confirm so the new facility can be told by the count
            // growing by one.
            int before = facilities.Count;
            game.Tap("ConfirmButtonsPopup/btnConfirm");
            game.RunUntil(() => facilities.Count == before + 1 && HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Farm, 600, "the build");
            // The new facility is taken to be the one the server appended last.
            JsonObject built = (JsonObject)facilities.Last();
            HouseScript house = House((int)built["id"]);
            Assert.Equal(10, (int)built["facility_type"]);
            Assert.Equal(new Vector2((int)built["facility_x"], (int)built["facility_y"]), house.CornerSquare);
            Assert.Equal(1, (int)built["facility_rotate"]);
            // 500000 less the price of 20000 leaves 480000 on the server. The label below may
            // update a few frames later, so it is waited for.
            Assert.Equal("480000", (string)game.Server.World.User["user_status"]["user_money"]);
            game.RunUntil(() => Label(game, "MainMenuManager/userMoney") == "480000", 300, "the money shown");
        }
    }

    [Fact]
    public void RefusedBuildTakesThePlacedFacilityAway()
    {
        using (GameHarness game = new GameHarness())
        {
            // 1000 is below the 20000 price, so the server refuses the build.
            game.Server.World.User["user_status"]["user_money"] = "1000";
            OpenDirtCourse(game);
            game.Tap("ShopHouseDetail/btnBuild");
            game.Tap("ConfirmButtonsPopup/btnConfirm");
            game.RunUntil(() => game.Screen().Contains("資金が足りません。"), 600, "the error box");
            int built = game.Server.World.Arr("facilities").Count;
            // Once the server's count of facilities equals the number of dragObjects, the facility
            // placed for the build is gone from the farm.
            game.RunUntil(() => HomeManager.Instance.dragObjects.Count == built, 300, "the placed facility gone");
            // The refused build must leave the money as it was.
            Assert.Equal("1000", (string)game.Server.World.User["user_status"]["user_money"]);
        }
    }

    [Fact]
    public void EditMovesAndRotatesAFacility()
    {
        using (GameHarness game = new GameHarness())
        {
            // Facility 5 opens the detail popup after the two taps in OpenFacility.
            OpenFacility(game, 5, FARM_GUI_STATE.UserHouseDetail);
            Assert.Equal("坂路コース", Label(game, "UserHouseDetail/lblName"));
            game.Tap("UserHouseDetail/btnEdit");
            game.RunUntil(() => HomeManager.Instance.CurrentState == HomeManager.State.Edit, 300, "the edit mode");
            Vector3 from = Camera.main.WorldToScreenPoint(House(5).transform.position);
            // Aims at square (18, 17) for the facility's size. The half-square offset lands the
            // drag inside that square rather than on its edge.
            Vector3 to = Camera.main.WorldToScreenPoint(HomeManager.GetPosition(new Vector2(18, 17), House(5).SquareSize) + new Vector3(0.5f, 0f, 0.5f));
            FingerGestures.RaiseDrag(new Vector2(from.x, from.y), new Vector2(to.x, to.y));
            // Rotating once before the confirm sends the move and the rotation together.
            game.Tap("ConfirmButtonsPopup/btnRotate");
            game.Tap("ConfirmButtonsPopup/btnConfirm");
            JsonObject f = game.Server.World.Find("facilities", "id", 5);
            // facility_y reaching 17 shows the server got the move. The Normal state shows the
            // client has left edit mode.
            game.RunUntil(() => (int)f["facility_y"] == 17 && HomeManager.Instance.CurrentState == HomeManager.State.Normal, 600, "the map update");
            Assert.Equal(18, (int)f["facility_x"]);
            Assert.Equal(1, (int)f["facility_rotate"]);
            Assert.Equal(new Vector2(18, 17), House(5).CornerSquare);
        }
    }

    [Fact]
    public void StoredFacilityLeavesTheFarmAndIsPlacedBackFromTheBuildMenu()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFacility(game, 2, FARM_GUI_STATE.UserHouseDetail);
            // Storing sets reserve_flg to 1 on the server and takes the facility off the farm.
            game.Tap("UserHouseDetail/btnReserve");
            JsonObject f = game.Server.World.Find("facilities", "id", 2);
            game.RunUntil(() => (int)f["reserve_flg"] == 1 && House(2) == null, 600, "the facility stored");
            game.Tap("BottomButtonsPopup/btnBuild");
            game.Tap("GroupType(Clone)/btnGroup");
            // The stored facility is looked for by its name among the labels of the listed
            // HouseItems.
            game.RunUntil(() => Object.FindObjectsOfType<HouseItem>().Any(h => h.GetComponentsInChildren<UILabel>().Any(l => l.text == "芝コース")), 300, "the stored facility listed");
            // Taps the item that shows the stored facility's name.
            UICamera.Tap(Object.FindObjectsOfType<HouseItem>().First(h => h.GetComponentsInChildren<UILabel>().Any(l => l.text == "芝コース")).gameObject);
            game.Tap("ShopHouseDetail/btnBuild");
            game.Tap("ConfirmButtonsPopup/btnConfirm");
            // Placing it back clears reserve_flg and puts the facility on the farm again.
            game.RunUntil(() => (int)f["reserve_flg"] == 0 && House(2) != null, 600, "the facility placed back");
            Assert.Equal(new Vector2((int)f["facility_x"], (int)f["facility_y"]), House(2).CornerSquare);
            // Storing a facility and placing it back leaves the money at 500000.
            Assert.Equal("500000", (string)game.Server.World.User["user_status"]["user_money"]);
        }
    }

    [Fact]
    public void RemovingATreeCostsItsCoins()
    {
        using (GameHarness game = new GameHarness())
        {
            // Facility 6 opens the removal popup, not the detail popup.
            OpenFacility(game, 6, FARM_GUI_STATE.RemoveBlock);
            Assert.Equal("木", Label(game, "RemoveBlockPopup/lblName"));
            // The price label is the number followed by Define.CHARGE_POINT.
            Assert.Equal("10" + Define.CHARGE_POINT, Label(game, "RemoveBlockPopup/lblPriceValue"));
            game.Tap("RemoveBlockPopup/btnRemove");
            game.RunUntil(() => game.Server.World.Find("facilities", "id", 6) == null && House(6) == null, 600, "the tree removed");
            // The tree costs 10, so the coins go from 300 to 290.
            Assert.Equal(290, Coins(game));
        }
    }

    [Fact]
    public void RemovingATreeWithTooFewCoinsShowsTheServersErrorAndKeepsIt()
    {
        using (GameHarness game = new GameHarness())
        {
            // 5 coins is below the tree's price of 10, so the server refuses the removal.
            SetCoins(game, 5);
            OpenFacility(game, 6, FARM_GUI_STATE.RemoveBlock);
            game.Tap("RemoveBlockPopup/btnRemove");
            game.RunUntil(() => game.Screen().Contains("コインが足りません。"), 600, "the error box");
            Assert.NotNull(game.Server.World.Find("facilities", "id", 6));
            Assert.NotNull(House(6));
            // The refusal leaves the server's facility, the client's house and the coins as they
            // were.
            Assert.Equal(5, Coins(game));
        }
    }

    [Fact]
    public void TappingAProducingFacilityHarvestsIt()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // Facility 3 has to show produce before the tap, or the tap would harvest nothing.
            game.RunUntil(() => House(3) != null && House(3).ProductNumber > 0, 600, "the carrots grown");
            TapFacility(game, 3);
            JsonObject carrots = game.Server.World.Find("items", "item_id", 104);
            // Item 104 reaching 10 and the facility's product count reaching 0 show the harvest
            // landed on the server and on the client.
            game.RunUntil(() => (int)carrots["amount"] == 10 && House(3).ProductNumber == 0, 600, "the carrots harvested");
            // Facility 4 pays money instead of items: 500000 plus its takings of 500 shows as
            // 500500.
            TapFacility(game, 4);
            game.RunUntil(() => Label(game, "MainMenuManager/userMoney") == "500500", 600, "the takings shown");
            Assert.False(House(4).CanHavest());
        }
    }

    [Fact]
    public void LevelUpForCoinsRaisesTheLevelAtOnce()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenFacility(game, 5, FARM_GUI_STATE.UserHouseDetail);
            game.Tap("UserHouseDetail/btnLevelUp");
            game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.UserHouseLevelUp, 300, "the level-up popup");
            // The popup shows the current level 1 and a price of 30 coins.
            Assert.Equal("1", Shown(game, "UserHouseLevelup/lblLevel"));
            Assert.Equal("30" + Define.CHARGE_POINT, Label(game, "UserHouseLevelup/lblPriceValue"));
            game.Tap("UserHouseLevelup/btnLevelUp");
            JsonObject f = game.Server.World.Find("facilities", "id", 5);
            // Waits for level 2 on both the server and the client and for the popup to close.
            game.RunUntil(() => (int)f["facility_level"] == 2 && House(5).data.facility_level == 2 && HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Farm, 600, "the level up");
            // A coin level-up leaves no unfinished upgrade behind.
            Assert.Equal(0, (int)f["unfinished_flg"]);
            // 300 less the 30-coin price leaves 270.
            Assert.Equal(270, Coins(game));
            game.RunUntil(() => Label(game, "MainMenuManager/userCP") == "270", 300, "the coins shown");
        }
    }

    [Fact]
    public void LevelUpForMoneyTakesItsTimeAndFinishingItNowCostsCoins()
    {
        using (GameHarness game = new GameHarness())
        {
            JsonObject f = game.Server.World.Find("facilities", "id", 5);
            // With no coin price and a required time of 600, the level-up is paid in money and
            // takes time.
            f["charge_point"] = 0;
            f["required_time"] = 600;
            OpenFacility(game, 5, FARM_GUI_STATE.UserHouseDetail);
            game.Tap("UserHouseDetail/btnLevelUp");
            game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.UserHouseLevelUp, 300, "the level-up popup");
            // The price is 10000 in money.
            Assert.Equal("10000", Shown(game, "UserHouseLevelup/lblPriceValue"));
            game.Tap("UserHouseLevelup/btnLevelUp");
            game.RunUntil(() => (int)f["unfinished_flg"] == 1 && House(5) != null && House(5).data.IsUpgrading() && HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Farm, 600, "the upgrade started");
            // 500000 less 10000 leaves 490000. The level stays at 1 while the upgrade runs.
            Assert.Equal("490000", (string)game.Server.World.User["user_status"]["user_money"]);
            Assert.Equal(1, House(5).data.facility_level);
            // A tap on a facility whose upgrade is still running opens the finish popup.
            TapFacility(game, 5);
            // The price's unit is the one the client got at login.
            string price = "10" + DataManager.loginUserInfo.userStatus.point_unit;
            game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.UserFinish && Label(game, "UserFinishPopup/lblPriceValue") == price, 300, "the finish price");
            game.Tap("UserFinishPopup/btnFinish");
            game.RunUntil(() => (int)f["facility_level"] == 2 && House(5).data.facility_level == 2 && !House(5).data.IsUpgrading(), 600, "the upgrade finished");
            // Finishing now costs 10 coins, so 300 goes to 290.
            Assert.Equal(290, Coins(game));
        }
    }

    [Theory]
    [InlineData("unfinished_flg", 1, 0)]   // being built
    [InlineData("reserve_flg", 2, 1)]      // being restored
    public void FinishingABuildOrARestoreNowCostsCoins(string flag, int value, int level)
    {
        using (GameHarness game = new GameHarness())
        {
            JsonObject f = game.Server.World.Find("facilities", "id", 5);
            // With 600 left on the timer and the flag set, the facility is still being built or
            // restored when the game loads it.
            f["time_remain"] = 600;
            f[flag] = value;
            f["facility_level"] = level;
            // A facility in that state opens the finish popup, not the detail popup.
            OpenFacility(game, 5, FARM_GUI_STATE.UserFinish);
            string price = "10" + DataManager.loginUserInfo.userStatus.point_unit;
            game.RunUntil(() => Label(game, "UserFinishPopup/lblPriceValue") == price, 300, "the finish price");
            game.Tap("UserFinishPopup/btnFinish");
            // Finishing clears both flags on the server and leaves no time on the client's copy.
            game.RunUntil(() => (int)f["unfinished_flg"] == 0 && (int)f["reserve_flg"] == 0 && House(5).data.time_remain <= 0 && HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Farm, 600, "the facility finished");
            // After a build or a restore, the facility is at level 1.
            Assert.Equal(1, (int)f["facility_level"]);
            Assert.False(House(5).data.IsBuilding() || House(5).data.IsRestoring());
            // 300 less the 10-coin finish price leaves 290.
            Assert.Equal(290, Coins(game));
        }
    }

    [Fact]
    public void HiringABuilderCostsCoinsAndAddsOne()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.Tap("HomeGUIManager/btnAddBuilder");
            game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.BuyBuilerInfo, 300, "the builders popup");
            // The popup starts with the current count of 2 and shows the pair 2／4.
            Assert.StartsWith("2人", Shown(game, "BuilderInfoPopup/lblBuilderCount"));
            Assert.Contains("（2／4）", Label(game, "BuilderInfoPopup/lblBuilderCount"));
            // A builder costs 50 with the 円 suffix.
            Assert.Equal("50円", Label(game, "BuilderInfoPopup/lblPriceValue"));
            game.Tap("BuilderInfoPopup/btnBuy");
            // The maximum label going to 3 and the popup closing show the hire has landed.
            game.RunUntil(() => Label(game, "HomeGUIManager/lblBuilderMax") == "3" && HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.BuyBuilerInfo, 600, "the builder hired");
            Assert.Equal(3, (int)game.Server.World.Root["builders"]["builder_number"]);
            // 300 less 50 leaves 250.
            Assert.Equal(250, Coins(game));
            Assert.Equal("3", Label(game, "HomeGUIManager/lblBuilderNumber"));
        }
    }

    [Fact]
    public void HiringABuilderWithTooFewCoinsShowsTheServersErrorAndKeepsTheBuilders()
    {
        using (GameHarness game = new GameHarness())
        {
            // 10 coins is below the builder's price of 50.
            SetCoins(game, 10);
            game.LogIn();
            game.Tap("HomeGUIManager/btnAddBuilder");
            game.Tap("BuilderInfoPopup/btnBuy");
            game.RunUntil(() => game.Screen().Contains("コインが足りません。"), 600, "the error box");
            // The refusal leaves the server's builder number, the label and the coins as they
            // were.
            Assert.Equal(2, (int)game.Server.World.Root["builders"]["builder_number"]);
            Assert.Equal("2", Label(game, "HomeGUIManager/lblBuilderMax"));
            Assert.Equal(10, Coins(game));
        }
    }

    static void OpenRecipe(GameHarness game)
    {
        // Facility 7 holds the recipes, reached through its item-compose button.
        OpenFacility(game, 7, FARM_GUI_STATE.UserHouseDetail);
        game.Tap("UserHouseDetail/btnItemCompose");
        game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.ItemComposeList, 300, "the recipes");
        // The first recipe in the list must be the one tapped next.
        Assert.Equal("にんじんケーキ", Shown(game, "itemComposeRecipePrefab(Clone)/recipeName"));
        game.Tap("itemComposeRecipePrefab(Clone)/itemBtn");
        game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.ItemComposeConfirm, 300, "the recipe");
    }

    [Fact]
    public void CookingInTheKitchenUsesTheMaterialsAndTheDishIsCollected()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenRecipe(game);
            // The first material label shows x2(5). Setting item 104 to 1 turns it into x2(1), so
            // the label counts item 104, which holds 5 here.
            Assert.Equal("x2(5)", Shown(game, "ItemComposeConfirmPopup/materialList/amountLbl"));
            game.Tap("ItemComposeConfirmPopup/btnConfirm");
            game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.UserHouseDetail && House(7).IsCooking(), 600, "the cooking");
            Assert.Contains("にんじんケーキ", Shown(game, "UserHouseDetail/cookingTitle"));
            // Cooking uses 2 of item 104, so 5 goes to 3, and 1 of item 102, so 3 goes to 2.
            Assert.Equal(3, (int)game.Server.World.Find("items", "item_id", 104)["amount"]);
            Assert.Equal(2, (int)game.Server.World.Find("items", "item_id", 102)["amount"]);
            // Waits for the dish to be ready before leaving the detail popup.
            game.RunUntil(() => House(7).CanHavestCook(), 600, "the dish cooked");
            game.Tap("UserHouseDetail/btnBack");
            // Once the dish is ready, a tap on the facility collects it as item 103.
            TapFacility(game, 7);
            game.RunUntil(() => game.Server.World.Find("items", "item_id", 103) != null && !House(7).IsCooking(), 600, "the dish collected");
            Assert.Equal(1, (int)game.Server.World.Find("items", "item_id", 103)["amount"]);
        }
    }

    [Fact]
    public void TooFewMaterialsLeaveARecipeThatCannotBeCooked()
    {
        using (GameHarness game = new GameHarness())
        {
            // 1 of item 104 is below the 2 the recipe needs.
            game.Server.World.Find("items", "item_id", 104)["amount"] = 1;
            OpenRecipe(game);
            Assert.Equal("x2(1)", Shown(game, "ItemComposeConfirmPopup/materialList/amountLbl"));
            game.Tap("ItemComposeConfirmPopup/btnConfirm");
            // A refused cook changes no state that could be waited on, so a fixed 60 frames gives
            // it time to act.
            game.Frames(60);
            Assert.Equal(FARM_GUI_STATE.ItemComposeConfirm, HomeGUIManager.Instance.CurrentState);
            // The server holds no cooking for the facility, and item 102 keeps its 3.
            Assert.Empty(game.Server.World.Find("facilities", "id", 7)["cook_data"].AsArray());
            Assert.Equal(3, (int)game.Server.World.Find("items", "item_id", 102)["amount"]);
        }
    }

    [Fact]
    public void ShakingThePhoneHarvestsEveryProducingFacility()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            // Both facilities must have produce ready before the shake.
            game.RunUntil(() => House(3) != null && House(3).CanHavest() && House(4) != null && House(4).CanHavest(), 600, "the farm produce");
            Engine.Shake(30);
            JsonObject carrots = game.Server.World.Find("items", "item_id", 104);
            // Item 104 reaching 10 and the money label reaching 500500 show that facilities 3 and
            // 4 were both harvested by the one shake.
            game.RunUntil(() => (int)carrots["amount"] == 10 && Label(game, "MainMenuManager/userMoney") == "500500", 600, "everything harvested");
            Assert.False(House(3).CanHavest() || House(4).CanHavest());
        }
    }
}
