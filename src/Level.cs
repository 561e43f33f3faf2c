/// <summary>
/// One level of the map: its progress, the level before it and the level it branches from.
/// </summary>
public class Level
{
	public bool HasBeenUnlocked;
	public bool HasBeenCompleted;
	public Level Previous;
	public Level Parent;
}
