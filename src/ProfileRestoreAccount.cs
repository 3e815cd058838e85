/*
 * Popup that restores an account from an email and password, a Facebook access token or a Twitter
 * user id. Each route ends in an API call, and a successful call's DataRow is handed to
 * onFinishRestore before the popup hides. The lazy Instance getter reuses a scene object named
 * ProfileRestoreAccount or instantiates the prefab under UI Root/Camera.
 */
using UnityEngine;
using FENVELIX.WelleVik;

public class ProfileRestoreAccount : MonoBehaviour {

	private static ProfileRestoreAccount instance;

	[SerializeField]
	private GameObject view;
	[SerializeField]
	private UIInput txtEmail;
	[SerializeField]
	private UIInput txtPassword;
	/// <summary>
	/// Set by the caller after Show; ProfileManager points it at its restore or link handler.
	/// </summary>
	public CallbackFinishRestore onFinishRestore;

	public static ProfileRestoreAccount Instance {
		get {
			if (instance == null) {
				
				GameObject findObj;
				findObj = GameObject.Find ("ProfileRestoreAccount");
				
				if (findObj == null) {
					findObj = Instantiate (ResourcesManager.Load ("Prefabs/GUI/ProfileRestoreAccount", true)) as GameObject;
					findObj.name = "ProfileRestoreAccount";
					findObj.transform.parent = GameObject.Find ("UI Root/Camera").transform;
					findObj.transform.localScale = new Vector3 (1f, 1f, 1f);
					findObj.transform.localPosition = Vector3.zero;
				}
				instance = findObj.GetComponent<ProfileRestoreAccount> ();
			}
			return instance;
		}
	}

	public void Show () {
		this.gameObject.SetActive (true);
	}

	public void Hide () {
		this.gameObject.SetActive (false);
	}

	public void OnClickClose() {
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Device restore is handed over entirely to ProfileLinkDevice.
	/// </summary>
	public void OnClickRestoreDevice() {
		ProfileLinkDevice.Instance.Show ();
	}

	public void OnClickRestoreEmail() {
		ModuleHandler.API.User.RestoreByEmail (txtEmail.value, txtPassword.value, CallbackRestoreByEmail);
	}

	private void CallbackRestoreByEmail(string errCode, string errMessage, DataRow data) {
		if (string.IsNullOrEmpty (errCode)) {
			// On the email route the popup hides only when a handler is set.
			if (onFinishRestore != null) {
				onFinishRestore (data);
				Hide ();
			}
		} 
	}

	public void OnClickRestoreFacebook() {
		// Two steps: the Facebook login callback fires first, then its access token goes to the
		// restore API.
		LoginFacebook.Instance.callbackLoggedIn = CallbackLoggedInFacebook;
		LoginFacebook.Instance.CallFBInit ();
	}

	private void CallbackLoggedInFacebook() {
		ModuleHandler.API.User.RestoreFacebook (LoginFacebook.Instance.accessToken, CallbackRestoreFacebook);
	}

	private void CallbackRestoreFacebook(string errCode, string errMessage, DataRow data) {
		if (string.IsNullOrEmpty (errCode)) {
			onFinishRestore (data);
			Hide ();
		}
	}

	public void OnClickRestoreTwitter() {
		// Same pattern as Facebook: once connected, the Twitter user id is sent to the restore
		// API.
		LoginTwitter.Instance.callbackLoggedInTW = CallbackLoggedInTwitter;
		LoginTwitter.Instance.Connect ();
	}

	private void CallbackLoggedInTwitter() {
		ModuleHandler.API.User.RestoreTwitter (LoginTwitter.Instance.userID, CallbackRestoreTwitter);
	}

	private void CallbackRestoreTwitter(string errCode, string errMessage, DataRow data) {
		if (string.IsNullOrEmpty (errCode)) {
			onFinishRestore (data);
			Hide ();
		}
	}
}
