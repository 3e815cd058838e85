/*
 * A lazily created singleton that is kept across scene loads and tracks whether the web page is
 * shown through its GameObject's active flag. Show stores the URL, title and three refresh flags,
 * then activates the object. Close deactivates it, sends the refresh requests the last Show asked
 * for and hands afterClose off. The flags stay set until the next Show, so ChangeActive can hide
 * or reshow the page without resetting them or triggering the refreshes.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows one web page over the game. Closing it refreshes what the page may have changed (menu
/// badges, user status, event images, as Show asked) and then runs afterClose once.
/// </summary>
public class WebViewManager : MonoBehaviour
{
    private static WebViewManager instance;

    public Action afterClose;

    public string Url { get; private set; }
    public string Title { get; private set; }

    private bool updateBadgeNumber;
    private bool updateUserStatus;
    private bool updateEventImage;

    public static WebViewManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("WebViewManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<WebViewManager>();
                // The manager starts hidden, and only Show or ChangeActive(true) activates it.
                go.SetActive(false);
            }
            return instance;
        }
    }

    /// <summary>
    /// The shorter overloads ask for no refreshes and pass an empty title.
    /// </summary>
    public void Show(string url)
    {
        Show(url, false, false, false, string.Empty);
    }

    public void Show(string url, bool isUpdateBadgeNumber, bool isUpdateUserStatus, bool isUpdateEventImage)
    {
        Show(url, isUpdateBadgeNumber, isUpdateUserStatus, isUpdateEventImage, string.Empty);
    }

    public void Show(string url, bool isUpdateBadgeNumber, bool isUpdateUserStatus, bool isUpdateEventImage, string title)
    {
        Url = url;
        Title = title;
        updateBadgeNumber = isUpdateBadgeNumber;
        updateUserStatus = isUpdateUserStatus;
        updateEventImage = isUpdateEventImage;
        Debug.Log("WebView open " + url);
        gameObject.SetActive(true);
    }

    public void ChangeActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (updateBadgeNumber)
        {
            ModuleHandler.API.Resource.UpdateUserMenu(null);
        }
        if (updateUserStatus)
        {
            ModuleHandler.API.User.GetUserStatus((DelegateHttpCallback)null);
        }
        if (updateEventImage)
        {
            FENVELIX.Singleton<EventImageManager>.Instance.GetLatestEvent();
        }
        // afterClose is cleared before the call, so a callback that calls Show and sets a new
        // afterClose keeps that new one, and a second Close does not run the old callback again.
        Action callback = afterClose;
        afterClose = null;
        if (callback != null)
        {
            callback();
        }
    }
}
