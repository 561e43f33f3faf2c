/*
 * Connects the game's achievement, stat and leaderboard calls to the Steamworks API. Three
 * dictionaries translate game enums into Steam API names, and unmapped values become an empty
 * string. The constructor hooks stat changes and scene loads, and only when SteamManager is
 * initialized does it start asynchronous leaderboard lookups and an overlay callback. Achievement
 * unlocks are recorded locally through RejectedPrefs so each is sent to Steam once, and stat
 * changes are sent as they happen. StoreStats uploads them on unlock, scene load, application
 * pause and reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Steamworks;



public class SteamAchievements : IPlatformAchievements
{
	/// <summary>
	/// Kept in a field so the overlay registration stays referenced while this object lives. It is
	/// created only when Steam is initialized.
	/// </summary>
	protected Callback<GameOverlayActivated_t> GameOverlayActivatedCallback;
	/// <summary>
	/// Steam stat names per StatType. GetStatId returns an empty string for a StatType missing
	/// here.
	/// </summary>
	private Dictionary<AchievementManager.StatType, string> SteamStatIds = new Dictionary<AchievementManager.StatType, string>()
	{
		{ AchievementManager.StatType.BumpersHit, "bumpers_hit" },
		{ AchievementManager.StatType.CannonsUsed, "cannons_used" },
		{ AchievementManager.StatType.DiamondsCollected, "diamonds_collected" },
		{ AchievementManager.StatType.EnergyGained, "energy_gained" },
		{ AchievementManager.StatType.MagnetsCollected, "magnets_collected" },
		{ AchievementManager.StatType.PuzzlesSolved, "puzzles_solved" },
		{ AchievementManager.StatType.TimesDied, "times_died" }
	};
	/// <summary>
	/// Steam API names per achievement. These strings are also the RejectedPrefs keys for the local
	/// unlocked flag, so renaming one loses that achievement's local state.
	/// </summary>
	private Dictionary<AchievementType, string> SteamAchievementIds = new Dictionary<AchievementType, string>()
	{
		{ AchievementType.Watched_The_Credits, "watched_the_credits" },
		{ AchievementType.Turned_Off_The_Music, "turned_off_the_music" },
		{ AchievementType.Pickup_Diamond_10_Times, "10_diamonds" },
		{ AchievementType.Pickup_Diamond_100_Times, "100_diamonds" },
		{ AchievementType.Pickup_Diamond_1000_Times, "1000_diamonds" },
		{ AchievementType.Pickup_Diamond_5000_Times, "5000_diamonds" },
		{ AchievementType.Finished_All_Levels, "all_levels_completed" },
		{ AchievementType.Unlock_All_Locks_On_The_Map, "all_locks_unlocked" },
		{ AchievementType.Pickup_All_Orbs_In_All_Levels, "all_orbs_found" },
		{ AchievementType.Unlock_A_Lock_For_The_First_Time, "first_lock_unlocked" },
		{ AchievementType.Die_In_3_Different_Ways, "dump_ways_to_die" },
		{ AchievementType.Pickup_Magnet_10_Times, "10_super_magnets" },
		{ AchievementType.Found_All_Bonus_Levels, "found_all_bonus_levels" },
		{ AchievementType.Die_100_Times, "died_100_times" },
		{ AchievementType.Use_Bumper_Planet_100_Times, "bounce_100_times" },
		{ AchievementType.Shoot_Cannon_200_Times, "shoot_cannon_200_times" },
		{ AchievementType.Complete_Puzzle_Planet_50_Times, "complete_puzzle_50_times" },
		{ AchievementType.Use_Energy_Planet_250_Times, "drained_energy_planet_250_times" },
		{ AchievementType.Skipped_The_Comic, "comic_skipper" },
		{ AchievementType.Completed_Adventure_At_100_Percent, "galaxy_completed" }
	};

	/// <summary>
	/// Each helper resolves its leaderboard's Steam handle asynchronously. Scores for a leaderboard
	/// are uploaded only after its helper reports Available.
	/// </summary>
	private Dictionary<LeaderboardId, SteamLeaderboardHelper> SteamLeaderboardIds = new Dictionary<LeaderboardId, SteamLeaderboardHelper>()
	{
		{ LeaderboardId.high_score_first_adventure, new SteamLeaderboardHelper("highscore_adventure_1") },
		{ LeaderboardId.all_time_score, new SteamLeaderboardHelper("all_time_highscore") },
		{ LeaderboardId.time_attack_first_adventure__, new SteamLeaderboardHelper("time_attack_first_adventure") },
		{ LeaderboardId.first_steps__best_time, new SteamLeaderboardHelper("TIME1") },
		{ LeaderboardId.reach_out_for_the_stars__best_time, new SteamLeaderboardHelper("TIME2") },
		{ LeaderboardId.getting_your_feet_wet__best_time, new SteamLeaderboardHelper("TIME3") },
		{ LeaderboardId.no_more_pillows__best_time, new SteamLeaderboardHelper("TIME4") },
		{ LeaderboardId.slalom_three_times__best_time, new SteamLeaderboardHelper("TIME7") },
		{ LeaderboardId.yellow_brick_road__best_time, new SteamLeaderboardHelper("TIME5") },
		{ LeaderboardId.dont_get_hurt__best_time, new SteamLeaderboardHelper("TIME6") },
		{ LeaderboardId.gotta_collect_them_all__best_time, new SteamLeaderboardHelper("TIME8") },
		{ LeaderboardId.i_dont_have_the_powerrr__best_time, new SteamLeaderboardHelper("TIME9") },
		{ LeaderboardId.time_to_get_juiced__best_time, new SteamLeaderboardHelper("TIME10") },
		{ LeaderboardId.the_great_farini__best_tim, new SteamLeaderboardHelper("TIME11") },
		{ LeaderboardId.grab_m_while_you_can__best_tim, new SteamLeaderboardHelper("TIME12") },
		{ LeaderboardId.blow_me_away__best_time, new SteamLeaderboardHelper("TIME13") },
		{ LeaderboardId.straight_cannon_angles__best_time, new SteamLeaderboardHelper("TIME14") },
		{ LeaderboardId.the_cave__best_time, new SteamLeaderboardHelper("TIME15") },
		{ LeaderboardId.pieces_of_the_puzzle__best_time, new SteamLeaderboardHelper("TIME16") },
		{ LeaderboardId.spin_wisely_blasts__best_time, new SteamLeaderboardHelper("TIME17") },
		{ LeaderboardId.crash_into_me__best_time, new SteamLeaderboardHelper("TIME18") },
		{ LeaderboardId.mind_the_gap__best_time, new SteamLeaderboardHelper("TIME19") },
		{ LeaderboardId.pink_cannon_fire__best_time, new SteamLeaderboardHelper("TIME20") },
		{ LeaderboardId.blast_away_maze__best_time, new SteamLeaderboardHelper("TIME22") },
		{ LeaderboardId.white_bumper_mania__best_time, new SteamLeaderboardHelper("TIME21") },
		{ LeaderboardId.make_a_choice__best_time, new SteamLeaderboardHelper("TIME23") },
		{ LeaderboardId.focus_alien_san__best_time, new SteamLeaderboardHelper("TIME24") },
		{ LeaderboardId.slalom_six_times__best_time, new SteamLeaderboardHelper("TIME25") },
		{ LeaderboardId.locked__best_tim, new SteamLeaderboardHelper("TIME26") },
		{ LeaderboardId.side_trapped__best_time, new SteamLeaderboardHelper("TIME27") },
		{ LeaderboardId.double_lock_crossroad__best_time, new SteamLeaderboardHelper("TIME28") },
		{ LeaderboardId.diamond_blaster__best_time, new SteamLeaderboardHelper("TIME29") },
		{ LeaderboardId.the_other_side__best_time, new SteamLeaderboardHelper("TIME30") },
		{ LeaderboardId.blue_lagoon_orbital__best_time, new SteamLeaderboardHelper("TIME31") },
		{ LeaderboardId.two_way_traffic__best_time, new SteamLeaderboardHelper("TIME32") },
		{ LeaderboardId.the_piano_man__best_time, new SteamLeaderboardHelper("TIME33") },
		{ LeaderboardId.orange_cannon_move__best_tim, new SteamLeaderboardHelper("TIME34") },
		{ LeaderboardId.bouncing_is_free__best_time, new SteamLeaderboardHelper("TIME35") },
		{ LeaderboardId.greeny_purple_uranium__best_tim, new SteamLeaderboardHelper("TIME36") },
		{ LeaderboardId.triple_door_road__best_time, new SteamLeaderboardHelper("TIME37") },
		{ LeaderboardId.dark_red_bumpers__best_time, new SteamLeaderboardHelper("TIME38") },
		{ LeaderboardId.orange_star_road__best_time, new SteamLeaderboardHelper("TIME39") },
		{ LeaderboardId.far_far_far_away__best_time, new SteamLeaderboardHelper("TIME40") },
		{ LeaderboardId.stars_and_diamonds__best_tim, new SteamLeaderboardHelper("TIME41") },
		{ LeaderboardId.strongbox_txtl60__best_tim, new SteamLeaderboardHelper("TIME42") },
		{ LeaderboardId.slalom_nine_times__best_time, new SteamLeaderboardHelper("TIME43") },
		{ LeaderboardId.unlock_the_rainbow__best_time, new SteamLeaderboardHelper("TIME44") },
		{ LeaderboardId.big_bouncing_pillows__best_tim, new SteamLeaderboardHelper("TIME45") },
		{ LeaderboardId.try_the_other_way__best_time, new SteamLeaderboardHelper("TIME46") },
		{ LeaderboardId.melicio_sergio_de_bel__best_time, new SteamLeaderboardHelper("TIME47") }
	};
	
	/// <summary>
	/// Handles are requested only here. If Steam is not initialized when this object is built, no
	/// leaderboard becomes Available and SubmitScore never uploads. The stat and scene
	/// subscriptions are made whatever Steam's state.
	/// </summary>
	public SteamAchievements()
	{
		AchievementManager.Instance.StatChangedEvent += OnStatChangedEvent;
		if (SteamManager.Initialized)
		{
			foreach (var keyValuePair in SteamLeaderboardIds)
			{
				keyValuePair.Value.RetrieveHandle();
			}

			GameOverlayActivatedCallback = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
		}

		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	public event AchievementUnlocked AchievementUnlockedEvent;

	/// <summary>
	/// Steam reports a non-zero m_bActive when the overlay opens. A running game is detected by
	/// finding an AdventureState in the scene, or failing that a TimeAttackState, and SendMessage
	/// then calls PauseGame on that object's components. Closing the overlay only logs, and nothing
	/// here unpauses the game.
	/// </summary>
	void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
	{
		if (pCallback.m_bActive != 0)
		{
			GameObject stateObject = null;
			var sceneState = GameObject.FindObjectOfType<AdventureState>();
			if (sceneState != null)
			{
				stateObject = sceneState.gameObject;
			}
			else {
				var attackState = GameObject.FindObjectOfType<TimeAttackState>();
				if (attackState != null)
				{
					stateObject = attackState.gameObject;
				}
			}
			// if we have a state running it's a game
			if (stateObject != null)
			{
				stateObject.SendMessage("PauseGame");
			}

			Debug.Log("Steam Overlay has been activated");
		}
		else
		{
			Debug.Log("Steam Overlay has been closed");
		}
	}

	/// <summary>
	/// Sends only the new value. SetStat changes the local stat, which reaches Steam's servers at
	/// the next StoreStats. A false return is logged and not retried.
	/// </summary>
	void OnStatChangedEvent(AchievementManager.StatType stat, int oldValue, int newValue)
	{
		bool ret = SteamUserStats.SetStat(GetStatId(stat), newValue);
		if (!ret)
		{
			Debug.LogError("Cannot set stat for: "+stat);
		}
		else
		{
			Debug.Log("Set stat: "+stat+" to "+newValue);
		}
	}

	/// <summary>
	/// Returns the Steam name, or an empty string for an unmapped achievement.
	/// </summary>
	public string GetAchievementId(AchievementType id)
	{
		if (SteamAchievementIds.ContainsKey(id))
		{
			return SteamAchievementIds[id];
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Returns the helper's Steam leaderboard name, not its handle, or an empty string when
	/// unmapped.
	/// </summary>
	public string GetLeaderboardId(LeaderboardId id)
	{
		if (SteamLeaderboardIds.ContainsKey(id))
		{
			return SteamLeaderboardIds[id].Id;
		}
		else
		{
			return string.Empty;
		}
	}

	private string GetStatId(AchievementManager.StatType stat)
	{
		if (SteamStatIds.ContainsKey(stat))
		{
			return SteamStatIds[stat];
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Progress 0 is below the unlock threshold, so SetAchievementProgress sends nothing. The work
	/// that matters for each type is deleting its local unlocked flag, so it can unlock again.
	/// ResetAllStats with true clears achievements as well as stats on Steam, and StoreStats
	/// uploads that. Local flags are cleared even when Steam is not initialized.
	/// </summary>
	public void Reset()
	{
		var names = System.Enum.GetNames(typeof(AchievementType));
		for (int i = 0; i < names.Length; i++)
		{
			var at = (AchievementType)System.Enum.Parse(typeof(AchievementType), names[i]);
			SetAchievementProgress(at, 0f);
			RejectedPrefs.Delete(GetAchievementId(at));
		}

		if (SteamManager.Initialized)
		{
			SteamUserStats.ResetAllStats(true);
			SteamUserStats.StoreStats();
		}
	}

	/// <summary>
	/// Only completion is reported, and partial progress is dropped. Example: 0.5 does nothing. 1.0
	/// on an unflagged achievement calls SetAchievement, sets the local flag, raises
	/// AchievementUnlockedEvent and stores stats, and a later 1.0 is then skipped by the flag. If
	/// SetAchievement fails the flag stays unset, so the next completion report tries again.
	/// </summary>
	public void SetAchievementProgress(AchievementType achievement, float normalisedProgress)
	{
		if (SteamManager.Initialized)
		{
			var achievementId = GetAchievementId(achievement);
			if (!IsAchievementCompleted(achievementId))
			{
				if (Mathf.Approximately(normalisedProgress, 1) || normalisedProgress > 1)
				{
					if (SteamUserStats.SetAchievement(achievementId))
					{
						MarkAchievementAsUnlocked(achievementId);
						if (AchievementUnlockedEvent != null)
							AchievementUnlockedEvent(achievement);
						SteamUserStats.StoreStats();
					}
					else
					{
						Debug.Log("Could not set achievement to completed. Maybe next time.");
					}
				}
			}
		}
	}

	/// <summary>
	/// Completion is read from the local RejectedPrefs flag keyed by the Steam achievement name,
	/// not queried from Steam.
	/// </summary>
	private bool IsAchievementCompleted(string id)
	{
		return RejectedPrefs.GetBool(id, false, true);
	}

	private void MarkAchievementAsUnlocked(string id)
	{
		RejectedPrefs.SetBool(id, true,true );
	}

	/// <summary>
	/// Holds one leaderboard's Steam name and, once FindLeaderboard's result arrives, its handle.
	/// Available stays false if the board was not found or the call failed, and nothing retries the
	/// lookup.
	/// </summary>
	private class SteamLeaderboardHelper
	{
		private CallResult<LeaderboardFindResult_t> _leaderboardFoundResult;

		public SteamLeaderboardHelper(string id)
		{
			Id = id;
		}

		public void RetrieveHandle()
		{
			if (SteamManager.Initialized)
			{
				var handle = SteamUserStats.FindLeaderboard(Id);

				// The CallResult is kept in a field so it is still referenced when Steam delivers
				// the result. Set ties it to this API call.
				_leaderboardFoundResult = CallResult<LeaderboardFindResult_t>.Create(onLeaderboardFound);
				_leaderboardFoundResult.Set(handle);
			}
		}

		private void onLeaderboardFound(LeaderboardFindResult_t param, bool bIOFailure)
		{
			if (param.m_bLeaderboardFound == 1 && !bIOFailure)
			{
				SteamLeaderboard = param.m_hSteamLeaderboard;
				Available = true;
			}
		}

		public string Id { get; private set; }

		public SteamLeaderboard_t SteamLeaderboard { get; private set; }

		public bool Available { get; private set; }
	}

	#region IPlatformAchievements implementation

	public void ShowAchievements()
	{
	}

	public void ShowLeaderboard(LeaderboardId leaderboard)
	{
	}

	public void ShowLeaderboards()
	{
	}

	/// <summary>
	/// The score is dropped without notice if Steam is not initialized, the leaderboard is
	/// unmapped, or its handle has not arrived. KeepBest lets Steam keep only the better of the old
	/// and new entries, judged by the board's sort order. No detail values are attached.
	/// </summary>
	public void SubmitScore(LeaderboardId leaderboard, int score)
	{
		if (SteamManager.Initialized)
		{
			if (SteamLeaderboardIds.ContainsKey(leaderboard))
			{
				var helper = SteamLeaderboardIds[leaderboard];
				if (helper.Available)
				{
					SteamUserStats.UploadLeaderboardScore(helper.SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, new int[0], 0);
				}
			}
		}
	}

	public void SubmitTime(LeaderboardId leaderboard, float seconds)
	{
		// Times are sent as whole milliseconds, so 12.3456 seconds becomes 12346.
		SubmitScore(leaderboard, Mathf.RoundToInt(seconds * 1000f));
	}

	/// <summary>
	/// Stores stats on both pausing and resuming, because isPaused is not checked.
	/// </summary>
	public void OnApplicationPause(bool isPaused)
	{
		SteamUserStats.StoreStats();
	}

	#endregion

	/// <summary>
	/// Each scene load uploads pending stat and achievement changes to Steam.
	/// </summary>
	private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		if (SteamManager.Initialized)
		{
			SteamUserStats.StoreStats();
		}
	}
}
