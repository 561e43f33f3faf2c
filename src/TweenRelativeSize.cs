using UnityEngine;

/// <summary>
/// Tweens the relativeSize of the UIStretch on this object, for the cinematic bars.
/// </summary>
public class TweenRelativeSize : UITweener
{
	public Vector2 from;
	public Vector2 to;

	protected override void Apply(float factor)
	{
		GetComponent<UIStretch>().relativeSize = Vector2.Lerp(from, to, factor);
	}
}
