using UnityEngine;

/// <summary>
/// The results of a time-attack level. The badge shows when the time beats the saved best, which is
/// saved once the view has played.
/// </summary>
public class TimeAttackFinishedState : State
{
	public override void Enter(State oldState)
	{
		SingletonMonobehaviour<ScoreManager>.Instance.StopClock();
		((TimeAttackFinishedView)View).ShowHighscoreBadge(SingletonMonobehaviour<ScoreManager>.Instance.BeatsBestTime);
		base.Enter(oldState);
	}

	public void OnViewAnimationDone()
	{
		var score = SingletonMonobehaviour<ScoreManager>.Instance;
		if (score.BeatsBestTime)
		{
			score.BestTime = score.CurrentTime;
		}
	}

	public void OpenGameCenter()
	{
		AchievementManager.Instance.Achievements.ShowLeaderboards();
	}

	public void OpenShareVideo()
	{
		Debug.Log("No video to share: this build has no video recorder.");
	}
}
