using UnityEngine;

public static class MathUtilities
{
	/// <summary>
	/// True when the centres are closer than r1 + r2 in the plane.
	/// </summary>
	public static bool DoCirclesIntersect(Vector2 p1, float r1, Vector2 p2, float r2)
	{
		return (p1 - p2).magnitude < r1 + r2;
	}

	/// <summary>
	/// The signed angle in radians from one vector to the other, counter-clockwise positive.
	/// </summary>
	public static float GetAngle(Vector2 from, Vector2 to)
	{
		return Mathf.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y);
	}
}
