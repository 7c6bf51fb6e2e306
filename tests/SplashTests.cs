using UnityEngine;
using Xunit;

public class SplashTests
{
	[Theory, InlineData(true), InlineData(false)]
	public void FadesInHoldsFadesOutAndDestroysWhenAsked(bool destroyOnFinish)
	{
		Fresh.World();
		GameObject kp = null, label = null;
		Engine.BuildScene(() =>
		{
			kp = GameObject.CreatePrimitive(PrimitiveType.Plane);
			label = GameObject.CreatePrimitive(PrimitiveType.Plane);
			label.transform.parent = kp.transform;
			var splash = (Splash)new GameObject("Splash").AddComponent(typeof(Splash));
			splash.kp = kp;
			splash.InitColor = Color.clear;
			splash.FadeToColor = Color.black;
			splash.DestroyOnFinish = destroyOnFinish;
		});
		Engine.Step();
		Assert.True(kp.renderer.material.color.a < 0.05f && label.renderer.material.color.a < 0.05f);
		// In over FadeTime (1 s), then held for Delay (2 s).
		Engine.Run(1);
		Assert.True(kp.renderer.material.color == Color.white && label.renderer.material.color == Color.white);
		Engine.Run(1.9f);
		Assert.True(kp.renderer.material.color == Color.white);
		Engine.Run(0.6f);
		Assert.InRange(kp.renderer.material.color.r, 0.3f, 0.7f);
		Engine.Run(0.6f);
		Assert.Equal(destroyOnFinish, !kp);
		if (!destroyOnFinish) Assert.True(kp.renderer.material.color == Color.black && label.renderer.material.color == Color.black);
		Assert.Empty(Engine.Exceptions);
	}
}
