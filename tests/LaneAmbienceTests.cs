/*
 * Builds one scene that holds the Lotus, Vegas and Mineshaft level pieces, level settings,
 * real-time lights and a ball with a light shaper. It then checks how each piece answers the game
 * states broadcast from the LevelController root. Scene does the build and one step so Start runs.
 * State sends a state the way the game does, with no receiver required. Engine.Run then times the
 * doors, gong, light chase, strike flash and cart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaneAmbienceTests
{
	GameObject level, leftDoor, rightDoor, gong, cart, ball, shadow;
	ParticleSystem fx;
	VegasLevel vegas;
	Mineshaftevel mine;

	static GameObject Lamp(int i)
	{
		var go = new GameObject("Lamp" + i);
		go.AddComponent(typeof(MeshRenderer));
		return go;
	}

	/// <summary>
	/// Counts the lit lamps of a row by their enabled renderers.
	/// </summary>
	static int Lit(GameObject[] lights) { return lights.Count(l => l.renderer.enabled); }

	// The lane's scene objects under a LevelController-like root, which broadcasts the game's states.
	void Scene()
	{
		Fresh.World();
		PlayerPrefs.SetInt("SOUND", 1);
		Engine.BuildScene(() =>
		{
			level = new GameObject("LevelController");
			var lotus = (LotusLevel)new GameObject("Lotus").AddComponent(typeof(LotusLevel));
			lotus.transform.parent = level.transform;
			lotus.LeftDoor = leftDoor = new GameObject("LeftDoor");
			lotus.RightDoor = rightDoor = new GameObject("RightDoor");
			lotus.Gong = new GameObject("Gong");
			lotus.GongShaker = new GameObject("GongShaker");
			lotus.GongSound = gong = new GameObject("Gong_SND");
			gong.AddComponent(typeof(AudioSource));
			lotus.GongFX = fx = (ParticleSystem)new GameObject("GongFX").AddComponent(typeof(ParticleSystem));
			// The gong effect is started here so the level can be seen stopping it on Start.
			fx.Play();
			vegas = (VegasLevel)new GameObject("Vegas").AddComponent(typeof(VegasLevel));
			vegas.transform.parent = level.transform;
			vegas.Lights = Enumerable.Range(0, 4).Select(Lamp).ToArray();
			vegas.Lights2 = Enumerable.Range(4, 3).Select(Lamp).ToArray();
			mine = (Mineshaftevel)new GameObject("Mineshaft").AddComponent(typeof(Mineshaftevel));
			mine.transform.parent = level.transform;
			mine.Cart = cart = new GameObject("Cart");
			new GameObject("LevelSettings").AddComponent(typeof(LevelSettings));
			var group = new GameObject("RealTimeLights");
			foreach (float x in new[] { 10f, -3f })
			{
				var light = new GameObject("Light");
				light.transform.position = new Vector3(x, 0, 0);
				light.transform.parent = group.transform;
			}
			ball = new GameObject("Ball");
			ball.transform.localScale = new Vector3(2, 2, 2);
			shadow = new GameObject("Shadow");
			shadow.transform.parent = ball.transform;
			// At the ball's scale of 2, this local offset puts the shadow at y 4.
			shadow.transform.localPosition = new Vector3(0, 2, 0);
			shadow.AddComponent(typeof(LightShaper));
		});
		Engine.Step();
	}

	void State(string s) { level.BroadcastMessage(s, SendMessageOptions.DontRequireReceiver); }

	[Fact]
	public void DoorsGongLightsAndCartFollowTheFrames()
	{
		Scene();
		Assert.Contains("Quality Level Good", Fresh.Log);
		Assert.False(fx.isPlaying);
		// The chase: one light of each row at a time, moving every LightSpeed seconds.
		Assert.Equal(new[] { 1, 1 }, new[] { Lit(vegas.Lights), Lit(vegas.Lights2) });
		// The chase starts on the last lamp of the row and moves to a lower index.
		Assert.True(vegas.Lights[3].renderer.enabled);
		Engine.Run(2.05f);
		Assert.True(vegas.Lights[2].renderer.enabled && Lit(vegas.Lights) == 1);
		// The ball's light shaper keeps its scaled offset and turns away from the nearest light.
		Assert.Equal(new Vector3(0, 4, 0), shadow.transform.position);
		// From the origin the light at x -3 is nearest (3 away against 10), so the shadow faces
		// +x. From x 7 the light at 10 is nearest, so it faces -x.
		Assert.True(shadow.transform.forward.x > 0);
		ball.transform.position = new Vector3(7, 0, 0);
		Engine.Step();
		Assert.Equal(new Vector3(7, 4, 0), shadow.transform.position);
		Assert.True(shadow.transform.forward.x < 0);
		Object.Destroy(ball);
		Engine.Run(0.05f);
		Assert.False(shadow);

		State("ResetFrame");
		Engine.Run(4.1f);
		// 4.1 s after ResetFrame, the doors have opened to x 150 and -150.
		Assert.Equal(150, leftDoor.transform.position.x, 3);
		Assert.Equal(-150, rightDoor.transform.position.x, 3);
		level.transform.Find("Lotus").SendMessage("DoActivateTrigger");
		Assert.True(gong.audio.isPlaying && fx.isPlaying);
		Engine.Run(3.1f);
		// The gong effect stops within 3.1 s of the trigger.
		Assert.False(fx.isPlaying);

		State("StrikeAudio");
		Assert.Equal(4, Lit(vegas.Lights));
		State("Gutterball");
		Engine.Run(3);
		// Three seconds after a gutterball, every lamp of both rows is lit.
		Assert.Equal(new[] { 4, 3 }, new[] { Lit(vegas.Lights), Lit(vegas.Lights2) });

		State("ScoreCard");
		Engine.Run(5.1f);
		Assert.Equal(0, leftDoor.transform.position.x, 3);
		// ScoreCard brings both doors back to x 0.
		Assert.Equal(0, rightDoor.transform.position.x, 3);

		// The mine cart rolls down its track 10 to 60 s after a reset and is put back when it arrives.
		Assert.True(Engine.RunUntil(() => mine.CartRolling, 60));
		Engine.Run(0.5f);
		Assert.NotEqual(new Vector3(-315, 115, 10), cart.transform.localPosition);
		Assert.True(Engine.RunUntil(() => !mine.CartRolling, 4.2f));
		// (-315, 115, 10) is the cart's rest position, and the cart is put back there when it
		// arrives.
		Assert.Equal(new Vector3(-315, 115, 10), cart.transform.localPosition);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AStrikeFlashesFifteenTimesThenTheChaseResumes()
	{
		Scene();
		State("StrikeAudio");
		Engine.Run(1);
		// Another strike restarts the count.
		State("Turkey");
		int flashes = 0;
		bool on = false;
		float start = Time.time;
		while (vegas.Mode == "Flash" && Time.time - start < 10)
		{
			// A flash is counted each time the first row goes from not fully lit to all four lamps
			// lit.
			if (Lit(vegas.Lights) == 4 && !on) flashes++;
			on = Lit(vegas.Lights) == 4;
			Engine.Step();
		}
		Assert.Equal(15, flashes);
		// Fifteen flashes take about 6 s, roughly 0.4 s each.
		Assert.InRange(Time.time - start, 5.8f, 6.3f);
		// Once the flashing ends, the chase is back to one lit lamp.
		Assert.Equal(1, Lit(vegas.Lights));
	}
}
