// Profile (names, gift code, jockey colours, logout) and friends, opened from the Farm's menu.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class SocialTests
{
    /// <summary>
    /// Throws if no label with that name is found, so callers that may run before the label exists
    /// check Find first.
    /// </summary>
    static string Text(string name)
    {
        return ScreenPrinter.FindComponent<UILabel>(name).text;
    }

    /// <summary>
    /// Waits for the name label to exist and be non-empty, because the panel can appear before its
    /// name is filled in.
    /// </summary>
    static void OpenProfile(GameHarness game)
    {
        game.LogIn();
        MenuTests.OpenMenuItem(game, MenuItemType.profile);
        game.RunUntil(() => game.Find("GeneralProfile/lblName") != null && Text("GeneralProfile/lblName") != "", 300, "the profile");
    }

    /// <summary>
    /// The live server record, read after the client's edits to see what was sent.
    /// </summary>
    static JsonObject Status(GameHarness game)
    {
        return (JsonObject)game.Server.World.User["user_status"];
    }

    [Fact]
    public void ProfileShowsStatusAndRecordAndChangesNames()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenProfile(game);
            Assert.Equal("ミドリ", Text("GeneralProfile/lblName"));
            Assert.Equal("みどり牧場", Text("GeneralProfile/lblFarmName"));
            Assert.Equal("2/30", Text("GeneralProfile/lblFriend"));
            game.RunUntil(() => Text("tab1Object/lblFirsth") == "3", 300, "the race record");

            game.Tap("GeneralProfile/btnEditOwnerName");
            // The edit panel opens with the current owner name already filled in.
            Assert.Equal("ミドリ", ScreenPrinter.FindComponent<UIInput>("panelEditOwnerName/ownerName").value);
            game.Type("panelEditOwnerName/ownerName", "ハヤテ");
            game.Type("panelEditOwnerName/farmName", "はやて");
            game.Tap("panelEditOwnerName/btnOk");
            // Both names are sent with one OK. The farm label shows the farm name with the suffix
            // added, while the server stores it without the suffix.
            game.RunUntil(() => Text("GeneralProfile/lblName") == "ハヤテ", 300, "the new owner name");
            Assert.Equal("はやて牧場", Text("GeneralProfile/lblFarmName"));
            Assert.Equal("はやて", (string)Status(game)["farm_name"]);
            Assert.Equal("ハヤテ", DataManager.loginUserInfo.nickname);

            game.Tap("GeneralProfile/btnEditFamilyName");
            game.Type("panelEditFamilyName/faimyName", "ハヤテ家");
            game.Tap("panelEditFamilyName/btnOk");
            // Only the start of the crown label is compared, since other text can follow the
            // family name.
            game.RunUntil(() => Text("GeneralProfile/lblcrowName").StartsWith("ハヤテ家"), 300, "the new family name");
            Assert.Equal("ハヤテ家", (string)Status(game)["crown_name"]);
        }
    }

    [Fact]
    public void NamesOutsideTheirLengthsAreRefused()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenProfile(game);
            game.Tap("GeneralProfile/btnEditOwnerName");
            // An empty name and a nine-character name both get the same length message. Eight
            // characters are accepted for the owner name, so the refusal that follows comes from
            // the nine-character farm name, and the server's nickname is unchanged.
            foreach (string name in new[] { "", "123456789" })
            {
                game.Type("panelEditOwnerName/ownerName", name);
                game.Tap("panelEditOwnerName/btnOk");
                game.RunUntil(() => game.Screen().Contains(TextDefine.MESSAGE_MAX_TEXT_1), 300, "the length message");
                game.Tap("MessageBoxCommon/buttonYes");
            }
            game.Type("panelEditOwnerName/ownerName", "12345678");
            game.Type("panelEditOwnerName/farmName", "123456789");
            game.Tap("panelEditOwnerName/btnOk");
            game.RunUntil(() => game.Screen().Contains(TextDefine.MESSAGE_MAX_TEXT_1), 300, "the length message");
            Assert.Equal("ミドリ", (string)game.Server.World.User["nickname"]);

            game.Tap("MessageBoxCommon/buttonYes");
            game.Tap("GeneralProfile/btnEditFamilyName");
            // Opens the position list and, after 45 frames, taps the second entry's button. The
            // label then shows the before-position text.
            game.Tap("panelEditFamilyName/btnPosition");
            game.Frames(45);
            UICamera.Tap(game.Find("panelEditFamilyName/uigname").transform.GetChild(1).Find("btnSelected").gameObject);
            Assert.Equal(TextDefine.TEXT_BEFORE_POSITION, Text("panelEditFamilyName/lblSelect"));
            // With that position chosen, a one-character family name is refused with
            // MESSAGE_MAX_TEXT_2 with 8 replaced by 6. The server's crown_name keeps its old
            // value.
            game.Type("panelEditFamilyName/faimyName", "家");
            game.Tap("panelEditFamilyName/btnOk");
            game.RunUntil(() => game.Screen().Contains(TextDefine.MESSAGE_MAX_TEXT_2.Replace("8", "6")), 300, "the family name length message");
            Assert.Equal("ミドリ", (string)Status(game)["crown_name"]);
        }
    }

    [Fact]
    public void GiftCodeIsReceivedOnceThenRefused()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenProfile(game);
            // Counting presents beforehand lets the test check that exactly one was added by the
            // first send and none by the second.
            int presents = game.Server.World.Arr("presents").Count;
            game.Type("GeneralProfile/itGiftCode", "SPRING2024");
            game.Tap("GeneralProfile/btnSendGiftCode");
            game.RunUntil(() => game.Screen().Contains(TextDefine.MESSAGE_SEND_GIF_CODE), 300, "the received message");
            Assert.Equal(presents + 1, game.Server.World.Arr("presents").Count);
            // The server marks the code as used, which is why the same code is refused next.
            Assert.True((bool)game.Server.World.Find("gift_codes", "code", "SPRING2024")["used"]);

            game.Tap("MessageBoxCommon/buttonYes");
            // Send is tapped again without typing, so the same code in the input goes to the
            // server a second time.
            game.Tap("GeneralProfile/btnSendGiftCode");
            game.RunUntil(() => game.Screen().Contains("このコードは使えません。"), 300, "the server's refusal");
            Assert.Equal(presents + 1, game.Server.World.Arr("presents").Count);
        }
    }

    [Fact]
    public void JockeyColourIsChosenAndSaved()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenProfile(game);
            game.Tap("GeneralProfile/btnChangeJockey");
            game.Tap("panelChangeJockeyColor/btnShowBGCoth");
            game.RunUntil(() => game.Find("tableColor/ColorItem") != null, 300, "the colours");
            // Tapping the shown colour item selects background colour 1 and paints the jockey's
            // second material with BASE_COLORS[1].
            game.Tap("tableColor/ColorItem/SelectedColor");
            Assert.Equal(1, PanelChangeJockeyColor.Instance.BgColor);
            Assert.Equal(Define.BASE_COLORS[1], game.Find<PanelChangeJockeyColor>().Jockey.materials[1].GetColor("_Color"));
            // For the pattern list and then the arm list, the row at child index 2 is tapped. The
            // server then stores 3 for both, so here child index 2 gives the value 3.
            foreach (string list in new[] { "btnShowPattern", "btnShowHand" })
            {
                game.Tap("panelChangeJockeyColor/" + list);
                // One frame lets the newly opened list build its rows before uiTable is read.
                game.Frames(1);
                UICamera.Tap(game.Find("uiTable").transform.GetChild(2).Find("selectPattern").gameObject);
            }
            game.Tap("panelChangeJockeyColor/btnOk");
            game.RunUntil(() => game.Find("GeneralProfile/panelChangeJockeyColor") == null, 300, "the colour panel closed");
            Assert.Equal(1, (int)Status(game)["jockey_bgcolor"]);
            Assert.Equal(3, (int)Status(game)["jockey_pattern"]);
            Assert.Equal(3, (int)Status(game)["jockey_arm_pattern"]);
        }
    }

    [Fact]
    public void LogoutReturnsToLogin()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenProfile(game);
            game.Tap("GeneralProfile/btnLogout");
            game.Scene("Login");
            // Logging out also puts the tutorial state back to START.
            Assert.Equal(TutorialPharse.START, TutorialControl.currentState);
        }
    }

    [Fact]
    public void FriendsAreListedAcceptedInvitedCancelledRemovedAndVisited()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            MenuTests.OpenMenuItem(game, MenuItemType.friend);
            game.RunUntil(() => game.Find("friendListpanel/grid/FriendItemPrefab(Clone)") != null, 300, "the friend list");
            // Names come from the userName labels under the panel's grid, in walk order.
            Assert.Equal(new[] { "アオイ", "カケル" }, Names("friendListpanel"));
            game.Tap("FriendListPanel(Clone)/btnCode");
            Assert.Equal("AB12CD", Text("codePanel/userCodeLabel"));

            game.Tap("FriendListPanel(Clone)/btnReceived");
            // Accepting the first received request makes user 4 a friend on the server.
            game.Tap("receivedPanel/grid/FriendItemPrefab(Clone)/btnPermitFriendRequest");
            game.RunUntil(() => Relation(game, 4) == "friend", 300, "the accepted request");

            game.Tap("FriendListPanel(Clone)/btnSearch");
            game.Type("searchPanel/inputText", "ミナト");
            game.Tap("searchPanel/searchButton");
            game.RunUntil(() => Names("searchPanel").SequenceEqual(new[] { "ミナト" }), 300, "the found user");
            game.Tap("searchPanel/grid/FriendItemPrefab(Clone)/btnRequestFriend");
            // Requesting the searched user sets user 6's relation to request_out.
            game.RunUntil(() => Relation(game, 6) == "request_out", 300, "the sent request");

            game.Tap("FriendListPanel(Clone)/btnSent");
            game.RunUntil(() => Names("sentPanel").Contains("ハルカ"), 300, "the sent list");
            // Cancelling the first request in the sent list sets user 5 back to none.
            game.Tap("sentPanel/grid/FriendItemPrefab(Clone)/btnCancelFriend");
            game.RunUntil(() => Relation(game, 5) == "none", 300, "the cancelled request");

            game.Tap("FriendListPanel(Clone)/btnFriendList");
            // Removing the first friend sets user 2 to none. The friend accepted earlier now shows
            // at the end of the list.
            game.Tap("friendListpanel/grid/FriendItemPrefab(Clone)/btnRemoveFriend");
            game.RunUntil(() => Relation(game, 2) == "none", 300, "the removed friend");
            game.RunUntil(() => Names("friendListpanel").SequenceEqual(new[] { "カケル", "ソラ" }), 300, "the list without the removed friend");

            // Visiting the first remaining friend's farm selects friend 3. The houses shown must
            // be that friend's facilities 301 to 303, not the player's own.
            game.Tap("friendListpanel/grid/FriendItemPrefab(Clone)/btnViewFarmFriend");
            game.RunUntil(() => HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.ViewFarmFriend, 600, "the friend's farm");
            Assert.Equal(3, DataManager.friendSelected.friend_id);
            game.RunUntil(() => Object.FindObjectsOfType<HouseScript>().Select(h => h.data?.id).OrderBy(id => id).SequenceEqual(new int?[] { 301, 302, 303 }), 300, "the friend's own facilities");
        }
    }

    [Fact]
    public void ClosingTheFriendsOpenedFromTheMenuShowsTheMenuAgain()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            MenuTests.OpenMenuItem(game, MenuItemType.friend);
            game.Tap("FriendListPanel(Clone)/btnBack");
            // Back from a friends list that was opened from the menu shows the menu layout again.
            game.RunUntil(() => game.Find("menuList/layoutView") != null, 300, "the menu again");
        }
    }

    [Fact]
    public void FriendSearchRefusesLongNamesAndReportsNoOne()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            MenuTests.OpenMenuItem(game, MenuItemType.friend);
            game.Tap("FriendListPanel(Clone)/btnSearch");
            game.Type("searchPanel/inputText", "123456789");
            game.Tap("searchPanel/searchButton");
            // Nine characters are refused at once: the error label is checked with no wait.
            Assert.Equal(TextDefine.ERROR_TEXT_TOO_LONG, Text("searchPanel/errorCode"));
            game.Type("searchPanel/inputText", "ダレモイナイ");
            game.Tap("searchPanel/searchButton");
            // A name with no match shows notFoundFriend, and no grid is built.
            game.RunUntil(() => game.Find("searchPanel/notFoundFriend") != null, 300, "the not-found notice");
            Assert.Null(game.Find("searchPanel/grid"));
        }
    }

    /// <summary>
    /// Returns an empty array when the panel has no grid. Waits on Names then just keep polling and
    /// do not throw.
    /// </summary>
    static string[] Names(string panel)
    {
        GameObject grid = ScreenPrinter.Find(panel + "/grid");
        return grid == null ? new string[0] : ScreenPrinter.Walk(grid.transform).Where(t => t.name == "userName").Select(t => t.GetComponent<UILabel>().text).ToArray();
    }

    /// <summary>
    /// Reads the relation string kept for that user on the server, such as friend, request_out or
    /// none.
    /// </summary>
    static string Relation(GameHarness game, int userId)
    {
        return (string)game.Server.World.Find("friends", "user_id", userId)["relation"];
    }
}
