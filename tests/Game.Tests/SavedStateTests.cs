// Saved state: what the settings and the user cache keep survives a restart; clearing the cache removes it and goes back to Splash.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The first harness sets KeepData so its data folder survives disposal, and the second harness
/// starts at Splash over that same folder. The folder and token variables carry values from the
/// first block into the second.
/// </summary>
[Collection("game")]
public class SavedStateTests
{
    [Fact]
    public void SettingsAndTheAccountSurviveARestartUntilTheCacheIsCleared()
    {
        string folder, token;
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            SaveGameSetting.EnableBGM = false;
            token = CacheUserData.Instance.LocalToken;
            folder = game.DataFolder;
            game.KeepData = true;
        }
        using (GameHarness game = new GameHarness("Splash", folder))
        {
            game.Scene("Login");
            Assert.False(SaveGameSetting.EnableBGM);
            Assert.Equal(token, CacheUserData.Instance.LocalToken);
            Assert.NotEmpty(Directory.GetFiles(Utils.CachePath));
            // Clearing the cache first asks for confirmation, then goes back to Splash. The checks
            // wait until ClearCacheHandler.Deleting turns false, so files still being deleted are
            // not counted.
            game.Tap("btnClearCache");
            game.Tap("messageBoxYesNo/buttonYes");
            game.Scene("Splash");
            game.RunUntil(() => !ClearCacheHandler.Deleting, 300, "the cache deleted");
            // BGM being back on shows that the saved settings went away together with the cache.
            Assert.True(SaveGameSetting.EnableBGM);
            // The cached-info file is left out of the emptiness check, so it may still be present
            // after the clear.
            Assert.Empty(Directory.GetFiles(Utils.CachePath).Where(f => !f.EndsWith(Define.CACHED_INFO_FILE_NAME)));
        }
    }

    [Fact]
    public void ADrawCutShortByACrashIsShownAgainAtTheNextStart()
    {
        string folder, won;
        // The first harness is disposed while the draw animation is still playing. The session
        // ends before the result is shown, as it would in a crash, and the name of the horse won
        // is kept for comparison.
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            game.Load("GachaFinal");
            game.Tap("onceGachaBtn");
            game.Tap("yesButton");
            game.RunUntil(() => game.Find("GachaAnimation_Racehorse") != null, 600, "the draw animation");
            won = GachaManagerNew.Instance.GetListHorseResult.Single().name;
            folder = game.DataFolder;
            game.KeepData = true;
        }
        using (GameHarness game = new GameHarness("Splash", folder))
        {
            game.LogIn("GachaFinal");
            // Logging in straight to GachaFinal starts restoring the saved draw. The restored
            // result must name the same single horse.
            Assert.True(CacheResponseData.Instance.isRestoring);
            game.RunUntil(() => !CacheResponseData.Instance.isRestoring, 600, "the restored draw");
            Assert.Equal(won, GachaManagerNew.Instance.GetListHorseResult.Single().name);
        }
    }
}
