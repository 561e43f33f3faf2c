/*
 * Resets the top and bottom size and alpha tweens on start; Show plays all four with true and Hide
 * plays the same four with false.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class CinematicManager : MonoBehaviour
{
	public TweenRelativeSize Top;
	public TweenAlpha AlphaTweenTop;
    public TweenRelativeSize Bottom;
	public TweenAlpha AlphaTweenBottom;

	private void Start()
	{
		Top.Reset();
		AlphaTweenTop.Reset();
        Bottom.Reset();
        AlphaTweenBottom.Reset();
    }

	public void Show()
	{
		Top.Play(true);
		AlphaTweenTop.Play(true);

        Bottom.Play(true);
        AlphaTweenBottom.Play(true);
    }

    /// <summary>
    /// Calls the same tweens in the same order as Show, so the two methods stay symmetric.
    /// </summary>
    public void Hide()
    {
        Top.Play(false);
        AlphaTweenTop.Play(false);

        Bottom.Play(false);
        AlphaTweenBottom.Play(false);
    }
}
