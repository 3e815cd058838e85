/*
 * Plays a movie with background music and sound effects muted. The constructor saves the current
 * volumes, sets both to zero, broadcasts the change and starts playback; when the movie ends, the
 * caller's callback runs and sound settings are reloaded.
 */
using UnityEngine;

public class PlayMovieWithoutSound
{
    public PlayMovieWithoutSound( MediaPlayerCtrl media, MediaPlayerCtrl.VideoEnd onEnd)
    {
        // The current values are saved before the next line zeroes them.
        SaveGameSetting.RecentValueBGM = SaveGameSetting.ValueBGM;
        SaveGameSetting.RecentValueSE  = SaveGameSetting.ValueSE;
        SaveGameSetting.ValueBGM = SaveGameSetting.ValueSE = 0;
        SaveGameSetting.DispatchChangeSoundSetting();

        // Assignment replaces any end handler already on the player; the caller's callback runs
        // before the settings reload and garbage collection.
        media.OnEnd = new MediaPlayerCtrl.VideoEnd(()=> {
            if (onEnd != null)
            {
                onEnd();
            }
            StopMovie();
            System.GC.Collect();
        });
        media.Play();
    }

    public void StopMovie()
    {
        SaveGameSetting.LoadSoundValue();
    }
}
