/*
 * Drives the time-attack HUD: the score label is refreshed every frame from ScoreManager's
 * CurrentTime, the 3-2-1 label restarts its scale tween on each new value, and the pause and menu
 * buttons forward to State.
 */
using UnityEngine;

public class TimeAttackView : GUIView
{
	public TimeAttackState State;
	
	public UILabel ScoreLabel;
	public Animation ScoreChangeAnimation;
	
	public UILabel BestScoreLabel;
	
	public UITweener MoveInAnimation;
	public UITweener PauseMoveInAnimation;
	
	public GameObject AllScoresParent;
	
	public UILabel Count321Label;
	public UITweener TimerMinutesTween;
	public UITweener TimerSecondsTween;
	
	private TweenScale countDownTween;

	public override void Init()
	{
		// Cached before base.Init so Set321Text can restart it.
		countDownTween = Count321Label.GetComponent<TweenScale>();
		
		base.Init();
	}
	
	public override void Open()
	{
		base.Open();
		
		MoveInAnimation.Play();
		PauseMoveInAnimation.Play();
		
		SetTimeText(ScoreManager.TimeToText(0));
	}
	
	void Update()
	{
		SetTimeText(ScoreManager.TimeToText(SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime));
	}
	
	public void StartTimeAttack()
	{
		TimerMinutesTween.Play();
		TimerSecondsTween.Play();
	}
	
	public void SetTimeText(string time)
	{
		ScoreLabel.text = time;
	}
	
	public void SetBesttime(string bestTime)
	{
		BestScoreLabel.text = bestTime;
	}
	
	public void Set321Text(string text)
	{
		// Only a changed value restarts the tween, so calling this each frame with the same digit
		// does not restart it.
		if(text != Count321Label.text)
		{
			Count321Label.text = text;
			countDownTween.Reset();
			countDownTween.Play();
		}
	}
	
	public void OnPauseClicked()
	{
		State.PauseGame();
	}
	
	public void OnMenuClicked()
	{
		State.GoToMenu();
	}
}
