// Replaces the Twitter sign-in helper LoginTwitter: Connect never signs in, so callbackLoggedInTW is not called and userID stays empty.
using System;

public class LoginTwitter
{
    private static LoginTwitter instance;

    public Action callbackLoggedInTW;
    public string userID;

    public static LoginTwitter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LoginTwitter();
            }
            return instance;
        }
    }

    public void Connect()
    {
        UnityEngine.Debug.Log("LoginTwitter: not signed in");
    }
}
