/// <summary>
/// A singleton holding the mode being played; Program sets it to TimeAttack.
/// </summary>
public class SettingsManager : SingletonMonobehaviour<SettingsManager>
{
	public GameMode CurrentGameMode;
}
