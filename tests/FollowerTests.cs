/*
 * Checks the components that tie one object to another. FollowTransform copies a target's position
 * and facing, and ScaleMatch leaves its parent and copies another object's scale. MoveToObject
 * jumps to an object found by name, and SmoothFollowLocked trails the ball down the lane. Objects
 * are moved between steps and checked after the next one, since the followers act in their
 * updates.
 */
using UnityEngine;
using Xunit;

public class FollowerTests
{
	static T Add<T>(string name) where T : Component { return (T)new GameObject(name).AddComponent(typeof(T)); }

	[Fact]
	public void FollowersKeepUpWithTheirTargets()
	{
		Fresh.World();
		GameObject target = null, ball = null, ballFloor = null, marker = null;
		FollowTransform follower = null;
		ScaleMatch floor = null;
		SmoothFollowLocked cam = null;
		MoveToObject mover = null;
		Engine.BuildScene(() =>
		{
			target = new GameObject("Target");
			follower = Add<FollowTransform>("Follower");
			follower.targetTransform = target.transform;
			follower.faceForward = true;
			ball = new GameObject("Ball");
			ball.transform.localScale = new Vector3(2, 3, 4);
			floor = Add<ScaleMatch>("Floor");
			floor.transform.parent = new GameObject("Room").transform;
			floor.Parent = ball;
			cam = Add<SmoothFollowLocked>("Main Camera");
			cam.gameObject.AddComponent(typeof(Camera));
			cam.transform.position = new Vector3(0, 50, 0);
			marker = new GameObject("Spot");
			marker.transform.position = new Vector3(1, 2, 3);
			mover = Add<MoveToObject>("Mover");
			mover.Object = "Spot";
		});
		Engine.Step();
		// On the first step the mover has jumped to Spot, and the floor has left Room and taken
		// the ball's scale.
		Assert.Equal(new Vector3(1, 2, 3), mover.transform.position);
		Assert.Null(floor.transform.parent);
		Assert.Equal(new Vector3(2, 3, 4), floor.transform.localScale);

		target.transform.position = new Vector3(5, 0, 1);
		target.transform.forward = Vector3.right;
		ball.transform.localScale = new Vector3(1, 1, 1);
		Engine.Step();
		Assert.Equal(new Vector3(5, 0, 1), follower.transform.position);
		Assert.True(follower.transform.forward == Vector3.right);
		Assert.Equal(new Vector3(1, 1, 1), floor.transform.localScale);

		// The camera waits until the ball is 400 ahead, then keeps that distance, rising to 90 and narrowing.
		cam.SetTarget(ball.transform);
		for (float z = 0; z > -1000; z -= 10)
		{
			ball.transform.position = new Vector3(0, 0, z);
			Engine.Step();
			// The ball moves toward negative z in steps of 10, and the camera stays at z 0 until
			// the ball is 400 ahead.
			if (z > -400) Assert.Equal(0, cam.transform.position.z);
		}
		// The last ball position is -990, so keeping 400 behind puts the camera at -590.
		Assert.Equal(-590, cam.transform.position.z, 3);
		Engine.Run(3);
		// Over 3 s the camera climbs from 50 to 90, and its field of view narrows to about 30.
		Assert.Equal(90, cam.transform.position.y, 0);
		Assert.InRange(cam.camera.fieldOfView, 30, 30.5f);
		// A new frame puts the camera back to its own view and stops it.
		cam.BroadcastMessage("ResetFrame");
		Engine.Step();
		// ResetFrame restores a field of view of 60 and leaves z where it was.
		Assert.Equal(60, cam.camera.fieldOfView);
		Assert.Equal(-590, cam.transform.position.z, 3);

		Object.Destroy(ball);
		Engine.Run(0.05f);
		// The floor is destroyed with the ball whose scale it copies.
		Assert.False(floor);
		Assert.Empty(Engine.Exceptions);
	}

	[Theory, InlineData(0), InlineData(1), InlineData(2)]
	public void ScaleMatchCopiesOnlyTheAllowedAxes(int kept)
	{
		Fresh.World();
		ScaleMatch floor = null;
		Engine.BuildScene(() =>
		{
			floor = Add<ScaleMatch>("Floor");
			floor.Parent = new GameObject("Ball");
			floor.Parent.transform.localScale = new Vector3(2, 3, 4);
			floor.AllowX = kept != 0;
			floor.AllowY = kept != 1;
			floor.AllowZ = kept != 2;
		});
		Engine.Step();
		Vector3 expected = new Vector3(2, 3, 4);
		// The axis that is not allowed keeps the floor's own scale of 1, and the others take 2, 3
		// and 4.
		expected[kept] = 1;
		Assert.Equal(expected, floor.transform.localScale);
	}
}
