/*
 * Holds the sharing state and attaches handlers to Everyplay's events while the component is
 * enabled, detaching the same set when it is disabled. Most handlers only log. UploadDidStart
 * marks the session as posted, and WasClosed reads that flag. If nothing was uploaded, WasClosed
 * asks the user to confirm cancelling: Yes reopens the sharing modal, while No or close runs the
 * stored callback and clears it.
 */
using UnityEngine;
using MiniJSON;
using FENVELIX.WelleVik.Network.Http;
using System;

public partial class ScreenRecord : FENVELIX.Singleton<ScreenRecord>
{
	/// <summary>
	/// Set by ShareToSocial and cleared only in OnClosePost. The posted path in Everyplay_WasClosed
	/// calls it but keeps it.
	/// </summary>
	private Action		wasClosed;
	private bool		posted;
	private bool		_canBeShare;

	#region 初期化
	private void OnEnable()
	{
		// Each subscription here must have a matching removal in OnDisable.
		Everyplay.ReadyForRecording += Everyplay_ReadyForRecording;
		Everyplay.FaceCamRecordingPermission += Everyplay_FaceCamRecordingPermission;
		Everyplay.FaceCamSessionStarted += Everyplay_FaceCamSessionStarted;
		Everyplay.FaceCamSessionStopped += Everyplay_FaceCamSessionStopped;
		Everyplay.RecordingStarted += Everyplay_RecordingStarted;
		Everyplay.RecordingStopped += Everyplay_RecordingStopped;
		Everyplay.ThumbnailTextureReady += Everyplay_ThumbnailTextureReady;
		Everyplay.UploadDidComplete += Everyplay_UploadDidComplete;
		Everyplay.UploadDidProgress += Everyplay_UploadDidProgress;
		Everyplay.UploadDidStart += Everyplay_UploadDidStart;
		Everyplay.WasClosed += Everyplay_WasClosed;
	}

	private void OnDisable()
	{
		Everyplay.ReadyForRecording -= Everyplay_ReadyForRecording;
		Everyplay.FaceCamRecordingPermission -= Everyplay_FaceCamRecordingPermission;
		Everyplay.FaceCamSessionStarted -= Everyplay_FaceCamSessionStarted;
		Everyplay.FaceCamSessionStopped -= Everyplay_FaceCamSessionStopped;
		Everyplay.RecordingStarted -= Everyplay_RecordingStarted;
		Everyplay.RecordingStopped -= Everyplay_RecordingStopped;
		Everyplay.ThumbnailTextureReady -= Everyplay_ThumbnailTextureReady;
		Everyplay.UploadDidComplete -= Everyplay_UploadDidComplete;
		Everyplay.UploadDidProgress -= Everyplay_UploadDidProgress;
		Everyplay.UploadDidStart -= Everyplay_UploadDidStart;
		Everyplay.WasClosed -= Everyplay_WasClosed;
	}
	#endregion


	#region イベント

	void Everyplay_ReadyForRecording (bool enabled)
	{
		Debug.LogWarning("Everyplay_ReadyForRecording: " + enabled);
	}

	void Everyplay_FaceCamRecordingPermission (bool granted)
	{
		Debug.LogWarning("Everyplay_FaceCamRecordingPermission: " + granted);
	}

	void Everyplay_FaceCamSessionStarted ()
	{
		Debug.LogWarning("Everyplay_FaceCamSessionStarted");
	}

	void Everyplay_FaceCamSessionStopped ()
	{
		Debug.LogWarning("Everyplay_FaceCamSessionStopped");
	}

	void Everyplay_RecordingStarted ()
	{
		Debug.LogWarning("Everyplay_RecordingStarted");
	}

	void Everyplay_RecordingStopped ()
	{
		Debug.LogWarning("Everyplay_RecordingStopped");

	}

	void Everyplay_ThumbnailTextureReady (Texture2D texture, bool portrait)
	{
		Debug.LogWarning("Everyplay_ThumbnailTextureReady: " + portrait);
	}

	void Everyplay_UploadDidComplete (int videoId)
	{
		Debug.LogWarning("Everyplay_UploadDidComplete: " + videoId);
	}

	void Everyplay_UploadDidProgress (int videoId, float progress)
	{
		Debug.LogWarning("Everyplay_UploadDidProgress: " + videoId + " - Progress: " + progress);
	}

	void Everyplay_UploadDidStart (int videoId)
	{
		// Records that an upload began during the current modal session, so closing the modal does
		// not prompt.
		posted = true;
		Debug.LogWarning("Everyplay_UploadDidStart: " + videoId);
	}

	void Everyplay_WasClosed ()
	{
		Debug.LogWarning("Everyplay_WasClosed");
		// Nothing was uploaded, so the user is asked whether to give up posting.
		if(!posted) {
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
				TextDefine.MESSAGE_CONFIRM_CANCEL_POST_VIDEO,
				onYesButton: () => {
					MessageBoxCommon.Instance.Hide();
					// Sharing must be re-enabled first, because ShareToSocial cleared it after
					// showing the modal. The call passes no callback, so wasClosed becomes null
					// for the reopened modal.
					CanBeShare = true;
					ShareToSocial();
				},
				onNoButton: OnClosePost,
				onCloseButton: OnClosePost);
		} else if(wasClosed != null) {
			wasClosed();
		}
		// Reset in both branches so the next session starts unposted. This runs right after the
		// dialog is shown, before the user answers.
		posted = false;
	}

	void OnClosePost()
	{
		// The callback runs at most once: after clearing, later calls only hide the message box.
		if(wasClosed != null) {
			wasClosed();
			wasClosed = null;
		}
		MessageBoxCommon.Instance.Hide();
	}
	#endregion
}
