/*
 * Drives one movie player each frame and raises lifecycle events around it. Awake caches the
 * MediaPlayer component, which every other member uses. Update runs three checks in a fixed order:
 * a load timeout that can skip the movie, a deferred auto-play, and end-of-movie handling. All
 * removal goes through Delete, which either destroys at once or first plays a one-second collapse
 * tween. The frame timer currentTime is the only state carried between frames apart from the
 * flags.
 */
using System;
using UnityEngine;
using System.Collections;

public class MediaPlayerWrapper : MonoBehaviour
{

    private MediaPlayer mediaPlayerCtrl;
    public Action onDestroy;

    public event Action onPlayStart;
    public event Action onSkip;
    public event Action onStop;
    public event Action onPause;
    public event Action onTimeUp;
    public event Action onEnd;

    private bool _isUseShowTween;

    private bool _isAutoDestroy;

    private Vector3 _textureScale;

    /// <summary>
    /// Seconds the player may stay NOT_READY before a timeout fires; 30 unless WaitTime is set.
    /// </summary>
    private float waitTime = 30.0f;

    private bool isWait;
    private bool isTimeOutSkip = true;
    private bool _isAutoPlay = false;
    /// <summary>
    /// Grows by Time.deltaTime every frame in TimeOut and returns to 0 only when IsTimeOut fires.
    /// </summary>
    private float currentTime = 0;
    /// <summary>
    /// Set once end handling has begun, so onEnd and Delete run only once even while the close
    /// tween keeps the object alive.
    /// </summary>
    private bool _isEnd;

    public float WaitTime
    {
        set { waitTime = value; }
    }

    public bool isUseShowTween
    {
        get
        {
            return _isUseShowTween;
        }
        set
        {
            _isUseShowTween = value;
        }
    }

    public bool isAutoDestroy
    {
        get
        {
            return _isAutoDestroy;
        }
        set
        {
            _isAutoDestroy = value;
        }
    }

    public Vector3 Scale
    {
        get { return _textureScale; }
        set
        {
            _textureScale = value;
        }
    }

    public bool IsWait
    {
        get { return isWait; }
        set { isWait = value; }
    }

    public bool IsTimeOutSkip
    {
        set { isTimeOutSkip = value; }
    }

    public bool isAutoPlay {
        set { _isAutoPlay = value; }
    }

    public void SetUrl(string movieUrl)
    {
        mediaPlayerCtrl.m_strFileName = movieUrl;
    }

	public MediaPlayerCtrl.MEDIAPLAYER_STATE CurrentState{
		get{
			return mediaPlayerCtrl.GetCurrentState();	
		}
	}

    public void Load()
    {
        mediaPlayerCtrl.Load(mediaPlayerCtrl.m_strFileName);
    }

	/// <summary>
	/// Grows the local y scale to 0.9 over one second, opening the player from the zero height set
	/// by the factory.
	/// </summary>
	void ShowTween(){
		Hashtable hash = new Hashtable();
		hash.Add("y", 0.9f);
		hash.Add("time", 1f);
        hash.Add("islocal", true);
		iTween.ScaleTo(gameObject, hash);
        
	}

	void CloseTween(){
		Hashtable hash = new Hashtable();
		hash.Add("y", 0f);
		hash.Add("time", 1f);
        hash.Add("islocal", true);
		// iTween calls DestroyMovie by name when the collapse finishes, so with the tween enabled
		// destruction is delayed by one second.
		hash.Add("oncomplete", "DestroyMovie");
		iTween.ScaleTo(gameObject, hash);
	}

    /// <summary>
    /// The show tween starts whatever the state, but onPlayStart and playback happen only in READY;
    /// in any other state the call does nothing more, and AutoPlay is the path that retries.
    /// </summary>
    public void Play()
    {
        if (_isUseShowTween) { ShowTween(); }

        if (mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
        {
			if (onPlayStart != null) {
				onPlayStart();
			}
			mediaPlayerCtrl.Play();
        }
    }
    public void Stop()
	{
		mediaPlayerCtrl.Stop();
		
		if (onStop != null) {
			onStop();
		}
    }

    public void Pause()
	{
		mediaPlayerCtrl.Pause();

		if (onPause != null) {
			onPause();
		}
    }
    /// <summary>
    /// onSkip is raised before Delete, so listeners run while the object still exists.
    /// </summary>
    public void OnSkip()
	{
		if (onSkip != null) {
			onSkip();
		}
        Delete();
    }
    public void Delete()
    {
        if (isUseShowTween)
        {
            CloseTween();
            return;
        }
        DestroyMovie();
    }

    void DestroyMovie()
    {
        if (onDestroy != null) {
			onDestroy();
		}
        Destroy(gameObject);       
    }

    void Timer()
    {
        currentTime += Time.deltaTime;
    }

    /// <summary>
    /// Reaching the limit resets the timer and raises onTimeUp, so with a 30-second limit at 60
    /// frames per second it fires about every 1800 frames spent checking.
    /// </summary>
    bool IsTimeOut(float limitTime)
    {
        if (currentTime >= limitTime)
        {
            currentTime = 0;

			if (onTimeUp != null) {
				onTimeUp();
			}
			
			return true;
        }

        return false;
    }

    void Awake()
    {
        mediaPlayerCtrl = gameObject.GetComponent<MediaPlayer>();
        if (_isUseShowTween)
        {
            gameObject.transform.localScale = new Vector3(MediaPlayerFactory.defaultScale.x, 0, MediaPlayerFactory.defaultScale.z);
        }
    }

    /// <summary>
    /// Waits frame by frame for READY, then plays once and clears the flag so later frames do not
    /// restart playback.
    /// </summary>
    void AutoPlay()
    {
        if (_isAutoPlay)
        {
            if (mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
            {
                Play();
                _isAutoPlay = false;
            }
        }
    }

    /// <summary>
    /// The timer advances in every state but is only checked while NOT_READY, so time spent earlier
    /// counts: after 20 seconds READY, a drop to NOT_READY times out 10 seconds later. IsTimeOut is
    /// evaluated before isTimeOutSkip, so onTimeUp still fires and the timer resets even when
    /// skipping is off.
    /// </summary>
    void TimeOut()
    {
        Timer();
        if (mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
        {
            if (IsTimeOut(waitTime) && isTimeOutSkip)
            {
                OnSkip();
            }
        }
    }

    /// <summary>
    /// Acts only in END with auto-destroy on; _isEnd is set before onEnd and Delete so later frames
    /// during the close tween return early.
    /// </summary>
    void EndMovie()
    {
        if (mediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
        {
            return;
        }

        //保険処置
        if (_isEnd || !_isAutoDestroy)
        {
			return;
		}

		_isEnd = true;
		if( onEnd != null ){
			onEnd();
		} 

		Delete();
    }

    /// <summary>
    /// Order matters: the timeout can skip and delete the movie before auto-play or end handling
    /// run in the same frame.
    /// </summary>
    void Update()
    {
        TimeOut();
        AutoPlay();
        EndMovie();
    }

}
