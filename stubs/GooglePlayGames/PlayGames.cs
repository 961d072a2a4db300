// Stand-in for the Google Play Games service (sign-in, leaderboards, achievements, saved games): a local
// player who is signed in at once, scores and achievements kept in memory, saved games kept in a local
// JSON file (the GPG_SAVE_FILE environment variable names it, gpg.savedgames.json in the working folder
// by default). Calls answer through their callbacks, saved games on the next frame; each prints one
// line. Only what GPGManager calls, plus readable state for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        /// <summary>Test hook: a fresh service, signed out, with no scores or achievements.</summary>
        public static void ResetForTest() { Instance = new PlayGamesPlatform(); }

        public string LocalPlayerName { get { return "Local Player"; } }
        public bool IsAuthenticated { get; private set; }

        /// <summary>Every score submitted while signed in, by leaderboard id.</summary>
        public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();
        /// <summary>Achievement ids unlocked (or completed by steps) while signed in.</summary>
        public readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
        /// <summary>Steps reported to incremental achievements, by id.</summary>
        public readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();
        /// <summary>"leaderboards" or "achievements": the last list shown, null if none.</summary>
        public string LastUIShown { get; private set; }

        public SavedGameClient SavedGame { get; }

        PlayGamesPlatform() { SavedGame = new SavedGameClient(this); }

        public void Authenticate(Action<bool> callback)
        {
            IsAuthenticated = true;
            Debug.Log("GPG: signed in as " + LocalPlayerName);
            callback?.Invoke(true);
        }

        public void SignOut()
        {
            IsAuthenticated = false;
            Debug.Log("GPG: signed out");
        }

        internal bool Refuse(string what)
        {
            if (IsAuthenticated) return false;
            Debug.Log("GPG: " + what + " refused, not signed in");
            return true;
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            if (Refuse("score")) { callback?.Invoke(false); return; }
            if (!Scores.TryGetValue(leaderboardId, out List<long> list)) Scores[leaderboardId] = list = new List<long>();
            list.Add(score);
            Debug.Log("GPG: score " + score + " to " + leaderboardId);
            callback?.Invoke(true);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            if (Refuse("achievement")) { callback?.Invoke(false); return; }
            UnlockedAchievements.Add(achievementId);
            Debug.Log("GPG: achievement " + achievementId + " unlocked");
            callback?.Invoke(true);
        }

        /// <summary>Adds steps to an incremental achievement; it counts as unlocked at totalSteps.</summary>
        public void IncrementAchievement(string achievementId, int steps, int totalSteps, Action<bool> callback)
        {
            if (Refuse("achievement")) { callback?.Invoke(false); return; }
            AchievementSteps.TryGetValue(achievementId, out int done);
            AchievementSteps[achievementId] = done = Math.Min(totalSteps, done + steps);
            if (done >= totalSteps) UnlockedAchievements.Add(achievementId);
            Debug.Log("GPG: achievement " + achievementId + " " + done + "/" + totalSteps);
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI() { ShowUI("leaderboards"); }

        public void ShowAchievementsUI() { ShowUI("achievements"); }

        void ShowUI(string which)
        {
            if (Refuse(which)) return;
            LastUIShown = which;
            Debug.Log("GPG: " + which + " shown");
        }
    }

    public class SavedGameMetadata
    {
        public DateTime LastModified { get; set; }
    }

    /// <summary>Saved games by slot name, in the file that GPG_SAVE_FILE names. Needs the player signed in.
    /// As the service does, it answers on a later frame, not inside the call.</summary>
    public class SavedGameClient
    {
        readonly PlayGamesPlatform platform;
        internal SavedGameClient(PlayGamesPlatform platform) { this.platform = platform; }

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("GPG_SAVE_FILE") ?? "gpg.savedgames.json"; }
        }

        class Slot
        {
            public string Data { get; set; }
            public DateTime LastModified { get; set; }
        }

        static Dictionary<string, Slot> ReadFile()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, Slot>();
            return JsonSerializer.Deserialize<Dictionary<string, Slot>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, Slot>();
        }

        /// <summary>Answers the slot's last-modified time, or null metadata when the slot is empty.</summary>
        public void ReadMetadata(string name, Action<bool, SavedGameMetadata> callback)
        {
            if (platform.Refuse("saved game")) { callback(false, null); return; }
            SavedGameMetadata meta = ReadFile().TryGetValue(name, out Slot slot) ? new SavedGameMetadata { LastModified = slot.LastModified } : null;
            Debug.Log("GPG: saved game " + name + (meta == null ? " is empty" : " last saved " + meta.LastModified.ToString("s")));
            Answer(() => callback(true, meta));
        }

        /// <summary>Answers the slot's bytes, or null when the slot is empty.</summary>
        public void Read(string name, Action<bool, byte[]> callback)
        {
            if (platform.Refuse("saved game")) { callback(false, null); return; }
            byte[] data = ReadFile().TryGetValue(name, out Slot slot) ? Convert.FromBase64String(slot.Data) : null;
            Debug.Log("GPG: saved game " + name + " read (" + (data == null ? "empty" : data.Length + " bytes") + ")");
            Answer(() => callback(true, data));
        }

        public void Write(string name, byte[] data, Action<bool, SavedGameMetadata> callback)
        {
            if (platform.Refuse("saved game")) { callback(false, null); return; }
            Dictionary<string, Slot> slots = ReadFile();
            var slot = new Slot { Data = Convert.ToBase64String(data ?? new byte[0]), LastModified = DateTime.Now };
            slots[name] = slot;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(slots, new JsonSerializerOptions { WriteIndented = true }));
            Debug.Log("GPG: saved game " + name + " written (" + (data?.Length ?? 0) + " bytes)");
            Answer(() => callback(true, new SavedGameMetadata { LastModified = slot.LastModified }));
        }

        static void Answer(Action callback) { Engine.Schedule(Time.realtimeSinceStartup, true, callback); }
    }
}
