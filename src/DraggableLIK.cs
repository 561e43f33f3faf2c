/*
 * Same drag loop for an LIK: a left press on this collider starts it, each frame the cursor ray's
 * hit on the z = 0 plane, cast to Vector2 so z is dropped, goes to Move, and release ends it.
 */
using UnityEngine;

[RequireComponent(typeof(LIK), typeof(BoxCollider))]
public class DraggableLIK : MonoBehaviour 
{
	private LIK _localIK;
	private Collider _localCollider;
	
	private bool _isDragging = false;

	private Plane _xyPlane = new Plane(Vector3.back, Vector3.zero);
	
	void Start () 
	{
		_localIK = GetComponent<LIK>();
		_localCollider = GetComponent<Collider>();
	}
	
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			RaycastHit hit;
			if(_localCollider.Raycast(ray, out hit, Mathf.Infinity))
			{
				_isDragging = true;
			}
		}
		
		if(_isDragging) 
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			float distance;
			_xyPlane.Raycast(ray, out distance);
			_localIK.Move((Vector2)ray.GetPoint(distance));
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			_isDragging = false;
		}
	}
}
