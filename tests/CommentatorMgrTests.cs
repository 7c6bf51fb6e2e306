/*
 * Checks that commentary lines, which are objects named after game events under a Commentators
 * object, play only while the COMM pref is 1. It also checks that the lane stops a playing line
 * once the frame ends.
 */
using UnityEngine;
using Xunit;

public class CommentatorMgrTests
{
	[Fact]
	public void ACommentaryEventPlaysItsLineOnlyWithCommentaryOn()
	{
		Fresh.World();
		GameObject level = null;
		AudioSource miss = null, turkey = null;
		Engine.BuildScene(() =>
		{
			level = new GameObject("Level");
			var commentators = new GameObject("Commentators");
			commentators.AddComponent(typeof(CommentatorMgr));
			commentators.transform.parent = level.transform;
			// Each line answers the broadcast that carries its own object name.
			miss = Line(commentators, "Miss");
			turkey = Line(commentators, "Turkey");
		});
		Engine.Step();
		// LevelController.Message broadcasts the event from the level, which holds "Commentators".
		PlayerPrefs.SetInt("COMM", 1);
		level.BroadcastMessage("Miss", SendMessageOptions.DontRequireReceiver);
		Assert.True(miss.isPlaying);
		Assert.False(turkey.isPlaying);

		PlayerPrefs.SetInt("COMM", 0);
		level.BroadcastMessage("Turkey", SendMessageOptions.DontRequireReceiver);
		Assert.False(turkey.isPlaying);
	}

	[Fact]
	public void TheLaneStopsTheCommentaryAtTheEndOfAFrame()
	{
		Fresh.Lane(false, "Ann");
		PlayerPrefs.SetInt("COMM", 1);
		LanePlay.WaitForBall();
		LanePlay.Roll();
		// A roll with no pins named plays the Miss line, and the second roll ends the frame, which
		// stops it.
		Assert.True(GameObject.Find("Miss").audio.isPlaying);
		LanePlay.Roll();
		Assert.False(GameObject.Find("Miss").audio.isPlaying);
	}

	static AudioSource Line(GameObject commentators, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = commentators.transform;
		var lines = (TriggerState)go.AddComponent(typeof(TriggerState));
		// One clip is enough to give TriggerState a sound to play.
		lines.sounds = new[] { new AudioClip() };
		return (AudioSource)go.AddComponent(typeof(AudioSource));
	}
}
