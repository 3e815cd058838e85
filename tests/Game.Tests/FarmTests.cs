// The farm: the own farm as it loads, and building a facility from the build menu.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class FarmTests
{
    static string Label(GameHarness game, string name)
    {
        return game.Find(name).GetComponent<UILabel>().text;
    }

    static HouseScript House(int id)
    {
        return Object.FindObjectsOfType<HouseScript>().FirstOrDefault(h => h.data != null && h.data.id == id);
    }

    [Fact]
    public void OwnFarmShowsFacilitiesSquaresHorsesBuildersAndOwner()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            JsonArray facilities = game.Server.World.Arr("facilities");
            game.RunUntil(() => facilities.All(f => House((int)f["id"]) != null), 600, "the facilities");
            foreach (JsonObject f in facilities.OfType<JsonObject>())
            {
                HouseScript house = House((int)f["id"]);
                Assert.Equal(new Vector2((int)f["facility_x"], (int)f["facility_y"]), house.CornerSquare);
                Assert.Equal((string)f["facility_name"], house.data.facility_name);
            }
            Assert.Equal(new[] { new Vector2(5, 5), new Vector2(6, 5), new Vector2(5, 6) }, HomeManager.Instance.openSquares.Select(s => s.CornerSquare));
            game.RunUntil(() => Object.FindObjectsOfType<HorseScript>().Length == game.Server.World.Arr("horses").Count, 300, "the farm horses");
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
        game.Tap("HomePopup/btnSwitch");
        game.Tap("BottomButtonsPopup/btnBuild");
        game.Tap("GroupType(Clone)/btnGroup");
        game.Tap("HouseItem(Clone)");
        game.RunUntil(() => game.Find("ShopHouseDetail/lblName") != null && Label(game, "ShopHouseDetail/lblName") == "ダートコース", 300, "the detail");
    }

    [Fact]
    public void BuildPlacesTheChosenFacilityAndChargesItsPrice()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenDirtCourse(game);
            Assert.Equal("20000", Label(game, "ShopHouseDetail/lblPriceValue"));
            Assert.Contains("（0／3）", Label(game, "ShopHouseDetail/lblBuildCount"));
            game.Tap("ShopHouseDetail/btnBuild");
            game.Tap("ConfirmButtonsPopup/btnRotate");
            game.Tap("ConfirmButtonsPopup/btnConfirm");
            JsonArray facilities = game.Server.World.Arr("facilities");
            game.RunUntil(() => facilities.Count == 6 && HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Farm, 600, "the build");
            JsonObject built = (JsonObject)facilities.Last();
            HouseScript house = House((int)built["id"]);
            Assert.Equal(10, (int)built["facility_type"]);
            Assert.Equal(new Vector2((int)built["facility_x"], (int)built["facility_y"]), house.CornerSquare);
            Assert.Equal(1, (int)built["facility_rotate"]);
            Assert.Equal("480000", (string)game.Server.World.User["user_status"]["user_money"]);
            game.RunUntil(() => Label(game, "MainMenuManager/userMoney") == "480000", 300, "the money shown");
        }
    }

    [Fact]
    public void RefusedBuildTakesThePlacedFacilityAway()
    {
        using (GameHarness game = new GameHarness())
        {
            game.Server.World.User["user_status"]["user_money"] = "1000";
            OpenDirtCourse(game);
            game.Tap("ShopHouseDetail/btnBuild");
            game.Tap("ConfirmButtonsPopup/btnConfirm");
            game.RunUntil(() => game.Screen().Contains("資金が足りません。"), 600, "the error box");
            game.RunUntil(() => HomeManager.Instance.dragObjects.Count == 5, 300, "the placed facility gone");
            Assert.Equal(5, game.Server.World.Arr("facilities").Count);
            Assert.Equal("1000", (string)game.Server.World.User["user_status"]["user_money"]);
        }
    }
}
