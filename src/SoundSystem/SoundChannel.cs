/*
 * Wraps one AudioSource added to the shared GameObject and computes its volume. Output is myVolume
 * times masterVolume, where masterVolume is the saved music or effect level divided by 100, or
 * zero when that kind is muted. It also pauses the source on application pause and resumes only
 * what it paused.
 */
using UnityEngine;


namespace SoundSystem {
internal class SoundChannel : MonoBehaviour
{
    private AudioSource _source;

    /// <summary>
    /// Set by each play call and chooses which saved settings the channel follows; it is false,
    /// meaning effect settings, before the first play.
    /// </summary>
    private bool isBackgroundMusic;
    private float _masterVolume = 1.0f;
    private float _myVolume = 1.0f;

	//if we originally had the window paused, don't unpause it when we get focus.
	private bool _musicAudioSourcePaused;

    void Awake () {
        initSource();
    }

    /// <summary>
    /// Each channel adds its own AudioSource, so the several channels on one GameObject never share
    /// a source.
    /// </summary>
    private void initSource(bool force = false) {
        if (null == _source) {
            _source = gameObject.AddComponent<AudioSource>();
        }
    }

    public void setClip(AudioClip clip) {
        initSource();
        if (null == clip) {
            _source.Stop();
            _source.clip = null;
        }
        else {
            _source.clip = clip;
        }
    }

    public bool play(bool isBGM, bool isLoop = false, bool forceRestart = false) {
        // The loop flag and the music/effect kind are set before the volume refresh, so the right
        // mute state and level apply.
        _source.loop = isLoop;

        isBackgroundMusic = isBGM;
        onChangeSoundSetting(); // ボリューム

        // Without forceRestart, a source that is already playing continues where it is.
        if (forceRestart || !isPlaying) {
            _source.Play();
        }
           
        return true;
    }

    public bool stop() {
        _source.Stop();
        return true;
    }

    public bool isPlaying {
        get { return _source.isPlaying; }
    }
    public bool isEmpty {
        get { return null == _source.clip; }
    }
    public float myVolume {
        get { return _myVolume; }
        set {
            _myVolume = value;
            // myVolume 0.5 with masterVolume 0.8 gives 0.4; when muted the result is 0 regardless.
            _source.volume = isMute ? 0f : _myVolume * _masterVolume;
        }
    }
    public float masterVolume {
        get { return _masterVolume; }
        set {
            _masterVolume = value;
            _source.volume = isMute ? 0f : _myVolume * _masterVolume;
        }
    }
    public float totalVolume {
        get { return _source.volume; }
    }


    private bool isMute
    {
        get
        {
            return isBackgroundMusic
                ? !SaveGameSetting.EnableBGM
                : !SaveGameSetting.EnableSE;
        }
    }



    public void onChangeSoundSetting()
    {
        // ValueBGM 80 gives a masterVolume of 0.8; the setter already updates the source volume.
        masterVolume = (isBackgroundMusic ? SaveGameSetting.ValueBGM : SaveGameSetting.ValueSE) / 100f;

        _source.volume = isMute ? 0f : myVolume * masterVolume;
    }

    // iOS & Androidのホームボタンおしたとき、
    // BGMを止める処理
    void OnApplicationPause(bool pauseStatus)
    {
            if (_source != null)
            {
                if(pauseStatus && _source.isPlaying)
                {
                    _source.Pause();
                    // Remembered so the resume branch touches only sources this handler paused.
                    _musicAudioSourcePaused = true;
                }
                else if(!pauseStatus && _musicAudioSourcePaused)
                {
                    _source.UnPause();
                    _musicAudioSourcePaused = false;
                }
            }
    }

}


} // SoundSystem
