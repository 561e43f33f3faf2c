using UnityEngine;

/// <summary>
/// A button of the level map, showing its Level.
/// </summary>
public class UILevelButton : MonoBehaviour
{
	public Level Level;
}
