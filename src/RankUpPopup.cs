/*
 * Shows a rank-up confirmation popup with the target rank, the user's coin balance against the
 * coins needed, the current ranking status and a scrollable reward list. Either
 * ShowBonusOfficialRace overload stores two callbacks and fills the same widgets from its own
 * entity type. The rank-up button runs the animation callback and then hides the popup, and cancel
 * only hides it. OnRankUp handles a server response and, on success, also requests a fresh user
 * status to replace the cached login user.
 */
using System;
using UnityEngine;
using System.Collections;

public class RankUpPopup : MonoBehaviour 
{
	private const float tweenDuration = 0.5f;

	[SerializeField] UILabel rewardHeader;
	[SerializeField] UILabel botMessage;
	[SerializeField] UILabel topMessage;
	[SerializeField] GameObject rewardItem;
	[SerializeField] UIGrid rewardGrid;
	[SerializeField] UIScrollView rewardScrollview;
	[SerializeField] RankingStatus rankStatus;
	[SerializeField] UILabel lblCoin;
	[SerializeField] UILabel lblCoinNeed;
	[SerializeField] GUIButton RankUpBtn;
	[SerializeField] GUIButton CanelRankUpBtn;

	Action OnHidePopUp;
	Action RankUpAnim;

	void OnEnable ()
	{
		// Each activation starts from zero scale and, one frame later, tweens to full size over
		// tweenDuration (0.5 s), so the popup scales in every time it is shown.
		transform.localScale = Vector3.zero;
		StartCoroutine (ActionOnEnable ());
	}

	IEnumerator ActionOnEnable()
	{
		yield return null;
		
		TweenScale.Begin (gameObject, tweenDuration, Vector3.one);
		
	}

	void Start ()
	{
		// Handlers are wired in Start, which Unity runs once before the object's first frame.
		CanelRankUpBtn.onClick = OnClickCancelRankup;
		RankUpBtn.onClick = OnClickRankup;
	}

	public void ShowBonusOfficialRace (RankingStatusEntity data, Action _onHidePopUp, Action rankUpAnim)
	{
		OnHidePopUp = _onHidePopUp;
		RankUpAnim = rankUpAnim;

		rewardHeader.text = TextDefine.LABEL_HEADER_RANK_UP_REWARD;
		
		topMessage.text = string.Format (TextDefine.LABEL_HEAD_RANK_UP_POPUP, Define.GetRankingString (data.next_rank, data.next_level));
		botMessage.text = string.Format (TextDefine.LABEL_RANK_UP_BOTTOM_CONFIRM_MESSAGE, Define.GetRankingString (data.next_rank, data.next_level));

		NGUITools.AddMissingComponent<AttachToCameraPopupComponent> (gameObject);

		// The balance comes from the cached login user, not from data, and is refreshed only
		// through UpdateUserStatus.
		lblCoin.text = DataManager.loginUserInfo.userStatus.charge_point.ToString();
		lblCoinNeed.text = data.need_coin.ToString();
		
		OnHidePopUp = _onHidePopUp;
		
		rankStatus.ShowData (data.rank, data.level, data.order_number, data.change, data.medal, data.need_medal, data.win_in_rank, data.need_win, data.is_levelup_max);
		
		rewardScrollview.ResetPosition ();
		// Old reward rows are removed before new ones are added, so showing the popup again does
		// not stack rows. A null list_bonus leaves the grid empty.
		Utils.DestroyAllChilren (rewardGrid.transform);
		if (data.list_bonus != null) {
			foreach (RankUpBonusItem item in data.list_bonus) {
				GameObject bonus = NGUITools.AddChild (rewardGrid.gameObject, rewardItem);
				bonus.transform.localPosition = Vector3.zero;
				bonus.transform.localScale = Vector3.one;
				bonus.transform.localRotation = Quaternion.identity;
				bonus.GetComponent<RankUpRewardItem> ().Initialize (item);
			}
		}
		rewardGrid.Reposition ();
		rewardScrollview.ResetPosition ();
		// Reposition lays out the new rows, then the scroll view is reset and its bar set to 0 so
		// the list starts from its beginning.
		rewardScrollview.verticalScrollBar.value = 0f;
	}

	public void ShowBonusOfficialRace (MyOfficialRaceRankingEntity data, Action _onHidePopUp, Action rankUpAnim)
	{
		RankUpAnim = rankUpAnim;
		rewardHeader.text = TextDefine.LABEL_HEADER_RANK_UP_REWARD;

		topMessage.text = string.Format (TextDefine.LABEL_HEAD_RANK_UP_POPUP, Define.GetRankingString(data.next_rank, data.next_level));
		botMessage.text = string.Format(TextDefine.LABEL_RANK_UP_BOTTOM_CONFIRM_MESSAGE, Define.GetRankingString (data.next_rank, data.next_level));

		NGUITools.AddMissingComponent<AttachToCameraPopupComponent> (gameObject);

		lblCoin.text = DataManager.loginUserInfo.userStatus.charge_point.ToString();
		lblCoinNeed.text = data.need_coin.ToString();
		
		OnHidePopUp = _onHidePopUp;
		
		rankStatus.ShowData (data.rank, data.level, data.order_number, data.change, data.medal, data.need_medal, data.win_in_rank, data.need_win, data.is_levelup_max);
		
		rewardScrollview.ResetPosition ();
		Utils.DestroyAllChilren (rewardGrid.transform);
		if (data.list_bonus != null) {
			foreach (RankUpBonusItem item in data.list_bonus) {
				GameObject bonus = NGUITools.AddChild (rewardGrid.gameObject, rewardItem);
				bonus.transform.localPosition = Vector3.zero;
				bonus.transform.localScale = Vector3.one;
				bonus.transform.localRotation = Quaternion.identity;
				bonus.GetComponent<RankUpRewardItem> ().Initialize (item);
			}
		}

		rewardGrid.Reposition ();

		rewardScrollview.ResetPosition ();
		rewardScrollview.verticalScrollBar.value = 0f;
	}

	void OnHide()
	{
		// The popup is deactivated before the hide callback runs, so the next activation replays
		// the OnEnable scale-in. The callback is skipped when none is set.
		gameObject.SetActive (false);
		if (OnHidePopUp != null)
			OnHidePopUp ();
	}

	public void OnClickOK ()
	{
		OnHide ();
	}

	public void OnClickCancelRankup ()
	{
		OnHide ();
	}

	public void OnClickRankup ()
	{
		RankUpAnim();
		OnHide ();
	}

	public void OnRankUp (string errorCode, string errorMessage, DataRow data)
	{
		// On an error code the message is only logged and the popup stays open. The animation and
		// the status refresh run only on success.
		if(!string.IsNullOrEmpty(errorCode))
		{
			Debug.Log (errorMessage);
			return;
		}

		RankUpAnim ();

		UpdateUserStatus();
		
		OnHide ();
	}

	public void UpdateUserStatus()
	{
		ModuleHandler.API.User.GetUserStatus(new DelegateHttpCallback(OnGetUserStatus));
	}

	private void OnGetUserStatus(string errorCode, string errorMessage, DataRow data)
	{
		if(string.IsNullOrEmpty(errorCode))
		{
			// The old token is copied onto the new entity before it replaces
			// DataManager.loginUserInfo, so the stored token survives the swap. On error the
			// cached user is left unchanged.
			UserEntity userData = (UserEntity) data;
			userData.token = DataManager.loginUserInfo.token;
			DataManager.loginUserInfo = userData;
		}
	}
}
