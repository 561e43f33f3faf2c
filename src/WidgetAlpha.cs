/*
 * Writes an alpha to the widget every frame: overrideAlpha when overrride is set, otherwise alpha.
 */
using UnityEngine;

public class WidgetAlpha : MonoBehaviour
{
	public UIWidget widget;
	public float alpha = 1.0f;
	
	public bool overrride;
	public float overrideAlpha = 1.0f;
	
	void Update()
	{
		widget.alpha = overrride ? overrideAlpha : alpha;
	}
}
