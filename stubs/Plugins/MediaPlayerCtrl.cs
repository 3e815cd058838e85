// Replaces MediaPlayerCtrl (movie player): keeps the file it loads, becomes READY on the next frame, and plays the clip to its end over the next frames.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR
    }

    public delegate void VideoEnd();
    public delegate void VideoReady();

    // Placeholder clip length: no movie is decoded here.
    private const int CLIP_MS = 1000;

    public string m_strFileName;
    public VideoEnd OnEnd;
    public VideoReady OnReady;

    private MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    private float position;

    public void Load(string strFileName)
    {
        m_strFileName = strFileName;
        state = MEDIAPLAYER_STATE.NOT_READY;
        position = 0f;
        Engine.Post(() =>
        {
            if (state == MEDIAPLAYER_STATE.NOT_READY && m_strFileName == strFileName)
            {
                // Nothing here ever sets ERROR, so any file name becomes READY, including one for
                // a file that does not exist. The real player reports ERROR when a file cannot be
                // opened.
                state = MEDIAPLAYER_STATE.READY;
                if (OnReady != null)
                {
                    OnReady();
                }
            }
        });
    }

    public void UnLoad()
    {
        state = MEDIAPLAYER_STATE.NOT_READY;
        position = 0f;
    }

    public void Play()
    {
        if (state != MEDIAPLAYER_STATE.NOT_READY && state != MEDIAPLAYER_STATE.ERROR)
        {
            if (state == MEDIAPLAYER_STATE.END || state == MEDIAPLAYER_STATE.STOPPED)
            {
                position = 0f;
            }
            state = MEDIAPLAYER_STATE.PLAYING;
        }
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING)
        {
            state = MEDIAPLAYER_STATE.PAUSED;
        }
    }

    public void Stop()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING || state == MEDIAPLAYER_STATE.PAUSED)
        {
            state = MEDIAPLAYER_STATE.STOPPED;
            position = 0f;
        }
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return state;
    }

    public int GetSeekPosition()
    {
        return (int)position;
    }

    public int GetDuration()
    {
        return CLIP_MS;
    }

    public float GetCurrentSeekPercent()
    {
        // Jumps straight from 0 to 1 once loaded, with nothing in between. The real player reports
        // buffering progress as it goes.
        return state == MEDIAPLAYER_STATE.NOT_READY ? 0f : 1f;
    }

    void Update()
    {
        if (state != MEDIAPLAYER_STATE.PLAYING)
        {
            return;
        }
        position += Time.deltaTime * 1000f;
        if (position >= CLIP_MS)
        {
            position = CLIP_MS;
            state = MEDIAPLAYER_STATE.END;
            if (OnEnd != null)
            {
                OnEnd();
            }
        }
    }
}
