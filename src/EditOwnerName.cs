/*
 * Edits the owner nickname and farm name. ShowInfo fills both fields from the profile. OnClickOk
 * checks that each name is 1 to 8 characters long and sends a change request. On success, the
 * returned confirm key is sent in a second request. Only after that confirmation does the code
 * close the dialog and copy the new names into the logged-in user data and any open home or stable
 * screen.
 */
using UnityEngine;

public class EditOwnerName : MonoBehaviour {

	private const int minText = 1;
	private const int maxText = 8;

	[SerializeField]
	private UIInput ownerName;
    [SerializeField]
    private UIInput farmName;

	// Use this for initialization
	void Start () {
	}

    public void ShowInfo()
    {
        ownerName.value = ProfileManager.Instance.getUserEntity.nickname;
        farmName.value = ProfileManager.Instance.getUserEntity.userStatus.farm_name;
    }
	// Update is called once per frame
	void Update () {

	}

	public void OnClickOk() {
        // The owner name is required, because an empty value has length 0 and fails the minimum of
        // 1.
        if ((ownerName.value.Length < minText || ownerName.value.Length > maxText))
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_MAX_TEXT_1);
        }
        else if (!string.IsNullOrEmpty(farmName.value)&&(farmName.value.Length < minText || farmName.value.Length > maxText))
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_MAX_TEXT_1);
        }
        else
        {
            // An empty farm field sends the owner name as the farm name. For example, owner "ABC"
            // with a blank farm field sends "ABC" for both.
            string changeName = string.IsNullOrEmpty(farmName.value) ? ownerName.value : farmName.value;
            ModuleHandler.API.User.RequestChangeNameFarmName(ownerName.value, changeName, OnReciveCallback);
        }
	}

    void OnReciveCallback(string errorCode, string messgeCode, DataRow data)
    {
        // On an error the callback does nothing, so the dialog stays open with no message.
        if (string.IsNullOrEmpty(errorCode))
        {
            UserEntity userEntity = (UserEntity)data;
            ConfirmAction(userEntity.userStatus.confirm_key);
        }


    }

	void ConfirmAction(string confirm_key)
    {
        ModuleHandler.API.Horse.ConfirmAction(confirm_key, ConfirmActionInfo);
    }

	void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
    {
        // Success.
        if (string.IsNullOrEmpty(errorCode))
        {
            ProfileManager.Instance.OnClickCloseEditName();

            // Update data UserEntity
            DataManager.loginUserInfo.userStatus.farm_name = farmName.value;
            // The cached values are read from the input fields at this point, not taken from the
            // server reply.
            DataManager.loginUserInfo.nickname = ownerName.value;
            if (HomeManager.Instance != null)
            {
                HomeManager.Instance.FarmName = farmName.value + TextDefine.TEXT_NAME_PROFILE;
            }
            if (StableManager.Instance != null)
            {
                StableManager.Instance.ChangeOwnerName(ownerName.value + TextDefine.TEXT_NAME_PROFILE);
            }
        }
        else
        { 
            Debug.Log("Error : " + errorCode);
        }
    }
}
