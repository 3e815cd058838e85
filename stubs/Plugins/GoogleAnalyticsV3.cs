// Replaces the Google Analytics V3 plug-in: keeps the events it is asked to log; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public readonly List<string> LoggedEvents = new List<string>();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        LoggedEvents.Add(eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    public void Dispose()
    {
    }
}
