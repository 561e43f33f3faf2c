namespace Multiplatform
{
	/// <summary>
	/// The platform this build runs on: Steam.
	/// </summary>
	public static class Current
	{
		public static readonly IPlatformSpecific Platform = new Steam();

		public static bool IsSlowDevice
		{
			get { return Platform.IsSlowDevice; }
		}

		public static bool HasAchievementAndLeaderboardSupport
		{
			get { return Platform.HasAchievementAndLeaderboardSupport; }
		}
	}
}
