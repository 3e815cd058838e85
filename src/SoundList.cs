/*
 * Plays and stops music and sound effects through SoundManager using named enums. Each public Bgm
 * and Se value equals the int value of a private BgmFile or SeFile member, so a cast recovers the
 * file, and that member's name becomes the clip path under Sounds/BGMSE. Music goes to channel 0,
 * and bgmNow remembers the last track that started; effects take an automatic channel. Looping
 * effects are recorded in loopSe so they can be stopped later, and race fanfares are played as
 * effects chosen by race grade.
 */
using System.Collections.Generic;
using UnityEngine;
using SoundSystem;

public class SoundList
{
	/// <summary>
	/// BGM CHANNEL
	/// </summary>
	const int CHANNEL_BGM = 0;

	/// <summary>
	/// Each value is cast to BgmFile before playing; NONE and TOP both equal BgmFile.NONE and play
	/// nothing, and USER_BATTLE shares BAD_EVENT's file.
	/// </summary>
	public enum Bgm :int
	{
		NONE,// 何もしない
		TOP = (int)BgmFile.NONE,
		FARM = (int)BgmFile.BGM02_main,
		GACHA = (int)BgmFile.BGM04_challenge,
		RACE = (int)BgmFile.BGM03_racetrack,
		CELEMONY = (int)BgmFile.BGM05_retirement_celemony,
		BAD_EVENT = (int)BgmFile.BGM08_adventure3,
		HORSE_MATING = (int)BgmFile.BGM06_adventure1, 
		STABLE_TRAINING= (int)BgmFile.BGM07_adventure2,
		USER_BATTLE = Bgm.BAD_EVENT,
		BIRTH_FOAL = (int)BgmFile.BGM09_adventure4,
	};

    /// <summary>
    /// Last track whose play call succeeded; stopBgm and stopAll leave it unchanged.
    /// </summary>
    private static BgmFile bgmNow = BgmFile.NONE;
	/// <summary>
	/// Member names must match clip file names, since bgmFileName builds the path from ToString.
	/// </summary>
	private enum BgmFile :int
	{
        NONE,
		BGM02_main,
		BGM03_racetrack,
		BGM04_challenge,
		BGM05_retirement_celemony,
		BGM06_adventure1,
		BGM07_adventure2,
		BGM08_adventure3,
		BGM09_adventure4,
	};

	const int CHANNEL_SE = 1;

	/// <summary>
	/// Like Bgm, each value is an SeFile value, so playSe recovers the file by casting back.
	/// </summary>
	public enum Se :int
	{
		NONE,//何もしない
		SELECT = (int)SeFile.SE12_collect,//選択
		CANCEL = (int)SeFile.SE09_cancel,//キャンセル
		PAGE = (int)SeFile.SE06_navigating_pages,//ページ送り
		SWIPE = (int)SeFile.SE07_swipe,//スワイプ
		// 以下、おでかけ内
		BUILD_START = (int)SeFile.SE10_building_start,//建築開始時
		BUILD_END = (int)SeFile.SE11_building_end,//建築完了時

		BAIT = (int)SeFile.SE17_bait,//エサまき			

		// 以下、厩舎内
		GATE_OPEN = (int)SeFile.SE04_gate_open,//扉を開ける
		HORSE_STEP_1 = (int)SeFile.SE18_Footsteps1,//歩く:1
		HORSE_STEP_MANY = (int)SeFile.SE19_Footsteps2,//歩く:複数
		HORSE_STEP_RACE = (int)SeFile.SE20_Footsteps3,

		FUN_VOICE_1 = (int)SeFile.SE01_cheer1,
		FUN_VOICE_MANY = (int)SeFile.SE02_cheer2,

		// 以下、レース内
		RACE_WIN = (int)SeFile.SE21_race_win,//ウィニングランの直前に再生
		RACE_LOSE = (int)SeFile.SE22_race_lose,  

		// その他
		ERROR = (int)SeFile.SE08_error,//エラー

		// ガシャ
		GACHA_SR = (int)SeFile.SE27_gotcha_rare_item2,// ガチャSR

		COLLECT = (int)SeFile.SE05_menu,

		// コール
		VOICE_HORSE_TRAINING = (int)SeFile.SE13_house_voice1,		// トレーニング
		VOICE_HORSE_RACE_REGISTER = (int)SeFile.SE14_house_voice2,	// レース登録コール
		VOICE_HORSE_INJURY = (int)SeFile.SE16e_house_voice4,			// 故障

        // login bonus
        BONUS_LOGIN_START = (int)SeFile.SE_F02login_bonus,

        // combo bonus
        COMBO_BONUS = (int)SeFile.SE_F01combo,

		// ガシャ ステップアップ演出
		GOTCHA_STEP_UP1 = (int)SeFile.SE23_gotcha_step_up1,
		GOTCHA_STEP_UP2 = (int)SeFile.SE24_gotcha_step_up2,
		GOTCHA_STEP_UP3 = (int)SeFile.SE25_gotcha_step_up3,
		GOTCHA_STEP_UP4 = (int)SeFile.SE26_gotcha_step_up4,

        WIND_01 = (int)SeFile.SE_ex01_magic_wind01,
        MAGIC_01 = (int)SeFile.SE_ex02_magic03,
	};

	//BGMはファイル名とenum値が完全一致ではない

	// SEはファイル名とenum値が完全一致
	private enum SeFile :int
	{
		NONE,
		SE01_cheer1,
		SE02_cheer2,
		SE03_crowded,
		SE04_gate_open,
		SE05_menu,
		SE06_navigating_pages,
		SE07_swipe,
		SE08_error,
		SE09_cancel,
		SE10_building_start,
		SE11_building_end,
		SE12_collect,
		SE13_house_voice1,
		SE14_house_voice2,
		SE15_house_voice3,
		SE16a_house_voice4,
		SE16b_house_voice4,
		SE16c_house_voice4,
		SE16d_house_voice4,
		SE16e_house_voice4,
		SE17_bait,
		SE18_Footsteps1,
		SE19_Footsteps2,
		SE20_Footsteps3,
		SE21_race_win,
		SE22_race_lose,
		SE23_gotcha_step_up1,
		SE24_gotcha_step_up2,
		SE25_gotcha_step_up3,
		SE26_gotcha_step_up4,
		SE27_gotcha_rare_item2,

		// SEとして再生するファンファーレ
		BGM10_local_graded_race,
		BGM11_local_graded_one,
		BGM12_center_popular_race,
		BGM13_center_open_race,
		BGM14_center_graded_race,
		BGM15_center_graded_one,
        SE_F01combo,//combo bonus
        SE_F02login_bonus,//login bonus
        SE_ex01_magic_wind01,
        SE_ex02_magic03,
	};

	/// <summary>
	/// Maps each looping effect to the channel it plays on; an effect is stored at most once, which
	/// is why playSe returns the stored channel instead of starting a second loop.
	/// </summary>
	private static Dictionary<SeFile, int > loopSe = new Dictionary<SeFile, int>();

	// ＢＧＭ再生
	public static void playBgm(Bgm bgm, bool isLoop = true, bool forceRestart = false)
	{
        // A new track goes through the variant that honors isLoop and forceRestart; asking for the
        // current track takes the other variant, which ignores both and always loops without
        // restart.
        if( bgmNow != (BgmFile)bgm )
        {
            playBgm((BgmFile)bgm, isLoop, forceRestart);
        }
        else
        {
            playBgm((BgmFile)bgm);
        }
	}
    private static void playBgm(BgmFile bgm, bool isLoop, bool forceRestart)
    {
	    if( bgm == BgmFile.NONE ) return;

	    // AudioClipを設定
	    SoundManager soundManager = SoundManager.Instance;
		int channel = CHANNEL_BGM;
		if( bgmNow != bgm )
			channel = soundManager.setChannel(getAudioClip(bgmFileName(bgm)), channel, true, true);
	    if( -2 != channel )
	    {
		    // 再生する
		    if(soundManager.play(channel, true, isLoop, forceRestart))
		    {
				bgmNow = bgm;

			}
	    }
    }
	// 強引に差し込む。
    private static void playBgm(BgmFile bgm)
    {
	    if( bgm == BgmFile.NONE ) return;

	    // AudioClipを設定
	    SoundManager soundManager = SoundManager.Instance;
		int channel = CHANNEL_BGM;
		// Reassigns the clip on channel 0; SoundChannel.play then skips Play while the source is
		// still playing, so repeating the current track leaves it running, while a stopped track,
		// for example after stopBgm, starts again.
		channel = soundManager.setChannel(getAudioClip(bgmFileName(bgm)), channel, true, true);
	    if( -2 != channel )
	    {
		    // 再生する
		    if(soundManager.play(channel, true, true, false))
		    {
				bgmNow = bgm;

			}
	    }
    }

	// ＳＥ再生
	public static int playSe(Se se, bool isLoop = false)	// ※ループ再生しないSEは、ループ中のSEを上書きしてしまうので、気をつけて。
	{
		return playSe((SeFile)se, isLoop);
	}
	private static int playSe(SeFile se, bool isLoop)
	{
		// NONE returns -1, the CHANNEL_AUTO value, which is not a real channel.
		if( se == SeFile.NONE ) return -1;

		// ループ中のSEを除いて二重再生はしない。
		if(isLoop && loopSe.ContainsKey(se))
		{
			return loopSe[se];
		}

	    // AudioClipを設定
	    SoundManager soundManager = SoundManager.Instance;
		int channel = -1;
		// -1 asks SoundManager for the first channel that is unset, has no clip, or is not
		// playing; with all eight busy it gets -2 and nothing plays. The scan starts at channel 0,
		// so an effect can land on the music channel while that channel has no clip or is idle.
		channel = soundManager.setChannel(getAudioClip(seFileName(se)), channel, true, true);
	    if( -2 != channel )
	    {
		    // 再生する
		    soundManager.play(channel, false, isLoop);

		    // ループ再生の場合、止められるように記憶。
		    if(isLoop) loopSe.Add(se, channel);
	    }

		// Callers get the channel number to pass to stop or SetVolume, or -2 when no channel was
		// free.
		return channel;
	}
	public static void SetVolume(int  CHANNEL , float volume)
	{
		SoundManager soundManager = SoundManager.Instance;
		// Sets the channel's own volume, which SoundChannel multiplies by the master level taken
		// from settings.
		soundManager.setVolume(CHANNEL,volume);
	}
	// BGMをとめる
	public static void stopBgm()
	{
		SoundManager soundManager = SoundManager.Instance;
		// Stops the music without clearing bgmNow, so asking for the same track again goes through
		// the reassigning variant and starts it again.
		soundManager.stop(CHANNEL_BGM);
	}
	// loopしているSEを止める
	public static void stopLoopSe(Se se)
	{
		SeFile seFile = (SeFile)se;
		if(loopSe.ContainsKey(seFile))
		{
			SoundManager soundManager = SoundManager.Instance;
			soundManager.stop(loopSe[seFile]);
			loopSe.Remove(seFile);
		}
	}
	// loopしているSEを全部止める
	public static void stopAllLoopSe()
	{
		SoundManager soundManager = SoundManager.Instance;
		foreach(KeyValuePair<SeFile, int> se in loopSe)
		{
			soundManager.stop(se.Value);
		}
		// Cleared after the loop, since removing entries while enumerating a Dictionary throws.
		loopSe.Clear();
	}

	// 全部止めるよ
	public static void stopAll()
	{
		SoundManager soundManager = SoundManager.Instance;
		soundManager.stopAll();
		// Loop records are dropped because every channel was stopped; bgmNow stays as it was.
		loopSe.Clear();
	}

	public static void stop(int channel)
	{
		SoundManager soundManager = SoundManager.Instance;
		soundManager.stop(channel);
	}

	public static void PlaySoundBeforeRace(int race_grade, int pos = 0)
	{
		/// レース前のファンファーレを鳴らす
		/// JRA、地方に分けているのであれば、posを使用する
		SeFile file = SeFile.NONE;
		// The int grade is cast to the enum unchecked; unknown values fall through to each table's
		// default.
		Define.RACE_GRADE_TYPE grade = (Define.RACE_GRADE_TYPE)race_grade;
		// JRA
		if (pos == 0)
		{
			// pos 0 uses this mapping, and any other pos uses the local mapping.
			file = fanfareJRA(grade);
		}
		else
		{
			file = fanfareLocal(grade);
		}

		// Fanfares are one-shot effects on an automatic channel, not music on channel 0.
		playSe(file, false);
	}

	private static SeFile fanfareJRA(Define.RACE_GRADE_TYPE race_grade)
	{
		// Unwon, new and one- to three-win classes, and unknown grades, give BGM12; both open
		// grades give BGM13; stakes, GIII and GII give BGM14; GI gives BGM15.
		switch(race_grade)
		{
			case Define.RACE_GRADE_TYPE.RACE_GRADE_NOT_WIN: // 未勝利
				return SeFile.BGM12_center_popular_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_MAIDEN_NEW: // 新馬
				return SeFile.BGM12_center_popular_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_1: // 1勝クラス
				return SeFile.BGM12_center_popular_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_2: // 2勝クラス
				return SeFile.BGM12_center_popular_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_3: // 3勝クラス
				return SeFile.BGM12_center_popular_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_OP: // OP
				return SeFile.BGM13_center_open_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_OP_SP: // OP_特別
				return SeFile.BGM13_center_open_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_STAKES: // ステークス
				return SeFile.BGM14_center_graded_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G3: // GⅢ
				return SeFile.BGM14_center_graded_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G2: // GⅡ
				return SeFile.BGM14_center_graded_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G1: // GⅠ
				return SeFile.BGM15_center_graded_one;
		}
		return SeFile.BGM12_center_popular_race;

	}

	private static SeFile fanfareLocal(Define.RACE_GRADE_TYPE race_grade)
	{
		// Only stakes gets BGM10; GI and every other grade give BGM11.
		switch(race_grade)
		{
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_STAKES: // ステークス
				return SeFile.BGM10_local_graded_race;
			case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G1: // GⅠ
				return SeFile.BGM11_local_graded_one;
		}
		return SeFile.BGM11_local_graded_one;

	}
	// 再生するファイルのファイル名を返す
	private static string bgmFileName(BgmFile bgm)
	{
		// NONE yields an empty path, so nothing is loaded; other members map to Sounds/BGMSE plus
		// their name, for example Sounds/BGMSE/BGM02_main.
		if(bgm == BgmFile.NONE) return string.Empty;

		return "Sounds/BGMSE/" + bgm.ToString();
	}
	private static string seFileName(SeFile se)
	{
		if(se == SeFile.NONE) return string.Empty;

		return "Sounds/BGMSE/" + se.ToString();
	}

	private static AudioClip getAudioClip(string fileName)
	{
		// A null clip makes SoundManager.setChannel return -2, so the play methods then skip
		// playing.
		if(string.Empty == fileName) return null;
		return ResourcesManager.Load<AudioClip>(fileName, true);
	}


}
