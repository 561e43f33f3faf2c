using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The running level's clock and diamonds, and each level's best time.
/// </summary>
public class ScoreManager : SingletonMonobehaviour<ScoreManager>
{
	public float CurrentTime;
	public int DiamondsFoundInLevel;

	private bool _isCounting;

	public void StartClock()
	{
		CurrentTime = 0;
		_isCounting = true;
	}

	public void StopClock()
	{
		_isCounting = false;
	}

	private void Update()
	{
		// Scaled time, so a paused game (timeScale 0) stops the clock.
		if (_isCounting)
		{
			CurrentTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// The active level's saved best time, 0 when none is saved.
	/// </summary>
	public float BestTime
	{
		get { return PlayerPrefs.GetFloat(BestTimeKey, 0); }
		set { PlayerPrefs.SetFloat(BestTimeKey, value); }
	}

	public bool BeatsBestTime
	{
		get
		{
			float best = BestTime;
			return best == 0 || CurrentTime < best;
		}
	}

	private static string BestTimeKey
	{
		get { return "BestTime_" + SceneManager.GetActiveScene().name; }
	}

	/// <summary>
	/// m:ss.ff, so 75.5 gives "1:15.50".
	/// </summary>
	public static string TimeToText(float seconds)
	{
		int hundredths = Mathf.RoundToInt(seconds * 100);
		return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}
}
