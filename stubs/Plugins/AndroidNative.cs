// Replaces the Android Native plug-in (AndroidNativeSettings, SA_Singleton, AndroidTwitterManager): settings keep their values; Twitter is never signed in.
using UnityEngine;

public class AndroidNativeSettings
{
    private static AndroidNativeSettings instance;

    public string base64EncodedPublicKey = string.Empty;

    public static AndroidNativeSettings Instance
    {
        get
        {
            if (instance == null)
            {
                // This is a plain new object with default values; the plug-in instead loads its
                // settings asset from Resources.
                instance = new AndroidNativeSettings();
            }
            return instance;
        }
    }
}

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}

public class AndroidTwitterManager : SA_Singleton<AndroidTwitterManager>
{
    public void LogOut()
    {
        Debug.Log("AndroidTwitterManager: signed out");
    }
}
