/*
 * Forwards calls from animation clip events to SoundList, so a clip can play a chosen sound effect
 * or background music track.
 */
using UnityEngine;

//------------------------------------------------------
// アニメーションイベント用のあれ。
//   効果音の再生とかに使う
//------------------------------------------------------
public class AnimationEventPlaySound : MonoBehaviour {
	public void PlaySE(SoundList.Se select_se) {
		SoundList.playSe(select_se);
	}

	public void PlayBGM(SoundList.Bgm select_bgm) {
		SoundList.playBgm(select_bgm);
	}
}
