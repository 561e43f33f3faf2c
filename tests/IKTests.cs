/*
 * Checks inverse-kinematics members on bare game objects: a mouse drag moves the member pressed on
 * while a linked neighbour keeps its distance, and moving a chain keeps a joint's pair of
 * neighbours within an angle range. Members are placed by Member, linked through nnb arrays in
 * both directions and given a Lenght before frames are stepped.
 */
using System;
using UnityEngine;
using Xunit;

public class IKTests : SceneTest
{
	/// <summary>
	/// Adds the given component type, or IKMember when none is given, to a new object at (x, y, 0).
	/// </summary>
	private static IKMember Member(string name, float x, float y, Type type = null)
	{
		var member = (IKMember)new GameObject(name).AddComponent(type ?? typeof(IKMember));
		member.transform.position = new Vector3(x, y, 0);
		return member;
	}

	[Theory]
	[InlineData(typeof(DraggableIKMember), typeof(IKMember))]
	[InlineData(typeof(DraggableLIK), typeof(LIK))]
	public void MouseDragsTheMemberPressedOnAndItsNeighbourFollows(Type draggable, Type memberType)
	{
		Screen.width = Screen.height = 100;
		Add<Camera>("Camera").transform.position = new Vector3(0, 0, -10);
		var head = Member("Head", 0, 0, memberType);
		var tail = Member("Tail", 2, 0);
		tail.Lenght = 2;
		head.nnb = new[] { tail };
		tail.nnb = new[] { head };
		head.gameObject.AddComponent(draggable);
		Frames(1);

		// Pressing at (90, 90), away from the head at the screen centre, must leave the head at
		// the origin.
		Input.mousePosition = new Vector3(90, 90, 0);
		Input.ButtonsDown.Add(0);
		Frames(1);
		Input.mousePosition = new Vector3(60, 70, 0);
		Input.ButtonsUp.Add(0);
		Frames(1);
		Near(Vector3.zero, head.transform.position);

		Input.mousePosition = new Vector3(50, 50, 0);
		Input.ButtonsDown.Add(0);
		Frames(1);
		Input.mousePosition = new Vector3(60, 70, 0);
		Frames(1);
		// Ten pixels right and twenty up from the press put the head at (1, 2, 0), a tenth of a
		// unit per pixel, while the tail stays 2 away.
		Near(new Vector3(1, 2, 0), head.transform.position);
		Assert.Equal(2, Vector3.Distance(head.transform.position, tail.transform.position), 3);

		Input.ButtonsUp.Add(0);
		Frames(1);
		Input.mousePosition = new Vector3(90, 50, 0);
		Frames(1);
		Near(new Vector3(1, 2, 0), head.transform.position);
	}

	[Fact]
	public void MoveSolvesTheChainWithinTheJointRangeAndDrawsEachLink()
	{
		var a = Member("A", 0, 0);
		var joint = Member("Joint", 10, 0);
		var b = Member("B", 10, -10);
		var locked = Member("Locked", 10, 5);
		foreach (var m in new[] { a, joint, b, locked }) m.Lenght = 10;
		a.nnb = new[] { joint };
		joint.nnb = new[] { a, b, locked };
		b.nnb = new[] { joint };
		locked.nnb = new[] { joint };
		// Locked starts 5 above the joint, and each check expects that (0, 5, 0) offset to stay.
		locked.LockRelativeOffset = true;
		joint.UseFixedAngledPair = true;
		joint.fpr = new FixedAngledPair { Member0 = a, Member1 = b, StartAngle = 90, AngleOfFreedom = 90 };
		Frames(1);

		// Pulled this far, B would sit 225 degrees round from A, outside the joint's 90 to 180.
		a.Move(new Vector2(30, 0));
		Frames(1);

		void AssertJointHolds()
		{
			Vector3 toA = a.transform.position - joint.transform.position, toB = b.transform.position - joint.transform.position;
			float angle = MathUtilities.GetAngle(toA, toB) * Mathf.Rad2Deg;
			// Adding 360 before the modulo maps an angle such as -90 to 270; the bounds allow 0.1
			// degrees past the joint's range.
			Assert.InRange((angle + 360) % 360, 89.9f, 180.1f);
			Assert.Equal(10, toA.magnitude, 3);
			Assert.Equal(10, toB.magnitude, 3);
			Near(new Vector3(0, 5, 0), locked.transform.position - joint.transform.position);
		}
		AssertJointHolds();

		// Twelve vertices equal two for each of the six nnb entries across the four members.
		Assert.Equal(12, GL.Vertices.Count);
		Assert.All(GL.Colors, c => Assert.Equal(Color.magenta, c));
		Assert.Equal(joint.transform.position, GL.Vertices[2]);
		Assert.Equal(a.transform.position, GL.Vertices[3]);

		// The joint that holds the pair is dragged itself, to where B would leave the range.
		joint.Move(new Vector2(a.transform.position.x, a.transform.position.y - 10));
		AssertJointHolds();
	}
}
