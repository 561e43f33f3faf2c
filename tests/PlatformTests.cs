/*
 * Checks achievements, stats and leaderboard times through AchievementManager's platform object:
 * the editor path that keeps progress in player prefs, Steam when a SteamManager is in the scene,
 * and neither. Achievements() subscribes the shared _unlocked list to the unlock event, so tests
 * count unlocks by its entries, while SteamUserStats is read afterwards for uploads, stats,
 * achievements and how often they were stored.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlatformTests : SceneTest
{
	private readonly List<AchievementType> _unlocked = new List<AchievementType>();

	private IPlatformAchievements Achievements()
	{
		var achievements = AchievementManager.Instance.Achievements;
		achievements.AchievementUnlockedEvent += _unlocked.Add;
		return achievements;
	}

	[Fact]
	public void EditorKeepsProgressInPrefsAndUnlocksOnce()
	{
		Application.isEditor = true;
		var achievements = Achievements();
		Assert.IsType<EditorAchievements>(achievements);
		achievements.SetAchievementProgress(AchievementType.Die_100_Times, 0.5f);
		Assert.Empty(_unlocked);
		achievements.SetAchievementProgress(AchievementType.Die_100_Times, 1);
		achievements.SetAchievementProgress(AchievementType.Die_100_Times, 1);
		Assert.Equal(new[] { AchievementType.Die_100_Times }, _unlocked);

		// A fresh EditorAchievements reads the saved progress, so reporting 1 again raises no
		// second unlock.
		var reloaded = new EditorAchievements();
		reloaded.AchievementUnlockedEvent += _unlocked.Add;
		reloaded.SetAchievementProgress(AchievementType.Die_100_Times, 1);
		Assert.Single(_unlocked);
		reloaded.Reset();
		// The -1 default tells a missing key apart from the 0 that Reset must write.
		Assert.Equal(0, PlayerPrefs.GetFloat("Achievement_Die_100_Times", -1));
		Assert.Single(_unlocked);
		Assert.Contains("Submit TIME of 12.5 to leaderboard all_time_score", Log(() => reloaded.SubmitTime(LeaderboardId.all_time_score, 12.5f)));
	}

	[Fact]
	public void EditorProgressBelowOneUncompletes()
	{
		Application.isEditor = true;
		var achievements = Achievements();
		achievements.SetAchievementProgress(AchievementType.Skipped_The_Comic, 1);
		achievements.SetAchievementProgress(AchievementType.Skipped_The_Comic, 0.9f);
		// Falling to 0.9 clears the completion, so the next report of 1 unlocks again.
		achievements.SetAchievementProgress(AchievementType.Skipped_The_Comic, 1);
		Assert.Equal(2, _unlocked.Count);
	}

	[Fact]
	public void InputFlagsContainAnyFlagOfTheArgument()
	{
		var input = Multiplatform.Current.Platform.SupportedInputTypes;
		Assert.True(input.Contains(InputType.Gamepad));
		// Contains is true when the values share any flag: Keyboard is common here, while Mouse
		// alone shares none.
		Assert.True((InputType.Mouse | InputType.Keyboard).Contains(InputType.Keyboard | InputType.Gamepad));
		Assert.False(InputType.Mouse.Contains(InputType.Keyboard | InputType.Gamepad));
	}

	[Fact]
	public void SteamIsThePlatformWithItsCapabilities()
	{
		var platform = Multiplatform.Current.Platform;
		Assert.Equal(Store.Steam, platform.Store);
		Assert.False(Multiplatform.Current.HasAchievementAndLeaderboardSupport);
		Assert.False(platform.HasCloudSupport || platform.HasIAPSupport || platform.HasRestorePurchasesSupport || platform.IsSlowDevice);
		Assert.True(platform.HasQuitGameSupport);
		var answers = new List<string>();
		// The popup is expected to take the confirm path at once and never the cancel one.
		platform.ShowNativePopup("Quit?", "Sure?", "Yes", "No", () => answers.Add("ok"), () => answers.Add("cancel"));
		Assert.Equal(new[] { "ok" }, answers);
	}

	[Fact]
	public void SteamGetsStatsUnlocksTimesAndResets()
	{
		Add<SteamManager>("Steam");
		var achievements = Achievements();
		achievements.SubmitTime(LeaderboardId.first_steps__best_time, 12.3456f);
		Assert.Empty(SteamUserStats.Uploads);
		// No upload happens before a frame has run; after it, 12.3456 s is sent as 12346, the time
		// in milliseconds rounded.
		Frames(1);
		achievements.SubmitTime(LeaderboardId.first_steps__best_time, 12.3456f);
		Assert.Equal(new KeyValuePair<string, int>("TIME1", 12346), Assert.Single(SteamUserStats.Uploads));

		AchievementManager.Instance.AddStat(AchievementManager.StatType.TimesDied, 3);
		AchievementManager.Instance.AddStat(AchievementManager.StatType.TimesDied, 2);
		// Stats add up, so 3 then 2 give 5.
		Assert.Equal(5, SteamUserStats.Stats["times_died"]);

		achievements.SetAchievementProgress(AchievementType.Die_100_Times, 1);
		achievements.SetAchievementProgress(AchievementType.Die_100_Times, 1);
		Assert.Single(_unlocked);
		Assert.Contains("died_100_times", SteamUserStats.Achievements);
		Assert.Equal(1, SteamUserStats.StoreCount);
		SceneManager.LoadScene("Menu");
		EngineHost.ApplicationPause(true);
		// Loading the menu scene and pausing the application raise the store count from 1 to 3.
		Assert.Equal(3, SteamUserStats.StoreCount);

		achievements.Reset();
		Assert.Empty(SteamUserStats.Achievements);
		Assert.Empty(SteamUserStats.Stats);
		achievements.SetAchievementProgress(AchievementType.Die_100_Times, 1);
		Assert.Equal(2, _unlocked.Count);

		Add<AdventureState>("Adventure");
		Callback<GameOverlayActivated_t>.Post(new GameOverlayActivated_t { m_bActive = 1 });
		Assert.Equal(1, Time.timeScale);
		Frames(1);
		// With an adventure game running, the overlay opening pauses time on the next frame rather
		// than while the callback is posted.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void SteamRetriesARefusedUnlockOnTheNextReport()
	{
		Add<SteamManager>("Steam");
		var achievements = Achievements();
		SteamUserStats.RefuseAchievements = true;
		achievements.SetAchievementProgress(AchievementType.Watched_The_Credits, 1);
		// A refused unlock raises no event and is sent again the next time progress 1 is reported.
		Assert.Empty(_unlocked);
		SteamUserStats.RefuseAchievements = false;
		achievements.SetAchievementProgress(AchievementType.Watched_The_Credits, 1);
		Assert.Equal(new[] { AchievementType.Watched_The_Credits }, _unlocked);
	}

	[Fact]
	public void WithoutSteamNothingIsSent()
	{
		// No SteamManager is added here, so stats, uploads, unlocks and stores must all stay empty
		// or zero.
		var achievements = Achievements();
		Frames(1);
		AchievementManager.Instance.AddStat(AchievementManager.StatType.BumpersHit, 1);
		achievements.SetAchievementProgress(AchievementType.Use_Bumper_Planet_100_Times, 1);
		achievements.SubmitScore(LeaderboardId.all_time_score, 10);
		SceneManager.LoadScene("Menu");
		Assert.Empty(_unlocked);
		Assert.Empty(SteamUserStats.Stats);
		Assert.Empty(SteamUserStats.Uploads);
		Assert.Equal(0, SteamUserStats.StoreCount);
	}
}
