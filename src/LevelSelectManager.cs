/// <summary>
/// A singleton holding the last played levels of both modes and the last unlocked level.
/// </summary>
public class LevelSelectManager : SingletonMonobehaviour<LevelSelectManager>
{
	public Level LastPlayedAdventureLevel;
	public Level LastUnlockedLevel;
	public Level LastPlayedTimeAttackLevel;
}
