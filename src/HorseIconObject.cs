/*
 * Holds one horse's result data for an icon and draws it. SetData sets the gate number and a
 * helmet sprite from the frame number. It sets a marker for the logged-in player, a boss or a
 * friend, checked in that order, and hides the marker otherwise.
 */
using UnityEngine;
public class HorseIconObject : MonoBehaviour {
    [SerializeField]
	private UIAtlas uiAtlast;
	[SerializeField]
    private UISprite icon;
	[SerializeField]
    private UISprite marker;
	[SerializeField]
	private UILabel number;
	private HorseResultData horseData;
	
	void Start () {
		icon.atlas = uiAtlast;
		marker.atlas = uiAtlast;
	}
	
	void Update () {
	}

	public void SetData(HorseResultData data) {
		horseData = data;
		number.text = data.gate_no.ToString();
		int idFrame = Utils.GetFrameNo(data.gate_no, GameModel.Instance.listHorse.Count);
        icon.spriteName = "helmet" + idFrame;
        // user_id must be positive to count as the player; this check wins over boss and friend.
        if (data.user_id > 0 && data.user_id == DataManager.loginUserInfo.id) {
            marker.spriteName = "mark_player";
        }        
        else if (data.boss == 1) {
            marker.spriteName = "mark_enemy";
        }
        else if (data.is_friend) {
            marker.spriteName = "mark_friend";
        }
        else marker.gameObject.SetActive(false);
	}
	
	public HorseResultData GetData() {
		return horseData;
	}
}
