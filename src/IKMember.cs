using UnityEngine;
#pragma warning disable 0108 

[System.Serializable]
public class FixedAngledPair
{
	public IKMember Member0;
	public IKMember Member1;
	public float StartAngle;
	public float AngleOfFreedom;
}

/*
 * IKMember solves relative (or rather, iterative) inverse kinematics.
 * Using the members in the nnb array and their functionality, inverse kinematics of different levels of complexity can be solved.
 * Set UseFixedAngledPair for chains of members where the rotation is constrained.
 */
public class IKMember : MonoBehaviour 
{
	/// <summary>
	/// Lenght is the fixed distance kept to a parent member when this one is pulled along.
	/// </summary>
	public float Lenght = 20;
	public bool LockRelativeOffset = false;

	private float _xmouse;
	private float _ymouse;

	public IKMember[] nnb;
	public bool UseFixedAngledPair = false;
	public FixedAngledPair fpr;

	private Transform _localTransform;
	private Vector3 _relativeOffset;

	Material lineMaterial;
	
	void Start () 
	{
		_localTransform = transform;
		
		if(UseFixedAngledPair)
		{
			// Angles are entered in degrees and converted once in Start. Changing them at runtime
			// would skip that conversion.
			fpr.StartAngle *= Mathf.Deg2Rad;
			fpr.AngleOfFreedom *= Mathf.Deg2Rad;
		}
		
		if (LockRelativeOffset && nnb[0] != null)
		{
			_relativeOffset = _localTransform.position - nnb[0].transform.position;
		}
	}
	
	void Update () {
		
	}
	
	public void Move(Vector2 to)
	{
		_xmouse = to.x;
		_ymouse = to.y;
		Move((IKMember)null);
	}
	
	/// <summary>
	/// A null parent means this member is the one being dragged. It moves every neighbour except
	/// the caller, which spreads the move through the chain. A cycle of neighbours would recurse
	/// forever.
	/// </summary>
	public void Move(IKMember parent)
	{
		if(parent == null){
			X = _xmouse;
			Y = _ymouse;
		}
		else
		{
			MakeMove(parent);
		}
		
		SetAngles(parent);
		
		// nnb must have at least one element when LockRelativeOffset is set, or nnb[0] throws.
		if (LockRelativeOffset && nnb[0] != null)
		{
			_localTransform.position = nnb[0].transform.position + _relativeOffset;       	
		}
		
		for(int i = 0; i < nnb.Length; i++){

			if(nnb[i] != parent) { 
				nnb[i].Move(this);
			}
		}		
	}
	
	/*IKMember.SetAngles() works for both the local angle around a single member between to neighbours (same as gerneral ik)
	 * and the angle pair, which is reserved for chains of members where only one to rotation is free (like a hinding joint).
	 * 
	 * The bending constraints originate from the idea that a bent pair of arms can be approximated
	 * by having two lines crossing each other: The angle between these two lines be larger than 180 degree
	 * by a certain amount which represents the angle limited rotation. 
	 */
	private void SetAngles(IKMember parent)
	{
		if(UseFixedAngledPair && fpr != null) 
		{
			float mark = 0;

			IKMember a, b, c;
			float angle;

			var f = fpr;

			// Handle updates from either side
			if(f.Member1 == parent) {
				a = f.Member1;
				b = f.Member0;
				
				c = this; 
								
				// Coming from Member1, the allowed sweep is mirrored. It starts at 2π minus
				// StartAngle minus AngleOfFreedom, so it measures from the other side.
				angle = Mathf.PI * 2.0f - f.StartAngle - f.AngleOfFreedom;
			}
			else if(f.Member0 == parent){
				a = f.Member0;
				b = f.Member1;
				
				c = this;
								
				angle = f.StartAngle;
			}
			else{
				a = f.Member0;
				b = f.Member1;
				
				c = this;
				
				angle = f.StartAngle;
			}

			var ax = a.X - X;
			var ay = a.Y - Y;
			 
			float aToTheCenter = Mathf.Atan2 (ay, ax);
			
			 var dx = b.X - X;
			var dy = b.Y - Y;
			
			float dToTheCenter = Mathf.Atan2(dy, dx);

			float freedom = f.AngleOfFreedom;

			// With zero freedom, b sits at a fixed angle from a, Lenght away, like a rigid joint.
			if(Mathf.Approximately(freedom, 0))
			{
				#region Seamless

				b.X = X + Mathf.Cos(aToTheCenter + angle) * Lenght;
				b.Y = Y + Mathf.Sin(aToTheCenter + angle) * Lenght;

				#endregion
			}
			else
			{
				#region Min-Max On Same Side

				if(dToTheCenter < aToTheCenter) //atan2 may return negative numbers, this will lead to error, so adding 360degree of loop
				{	
					dToTheCenter += Mathf.PI * 2.0f;	
				}
				
				if (dToTheCenter < aToTheCenter + angle) 
				{
					// Move to min
					
					mark = angle;
				}
				
				if(dToTheCenter > aToTheCenter + angle + freedom) 
				{
					// Move to max
					
					mark = angle + freedom;
				}
				
				// mark stays 0 when b is already inside the range. A limit of exactly 0 is treated
				// the same way and is never applied.
				if(!Mathf.Approximately(mark, 0))
				{
					var firstx = b.X - a.X;
					var firsty = b.Y - a.Y;
					
					float aToTheB = Mathf.Atan2(firsty, firstx);
					
					// We form a right triangle to find the length of a min-max course member we need to project
					// If the angle is zero, the lenght will be a.Lenght + b.Lenght. Find its components x, y lenght
					float bendi = Lenght - Mathf.Cos(mark)*Lenght;
					float bendj = Mathf.Sin(mark)*Lenght;
					
					// Use pythagorean to get the instantaneous lenght
					float aToBLenght = Mathf.Sqrt(bendi*bendi + bendj*bendj);
					
					// Use trigo to find the angle at a
					float aturn = Mathf.Atan2(bendj, bendi);
					
					// we have the length of line ab, and know the two angles at ab and ba to get the first angle.
					float angleAtA = Mathf.PI - mark - aturn;
					
					b.X = a.X + Mathf.Cos(aToTheB) * aToBLenght;
					b.Y = a.Y + Mathf.Sin(aToTheB) * aToBLenght;
					
					var an = aToTheB + angleAtA;
					
					c.X = a.X + Mathf.Cos(an) * Lenght;
					c.Y = a.Y + Mathf.Sin(an) * Lenght;
				}

				#endregion
			}
		}	
	}
	
	/// <summary>
	/// Keeps the current direction from the parent but resets the distance to Lenght. The member is
	/// rotated to point back at the parent.
	/// </summary>
	private void MakeMove(IKMember parent)
	{
		// Keep c the same distance away from b as b was initially
		float dx = X - parent.X;
		float dy = Y - parent.Y;
		
		float myToPrevRads = Mathf.Atan2(dy, dx);
		
		X = parent.X + Mathf.Cos(myToPrevRads) * Lenght;
		Y = parent.Y + Mathf.Sin(myToPrevRads) * Lenght;
		
		transform.rotation = Quaternion.AngleAxis((Mathf.PI + myToPrevRads) * Mathf.Rad2Deg, Vector3.forward);
	}
	
	public float X
	{
		get 
		{
			return _localTransform.position.x;
		}
		private set
		{
			var newPos = _localTransform.position;
			newPos.x = value;
			_localTransform.position = newPos;
		}
	}

	public float Y
	{
		get 
		{
			return _localTransform.position.y;
		}
		private set
		{
			var newPos = _localTransform.position;
			newPos.y = value;
			_localTransform.position = newPos;
		}
	}
	
	void CreateLineMaterial()
	{
		if (!lineMaterial)
		{
			lineMaterial = new Material(Shader.Find("Rejected/Colored Sprite"));
		}
	}
	
	/// <summary>
	/// Debug drawing: a magenta line from this member to each neighbour, redrawn every render.
	/// </summary>
	void OnRenderObject()
	{
		CreateLineMaterial();
		// set the current material
		lineMaterial.SetPass( 0 );
		
		GL.PushMatrix();
		// draw lines
		GL.Begin( GL.LINES );
		GL.Color( Color.magenta );
		
		for(int i = 0; i < nnb.Length; i++)
		{
			GL.Vertex(transform.position);
			GL.Vertex(nnb[i].transform.position);
		}
		
		GL.End();
		GL.PopMatrix();
	}
}
