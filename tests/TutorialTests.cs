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
		Assert.False(youTube.active);
		Assert.True(text.active);
		Engine.Run(0.5f);
		Assert.Equal(0, text.renderer.material.color.a);
		Assert.False(hand.active);
		Assert.False(text.active);
		Assert.False(tut.IsRunning);
	}
}
