using UnityEngine;

/// <summary>
/// Keeps each stat's lifetime total and owns the platform's achievements: the editor keeps them in
/// PlayerPrefs, a build reports them to Steam.
/// </summary>
public class AchievementManager : SingletonMonobehaviour<AchievementManager>
{
	public enum StatType
	{
		BumpersHit,
		CannonsUsed,
		DiamondsCollected,
		EnergyGained,
		MagnetsCollected,
		PuzzlesSolved,
		TimesDied
	}

	public delegate void StatChanged(StatType stat, int oldValue, int newValue);

	public event StatChanged StatChangedEvent;

	public IPlatformAchievements Achievements { get; private set; }

	private void Awake()
	{
		// Instance already finds this component, which SteamAchievements' constructor needs.
		if (Application.isEditor)
		{
			Achievements = new EditorAchievements();
		}
		else
		{
			Achievements = new SteamAchievements();
		}
	}

	public void AddStat(StatType stat, int amount)
	{
		int oldValue = PlayerPrefs.GetInt("Stat_" + stat, 0);
		int newValue = oldValue + amount;
		PlayerPrefs.SetInt("Stat_" + stat, newValue);
		if (StatChangedEvent != null) StatChangedEvent(stat, oldValue, newValue);
	}

	private void OnApplicationPause(bool isPaused)
	{
		Achievements.OnApplicationPause(isPaused);
	}
}
