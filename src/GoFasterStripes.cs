/*
 * Shows speed stripes: Show rotates this object toward a direction, turns the child SSESprite
 * stripes on and grows them with ScaleCurve, and Update scrolls them down in local space, wrapping
 * them, while showing. Hide stops the scroll at once and shrinks them, hiding renderers when done;
 * each call stops the other's coroutine so one scale animation runs at a time.
 */
using System.Collections;
using UnityEngine;

public class GoFasterStripes : SingletonMonobehaviour<GoFasterStripes> 
{
	/// <summary>
	/// Filled in Start, so Show and Hide need Start to have run first.
	/// </summary>
	private Stripe[] Stripes;
	
	private bool _isShowing;
	public Vector3 _direction;
	private float _angle;
	
	public float ScaleInDuration = 0.5f;
	public float ScaleOutDuration = 0.25f;
	
	public AnimationCurve ScaleCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	
	public float _speed = 8000.0f;
	
	void Start () 
	{
		SSESprite[] sprites = GetComponentsInChildren<SSESprite>();
		Stripes = new Stripe[sprites.Length];
		
		for(int i = 0; i < sprites.Length; i++)
		{
			Stripes[i] = new Stripe(sprites[i]);
			Stripes[i].Renderer.enabled = false;
		}
	}
	
	void Update()
	{
		if(_isShowing)
		{
			for(int i = 0; i < Stripes.Length; i++)
			{
				Stripes[i].Transform.localPosition += Vector3.down * _speed * Time.deltaTime;

				Vector3 localPosition = Stripes[i].Transform.localPosition;
				
				// Stripes loop over 5600 units: one that falls below -2800 jumps up by 5600, so y
				// = -2810 becomes 2790.
				if(localPosition.y < -2800)
				{
					localPosition.y += 5600;
					Stripes[i].Transform.localPosition = localPosition;
				}
			}
		}
	}
	
	public void Show(Vector3 direction, float speed)
	{
		_isShowing = true;
		
		_speed = speed;
		
		_direction = direction.normalized;
		// Angle from +x to the direction, in degrees, used to turn the whole stripe group about z.
		_angle = MathUtilities.GetAngle(Vector2.right, _direction) * Mathf.Rad2Deg;
	
		
		for(int i = 0; i < Stripes.Length; i++)
		{
			Stripes[i].Renderer.enabled = true;
			Stripes[i].Transform.localScale = Vector3.zero;
		}
		
		transform.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);
	
		StopAllCoroutines();
		StartCoroutine(ScaleUp());
	}
	
	public void Hide()
	{
		_isShowing = false;
		
		// Stops a running ScaleUp, so only ScaleDown writes the scale.
		StopAllCoroutines();
		StartCoroutine(ScaleDown());
	}
	
	public bool IsShowing
	{
		get { return _isShowing; }
	}
	
	IEnumerator ScaleUp() 
	{
		float time = 0.0f;
		
		while (time < ScaleInDuration)
		{
			time += Time.deltaTime;
			
			Vector3 scale = Vector3.one * ScaleCurve.Evaluate(time / ScaleInDuration);
		
			for(int i = 0; i < Stripes.Length; i++)
			{
				Stripes[i].Transform.localScale = scale;
			}
			
			yield return null;
		}
	}
	
	IEnumerator ScaleDown() 
	{
		float time = 0.0f;
		
		while (time < ScaleOutDuration)
		{
			time += Time.deltaTime;
			
			// Reads the curve backward, from its value at 1 toward its value at 0 as time reaches
			// ScaleOutDuration.
			Vector3 scale = Vector3.one * ScaleCurve.Evaluate(1.0f - (time / ScaleOutDuration));
		
			for(int i = 0; i < Stripes.Length; i++)
			{
				Stripes[i].Transform.localScale = scale;
			}
			
			yield return null;
		}
		
		// Renderers turn off only after the full shrink; a Show during it stops this coroutine
		// first.
		for(int i = 0; i < Stripes.Length; i++)
		{
			Stripes[i].Renderer.enabled = false;
		}
	}
	
	private class Stripe
	{
		private Transform t;
		public Transform Transform
		{ 
			get { return t; }
		}
	
		private Renderer r;
		public Renderer Renderer { 
			get { return r; } 
		}
		
		private SSESprite s;
		public SSESprite Sprite 
		{ 
			get { return s; }
		}
		
		public Stripe(SSESprite sprite)
		{
			s = sprite;
			
			t = sprite.transform;
			r = sprite.GetComponent<Renderer>();
		}
	}
}
