/*
 * Moves this object by a scaled fraction of a target's displacement from where that target stood
 * at Start, giving a parallax layer.
 */
using UnityEngine;

public class ParallaxElement : MonoBehaviour
{
    public Transform Target;
    public Vector2 ParallaxScale = new Vector2(0.6f, 0.6f);
    private Vector3 _startPos;
    private float z;
    private Transform _localTransform;

    void Start()
    {
        _localTransform = transform;
        _startPos = Target.transform.position;
        z = _localTransform.position.z;
        // The element starts on the target's position. Update restores its own z.
        _localTransform.position = _startPos;
    }

    void Update()
    {
        var relativePosition = Target.position - _startPos;
        relativePosition.x *= ParallaxScale.x;
        relativePosition.y *= ParallaxScale.y;
        // Setting z this way makes the sum land exactly on the element's original z.
        relativePosition.z = z - _startPos.z;
        _localTransform.position = _startPos + relativePosition;
    }
}
