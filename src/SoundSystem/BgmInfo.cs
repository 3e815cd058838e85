/*
 * Starts the configured music when its object awakes and stops all looping effects first; NONE
 * leaves sound untouched.
 */
using UnityEngine;

namespace SoundSystem {
public class BgmInfo
 : MonoBehaviour
{
    [SerializeField]
    private SoundList.Bgm bgm = SoundList.Bgm.NONE;
    [SerializeField]
    private bool forceRestart = false;
	[SerializeField]
    private bool isLoop = true;

    void Awake ()
    {
        if(bgm != SoundList.Bgm.NONE )
        {
            // ループ中のSE止めます
            SoundList.stopAllLoopSe();
            // 再生
            SoundList.playBgm(bgm, isLoop, forceRestart);
        }
    }
}

}
