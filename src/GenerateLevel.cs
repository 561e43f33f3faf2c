/*
 * Builds a level at start: it fits GalaxyBoundery to Box, rings Box with asteroid rocks under a
 * new Asteroids object, then drops NumberOfPlanets planets at random non-overlapping spots inside.
 * A spare planet is made only to read the Atmosphere radius used for every planet, and is
 * destroyed after placement; two frames pass per planet, so placement spans many frames.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GenerateLevel : MonoBehaviour 
{
	public Rect Box;
	
	public float RockBorderSize;
	
	public int NumberOfPlanets;
	
	public GameObject[] RockPrefabs;
	public GameObject PlanetPrefabs;
	
	public BoxCollider GalaxyBoundery;
		
	private Vector3 UfoStartPosition;
	
	IEnumerator Start()
	{
		// Moving the boundary to this object and centering it on Box's midpoint lays a depth-1 box
		// over Box, offset by this object's position.
		GalaxyBoundery.transform.position = transform.position;
		
		GalaxyBoundery.center = new Vector3(Box.x + Box.width / 2.0f, Box.y + Box.height / 2.0f, 0.0f);
		GalaxyBoundery.size = new Vector3(Box.width, Box.height, 1.0f);
	
		CreateBorder();
		
		List<Atmosphere> planets = new List<Atmosphere>();

		var sparePlanet = Instantiate(PlanetPrefabs) as GameObject;

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		var radius = sparePlanet.GetComponentInChildren<Atmosphere>().Radius;

		int planetsProcessed = 0;
			
		while (planetsProcessed < NumberOfPlanets)
		{
			Vector3 position = Vector3.zero;
			
			// Samples a point in Box, then clamps it two radii in from each edge: with Box.x = 0,
			// width 100 and radius 5, x lands in [10, 90] and draws below 10 snap to 10.
			position.x = Random.Range(Box.x, Box.x + Box.width);
			position.y = Random.Range(Box.y, Box.y + Box.height);

			position.x = Mathf.Clamp(position.x, Box.x + radius * 2, Box.x + Box.width - radius * 2);
			position.y = Mathf.Clamp(position.y, Box.y + radius * 2, Box.y + Box.height - radius * 2);
			
			
			if (!DoCirclesOverlap(position, radius, planets))
			{
				var planet = Instantiate(PlanetPrefabs, Vector3.zero, Quaternion.identity) as GameObject;

				// Waits two frames before reading Atmosphere, as with the spare planet.
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();

				var atmosphere = planet.GetComponentInChildren<Atmosphere>();
				// Appends the running index to the name of the Atmosphere's parent, so the first
				// placed ends in 0, the next in 1.
				atmosphere.transform.parent.name += planetsProcessed;
				
				planet.transform.position = position;			
				planets.Add(atmosphere);
								
				planetsProcessed++;
			}
		}
		
		Destroy(sparePlanet);
	}
	
	protected virtual void CreateBorder()
	{
		var asteroids = new GameObject("Asteroids");
		
		// Four strips around Box, each named by the side of Box it lies on.
		Rect leftBorder = new Rect(Box.x - RockBorderSize, Box.y - RockBorderSize, RockBorderSize, Box.height + RockBorderSize*2);
		Rect topBorder = new Rect(Box.x, Box.y + Box.height, Box.width, RockBorderSize);
		Rect rightBorder = new Rect(Box.x + Box.width, Box.y - RockBorderSize, RockBorderSize, Box.height + RockBorderSize*2);
		Rect bottomBorder = new Rect(Box.x, Box.y - RockBorderSize, Box.width, RockBorderSize);
		
		
		// Strip offsets cancel, so rocks sit on Box's edges: left rocks at x = Box.x, centers from
		// Box.y + r upward while y < Box.height. Each steps by its prefab collider's unscaled
		// diameter, so the last may overrun: height 10, radius 3 gives centers 3 and 9, then y =
		// 12 stops.
		float y = 0.0f;
		while(y < leftBorder.height - (RockBorderSize*2.0f))
		{
			var prefab = RockPrefabs[UnityEngine.Random.Range(0, RockPrefabs.Length)];
			var r = prefab.GetComponent<SphereCollider>().radius;
			var rock = Instantiate(prefab, new Vector3(leftBorder.x + leftBorder.width, leftBorder.y + y + r + RockBorderSize), Quaternion.identity) as GameObject;
			y += r * 2;
			rock.transform.parent = asteroids.transform;
		}

		// Top rocks run along y = Box.y + Box.height from Box.x rightward while x < Box.width.
		float x = 0.0f;
		while(x < topBorder.width)
		{
			var prefab = RockPrefabs[UnityEngine.Random.Range(0, RockPrefabs.Length)];
			var r = prefab.GetComponent<SphereCollider>().radius;
			var rock = Instantiate(prefab, new Vector3(topBorder.x + x + r, topBorder.y), Quaternion.identity) as GameObject;
			x += r * 2;
			rock.transform.parent = asteroids.transform;
		}

		// Right rocks mirror the left ones at x = Box.x + Box.width; the bottom loop lays rocks
		// along y = Box.y.
		for(float y2 = 0.0f; y2 < rightBorder.height - (RockBorderSize*2.0f);)
		{
			var prefab = RockPrefabs[UnityEngine.Random.Range(0, RockPrefabs.Length)];
			var r = prefab.GetComponent<SphereCollider>().radius;
			var rock = Instantiate(prefab, new Vector3(rightBorder.x, rightBorder.y + y2 + r + RockBorderSize), Quaternion.identity) as GameObject;
			y2 += r * 2;
			rock.transform.parent = asteroids.transform;
		}
		
		for(float x2 = 0.0f; x2 < bottomBorder.width;)
		{
			var prefab = RockPrefabs[UnityEngine.Random.Range(0, RockPrefabs.Length)];
			var r = prefab.GetComponent<SphereCollider>().radius;
			var rock = Instantiate(prefab, new Vector3(bottomBorder.x + x2 + r, bottomBorder.y + RockBorderSize), Quaternion.identity) as GameObject;
			x2 += r * 2;
			rock.transform.parent = asteroids.transform;
		}
	}

	/// <summary>
	/// Checks the candidate against each placed Atmosphere position, same radius for both, stopping
	/// at the first hit; an empty list gives false.
	/// </summary>
	bool DoCirclesOverlap(Vector3 position, float radius, List<Atmosphere> planets)
	{
		bool doesIntercept = false;

		for (int i = 0; i < planets.Count; i++)
		{
			if (MathUtilities.DoCirclesIntersect(position, radius, planets[i].transform.position, radius))
			{
				doesIntercept = true;
				break;
			}
		}

		return doesIntercept;
	}

	void Update()
	{
	}
}
