using UnityEngine;
using Xunit;

public class TransformRecordTests
{
	[Fact]
	public void RecordsOnItsInvokeChainAndReplaysFromAnIndex()
	{
		Fresh.World();
		GameObject ball = null, pin = null;
		TransformRecord record = null;
		Engine.BuildScene(() =>
		{
			ball = new GameObject("Ball");
			ball.AddComponent(typeof(Rigidbody));
			record = (TransformRecord)ball.AddComponent(typeof(TransformRecord));
			record.LoopReplay = false;
			// A pin recorded by rotation alone.
			pin = new GameObject("Pin");
			((TransformRecord)pin.AddComponent(typeof(TransformRecord))).RecordPosition = false;
		});
		// The ball moves one unit along z each frame; samples come every 0.1 s (six frames at 60 fps).
		for (int i = 1; i <= 60; i++)
		{
			ball.transform.position = new Vector3(0, 0, i);
			pin.transform.eulerAngles = new Vector3(0, i, 0);
			Engine.Step();
		}
		ball.SendMessage("StopRecording");
		int last = record.GetCurrentRecordingPosition();
		Assert.InRange(last, 9, 11);

		ball.BroadcastMessage("ReplayRecordingFromIndex", 2);
		// The sample at index 2 was taken 0.2 s in, after 12 frames.
		Assert.Equal(13, ball.transform.position.z, 0);
		Assert.True(ball.rigidbody.isKinematic);
		Assert.False(ball.rigidbody.useGravity);
		Engine.Run(0.1f);
		Assert.Equal(19, ball.transform.position.z, 0);

		// Without looping the replay stops on the last sample.
		Engine.Run(2);
		float end = ball.transform.position.z;
		Engine.Run(0.5f);
		Assert.Equal(end, ball.transform.position.z);
		Assert.True(end >= 55);

		pin.BroadcastMessage("ReplayRecordingFromIndex", 2);
		Assert.Equal(13, pin.transform.eulerAngles.y, 1);
		Engine.Run(0.1f);
		Assert.Equal(19, pin.transform.eulerAngles.y, 1);
	}
}
