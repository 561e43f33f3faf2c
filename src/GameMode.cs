/// <summary>
/// The two modes of play; SettingsManager.CurrentGameMode holds the running one.
/// </summary>
public enum GameMode
{
	Adventure,
	TimeAttack
}
