/*
 * Drags an IKMember with the mouse: a left press whose camera ray hits this collider starts a
 * drag, each frame the cursor ray's point on the z = 0 plane goes to Move, and release ends it.
 */
using UnityEngine;

[RequireComponent(typeof(IKMember), typeof(BoxCollider))]
public class DraggableIKMember : MonoBehaviour 
{
	private IKMember _localIK;
	private Collider _localCollider;
	
	private bool _isDragging = false;

	private Plane _xyPlane = new Plane(Vector3.back, Vector3.zero);
	
	void Start () 
	{
		_localIK = GetComponent<IKMember>();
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
			_localIK.Move(ray.GetPoint(distance));
		}
		
		// Tested after the move, so the release frame still moves the member once.
		if(Input.GetMouseButtonUp(0))
		{
			_isDragging = false;
		}
	}
}
