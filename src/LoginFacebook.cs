/*
 * Holds the social-login user id, name, access token and a login callback. Instance creates a
 * GameObject carrying this component on first access when none is set, and Start also registers
 * any placed instance.
 */
using UnityEngine;
using MiniJSON;

public class LoginFacebook : MonoBehaviour {

	public static LoginFacebook _instance;
	public static LoginFacebook Instance
	{
		get
		{
				if(_instance == null)
				{
					GameObject go = new GameObject("LoginFacebook");
					_instance = go.AddComponent<LoginFacebook>();
				}
				return _instance;
		}
	}

	public string userIDFB;
	public string usernameFB;
	public string accessToken;
	
	public CallbackSocialLogin callbackLoggedIn;

	// Use this for initialization
	void Start ()
	{
        // Overwrites the static reference, so the most recently started instance wins.
        _instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void CallFBInit()
    {
    }

	void OnInitComplete ()
	{
	}
	
	void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}


    private void CallFBLogin()
    {
    }
}
