// Stand-in for Steam's .NET binding (Steamworks): no Steam client here. It keeps what the game sends
// so it can be read back, refuses everything while Steam is not initialized, and answers calls and
// callbacks on the next SteamAPI.RunCallbacks, as Steam does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
	}

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
	}

	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodNone, k_ELeaderboardUploadScoreMethodKeepBest, k_ELeaderboardUploadScoreMethodForceUpdate }

	public static class SteamAPI
	{
		internal static bool Running;
		internal static readonly List<object> _callbacks = new List<object>();
		internal static readonly List<object> _results = new List<object>();
		private static readonly List<Action> _queue = new List<Action>();

		public static bool Init()
		{
			Shutdown();
			return Running = true;
		}

		/// <summary>Ends the session and forgets what was sent.</summary>
		public static void Shutdown()
		{
			Running = false;
			_callbacks.Clear();
			_results.Clear();
			_queue.Clear();
			SteamUserStats.Clear();
		}

		public static void RunCallbacks()
		{
			var due = _queue.ToArray();
			_queue.Clear();
			foreach (var call in due) call();
		}

		internal static void Queue(Action call) => _queue.Add(call);

		internal static SteamAPICall_t NewCall(object result)
		{
			_results.Add(result);
			return new SteamAPICall_t { m_SteamAPICall = (ulong)_results.Count };
		}
	}

	public class Callback<T>
	{
		private Action<T> _func;

		public static Callback<T> Create(Action<T> func)
		{
			var callback = new Callback<T> { _func = func };
			SteamAPI._callbacks.Add(callback);
			return callback;
		}

		/// <summary>The host raises the event (for example the overlay opening or closing); every
		/// Callback of T gets it on the next RunCallbacks.</summary>
		public static void Post(T value) => SteamAPI.Queue(() =>
		{
			foreach (var callback in SteamAPI._callbacks.OfType<Callback<T>>().ToList()) callback._func(value);
		});
	}

	public class CallResult<T>
	{
		private Action<T, bool> _func;

		public static CallResult<T> Create(Action<T, bool> func) => new CallResult<T> { _func = func };

		/// <summary>An unknown call is answered as an IO failure.</summary>
		public void Set(SteamAPICall_t call) => SteamAPI.Queue(() =>
		{
			int index = (int)call.m_SteamAPICall - 1;
			if (index >= 0 && index < SteamAPI._results.Count) _func((T)SteamAPI._results[index], false);
			else _func(default, true);
		});
	}

	public static class SteamUserStats
	{
		public static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
		public static readonly HashSet<string> Achievements = new HashSet<string>();
		/// <summary>Scores uploaded, with their board's name.</summary>
		public static readonly List<KeyValuePair<string, int>> Uploads = new List<KeyValuePair<string, int>>();
		public static int StoreCount;
		/// <summary>Set by the host: Steam refuses SetAchievement, as it does before the user's stats arrive.</summary>
		public static bool RefuseAchievements;
		private static readonly List<string> _boards = new List<string>();

		internal static void Clear()
		{
			Stats.Clear();
			Achievements.Clear();
			Uploads.Clear();
			_boards.Clear();
			StoreCount = 0;
			RefuseAchievements = false;
		}

		public static bool SetStat(string pchName, int nData)
		{
			if (!SteamAPI.Running || pchName == "") return false;
			Stats[pchName] = nData;
			return true;
		}

		public static bool StoreStats()
		{
			if (!SteamAPI.Running) return false;
			StoreCount++;
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			if (!SteamAPI.Running || RefuseAchievements || pchName == "") return false;
			Achievements.Add(pchName);
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			if (!SteamAPI.Running) return false;
			Stats.Clear();
			if (bAchievementsToo) Achievements.Clear();
			return true;
		}

		/// <summary>Every board name is known: the answer finds it.</summary>
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			if (!SteamAPI.Running) return default;
			_boards.Add(pchLeaderboardName);
			var board = new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)_boards.Count };
			return SteamAPI.NewCall(new LeaderboardFindResult_t { m_hSteamLeaderboard = board, m_bLeaderboardFound = 1 });
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			int index = (int)hSteamLeaderboard.m_SteamLeaderboard - 1;
			if (!SteamAPI.Running || index < 0 || index >= _boards.Count) return default;
			Uploads.Add(new KeyValuePair<string, int>(_boards[index], nScore));
			return SteamAPI.NewCall(null);
		}
	}
}
