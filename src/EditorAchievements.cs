/*
 * Stands in for a platform achievement service inside the editor. Each AchievementType value gets
 * one EditorAchievement, which keeps its progress fraction in PlayerPrefs. Leaderboard and UI
 * calls only write to the log. The constructor loads every achievement up front, so
 * SetAchievementProgress can find any type afterwards. An unlock event fires only when a report
 * moves an achievement from incomplete to complete.
 */
using UnityEngine;
using System;

public class EditorAchievements : IPlatformAchievements {
    /// <summary>
    /// Filled in Login with one entry per enum name. SetAchievementProgress searches it linearly by
    /// Id and stops at the first match.
    /// </summary>
    private EditorAchievement[] _achievements;

    public EditorAchievements() {
        Login(null);
    }

    public event AchievementUnlocked AchievementUnlockedEvent;

    /// <summary>
    /// Builds the list by parsing each enum name back to its value, and each EditorAchievement
    /// reads its saved progress as it is created. A non-null callback is always told the login
    /// succeeded.
    /// </summary>
    private void Login(Action<bool> callback) {
        // load achievement stuff too
        string[] names = System.Enum.GetNames(typeof(AchievementType));
        _achievements = new EditorAchievement[names.Length];

        for (int i = 0; i < names.Length; i++) {
            _achievements[i] = new EditorAchievement((AchievementType)System.Enum.Parse(typeof(AchievementType), names[i]));
        }

        Debug.Log("Logging in and loaded " + _achievements.Length + " achievements.");
        if (callback != null) callback(true);
    }

    #region IPlatformAchievements implementation

    /// <summary>
    /// Writes 0 through SetAchievementProgress for every type, so each saved value becomes 0.
    /// Because 0 is below the completion threshold, no unlock event fires.
    /// </summary>
    public void Reset() {
        // reset achievement stuff too
        var names = Enum.GetNames(typeof(AchievementType));
        for (int i = 0; i < names.Length; i++) {
            SetAchievementProgress((AchievementType)System.Enum.Parse(typeof(AchievementType), names[i]), 0);
        }
        Debug.Log("All achievements reset!");
    }

    /// <summary>
    /// wasCompleted is read before the report so that only a change from incomplete to complete
    /// raises the event. Example: reporting 1 twice fires once, but reporting 0 and then 1 again
    /// fires a second time. A type with no entry is ignored.
    /// </summary>
    public void SetAchievementProgress(AchievementType achievement, float normalisedProgress) {
        for (int i = 0; i < _achievements.Length; i++) {
            if (_achievements[i].Id == achievement) {
                //check if achievement was already completed before we report progress
                bool wasCompleted = _achievements[i].Completed;
                _achievements[i].ReportProgress(normalisedProgress);
                //check if we just unlocked achievement so that we can dispatch unlock event
                bool unlocked = (wasCompleted == false && _achievements[i].Completed == true);
                if (unlocked) {
                    Debug.Log("Just unlocked achievement: " + achievement);
                    if (AchievementUnlockedEvent != null) AchievementUnlockedEvent(achievement);
                }
                break;
            }
        }
    }
    
    public void ShowAchievements() {
        Debug.Log("Showing achievements UI");
    }
    
    public void ShowLeaderboard(LeaderboardId leaderboard) {
        Debug.Log("Showing leaderboard: " + leaderboard);
    }
    
    public void ShowLeaderboards() {
        Debug.Log("Showing leaderboards UI");
    }
    
    public void SubmitScore(LeaderboardId leaderboard, int score) {
        Debug.Log("Submit SCORE of " + score + " to leaderboard " + leaderboard);
    }
    
    public void SubmitTime(LeaderboardId leaderboard, float seconds) {
        Debug.Log("Submit TIME of " + seconds + " to leaderboard " + leaderboard);
    }
    
    public void OnApplicationPause(bool isPaused) {
        
    }

    /// <summary>
    /// The editor uses enum member names directly as ids, for both achievements and leaderboards.
    /// </summary>
    public string GetAchievementId(AchievementType id) {
        return id.ToString();
    }

    public string GetLeaderboardId(LeaderboardId id) {
        return id.ToString();
    }
    #endregion
}

public class EditorAchievement {
    public EditorAchievement(AchievementType id)    {
        Id = id;
        NormalisedProgress = PlayerPrefs.GetFloat("Achievement_" + id, 0);
    }

    public AchievementType Id { get; private set; }
    public float NormalisedProgress { get; private set; }
    /// <summary>
    /// Complete at 1 within float tolerance or anything above it, so 0.9999999 and 1.5 both count.
    /// </summary>
    public bool Completed { get { return Mathf.Approximately(NormalisedProgress, 1) || NormalisedProgress > 1; } }

    public void ReportProgress(float normalisedProgress) {
        NormalisedProgress = normalisedProgress;
        PlayerPrefs.SetFloat("Achievement_" + Id, NormalisedProgress);
    }
}
