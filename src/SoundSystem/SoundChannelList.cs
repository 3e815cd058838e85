/*
 * Defines how SoundManager addresses channels by number, and supplies a fixed set of eight.
 * SoundChannelFixedList adds all eight SoundChannel components to its own GameObject in init,
 * which must run before any other member. SoundManager then looks channels up by index, asks for a
 * free one, and forwards stop, volume and setting changes to every channel.
 */
using UnityEngine;

namespace SoundSystem {
internal abstract class SoundChannelList : MonoBehaviour
{
    /// <summary>
    /// Request for an automatic choice, and the failure result; SoundManager repeats the same two
    /// values.
    /// </summary>
    public const int CHANNEL_AUTO = -1;
    public const int CHANNEL_NOT_SET = -2;

    public abstract void init(float masterVolume);

    public abstract int addEmptyChannel(int channelNo);
    public abstract int getEmptyChannelNo(bool overwrite = false);
    public abstract SoundChannel getChannel(int channelNo);
    public abstract void stopAll();
    public abstract void setMasterVolume(float volume);
    public abstract float getMasterVolume();

    public abstract void onChangeSoundSetting();
}

internal class SoundChannelFixedList : SoundChannelList
{

    private const int CHANNELS = 8;

    private SoundChannel[] channels;

    public override void init(float masterVolume)
    {
        channels = new SoundChannel[CHANNELS];
		for(int i = 0; i < CHANNELS; i++)
		{
			channels[i] = gameObject.AddComponent<SoundChannel>();
		}

        // 適切な初期ボリュームを与える
        for (int i = 0; i < CHANNELS; i++)
        {
            channels[i].masterVolume = masterVolume;
        }
    }

    /// <summary>
    /// The fixed list never grows, so this reports failure every time.
    /// </summary>
    public override int addEmptyChannel(int channelNo)
    {
        // to use SoundChannelDynamicList. 
        return CHANNEL_NOT_SET;
    }

    /// <summary>
    /// Returns the first index that is unset, has no clip, or, with overwrite, is not playing. With
    /// channels 0 and 1 playing, channel 2 holding a finished clip and channel 3 empty, overwrite
    /// true gives 2 and false gives 3; with all eight occupied and playing, the result is -2.
    /// </summary>
    public override int getEmptyChannelNo(bool overwrite = false)
    {
        for (int i = 0; i < CHANNELS; i++)
        {
            if (null == channels[i])
            {
                return i;
            }
            else if (channels[i].isEmpty)
            {
                return i;
            }
            else if (overwrite && !channels[i].isPlaying)
            {
                return i;
            }
        }
        return CHANNEL_NOT_SET;
    }

    public override SoundChannel getChannel(int channelNo)
    {
        // Out-of-range numbers, including -1 and -2, return null so callers can reject them.
        if (channelNo < 0 || CHANNELS <= channelNo)
        {
            return null;
        }

        return channels[channelNo];
    }

    public override void stopAll()
    {
        for (int i = 0; i < CHANNELS; i++)
        {
            if (null != channels[i])
            {
                channels[i].stop();
            }
        }
    }

    public override void setMasterVolume(float volume)
    {
        for (int i = 0; i < CHANNELS; i++)
        {
            channels[i].masterVolume = volume;
        }
    }

    public override float getMasterVolume()
    {
        // Reports channel 0's value; after a settings change, channels can differ, since each
        // takes its own music or effect level.
        if (channels.Length > 0) return channels[0].masterVolume;
        else return 0f;
    }


    // 設定値変更時に呼び出される
    public override void onChangeSoundSetting ()
    {
        for (int i = 0; i < CHANNELS; i++)
        {
            if (channels[i] != null) {
                channels[i].onChangeSoundSetting();
            }
        }
    }

}

} // SoundSystem
