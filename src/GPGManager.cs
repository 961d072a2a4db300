using UnityEngine;
using System;
using System.Globalization;
using GooglePlayGames;

/// <summary>
/// Scene-wide owner of the Google Play Games calls: sign-in, leaderboards, achievements and the one
/// cloud save slot. Score and achievement calls are dropped while the player is signed out.
/// </summary>
public class GPGManager : MonoBehaviour
{
    static private GPGManager instance;
    static public GPGManager getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GPGManager)) as GPGManager;
            }
            return instance;
        }
    }

    public delegate void MyLoginEventHandler(bool isSuccess);
    public delegate void MyReadInfoEventHandler(string day, string time, bool isSuccess);
    public delegate void MySaveEventHandler(string day, string time, bool isSuccess);
    public delegate void MyLoadEventHandler(byte[] data, bool isSuccess);
    public delegate void MyWaitEventHandler();

    // Achievement ids, indexed by the number the game passes to OnUnlockAchievement (1 to 17).
    private static readonly string[] achievementIds = {
        null,
        "achievement_1", "achievement_2", "achievement_3", "achievement_4", "achievement_5",
        "achievement_6", "achievement_7", "achievement_8", "achievement_9", "achievement_10",
        "achievement_11", "achievement_12", "achievement_13", "achievement_14", "achievement_15",
        "achievement_16", "achievement_17",
    };

    // Incremental achievement fed by ProgressLoading: complete after 100 steps.
    private const string progressAchievementId = "achievement_progress";
    private const int progressAchievementSteps = 100;

    private const string leaderBoardRankStage = "leaderboard_rank_stage";
    private const string leaderBoardRankTurn = "leaderboard_rank_turn";
    private const string leaderBoardRankTime = "leaderboard_rank_time";
    private const string leaderBoardRankLevel = "leaderboard_rank_level";
    private const string leaderBoardRankLink = "leaderboard_rank_link";
    private const string leaderBoardRankCombo = "leaderboard_rank_combo";

    // The one cloud save slot.
    private const string saveSlotName = "SaveGame";

    /// <summary>
    /// Set by LoginEventConnect; replaced, not added to, so connecting again never calls it twice.
    /// </summary>
    private MyLoginEventHandler loginHandler;

    public bool Authenticated
    {
        get
        {
            return PlayGamesPlatform.Instance.IsAuthenticated;
        }
    }

    #region Login
    public void LoginEventConnect(MyLoginEventHandler handler)
    {
        loginHandler = handler;
    }

    public void LoginGooglePlayGames()
    {
        PlayGamesPlatform.Instance.Authenticate(OnAuthenticated);
    }

    private void OnAuthenticated(bool isSuccess)
    {
        if (loginHandler != null)
        {
            loginHandler(isSuccess);
        }
    }

    public void LogoutGooglePlayGames()
    {
        PlayGamesPlatform.Instance.SignOut();
    }
    #endregion

    #region LeaderBoard & Achievement
    public void ShowLeaderBoard()
    {
        if (!Authenticated) { return; }
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        if (!Authenticated) { return; }
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// Unlocks achievement 1 to 17; other numbers are ignored.
    /// </summary>
    public void OnUnlockAchievement(int id)
    {
        if (!Authenticated) { return; }
        if (id <= 0 || id >= achievementIds.Length)
        {
            Debug.Log("GPGManager: no achievement " + id);
            return;
        }
        PlayGamesPlatform.Instance.UnlockAchievement(achievementIds[id], null);
    }

    /// <summary>
    /// Adds steps to the progress achievement (called with 10 after each stage clear).
    /// </summary>
    public void ProgressLoading(int steps)
    {
        if (!Authenticated) { return; }
        PlayGamesPlatform.Instance.IncrementAchievement(progressAchievementId, steps, progressAchievementSteps, null);
    }

    public void AddScoreToLeaderBoardRankStage(int score)
    {
        ReportScore(leaderBoardRankStage, score);
    }

    public void AddScoreToLeaderBoardRankTurn(int score)
    {
        ReportScore(leaderBoardRankTurn, score);
    }

    public void AddScoreToLeaderBoardRankTime(int score)
    {
        ReportScore(leaderBoardRankTime, score);
    }

    public void AddLevelToLeaderBoardRankLevel(int level)
    {
        ReportScore(leaderBoardRankLevel, level);
    }

    public void AddLevelToLeaderBoardRankLink(int level)
    {
        ReportScore(leaderBoardRankLink, level);
    }

    public void AddLevelToLeaderBoardRankCombo(int level)
    {
        ReportScore(leaderBoardRankCombo, level);
    }

    private void ReportScore(string leaderBoardId, int score)
    {
        if (!Authenticated) { return; }
        PlayGamesPlatform.Instance.ReportScore(score, leaderBoardId, null);
    }
    #endregion

    #region Saved Game
    /// <summary>
    /// Reads when the save slot was last written. An empty slot, or a signed-out player, answers
    /// empty strings and false.
    /// </summary>
    public void LoadLastSavedTime(MyReadInfoEventHandler handler)
    {
        PlayGamesPlatform.Instance.SavedGame.ReadMetadata(saveSlotName, (isSuccess, meta) => {
            if (handler == null) { return; }
            if (isSuccess && meta != null)
            {
                handler(SaveDay(meta.LastModified), SaveTime(meta.LastModified), true);
            }
            else
            {
                handler(string.Empty, string.Empty, false);
            }
        });
    }

    /// <summary>
    /// Writes the data to the save slot. waitHandler runs first (the caller covers the screen) and
    /// saveHandler gets the save's day and time.
    /// </summary>
    public void BackgroundSaveState(byte[] data, MySaveEventHandler saveHandler, MyWaitEventHandler waitHandler)
    {
        if (waitHandler != null) { waitHandler(); }
        PlayGamesPlatform.Instance.SavedGame.Write(saveSlotName, data, (isSuccess, meta) => {
            if (saveHandler == null) { return; }
            if (isSuccess && meta != null)
            {
                saveHandler(SaveDay(meta.LastModified), SaveTime(meta.LastModified), true);
            }
            else
            {
                saveHandler(string.Empty, string.Empty, false);
            }
        });
    }

    /// <summary>
    /// Reads the save slot. An empty slot answers null data with success, so nothing is merged.
    /// </summary>
    public void BackgroundLoadState(MyLoadEventHandler loadHandler, MyWaitEventHandler waitHandler)
    {
        if (waitHandler != null) { waitHandler(); }
        PlayGamesPlatform.Instance.SavedGame.Read(saveSlotName, (isSuccess, data) => {
            if (loadHandler != null)
            {
                loadHandler(data, isSuccess);
            }
        });
    }

    private static string SaveDay(DateTime time)
    {
        return time.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture);
    }

    private static string SaveTime(DateTime time)
    {
        return time.ToString("HH:mm", CultureInfo.InvariantCulture);
    }
    #endregion
}
