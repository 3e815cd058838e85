/*
 * Global entry point to playback. A single SoundManager, found by name, loaded from a prefab or
 * created on first access, owns a fixed channel list on its GameObject and survives scene loads.
 * Callers first reserve a channel for a clip with setChannel, then play, stop or set volume by the
 * returned number; failures come back as CHANNEL_NOT_SET. Saved sound settings reach every channel
 * through a subscription made when the list is set up.
 */
using UnityEngine;

namespace SoundSystem {
public class SoundManager : MonoBehaviour {

    public const int CHANNEL_AUTO = -1;
    public const int CHANNEL_NOT_SET = -2;

    private const int DEFAULT_CHANNEL_NUM = 8;

    private static SoundManager _instance;
    private SoundChannelList _list;

	private float masterVolume = 1.0f;

    /// <summary>
    /// Lookup order is an existing object named SoundManager, then the prefab; the component is
    /// added when the object lacks one.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
				GameObject go = GameObject.Find("SoundManager");
				if(go == null)
				{
					go = Instantiate(ResourcesManager.Load("SoundManager", true)) as GameObject;
					go.name = "SoundManager";
					go.transform.localScale = new Vector3(1,1,1);
                	go.transform.localPosition = Vector3.zero;
				}
		        _instance = go.GetComponent<SoundManager>();
		        if(_instance == null){
		            _instance = go.AddComponent<SoundManager>();
		        }


		        _instance.initChannelList();
            }
            return _instance;
        }
    }

    private void initChannelList()
    {
        // The null check lets the getter and Awake both call this without adding a second list or
        // a second subscription.
        if (null == _list)
        {
            _list = gameObject.AddComponent<SoundChannelFixedList>();

            _list.init(masterVolume);


            // Subscribed when the list is created, then called right away so the channels start
            // with the saved levels.
            SaveGameSetting.onChangeSoundSetting += this.OnSettingSoundChanged;

            // 最初に一回呼んでおく
            this.OnSettingSoundChanged();
        }
    }

    void Awake()
    {
        // Awake may run before the getter, so the channel list is set up here as well.
        _instance = this;
        initChannelList();
		DontDestroyOnLoad(gameObject);
    }


    // 設定値が変更されるたびに呼び出されます
    private void OnSettingSoundChanged()
    {
        _list.onChangeSoundSetting();
    }
    

    /// <summary>
    /// Returns the channel that now holds the clip, or -2. A null clip gives -2; -1 is replaced by
    /// a free channel from the list, or -2 if there is none; an empty channel takes the clip; an
    /// occupied one takes it only with overwrite and either forceOverwrite or an idle channel.
    /// SoundList's music call on a busy channel 0 passes both flags true, so it replaces the clip
    /// and returns 0.
    /// </summary>
    public int setChannel(AudioClip clip, int channelNoRequest = SoundManager.CHANNEL_AUTO, bool overwrite = true, bool forceOverwrite = false)
    {
		if(null == clip)
		{
    		return CHANNEL_NOT_SET;
		}

        // 空きのチャンネルを探す
        if (channelNoRequest == CHANNEL_AUTO)
        {
            channelNoRequest = _list.getEmptyChannelNo(overwrite);
        }

        if (channelNoRequest == CHANNEL_NOT_SET)
        {
			// 再生に失敗しました。
            return CHANNEL_NOT_SET;
        }

		int ret = CHANNEL_NOT_SET;
        SoundChannel channel = _list.getChannel(channelNoRequest);
        if (channel.isEmpty)
        {
            channel.setClip(clip);
            ret = channelNoRequest;
        }
        else if (overwrite)
        {
            if (forceOverwrite || !channel.isPlaying)
            {
                channel.setClip(clip);
                ret = channelNoRequest;
            }
        }
        //else do nothing.

		return ret;
    }

    public bool play(int channelNo, bool isBGM, bool isLoop = false, bool forceRestart = false)
    {
        // An unknown channel number gives false instead of reaching a channel.
        SoundChannel channel = _list.getChannel(channelNo);
        if (null == channel)
        {
            return false;
        }
        return channel.play(isBGM, isLoop, forceRestart);
    }

    public bool stop(int channelNo)
    {
        SoundChannel channel = _list.getChannel(channelNo);
        if (null == channel)
        {
            return false;
        }
        return channel.stop();
    }

    public void stopAll()
    {
        _list.stopAll();
    }

    public void setVolume(int channelNo, float volume)
    {
        SoundChannel channel = _list.getChannel(channelNo);
        if (null == channel)
        {
            return;
        }
        // Per-channel volume, combined with the master level inside SoundChannel.
        channel.myVolume = volume;
    }

    public void setMasterVolume(float volume)
    {
        // Overwrites the master level on every channel until the next settings change recomputes
        // it.
        _list.setMasterVolume(volume);
    }

    public float getMasterVolume()
    {
        return _list.getMasterVolume();
    }
}


} // SoundSystem
