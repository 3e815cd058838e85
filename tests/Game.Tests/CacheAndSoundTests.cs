// Under every screen: the image cache's order (scene, disk, network) and the sound channels with the options' volumes.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class CacheAndSoundTests
{
    /// <summary>
    /// Starts a CacheImage load and advances up to 300 frames until its callback runs. A failed
    /// load gives null, so callers can assert on the texture alone.
    /// </summary>
    static Texture2D Load(GameHarness game, string url)
    {
        Texture2D texture = null;
        bool done = false;
        ModuleHandler.CacheImage.Load(null, url, (t, ok, message) => { texture = ok ? t : null; done = true; });
        game.RunUntil(() => done, 300, "the image " + url);
        return texture;
    }

    [Fact]
    public void AnImageComesFromTheSceneThenFromDiskAndOnlyFirstFromTheNetwork()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            string url = Define.SERVER_URL + "/images/cache-sample.png";
            Texture2D first = Load(game, url);
            Assert.NotNull(first);
            Assert.True(ModuleHandler.CacheImage.IsCacheURL(url));
            // With the server stopped, getting the very same object back proves the second load
            // came from memory, not the network.
            game.StopServer();
            Assert.Same(first, Load(game, url));
            // Clearing the scene's copies forces the next load to read from disk. It must give a
            // new texture object, yet not null, while the server is still down.
            ModuleHandler.CacheImage.OnChangedScene();
            Texture2D fromDisk = Load(game, url);
            game.StartServer();
            Assert.NotNull(fromDisk);
            Assert.NotSame(first, fromDisk);
        }
    }

    /// <summary>
    /// First throws InvalidOperationException when no AudioSource has that clip, so a missing
    /// channel fails the test at that point.
    /// </summary>
    static AudioSource Channel(string clip)
    {
        return Object.FindObjectsOfType<AudioSource>().First(s => s.clip != null && s.clip.name == clip);
    }

    [Fact]
    public void MusicAndEffectsPlayOnTheirChannelsAndTurningThemOffIsSilence()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            Assert.True(Channel("BGM02_main").isPlaying);
            game.Load("GachaFinal");
            SoundList.playSe(SoundList.Se.SELECT, true);
            AudioSource music = Channel("BGM04_challenge");
            AudioSource effect = Channel("SE12_collect");
            Assert.True(music.isPlaying && music.loop && effect.isPlaying);
            // The music volume is the option value divided by 100, compared to three decimal
            // places. For example, a ValueBGM of 80 would give 0.8.
            Assert.Equal(SaveGameSetting.ValueBGM / 100f, music.volume, 3);
            SaveGameSetting.EnableBGM = false;
            // Changing the flag alone leaves the sources as they are until the dispatch applies
            // it. Turning music off must leave the effect channel audible.
            SaveGameSetting.DispatchChangeSoundSetting();
            Assert.Equal(0f, music.volume);
            Assert.NotEqual(0f, effect.volume);
            SaveGameSetting.EnableSE = false;
            SaveGameSetting.DispatchChangeSoundSetting();
            Assert.Equal(0f, effect.volume);
        }
    }
}
