/*
 * At start swaps the galaxy material's shader: the simpler galaxy shader when Multiplatform
 * reports a slow device, the full one otherwise.
 */
using UnityEngine;
using Multiplatform;

public class GalaxyManager : MonoBehaviour
{
	public Renderer Galaxy;
		
	void Start()
	{
		if(Multiplatform.Current.IsSlowDevice)
		{
			Galaxy.material.shader = Shader.Find("Rejected/GalaxySimple");
		}
		else
		{
			Galaxy.material.shader = Shader.Find("Rejected/Galaxy");
		}
	}
}
