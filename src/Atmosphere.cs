using UnityEngine;

/// <summary>
/// A planet's atmosphere. Radius is set in Start, so readers wait a frame after spawning.
/// </summary>
public class Atmosphere : MonoBehaviour
{
	public float Radius;

	private void Start()
	{
		Radius = GetComponent<SphereCollider>().radius * transform.localScale.x;
	}
}
