/*
 * Links the current account to email, Facebook or Twitter. Instance finds or creates the panel
 * lazily. Each link button starts a login or request, and its callback invokes onFinishLinkAccount
 * with the returned data when the error code is empty.
 */
using UnityEngine;

public class ProfileLinkAccount : MonoBehaviour
{
	private static ProfileLinkAccount instance;
	public GameObject view;
	public UIInput	txtEmail;
	public UIInput	txtPassword;
	public CallbackFinishLinkAccount onFinishLinkAccount;
	
	/// <summary>
	/// Reuses a scene object named ProfileLinkAccount if one exists; otherwise it instantiates the
	/// prefab under UI Root/Camera and renames it so later lookups find it.
	/// </summary>
	public static ProfileLinkAccount Instance {
		get {
			if (instance == null) {
				GameObject go = GameObject.Find ("ProfileLinkAccount");
				if (go == null) {
					go = Instantiate (ResourcesManager.Load ("Prefabs/GUI/ProfileLinkAccount", true)) as GameObject;
					go.name = "ProfileLinkAccount";
					go.transform.parent = GameObject.Find ("UI Root/Camera").transform;
					go.transform.localScale = new Vector3 (1, 1, 1);
					go.transform.localPosition = Vector3.zero;
				}
				instance = go.GetComponent<ProfileLinkAccount> ();
			}
			return instance;
		}
	}

	public void Show ()
	{
		this.gameObject.SetActive (true);		
	}
	
	public void OnClickClose ()
	{
		this.gameObject.SetActive (false);		
	}

	public void OnClickLinkEmail ()
	{
		ModuleHandler.API.User.LinkEmail(txtEmail.value, txtPassword.value, CallbackLinkedEmail);		
	}
	
	public void OnClickLinkFacebook ()
	{
		// The callback is set before CallFBInit so it is in place when login completes.
		LoginFacebook.Instance.callbackLoggedIn = CallbackLoggedInFacebook;
		LoginFacebook.Instance.CallFBInit();
	}
	
	private void CallbackLoggedInFacebook ()
	{
		ModuleHandler.API.User.LinkFacebook(LoginFacebook.Instance.accessToken, CallbackLinkedFacebook);
	}
	
	private void CallbackLinkedFacebook (string errCode, string errMessage, DataRow data)
	{
		if (string.IsNullOrEmpty (errCode)) {
			this.gameObject.SetActive (false);
			if (onFinishLinkAccount != null) {
				onFinishLinkAccount (data);
			}
		}
	}

	private void CallbackUnLinkedFacebook (string errCode, string errMessage, DataRow data)
	{
		if (string.IsNullOrEmpty (errCode)) {
			this.gameObject.SetActive (false);
		}
	}

	private void CallbackLinkedEmail (string errCode, string errMessage, DataRow data)
	{
		if (string.IsNullOrEmpty (errCode)) {
			// The new token is stored before onFinishLinkAccount runs. Unlike the Facebook and
			// Twitter paths, this one leaves the panel visible.
			CacheUserData.Instance.ChangeLocalToken (((UserEntity)data).token, delegate() {
				if (onFinishLinkAccount != null) {
					onFinishLinkAccount (data);
				}
			});
		}
	}
	
	private void CallbackLoggedInTwitter ()
	{
		ModuleHandler.API.User.LinkTwitter(LoginTwitter.Instance.userID, CallbackLinkedTwitter);
	}
	
	private void CallbackLinkedTwitter (string errCode, string errMessage, DataRow data)
	{
		if (string.IsNullOrEmpty (errCode)) {
			this.gameObject.SetActive (false);
			if (onFinishLinkAccount != null) {
				onFinishLinkAccount (data);
			}
		}
	}
	
	public void OnClickLinkTwitter ()
	{
		// Follows the Facebook order, callback first and then Connect; the link request sends the
		// Twitter userID rather than a token.
		LoginTwitter.Instance.callbackLoggedInTW = CallbackLoggedInTwitter;
		LoginTwitter.Instance.Connect ();
	}
}
