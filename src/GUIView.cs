using UnityEngine;

/// <summary>
/// A screen of the game's UI, opened and closed by its State.
/// </summary>
public class GUIView : MonoBehaviour
{
	public virtual void Init()
	{
	}

	public virtual void Open()
	{
		gameObject.SetActive(true);
	}

	public virtual void Open(State oldState)
	{
		Open();
	}

	public virtual void Close(State newState)
	{
		gameObject.SetActive(false);
	}
}
