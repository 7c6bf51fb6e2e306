/*
 * Checks Tutorial's tip display alone in a hand-built scene and then through a whole game on the
 * lane. PlayThrowTut shows the hand, text and video button; PlayTutorial with TUTORIAL at 0 hides
 * the button at once and fades the text out over half a second before deactivating. On the lane
 * the six tips come one per ball and fade on each throw; the last ends at the power button, after
 * which TUTORIAL is 0.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void DisableTutFadesTheTipOutThenDeactivatesItsObjects()
	{
		Fresh.World();
		Tutorial tut = null;
		GameObject hand = null, text = null, youTube = null;
		Engine.BuildScene(() =>
		{
			tut = (Tutorial)new GameObject("Tutorial").AddComponent(typeof(Tutorial));
			hand = new GameObject("Hand");
			hand.AddComponent(typeof(MeshRenderer));
			text = new GameObject("TutText");
			text.AddComponent(typeof(MeshRenderer));
			youTube = new GameObject("YouTubeBtn");
			tut.Hand = hand;
			tut.TutText = (SpriteText)text.AddComponent(typeof(SpriteText));
			tut.YouTubeBtn = youTube;
			tut.VideoBox = new GameObject("VideoBox");
		});
		tut.PlayThrowTut();
		Engine.Run(1);
		Assert.True(hand.active && text.active && youTube.active);

		// With tips turned off, PlayTutorial takes the tip away.
		PlayerPrefs.SetInt("TUTORIAL", 0);
		tut.PlayTutorial();
		// The video button goes at once; the hand and text stay until the fade out ends.
		Assert.False(youTube.active);
		Assert.True(text.active);
		Engine.Run(0.5f);
		Assert.Equal(0, text.renderer.material.color.a);
		Assert.False(hand.active);
		Assert.False(text.active);
		Assert.False(tut.IsRunning);
	}

	[Fact]
	public void TheTipsOneToSixComeInTurnBallByBallResumeAfterAPauseAndEndAtThePowerButton()
	{
		Fresh.Lane(true, "Ann");
		Engine.Run(0.5f);
		// ShowTut_Btn answers the first prompt with tips on.
		LanePlay.Tap("ShowTut_Btn");
		LanePlay.WaitForBall();
		SpriteText text = (SpriteText)GameObject.Find("TutText").GetComponent(typeof(SpriteText));
		var tips = new[] { "Grab the ball, swipe upwards to throw", "Slide left and right to position", "Slide green arrow left and right to aim", "Curve your swipe to spin the ball", "Aim, then spin, to bowl like a pro", "Click power button to select a power-up" };
		foreach (string tip in tips)
		{
			Engine.Run(1, LanePlay.WaitStep);
			Assert.Equal(tip, text.Text);
			Assert.Equal(1, text.renderer.material.color.a);
			if (tip == tips[0])
			{
				LanePlay.Tap("Pause_Btn");
				// Pausing hides the tip's renderer; on unpause it comes back at alpha 0 and fades
				// in again within 3.5 seconds.
				Assert.False(text.renderer.enabled);
				LanePlay.Tap("UnPause_Btn");
				Assert.Equal(0, text.renderer.material.color.a);
				Engine.Run(3.5f, LanePlay.WaitStep);
				Assert.Equal(1, text.renderer.material.color.a);
			}
			if (tip == tips[5])
			{
				// Two taps on the power button end the sixth tip.
				LanePlay.Tap("PowerUp_Btn");
				LanePlay.Tap("PowerUp_Btn");
			}
			// The throw fades the tip out; the roll's own swipe then falls on a ball already rolling.
			LanePlay.Swipe();
			Engine.Run(0.5f, LanePlay.WaitStep);
			Assert.Equal(0, text.renderer.material.color.a);
			// Roll finishes the ball so the next tip comes with the next ball.
			LanePlay.Roll();
		}
		// The sixth tip ended at the power button; the tips stay off.
		Engine.Run(1, LanePlay.WaitStep);
		Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL"));
		Assert.False(text.gameObject.active);
		Assert.Empty(Engine.Exceptions);
	}
}
