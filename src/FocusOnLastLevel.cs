/*
 * Scrolls the level-select draggable panel to the relevant level button one frame after start. In
 * Adventure mode it first looks for a newly unlocked, uncompleted level and animates from the
 * previous level's button, or the parent's if there is no previous level, to that level's button.
 * Otherwise it jumps to the last played level of the current mode. All movement goes through Move,
 * which keeps only one DoMove coroutine running, and DoMove feeds the panel per-frame deltas along
 * a curve.
 */
using System.Collections;
using UnityEngine;

public class FocusOnLastLevel : MonoBehaviour
{
	public AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float MoveDuration = .7f;

	private UILevelButton[] levelButtons;
	private UIDraggablePanel _panel;

	private IEnumerator Start()
	{
		// Buttons are searched only after the first frame ends, not during Start itself.
		yield return new WaitForEndOfFrame();
		levelButtons = FindObjectsOfType(typeof(UILevelButton)) as UILevelButton[];
		_panel = GetComponent<UIDraggablePanel>();

		if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.Adventure)
		{
            Level newlyUnlocked = null;
            for (int i = 0; i < levelButtons.Length; i++)
            {
                Level curLevel = levelButtons[i].Level;
                // Only unlocked, uncompleted levels qualify. The loop takes the first match in the
                // order FindObjectsOfType returns the buttons.
                if (curLevel.HasBeenUnlocked && !curLevel.HasBeenCompleted)
                {
                    if (SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel == null ||
                        SingletonMonobehaviour<LevelSelectManager>.Instance.LastUnlockedLevel == curLevel) // stage 1-1 is handled a bit different so that the center button is on 1-1. (on the first time). Otherwise you could get to position 1-0.
                    {
                        newlyUnlocked = curLevel;
                        break;
                    }
                }
            }

            if (newlyUnlocked != null)
            {
                Level prev = newlyUnlocked.Previous;
                if (prev == null)
                {
                    prev = newlyUnlocked.Parent;                        
                }
                if (prev != null)
                {
                    // Each offset is the negated button position minus the panel's own position,
                    // so it is the panel shift that brings that button to the panel origin.
                    Vector3 pos = LevelToButton(prev).transform.position;
                    Vector3 newPos = LevelToButton(newlyUnlocked).transform.position;
                    newPos.z = pos.z;
                    Move(-pos - transform.position, -newPos - transform.position);                        
                }
            }
			else if (SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel != null)
            {
                Vector3 offset = -LevelToButton(SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel).transform.position - transform.position;
                Move(offset, offset);
            }
		}
        else if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack)
        {
            if (SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedTimeAttackLevel != null)
            {
                Vector3 offset = -LevelToButton(SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedTimeAttackLevel).transform.position - transform.position;
                Move(offset, offset);
            }
        }
	}

	/// <summary>
	/// Starts from zero, so to is a relative shift, negated like the offsets built in Start.
	/// </summary>
	public void MoveTo(Vector3 to)
	{
		Move(Vector3.zero, -to);
	}

	public void Move(Vector3 from, Vector3 to)
	{
		// Stops any running move first, so two moves never push the panel at once.
		StopAllCoroutines();
		StartCoroutine(DoMove(from, to));
	}

	private IEnumerator DoMove(Vector3 from, Vector3 to)
	{
		float time = 0;
		Vector3 oldMove = Vector3.zero;
		while (time < MoveDuration)
		{
			time += Time.deltaTime;
			// Only the change since the last frame is passed on, so the applied steps add up to
			// the lerped position. For example, a move from 0 to 100 at x that reaches 30 and then
			// 50 sends steps of 30 and then 20.
			Vector3 move = Vector3.Lerp(from, to, MoveCurve.Evaluate(time / MoveDuration));
			move.z = 0;
			_panel.MoveAbsolute(move - oldMove);
			oldMove = move;
			yield return null;
		}
	}

	/// <summary>
	/// Linear search over the cached buttons that returns null when no button holds the level.
	/// </summary>
	private UILevelButton LevelToButton(Level l)
	{
		for(int i = 0; i < levelButtons.Length; i++)
		{
			if(levelButtons[i].Level == l)
			{
				return levelButtons[i];
			}
		}
		return null;
	}
}
