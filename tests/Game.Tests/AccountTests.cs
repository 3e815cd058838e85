// Account link and restore from the profile: an email link, a restore by email or by the owner's name, and a refused restore.
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection never run in parallel. These need that because they share static
/// state such as CacheUserData.Instance, Application.loadedLevelName and the GAME_RELEASE
/// environment variable.
/// </summary>
[Collection("game")]
public class AccountTests
{
    /// <summary>
    /// Gives the text of the simple message box's content label, or null while no such box is on
    /// screen. The refusal checks poll it through RunUntil.
    /// </summary>
    static string Box()
    {
        UILabel text = ScreenPrinter.FindComponent<UILabel>("MessageBoxCommon/messageBoxSimple/textContent");
        return text == null ? null : text.text;
    }

    /// <summary>
    /// Logs in, opens the profile from the menu and waits up to 600 frames for the owner name ミドリ,
    /// the same name the restore by name types later. The profile's buttons therefore exist before
    /// a test taps them.
    /// </summary>
    static void OpenProfile(GameHarness game)
    {
        game.LogIn();
        MenuTests.OpenMenuItem(game, MenuItemType.profile);
        game.RunUntil(() => ScreenPrinter.FindComponent<UILabel>("GeneralProfile/lblName")?.text == "ミドリ", 600, "the profile");
    }

    // The restore went through: the server's new token is kept and the game starts again from Login.
    static void AssertRestored(GameHarness game, string before)
    {
        game.Scene("Login", 600);
        // The local token must equal the one the server now holds for the user and differ from the
        // token read before the restore. Together these show a fresh token was issued and stored.
        Assert.Equal((string)game.Server.World.User["token"], CacheUserData.Instance.LocalToken);
        Assert.NotEqual(before, CacheUserData.Instance.LocalToken);
        Assert.True(CacheUserData.Instance.IsLinkAccount);
    }

    /// <summary>
    /// One harness runs all three steps in order. The link sets the email and password that the
    /// email restore then sends, and each restore is checked against the token read just before it.
    /// </summary>
    [Fact]
    public void EmailLinkThenRestoreByEmailAndByNameStartAgainFromLogin()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenProfile(game);
            game.Tap("GeneralProfile/btnLinkAccount");
            game.Type("ProfileLinkAccount/txtEmail", "midori@example.jp");
            game.Type("ProfileLinkAccount/txtPassword", "kaze123");
            game.Tap("ProfileLinkAccount/btnLinkEmail");
            // Linking returns the game to the Login scene. After that, the server's user must hold
            // exactly the typed email and password.
            game.Scene("Login", 600);
            Assert.Equal("midori@example.jp", (string)game.Server.World.User["usermail"]);
            Assert.Equal("kaze123", (string)game.Server.World.User["password"]);
            Assert.True(CacheUserData.Instance.IsLinkAccount);

            OpenProfile(game);
            string before = CacheUserData.Instance.LocalToken;
            game.Tap("GeneralProfile/btnRestoreAccount");
            game.Type("ProfileRestoreAccount/txtEmail", "midori@example.jp");
            game.Type("ProfileRestoreAccount/txtPassword", "kaze123");
            game.Tap("ProfileRestoreAccount/btnRestoreEmail");
            AssertRestored(game, before);

            OpenProfile(game);
            before = CacheUserData.Instance.LocalToken;
            game.Tap("GeneralProfile/btnRestoreAccount");
            game.Tap("ProfileRestoreAccount/btnRestoreDevice");
            // The device restore shows the device ID with its last four characters replaced by
            // asterisks. For example, an ID of ABCD12345678 would show as ABCD1234****.
            Assert.Equal(Define.DEVICE_ID.Substring(0, Define.DEVICE_ID.Length - 4) + "****", game.Find<ProfileLinkDevice>().txtDeviceID.value);
            game.Type("ProfileLinkDevice/txtUserName", "ミドリ");
            game.Tap("ProfileLinkDevice/btnRestoreDevice");
            AssertRestored(game, before);
            game.LogIn();
        }
    }

    [Fact]
    public void AWrongPasswordOrAnUnknownNameShowsTheServersRefusal()
    {
        using (GameHarness game = new GameHarness())
        {
            // Only the password is wrong in this case: the server's user already has this email
            // with password kaze123, while kaze999 is typed.
            game.Server.World.User["usermail"] = "midori@example.jp";
            game.Server.World.User["password"] = "kaze123";
            OpenProfile(game);
            string token = CacheUserData.Instance.LocalToken;
            game.Tap("GeneralProfile/btnRestoreAccount");
            game.Type("ProfileRestoreAccount/txtEmail", "midori@example.jp");
            game.Type("ProfileRestoreAccount/txtPassword", "kaze999");
            game.Tap("ProfileRestoreAccount/btnRestoreEmail");
            // Waits up to 300 frames for the refusal text. Dismissing it must leave the restore
            // form open for another try.
            game.RunUntil(() => Box() == "アカウントが見つかりません。", 300, "the refusal box");
            game.Tap("MessageBoxCommon/buttonYes");
            Assert.NotNull(game.Find("ProfileRestoreAccount/btnRestoreEmail"));

            game.Tap("ProfileRestoreAccount/btnRestoreDevice");
            // The name ダレカ is not the owner's ミドリ, so the name restore is refused in the same way.
            game.Type("ProfileLinkDevice/txtUserName", "ダレカ");
            game.Tap("ProfileLinkDevice/btnRestoreDevice");
            game.RunUntil(() => Box() == "アカウントが見つかりません。", 300, "the refusal box");
            // After sixty more frames, the scene must be unchanged and the token must match both
            // locally and on the server. This shows a refused restore leaves the session as it
            // was.
            game.Frames(60);
            Assert.Equal("Farm", Application.loadedLevelName);
            Assert.Equal(token, CacheUserData.Instance.LocalToken);
            Assert.Equal(token, (string)game.Server.World.User["token"]);
        }
    }

    [Fact]
    public void DecliningTheDevicesAccountInAReleaseBuildBringsBackTheStartButtonsWithoutTheGuestOne()
    {
        using (GameHarness game = new GameHarness())
        {
            // The variable is set before the start flow runs and cleared in finally. A failing
            // assertion therefore cannot leave release mode on for the next test in the
            // collection.
            System.Environment.SetEnvironmentVariable("GAME_RELEASE", "1");
            try
            {
                // Giving the server's user this device's identifier lets the start flow offer an
                // existing account for the device, which the two No taps then decline.
                game.Server.World.User["device_id"] = SystemInfo.deviceUniqueIdentifier;
                game.PressStart();
                game.Tap("PopupAgreement/agreeButton", 600);
                game.Tap("messageBoxYesNo/buttonNo", 600);
                game.Frames(30);
                game.Tap("messageBoxYesNo/buttonNo");
                game.RunUntil(() => game.Find("btnStart") != null, 300, "the start buttons");
                // With GAME_RELEASE set, the start screen comes back without a guest button.
                Assert.Null(game.Find("btnGuest"));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("GAME_RELEASE", null);
            }
        }
    }
}
