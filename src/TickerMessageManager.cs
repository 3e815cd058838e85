/*
 * Each GetTickerMessage call moves the current screen into previousScreen before asking, so the
 * two fields hold the last two screens requested. A successful reply replaces Tickers and rebuilds
 * the TickerItem children. The caller's callback runs after that, whether the request succeeded or
 * failed. Load asks for the loaded scene, and GetAllTickerMessage asks with an empty screen name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks the server for the tickers of a screen (event/show_ticker) and shows each one as a
/// sliding TickerItem; GetPreviousTickerMessage shows the screen asked for before the last one.
/// </summary>
public class TickerMessageManager : FENVELIX.Singleton<TickerMessageManager>
{
    private string currentScreen;
    private string previousScreen;
    private readonly List<TickerItem> items = new List<TickerItem>();

    public List<TickerMessageEntity> Tickers { get; private set; }

    public void GetTickerMessage(string screen, DelegateHttpCallback<TickerMessageEntity> callback)
    {
        // The screens are recorded before any reply arrives, so a failed request still counts.
        // Going back swaps them: after A then B, GetPreviousTickerMessage asks for A, and B
        // becomes the previous screen.
        previousScreen = currentScreen;
        currentScreen = screen;
        ModuleHandler.API.Resource.GetEventTickerMessage(screen, (errorCode, errorMessage, data) =>
        {
            // A failed or empty-data reply leaves the current items on screen.
            if (string.IsNullOrEmpty(errorCode) && data != null)
            {
                Show(data);
            }
            if (callback != null)
            {
                callback(errorCode, errorMessage, data);
            }
        });
    }

    public void Load()
    {
        GetTickerMessage(Application.loadedLevelName, null);
    }

    public void GetAllTickerMessage()
    {
        GetTickerMessage(string.Empty, null);
    }

    public void DisableAllObject()
    {
        foreach (TickerItem item in items)
        {
            item.gameObject.SetActive(false);
        }
    }

    public void EnableAllObject()
    {
        foreach (TickerItem item in items)
        {
            item.gameObject.SetActive(true);
        }
    }

    public void GetPreviousTickerMessage(DelegateHttpCallback<TickerMessageEntity> callback)
    {
        if (!string.IsNullOrEmpty(previousScreen))
        {
            GetTickerMessage(previousScreen, callback);
        }
    }

    private void Show(List<TickerMessageEntity> tickers)
    {
        Tickers = tickers;
        foreach (TickerItem item in items)
        {
            // Destroy takes effect at the end of the frame, while the list is cleared at once.
            Destroy(item.gameObject);
        }
        items.Clear();
        foreach (TickerMessageEntity ticker in tickers)
        {
            TickerItem item = NGUITools.AddChild(gameObject).AddComponent<TickerItem>();
            item.transform.localPosition = ticker.position;
            // The message parts are joined with single spaces into one sliding line.
            item.StartSliderGacha(string.Join(" ", ticker.arrMessage), true);
            items.Add(item);
        }
    }
}
