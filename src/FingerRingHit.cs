/*
 * Runs a looping pulse that scales and fades a sprite over each Duration cycle, from MinScale to
 * MaxScale shaped by Curve and with alpha from AlphaCurve. StartAnim begins the loop after Delay.
 * StopAnim lets the current cycle finish and then leaves the sprite at its time-zero state. The S
 * and D keys call the same two methods.
 */
using UnityEngine;
using System.Collections;

public class FingerRingHit : MonoBehaviour
{
    public float Duration = 1.0f;
    public float MaxScale = 3000;
    public AnimationCurve Curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve AlphaCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Delay;
    public float MinScale;

    private bool hasStarted = false;
    private bool isStopping = false;
    private float time;
    private Transform _localTransform;
    private UISprite _sprite;

    private void Start()
    {
        // cache these for performance
        _localTransform = transform;
        _sprite = GetComponent<UISprite>();

        // Applies the time-zero scale and alpha at once, so the sprite is at rest before any cycle
        // starts.
        Evaluate(0);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            StartAnim();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            StopAnim();
        }

        if (this.hasStarted)
        {
            // Wraps elapsed time into one cycle. With Duration 1, time 0.95 and a frame of 0.1, t
            // becomes 0.05, which is smaller than time and marks the start of a new cycle.
            float t = (time + Time.deltaTime) % Duration;
            // A stop request only takes effect at a wrap, so a running cycle is never cut short.
            if (this.isStopping && t < time)
            {
                this.hasStarted = false;
                this.isStopping = false;
                t = 0;
            }
            Evaluate(t);
            time = t;
        }
    }

    private void Evaluate(float at)
    {
        // at divided by Duration stays within 0 to 1, so both curves are sampled across a single
        // cycle.
        _localTransform.localScale = Vector3.Lerp(Vector3.one * MinScale, Vector3.one * MaxScale, Curve.Evaluate(at / Duration));
        Color c = _sprite.color;
        c.a = AlphaCurve.Evaluate(at / Duration);
        _sprite.color = c;
    }

    public void StartAnim()
    {
        StartCoroutine(this.DoStartAnim());
    }

    /// <summary>
    /// The flag is set only after the delay, so Update keeps the sprite still until then.
    /// </summary>
    private IEnumerator DoStartAnim()
    {
        yield return new WaitForSeconds(this.Delay);
        this.hasStarted = true;
    }

    public void StopAnim()
    {
        this.isStopping = true;
    }
}
