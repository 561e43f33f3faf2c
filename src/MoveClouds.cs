/*
 * Scrolls a cloud material's main texture every frame by a fixed drift plus the camera's direction
 * of travel, and accumulates the offset over time.
 */
using UnityEngine;

public class MoveClouds : MonoBehaviour {
    public Material CloudsMaterial;
    public float Speed;

    public float HorizontalMovement;
    public float VerticalMovement;

    private Vector3 oldCamPos;
    private Transform _camera;

    void Start() {
        _camera = Camera.main.transform;
    }

    private Vector2 offset;

    void LateUpdate() {
        var totalOffset = Vector2.zero;
        totalOffset.x += HorizontalMovement;
        totalOffset.y += VerticalMovement;

        // Normalized, so only direction counts: a still camera adds nothing, and any move adds a
        // nudge of length at most 1.
        Vector2 backgroundMovement = (_camera.position - oldCamPos).normalized;
        totalOffset = (totalOffset + backgroundMovement) * Speed * Time.deltaTime;

        offset += totalOffset;
        CloudsMaterial.SetTextureOffset("_MainTex", offset);

        oldCamPos = _camera.position;
    }
}
