// Replacement for SecurityPlayerPrefs (outside code that no registry serves; in the game it guards coins,
// items and the ad-free flag): a small static class that keeps plain values through UnityEngine.PlayerPrefs
// under the same key names. No encryption.
using UnityEngine;

public static class SecurityPlayerPrefs
{
    public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }

    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

    public static void Save() { PlayerPrefs.Save(); }
}
