using UnityEngine;

/// <summary>
/// The sprite of a speed stripe; GoFasterStripes finds its stripes by it.
/// </summary>
public class SSESprite : MonoBehaviour
{
}
