/*
 * Makes this camera follow a target orthographic camera at a fraction of its movement and zoom,
 * for a parallax layer. The camera keeps its own z.
 */
using UnityEngine;

public class Parallax2D : MonoBehaviour
{
    public Camera Target;
    public Vector2 ParallaxScale = new Vector2(0.6f, 0.6f);
    public float ZoomScale = 1;
    public float OrthographicOffset = -300;

    private Camera _camera;
    private Vector3 _startPos;
    private float _startSize;
    private float z;
    private Transform _localTransform;
    private Transform _targetTransform;

    void Start()
    {
        _camera = GetComponent<Camera>();
        _localTransform = transform;
        _targetTransform = Target.transform;
        _startPos = _targetTransform.position;
        _startSize = Target.orthographicSize;
        z = _localTransform.position.z;
        _localTransform.position = _startPos;
        _camera.orthographicSize = Target.orthographicSize;
    }

    void Update()
    {
        // Example: if the target moved 10 units right of its start position and the x scale is
        // 0.6, this camera sits 6 units right of that start.
        var relativePosition = _targetTransform.position - _startPos;
        relativePosition.x *= ParallaxScale.x;
        relativePosition.y *= ParallaxScale.y;
        relativePosition.z = z - _startPos.z;
        _localTransform.position = _startPos + relativePosition;

        // Size equals start size, plus the target's zoom change times ZoomScale, plus
        // OrthographicOffset. For example, start 500, target now 600, scale 1 and offset -300 give
        // 300.
        float distance = Target.orthographicSize - _startSize;
        distance *= ZoomScale;
        _camera.orthographicSize = _startSize + distance + OrthographicOffset;
    }
}
