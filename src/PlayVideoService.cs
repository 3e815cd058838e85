using System;
using UnityEngine;

/// <summary>
/// Plays a full-screen movie through MediaPlayerFactory and raises onFinishVideo once, when the
/// movie ends or is skipped (a player that never gets ready is skipped by its timeout).
/// </summary>
public class PlayVideoService : FENVELIX.Singleton<PlayVideoService>
{
    public event Action onFinishVideo;

    private MediaPlayerWrapper player;

    public void PlayVideo(string url, bool isAutoDestroy, bool isUseShowTween, bool isWait)
    {
        player = MediaPlayerFactory.Create(gameObject, url);
        player.isAutoDestroy = isAutoDestroy;
        player.isUseShowTween = isUseShowTween;
        player.IsWait = isWait;
        player.isAutoPlay = true;
        player.onEnd += FinishVideo;
        player.onSkip += FinishVideo;
        player.Load();
    }

    private void FinishVideo()
    {
        player.onEnd -= FinishVideo;
        player.onSkip -= FinishVideo;
        player = null;
        if (onFinishVideo != null)
        {
            onFinishVideo();
        }
    }
}
