/*
 * Wraps the Everyplay plugin: support checks, start, pause, resume and stop calls guarded by the
 * current recording state, and sharing of the recorded video. ShareToSocial fills metadata from
 * the logged-in user, the selected race and the player's horse, then opens the sharing modal once
 * per enabling of CanBeShare. The callback it stores is run later by the close handlers in the
 * other part of this class. In the editor, IsSupported and IsSupportRecording report true without
 * asking the plugin.
 */
using System;
using UnityEngine;

public partial class ScreenRecord : FENVELIX.Singleton<ScreenRecord>
{
	#region プロパティ

	/// <summary>
	/// サポートしているか
	/// </summary>
	public bool IsSupported { get { return Application.isEditor || Everyplay.IsSupported(); } }

	/// <summary>
	/// 録画サポートしているか
	/// </summary>
	public bool IsSupportRecording { get { return Application.isEditor || (IsSupported && Everyplay.IsRecordingSupported()); } }

	/// <summary>
	/// 録画ポーズ中か
	/// </summary>
	public bool IsPaused { get { return Everyplay.IsPaused(); } }

	/// <summary>
	/// 録画中か
	/// </summary>
	public bool IsRecording { get { return Everyplay.IsRecording(); } }

	/// <summary>
	/// 投稿ができるかどうか
	/// </summary>
	public bool CanBeShare
	{
		// Reads false on unsupported platforms even when sharing was enabled through the setter.
		get { return _canBeShare && IsSupported; }
		set { _canBeShare = value; }
	}
    #endregion

    /// <summary>
    /// 録画した動画を投稿する
    /// </summary>
    /// <param name="wasClosed">投稿画面が閉じられた時の処理</param>
    public void ShareToSocial(Action wasClosed = null)
	{
		// Stored before the check so Everyplay_WasClosed can run it after the modal closes. When
		// sharing is not possible, it runs at once instead.
		this.wasClosed = wasClosed;
		if(CanBeShare) {
			SetMeta();
			//録画済みの動画をすぐにシェアしたい場合に使ってくだされ
			Everyplay.ShowSharingModal();
			// Cleared so a second call skips the modal until sharing is enabled again, as the
			// retry path in Everyplay_WasClosed does.
			CanBeShare = false;
		} else if(wasClosed != null) {
			wasClosed();
		}
	}

	/// <summary>
	/// 録画開始
	/// </summary>
	public void StartRecord()
	{
		if (IsSupportRecording)
		{
			// Low-memory mode is set before every start.
			Everyplay.SetLowMemoryDevice(true);
			Everyplay.StartRecording();
		}
	}

	/// <summary>
	/// 録画ポーズ
	/// </summary>
	public void PauseRecord()
	{
		if(IsRecording) {
			Everyplay.PauseRecording();
		}
	}

	/// <summary>
	/// 録画再開
	/// </summary>
	public void ResumeRecord()
	{
		if(IsPaused) {
			Everyplay.ResumeRecording();
		}
	}

	/// <summary>
	/// 録画終了
	/// </summary>
	public void StopRecord()
	{
		// A paused recording is also stopped.
		if(IsPaused || IsRecording) {
			Everyplay.StopRecording();
		}
	}


	#region メタデータ

	/// <summary>
	/// メタデータのセット
	/// </summary>
	public void SetMeta()
	{
		// Every part starts empty, so a missing source leaves a blank slot in the title format
		// rather than a null.
		string metaRankName = string.Empty;
		string metaNickName = string.Empty;
		string metaRaceName = string.Empty;
		string metarRaceTitle = string.Empty;
		string metaRankTitle = string.Empty;

		if(DataManager.loginUserInfo != null) {
			metaNickName = DataManager.loginUserInfo.nickname;
			Everyplay.SetMetadata("NickName", metaNickName);
		}

		if (DataManager.selectedRace != null)
		{
			metaRaceName = DataManager.selectedRace.race_name;
			Everyplay.SetMetadata("RaceName", metaRaceName);
			Everyplay.SetMetadata("RaceGradeName", DataManager.selectedRace.race_grade_name);
			Everyplay.SetMetadata("RaceDistance", DataManager.selectedRace.race_distance);
			Everyplay.SetMetadata("RaceGround", DataManager.selectedRace.ground);
		}

		if (GameModel.Instance != null && GameModel.Instance.horsePlayer != null)
		{
			int rank = GameModel.Instance.horsePlayer.goal_rank;
			metaRankName = GameModel.Instance.horsePlayer.name;
			Everyplay.SetMetadata("HorseName", metaRankName);
			Everyplay.SetMetadata("HorseAge", GameModel.Instance.horsePlayer.age);
			Everyplay.SetMetadata("JockeyName", GameModel.Instance.horsePlayer.jockey_name);
			// The rank and owner parts of the title are filled only for a positive finishing rank.
			// For example, rank 3 formats TITLE_POST_RANK_NAME with 3, while rank 0 leaves both
			// parts empty. The owner part pairs the horse name with the nickname, which is empty
			// without login info.
			if(rank > 0) {
				Everyplay.SetMetadata("RaceRank", rank);
				metaRankTitle = string.Format(TextDefine.TITLE_POST_RANK_NAME, rank);
				metarRaceTitle = string.Format(TextDefine.TITLE_POST_HORSE_OWNER, metaRankName, metaNickName);
			}
		}
		// The title is set on every call, even when none of the sources above were available.
		Everyplay.SetMetadata("Title",
			string.Format(TextDefine.TITLE_POST_SCREEN_RECORD, metarRaceTitle, metaRaceName, metaRankTitle));
	}
	#endregion

	public void SetThumbnail(Texture2D texture)
	{
		// A null texture is ignored and leaves the current thumbnail target unchanged.
		if(texture != null) {
			Everyplay.SetThumbnailTargetTexture(texture);
		}
	}
}
