/*
 * Shows a masked device ID and restores an account by user name. On success the local token is
 * replaced, the selected horse is reset to 0 and the Login scene is loaded.
 */
using UnityEngine;

public class ProfileLinkDevice : MonoBehaviour
{
	private static ProfileLinkDevice instance;
	public GameObject view;
	public UIInput	txtDeviceID;
	public UIInput	txtUserName;
	
	/// <summary>
	/// Finds or creates the panel the same way ProfileLinkAccount.Instance does.
	/// </summary>
	public static ProfileLinkDevice Instance {
		get {
			if (instance == null) {
				GameObject go = GameObject.Find ("ProfileLinkDevice");
				if (go == null) {
					go = Instantiate (ResourcesManager.Load ("Prefabs/GUI/ProfileLinkDevice", true)) as GameObject;
					go.name = "ProfileLinkDevice";
					go.transform.parent = GameObject.Find ("UI Root/Camera").transform;
					go.transform.localScale = new Vector3 (1, 1, 1);
					go.transform.localPosition = Vector3.zero;
				}
				instance = go.GetComponent<ProfileLinkDevice> ();
			}
			return instance;
		}
	}

	public void Show ()
	{
		this.gameObject.SetActive (true);
		// Keeps all but the last four characters and replaces those with asterisks, so a
		// 10-character ID shows six characters then four asterisks. An ID shorter than four
		// characters makes Substring throw.
		txtDeviceID.value = Define.DEVICE_ID.Substring (0, Define.DEVICE_ID.Length - 4) + "****";
	}
	
	public void OnClickClose ()
	{
		this.gameObject.SetActive (false);		
	}

	public void OnClickRestoreDevice ()
	{
		ModuleHandler.API.User.RestoreDevice(txtUserName.value, OnRestoreDevice);
	}
	
	private void OnRestoreDevice (string errCode, string errMessage, DataRow data)
	{
		if (string.IsNullOrEmpty (errCode)) {
			CacheUserData.Instance.ChangeLocalToken (((UserEntity)data).token, delegate() {
				DataManager.onSelectedHorse = 0;
				AutoFade.LoadLevel("Login");	
			});
		}
	}
}
