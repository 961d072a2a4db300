// Stand-in for the Google Analytics (v4) Unity plugin (analytics service): nothing is sent anywhere.
// Each call prints one line and is kept in Sent, so tests can read what the game reported.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    /// <summary>Every line reported since the program started (tests may clear it).</summary>
    public static readonly List<string> Sent = new List<string>();

    public void StartSession() { Report("Analytics: session start"); }

    public void StopSession() { Report("Analytics: session stop"); }

    public void LogScreen(string title) { Report("Analytics: screen " + title); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Report("Analytics: event " + eventCategory + "/" + eventAction + "/" + eventLabel + " " + value);
    }

    static void Report(string line)
    {
        Sent.Add(line);
        Debug.Log(line);
    }
}
