/*
 * Splash fades FadeObject and its child from nearly transparent in to white over a second, holds
 * for two, then fades to FadeToColor and destroys the object only when DestroyOnFinish is set. The
 * theory runs both values of that flag.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Theory, InlineData(true), InlineData(false)]
	public void FadesInHoldsFadesOutAndDestroysWhenAsked(bool destroyOnFinish)
	{
		Fresh.World();
		GameObject faded = null, label = null;
		Engine.BuildScene(() =>
		{
			faded = GameObject.CreatePrimitive(PrimitiveType.Plane);
			label = GameObject.CreatePrimitive(PrimitiveType.Plane);
			label.transform.parent = faded.transform;
			var splash = (Splash)new GameObject("Splash").AddComponent(typeof(Splash));
			splash.FadeObject = faded;
			splash.InitColor = Color.clear;
			splash.FadeToColor = Color.black;
			splash.DestroyOnFinish = destroyOnFinish;
		});
		Engine.Step();
		// After one step both renderers are still near zero alpha, so the fade covers the child as
		// well as the object.
		Assert.True(faded.renderer.material.color.a < 0.05f && label.renderer.material.color.a < 0.05f);
		// In over FadeTime (1 s), then held for Delay (2 s).
		Engine.Run(1);
		Assert.True(faded.renderer.material.color == Color.white && label.renderer.material.color == Color.white);
		Engine.Run(1.9f);
		Assert.True(faded.renderer.material.color == Color.white);
		Engine.Run(0.6f);
		// At 3.5 s, half a second into the fade out, red lies between white's 1 and black's 0.
		Assert.InRange(faded.renderer.material.color.r, 0.3f, 0.7f);
		Engine.Run(0.6f);
		// A destroyed object compares false, so !faded is true only once Destroy has run.
		Assert.Equal(destroyOnFinish, !faded);
		if (!destroyOnFinish) Assert.True(faded.renderer.material.color == Color.black && label.renderer.material.color == Color.black);
		Assert.Empty(Engine.Exceptions);
	}
}
