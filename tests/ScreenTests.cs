/*
 * Checks the time-attack screens: the in-game view with its best time, 3-2-1 countdown and running
 * clock, and the results that count up to the finishing time. A ScoreManager is added for every
 * test; FinishedLevel seeds it with a time, a saved best and 7 diamonds, builds a TimeAttack scene
 * with its state disabled and finishes the level straight away.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenTests : SceneTest
{
	private readonly ScoreManager _score;

	public ScreenTests()
	{
		_score = Add<ScoreManager>("ScoreManager");
	}

	private Scenes.TimeAttack FinishedLevel(float time, float savedBest)
	{
		_score.BestTime = savedBest;
		_score.CurrentTime = time;
		_score.DiamondsFoundInLevel = 7;
		var level = new Scenes.TimeAttack();
		level.State.enabled = false;
		level.State.FinishLevel();
		return level;
	}

	[Fact]
	public void TimeAttackShowsBestTimeCountdownAndTheRunningClock()
	{
		_score.BestTime = 80;
		var level = new Scenes.TimeAttack();
		var view = level.View;
		var pop = view.Count321Label.transform;
		Frames(1, 0.25f);
		// Times show as minutes, seconds and hundredths, so a best of 80 s reads 1:20.00.
		Assert.Equal("1:20.00", view.BestScoreLabel.text);
		Assert.Equal("0:00.00", view.ScoreLabel.text);
		Assert.Equal("3", view.Count321Label.text);
		Frames(4, 0.25f);
		Assert.Equal("2", view.Count321Label.text);
		Assert.Equal(Vector3.one, pop.localScale);
		Frames(2, 0.25f);
		view.Set321Text("2");
		// Setting the countdown text again makes the label pop to 1.5 times its size.
		Assert.Equal(Vector3.one * 1.5f, pop.localScale);
		Frames(2, 0.25f);
		Assert.Equal("1", view.Count321Label.text);
		Frames(5, 0.25f);
		Assert.Equal(Vector3.one, view.TimerMinutesTween.transform.localScale);
		Frames(3, 0.25f);
		// After 17 frames, 4.25 s, the clock shows exactly one second, so it has run for only the
		// last second of that time.
		Assert.Equal("0:01.00", view.ScoreLabel.text);

		view.OnPauseClicked();
		Frames(4, 0.25f);
		// Pausing stops the clock: a further second of frames leaves it at 0:01.00.
		Assert.Equal("0:01.00", view.ScoreLabel.text);
		view.OnMenuClicked();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);

		level.State.FinishLevel();
		Assert.False(view.gameObject.activeSelf);
		Assert.True(level.Results.gameObject.activeSelf);
		float finalTime = _score.CurrentTime;
		Frames(2);
		// Once the level is finished, later frames leave CurrentTime unchanged.
		Assert.Equal(finalTime, _score.CurrentTime);
	}

	[Fact]
	public void ResultsCountUpToTheTimeThenShowBadgeDiamondsAndButtons()
	{
		Application.isEditor = true;
		var level = FinishedLevel(75.5f, 0);
		var results = level.Results;
		var sounds = AudioManager.Instance.GetComponent<AudioSource>().Played;
		Frames(30);
		Assert.NotEqual("0", results.Score.text);
		Assert.NotEqual("1:15.50", results.Score.text);
		Frames(50);
		Assert.Equal("1:15.50", results.Score.text);
		Assert.Contains(results.HighscorePing, sounds);
		Assert.Equal(Vector3.one * 2, results.HighscoreSpriteAnimation.transform.localScale);
		Assert.Equal("7", results.DiamondsLabel.text);
		Assert.False(results.VideoButton.activeSelf || results.ShareScoreSprite.activeSelf || results.GameCenterButton.activeSelf);
		Assert.Equal(Vector3.zero, results.SocialGrid.transform.GetChild(2).localPosition);
		Assert.Equal(new Vector3(-55.5f, -670, 0), results.MainButtonParent.localPosition);
		Assert.Same(level.DefaultButton, UICamera.selectedObject);
		// A saved best of 0 is replaced by 75.5, together with the highscore ping and the badge
		// scaled to 2.
		Assert.Equal(75.5f, _score.BestTime);
		int ticks = sounds.Count(s => s == results.Counter);
		// Between 20 and 22 counter ticks play while counting up, and none once the count has
		// stopped.
		Assert.InRange(ticks, 20, 22);
		Frames(10);
		Assert.Equal(ticks, sounds.Count(s => s == results.Counter));

		Time.timeScale = 0;
		results.OnResumeClicked();
		Assert.Equal(1, Time.timeScale);
		results.OnMenuClicked();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		int loads = 0;
		SceneManager.sceneLoaded += (scene, mode) => loads++;
		results.OnRestartClicked();
		Assert.Equal(1, loads);
		Assert.Contains("Showing leaderboards UI", Log(results.OnGameCenterClicked));
		Assert.Contains("no video recorder", Log(results.OnVideoClicked));
	}

	[Fact]
	public void ResultsSlowerThanTheBestShowNoBadgeAndKeepTheBest()
	{
		var level = FinishedLevel(75.5f, 60);
		Frames(80);
		Assert.Equal("1:15.50", level.Results.Score.text);
		Assert.DoesNotContain(level.Results.HighscorePing, AudioManager.Instance.GetComponent<AudioSource>().Played);
		Assert.Equal(Vector3.one, level.Results.HighscoreSpriteAnimation.transform.localScale);
		// A run of 75.5 s against a best of 60 keeps 60 and plays no highscore sound.
		Assert.Equal(60, _score.BestTime);
	}
}
