// Replaces UniWebView: keeps the URL it is asked to show, reports it loaded on the next frame, and keeps its shown state.
using System;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event LoadCompleteDelegate OnLoadComplete;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public string url;

    public bool isShown { get; private set; }

    public void Load()
    {
        Load(url);
    }

    public void Load(string aUrl)
    {
        url = aUrl;
        Engine.Post(() =>
        {
            if (OnLoadComplete != null)
            {
                OnLoadComplete(this, true, null);
            }
        });
    }

    public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        isShown = true;
        // fade, direction and duration are ignored. finishAction runs on the next frame rather
        // than when the transition ends.
        if (finishAction != null)
        {
            Engine.Post(finishAction);
        }
    }

    public void Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        isShown = false;
        if (finishAction != null)
        {
            Engine.Post(finishAction);
        }
    }
}
