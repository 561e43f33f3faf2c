using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A state of the game with its View: Enter opens the view, Exit closes it.
/// </summary>
public class State : MonoBehaviour
{
	public GUIView View;

	public virtual void Enter(State oldState)
	{
		View.Init();
		View.Open(oldState);
	}

	public virtual void Exit(State newState)
	{
		View.Close(newState);
	}

	public void PauseGame()
	{
		Time.timeScale = 0;
	}

	public void ResumeGame()
	{
		Time.timeScale = 1;
	}

	public void GoToMenu()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene("Menu");
	}

	public void RestartGame()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
