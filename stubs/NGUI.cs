// Stand-in for the UI library (NGUI): widgets, grid, draggable panel and tweeners, with only the
// members the game's scripts call, written from those callers. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get => color.a;
		set => color.a = value;
	}
}

public class UISprite : UIWidget
{
	public string spriteName;

	/// <summary>Snaps the local position and scale to whole pixels.</summary>
	public void MakePixelPerfect()
	{
		var p = transform.localPosition;
		var s = transform.localScale;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
		transform.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), Mathf.Round(s.z));
	}
}

public class UILabel : UIWidget
{
	public string text;
}

public class UIPanel : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject;
}

public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;

	/// <summary>Lays the active children out in a row, one cell apart, in order.</summary>
	public void Reposition()
	{
		int cell = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			var child = transform.GetChild(i);
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * cell++, 0, 0);
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>Moves the panel's content by the offset.</summary>
	public void MoveAbsolute(Vector3 absolute) => transform.localPosition += absolute;
}

/// <summary>
/// Runs a factor from 0 (start) to 1 (end) over duration in scaled time; a subclass applies it.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;

	private float _factor, _direction;

	public void Play() => Play(true);

	/// <summary>Runs toward the end (forward) or back toward the start, from where it stands.</summary>
	public void Play(bool forward) => _direction = forward ? 1 : -1;

	public void Reset()
	{
		_factor = 0;
		Apply(0);
	}

	private void Update()
	{
		if (_direction == 0) return;
		_factor = Mathf.Clamp01(duration > 0 ? _factor + _direction * Time.deltaTime / duration : _direction);
		Apply(_factor);
		if (_factor == (_direction > 0 ? 1 : 0)) _direction = 0;
	}

	protected abstract void Apply(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	protected override void Apply(float factor) => GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Apply(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}
