/*
 * Runs the end-of-time-attack screen: Open resets the score label and starts DoScoreCounter, a
 * timed sequence of tweens and sounds that counts the shown time up from 0 to ScoreManager's
 * CurrentTime, reveals the highscore badge and diamonds, then slides score and menu buttons in and
 * reports to State. Button handlers only forward to State.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Multiplatform;

public class TimeAttackFinishedView : GUIView
{
	public UITweener[] ShineTweens;
	
	public UITweener FinishedLabelTween;
	public UITweener MoveInAnimation;
	
	public UISprite HighscoreSprite;
	public UITweener HighscoreSpriteAnimation;
	
	public UITweener MoveScoreUpAnimation;
	public UITweener MenuButtonsAnimation;
	
	public UILabel Score;
	
	public UITweener[] DiamondFades;
	public UILabel DiamondsLabel;
	
	public GameObject ShareScoreSprite;
	public GameObject VideoButton;
	public GameObject GameCenterButton;
	public UIGrid SocialGrid;
	
	public float ScoreCounterDuration = 2.0f;

	public AudioClip Counter;
	public AudioClip HighscorePing;
	public AudioClip[] DiamondSounds;
	public AudioClip Woeshj;
	
	public TimeAttackFinishedState State;
	
	public Transform MainButtonParent;
	public Transform MainButtonGraphic;
	
	[SerializeField]
	private GameObject _defaultSelected;

	private float time;

	public override void Open(State oldState)
	{
		base.Open(oldState);
		
		Score.text = "0";
		
		// Without achievement and leaderboard support the main button is moved and its graphic
		// enlarged; the same test hides GameCenterButton in DoScoreCounter.
		if(!Multiplatform.Current.HasAchievementAndLeaderboardSupport)
		{
			MainButtonParent.localPosition = new Vector3(-55.5f, -670.0f, 0.0f);
			
			MainButtonGraphic.localPosition = Vector3.zero;
			MainButtonGraphic.localScale = new Vector3(988.0f, 440.0f, 1.0f);
		}
		
		StartCoroutine(DoScoreCounter(0, SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime, ScoreCounterDuration));
	}
	
	void PlayCounter()
	{
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Counter);
	}
	
	IEnumerator DoScoreCounter(float from, float to, float duration) 
	{
		if(!SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingSupported || !SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled)
		{
			VideoButton.SetActive(false);
			ShareScoreSprite.SetActive(false);
			
			SocialGrid.Reposition();
		}
		
		GameCenterButton.SetActive(Multiplatform.Current.HasAchievementAndLeaderboardSupport);
		
		for(int i =0; i < ShineTweens.Length; i++)
		{
			ShineTweens[i].Play();
		}
		
		FinishedLabelTween.Play();
		
		// The finished label plays in, holds 0.3 s, then plays back out, so with a 1 s tween
		// MoveInAnimation starts 2.3 s after the sequence begins.
		yield return new WaitForSeconds(FinishedLabelTween.duration);
		yield return new WaitForSeconds(0.3f);
		
		FinishedLabelTween.Play(false);
		
		yield return new WaitForSeconds(FinishedLabelTween.duration);
		
		MoveInAnimation.Play();
		
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Woeshj);
		
		yield return new WaitForSeconds(MoveInAnimation.duration);
		
		// PlayCounter is invoked by name every 0.1 s until the CancelInvoke below, so renaming
		// that method breaks the tick.
		InvokeRepeating("PlayCounter", 0.0f, 0.1f);
		
		time = 0;
		while (time <= duration) 
		{
			time += Time.deltaTime;
			
			// Mathf.Lerp clamps its fraction, so the frame that pushes time past duration still
			// shows exactly 'to', and a zero duration jumps straight there.
			Score.text = ScoreManager.TimeToText(Mathf.Lerp(from, to, time / duration));
			
			yield return null;
		}
		
		CancelInvoke("PlayCounter");
		
		// ShowHighscoreBadge must have enabled the sprite before the count ends for the badge
		// animation and ping to play.
		if (HighscoreSprite.enabled)
		{
			HighscoreSpriteAnimation.Play();
			
			SingletonMonobehaviour<AudioManager>.Instance.PlayFX(HighscorePing);
			
			yield return new WaitForSeconds(0.5f);
		}
		
		DiamondsLabel.text = SingletonMonobehaviour<ScoreManager>.Instance.DiamondsFoundInLevel + string.Empty;
		
		for(int i = 0; i < DiamondFades.Length; i++)
		{
			DiamondFades[i].Play();
		}
		
		for(int i = 0; i < DiamondSounds.Length; i++)
		{
			SingletonMonobehaviour<AudioManager>.Instance.PlayFX(DiamondSounds[i]);
			// Diamond sounds play 0.1 s apart, after all fades have started together.
			yield return new WaitForSeconds(0.1f);
		}
		
		for(int i = 0; i < ShineTweens.Length; i++)
		{
			// Reparents the shine tweens under the score's move-up tween's transform so they
			// travel with it.
			ShineTweens[i].transform.parent = MoveScoreUpAnimation.transform;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Woeshj);
		
		MoveScoreUpAnimation.Play();
		MenuButtonsAnimation.Play();
		
		UICamera.selectedObject = _defaultSelected;
		
		State.OnViewAnimationDone();
	}
	
	public override void Close(State newState)
	{
		base.Close(newState);
	}
	
	public void ShowHighscoreBadge(bool state)
	{
		HighscoreSprite.enabled = state;
	}
	
	public void OnResumeClicked()
	{
		State.ResumeGame();
	}
	
	public void OnMenuClicked()
	{
		State.GoToMenu();
	}
	
	public void OnRestartClicked()
	{
		State.RestartGame();
	}
	
	public void OnGameCenterClicked()
	{
		State.OpenGameCenter();
	}
	
	public void OnVideoClicked()
	{
		State.OpenShareVideo();
	}
}
