// The tutorial: a new device from the start through its highlighted first gacha, the first mating, the stable's first training and next turn to the farm's naming panel that ends it with the login bonus.
using UnityEngine;
using Xunit;

[Collection("game")]
public class TutorialTests
{
    /// <summary>
    /// Returns the text of the simple message box's content label, or null while that box is not on
    /// screen, so a RunUntil polling it just keeps waiting.
    /// </summary>
    static string Box()
    {
        UILabel text = ScreenPrinter.FindComponent<UILabel>("MessageBoxCommon/messageBoxSimple/textContent");
        return text == null ? null : text.text;
    }

    // Today's stamp shows in steps (the popup's button moves on) until the panel's next button closes it.
    internal static void CloseLoginStamp(GameHarness game)
    {
        game.RunUntil(() => game.Find<LoginStampPanelManager>() != null, 600, "the login stamp panel");
        // Taps popupBtn at most ten times, stopping as soon as nextBtn exists; if nextBtn never
        // shows, the tap below is still tried.
        for (int i = 0; i < 10 && game.Find("LoginStampPanelManager/nextBtn") == null; i++)
        {
            game.Tap("LoginStampPanelManager/popupBtn");
        }
        game.Tap("LoginStampPanelManager/nextBtn");
        // Waiting until the panel is gone keeps later finds and taps from landing on it.
        game.RunUntil(() => game.Find<LoginStampPanelManager>() == null, 300, "the stamp panel closed");
    }

    // The account stands at the tutorial's last step: the Farm, the guide's line, then the naming panel.
    static void ReachNamingPanel(GameHarness game)
    {
        // Setting client_tutorial_level on the server's user before LogIn makes the client start
        // at the FINISH phase, which the assert below checks.
        game.Server.World.User["client_tutorial_level"] = "FINISH";
        game.LogIn();
        Assert.Equal(TutorialPharse.FINISH, TutorialControl.currentState);
        CloseLoginStamp(game);
        // The naming panel is not open yet; it appears only after the guide's popup is tapped.
        Assert.Null(game.Find("changeNamePanel"));
        game.Tap("PopupSelif(Clone)");
        game.RunUntil(() => game.Find("changeNamePanel") != null, 300, "the naming panel");
    }

    // A new device starts the tutorial: the first gacha with its draw button highlighted.
    static void StartNewDevice(GameHarness game)
    {
        game.PressStart();
        game.Tap("PopupAgreement/agreeButton", 600);
        game.Scene("GachaFinal", 6000);
        Highlighted(game, "onceGachaBtn");
    }

    // The guide's box holds this button (and TutorialButton locks the others).
    static void Highlighted(GameHarness game, string button)
    {
        // Both conditions are polled together, with 600 as the limit; the ?. makes a button that
        // does not exist yet count as not highlighted instead of throwing.
        game.RunUntil(() => TutorialButton.isShowing && game.Find(button)?.transform.parent.name == "TutorialBox(Clone)", 600, "the highlighted " + button);
    }

    // The highlighted button, tapped.
    static void Next(GameHarness game, string button)
    {
        Highlighted(game, button);
        game.Tap(button);
    }

    /// <summary>
    /// Runs one device through the whole tutorial, then starts it a second time with the same data
    /// and server world to check that the tutorial does not come back.
    /// </summary>
    [Fact]
    public void ANewDeviceGoesThroughTheTutorialToTheFarmAndItsName()
    {
        string folder;
        GameServer.World world;
        using (GameHarness game = new GameHarness())
        {
            StartNewDevice(game);
            Assert.Equal(TutorialPharse.HORSE_GACHA, TutorialControl.currentState);
            Assert.False(string.IsNullOrEmpty(DataManager.loginUserInfo.token));
            Assert.Equal((string)game.Server.World.User["nickname"], DataManager.loginUserInfo.nickname);
            // The server's horse count before the draw is the baseline: the gacha adds one horse
            // and the mating adds another, so the later asserts expect horses + 1 and then horses
            // + 2.
            int horses = game.Server.World.Arr("horses").Count;
            game.Tap("onceGachaBtn");
            Next(game, "yesButton");
            game.RunUntil(() => game.Find("GachaAnimation_Racehorse") != null, 600, "the draw animation");
            game.Frames(60);
            // After 60 frames of the draw animation, a tap raised at the screen origin moves past
            // it to the gacha's next highlighted button.
            FingerGestures.RaiseTap(Vector2.zero, true);
            Highlighted(game, "btnShowGachaTop2");
            Assert.Equal(horses + 1, game.Server.World.Arr("horses").Count);
            // The server's user_status tutorial level is compared as an int against the enum
            // value.
            Assert.Equal((int)TutorialLevel.HORSE_GACHA_FINISH, (int)game.Server.World.User["user_status"]["tutorial_level"]);

            game.Tap("btnShowGachaTop2");
            game.Scene("ListCarryHorse");
            Highlighted(game, "btMate");
            Assert.Equal(TutorialPharse.HORSE_BREED, TutorialControl.currentState);
            // The horse from the tutorial gacha is selected, and the same name is expected in the
            // female parent list on the mating screen.
            Assert.Equal("ミドリノハナ", DataManager.selectedHorse.name);
            game.Tap("btMate");
            game.Scene("Mating_New");
            Highlighted(game, "btnbgDefaultM");
            Assert.Equal((int)TutorialLevel.HORSE_MATING, (int)game.Server.World.User["user_status"]["tutorial_level"]);
            Assert.Equal("ミドリノハナ", game.Find("parentListHorseFemale/HorseItem/horseName").GetComponent<UILabel>().text);

            game.Tap("btnbgDefaultM");
            // The stallion button is found through TutorialButton by its ButtonID, not by a path,
            // so it is waited on, given 45 frames and tapped through UICamera using that instance.
            game.RunUntil(() => TutorialButton.Instance(ButtonID.HORSE_LIST_CHOOSE_HORSE)?.transform.parent.name == "TutorialBox(Clone)", 600, "the highlighted stallion");
            game.Frames(45);
            UICamera.Tap(TutorialButton.Instance(ButtonID.HORSE_LIST_CHOOSE_HORSE).gameObject);
            Next(game, "btnRequestMating");
            // The confirmation box must show the tutorial's own mating request text.
            Assert.Equal(TextDefine.MESSAGE_REQUEST_MATING_TUTORIAL, game.Find("messageBoxYesNo/textContent").GetComponent<UILabel>().text);
            game.Tap("messageBoxYesNo/buttonYes");
            // The foal's birth is marked by the guide popup's text area, with a longer limit of
            // 900.
            game.RunUntil(() => game.Find("PopupSelif(Clone)/textArea") != null, 900, "the foal's birth");
            Assert.Equal(horses + 2, game.Server.World.Arr("horses").Count);
            // The newborn horse fills the male parent slot under the expected name.
            Assert.Equal("ミドリノオウ", game.Find("parentListHorseMale/HorseItem/horseName").GetComponent<UILabel>().text);
            Assert.Equal(TutorialPharse.HORSE_ENTER_STABLE, TutorialControl.currentState);
            game.Tap("PopupSelif(Clone)");

            // the born foal's close button leads to the stables: the first training, then the next turn
            game.Tap("CloseMatingButton");
            game.Scene("Stables");
            Next(game, "trainingBtn");
            Assert.Equal(TutorialPharse.REQUIRE_TRAINING_FIRST, TutorialControl.currentState);
            Next(game, "TrainingButton");
            game.Scene("TrainingAnimation");
            game.Scene("Stables");
            // The remember box's OK button is tapped with a limit of 1200, and it leads to the
            // Farm.
            game.Tap("MessageBoxRemember/btnOk", 1200);
            game.Scene("Farm");
            Assert.Equal(TutorialPharse.FINISH, TutorialControl.currentState);

            // the guide asks for a name; the name ends the tutorial and the login bonus shows
            game.Tap("PopupSelif(Clone)");
            // The server still holds FINISH here; COMPLETE is written only after the name is
            // accepted and the guide's last popup is tapped.
            Assert.Equal("FINISH", (string)game.Server.World.User["client_tutorial_level"]);
            game.Type("txtUserName", "ハヤテ");
            game.Tap("btnChangeName");
            game.RunUntil(() => game.Find("changeNamePanel") == null, 300, "the naming panel closed");
            Assert.Equal("ハヤテ", (string)game.Server.World.User["nickname"]);
            game.RunUntil(() => game.Find("MainMenuManager/userName").GetComponent<UILabel>().text == "ハヤテ", 300, "the name on the farm");
            Assert.Equal(TutorialPharse.COMPLETE, TutorialControl.currentState);
            game.Tap("PopupSelif(Clone)");
            game.RunUntil(() => game.Find<LoginStampPanelManager>() != null, 600, "the login bonus stamps");
            Assert.Equal("COMPLETE", (string)game.Server.World.User["client_tutorial_level"]);
            // The data folder, the server world and KeepData = true are kept so that the second
            // harness reuses this device's data and account.
            folder = game.DataFolder;
            world = game.Server.World;
            game.KeepData = true;
        }
        // the same device starts again: the Farm, no tutorial
        using (GameHarness game = new GameHarness("Splash", folder))
        {
            // Setting the world again makes the restarted game's server answer with the account
            // that the first run left behind.
            game.Server.World = world;
            // The stored device_id matches this device, so LogIn reaches the same account.
            Assert.Equal((string)world.User["device_id"], SystemInfo.deviceUniqueIdentifier);
            game.LogIn();
            Assert.Equal(TutorialPharse.COMPLETE, TutorialControl.currentState);
            CloseLoginStamp(game);
            // Waiting 300 frames gives any tutorial popup or naming panel time to appear before
            // their absence is asserted.
            game.Frames(300);
            Assert.Null(game.Find("PopupSelif(Clone)"));
            Assert.Null(game.Find("changeNamePanel"));
            Assert.Equal("ハヤテ", game.Find("MainMenuManager/userName").GetComponent<UILabel>().text);
        }
    }

    /// <summary>
    /// An empty name at the naming panel must bring up the refusal box and leave both the account
    /// and the tutorial phase unchanged.
    /// </summary>
    [Fact]
    public void AnEmptyNameIsRefusedWithoutARequest()
    {
        using (GameHarness game = new GameHarness())
        {
            ReachNamingPanel(game);
            string before = (string)game.Server.World.User["nickname"];
            game.Type("txtUserName", "");
            game.Tap("btnChangeName");
            // The refusal is detected by the simple message box's text matching
            // USER_NAME_NOT_BE_NULL.
            game.RunUntil(() => Box() == TextDefine.USER_NAME_NOT_BE_NULL, 300, "the refusal box");
            // After 60 more frames, the panel is still open, the server nickname equals the value
            // read before the attempt, and the phase is still FINISH.
            game.Frames(60);
            Assert.NotNull(game.Find("changeNamePanel"));
            Assert.Equal(before, (string)game.Server.World.User["nickname"]);
            Assert.Equal(TutorialPharse.FINISH, TutorialControl.currentState);
        }
    }
}
