/*
 * Fills one row of a friend list. ShowFriendData stores the friend, names the object for the
 * button naming component, shows the buttons that fit the list type, and writes the friend's
 * counts and nickname.
 */
using UnityEngine;

public class ScriptFriendItemManager : MonoBehaviour
{
	/// <summary>
	/// Picks which action buttons ShowFriendData shows.
	/// </summary>
	public enum Type
	{
		Info,
		Search,
		Invite,
		Request
	}
	public FriendEntity entity;
	public UIButton btnFriendDetail;
	public UIButton btnPermitFriendRequest;
	public UIButton btnDenailFriendRequest;
	public UIButton btnRequestFriend;
	public UIButton btnCancelFriend;
	public UIButton btnRemoveFriend;
	public UIButton btnViewFarmFriend;
	public UIButton btnItemFriend;

	[SerializeField]
	private UILabel userName;
	[SerializeField]
	private UILabel userType;
	[SerializeField]
	private UILabel trainedHorseCount;
	[SerializeField]
	private UILabel g1WinCount;
	[SerializeField]
	private UILabel awardCount;
	[SerializeField]
	private UISprite buttonSprite;
	[SerializeField]
	private UISprite buttonExtraSprite;

	public void ShowFriendData (FriendEntity friend ,Type type)
	{
		entity = friend;
        ButtonNameCustom BNC = NGUITools.AddMissingComponent<ButtonNameCustom>(this.gameObject);
        // The object name is the friendItem prefix followed by friend_id.
        BNC.SetNameWithIDItemList(TextDefine.EventItemNaming.friendItem + entity.friend_id);
		// Seven buttons are hidden before the switch enables those for the type. btnItemFriend is
		// not touched here.
		btnFriendDetail.gameObject.SetActive (false);
		btnPermitFriendRequest.gameObject.SetActive (false);
		btnDenailFriendRequest.gameObject.SetActive (false);
		btnRequestFriend.gameObject.SetActive (false);
		btnCancelFriend.gameObject.SetActive (false);
		btnRemoveFriend.gameObject.SetActive (false);
		btnViewFarmFriend.gameObject.SetActive (false);
		
		switch (type) {
		// Info shows remove and view-farm. Search shows request. Invite shows cancel. Request
		// shows permit and deny.
		case Type.Info:
			btnFriendDetail.gameObject.SetActive (false);
			btnRemoveFriend.gameObject.SetActive (true);
			btnViewFarmFriend.gameObject.SetActive (true);
			break;
		case Type.Search:
			btnRequestFriend.gameObject.SetActive (true);
			break;
		case Type.Invite:
			btnCancelFriend.gameObject.SetActive (true);
			break;
		case Type.Request:
			btnPermitFriendRequest.gameObject.SetActive (true);
			btnDenailFriendRequest.gameObject.SetActive (true);
			break;
		}
		
		trainedHorseCount.text = ConvertNumberToString (friend.sum_of_horses);
		g1WinCount.text = friend.count_win_g1.ToString ();
		awardCount.text = friend.trophy.ToString ();
		// Nicknames longer than 16 characters are cut to their first 16.
		if (friend.nickname.Length > 16) {
			userName.text = friend.nickname.Substring (0, 16);
		} else {
			userName.text = friend.nickname;
		}
	}
	
	/// <summary>
	/// Left-pads with zeros to five digits: 7 gives "00007" and 345 gives "00345". Values of 10000
	/// or more are written unchanged.
	/// </summary>
	public string ConvertNumberToString (int number)
	{
		string result = string.Empty;
		if (number < 10) {
			result = result + "0000" + number;
		} else if (number < 100) {
			result = result + "000" + number;
		} else if (number < 1000) {
			result = result + "00" + number;
		} else if (number < 10000) {
			result = result + "0" + number;
		} else {
			result += number;
		}
		return result;
	}
}
