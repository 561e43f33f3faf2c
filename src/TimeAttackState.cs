using System.Collections;
using UnityEngine;

/// <summary>
/// A running time-attack level: shows the best time, counts 3, 2, 1, then starts the clock. When the
/// level is finished it hands over to the results.
/// </summary>
public class TimeAttackState : State
{
	public TimeAttackFinishedState FinishedState;

	private IEnumerator Start()
	{
		Enter(null);
		var view = (TimeAttackView)View;
		view.SetBesttime(ScoreManager.TimeToText(SingletonMonobehaviour<ScoreManager>.Instance.BestTime));

		for (int i = 3; i > 0; i--)
		{
			view.Set321Text(i.ToString());
			yield return new WaitForSeconds(1.0f);
		}

		view.StartTimeAttack();
		SingletonMonobehaviour<ScoreManager>.Instance.StartClock();
	}

	public void FinishLevel()
	{
		Exit(FinishedState);
		FinishedState.Enter(this);
	}
}
