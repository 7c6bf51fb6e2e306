/*
 * Checks the effect and sound helper components one small scene at a time. It covers flickers, an
 * oblique near plane, screen-width scaling, spawning on collision and ball-bound particle effects.
 * It also covers the sound and state players that answer LevelController broadcasts by object
 * name. Most tests take one Engine.Step so Start runs before any message, and SendMessage or
 * BroadcastMessage then plays the game's events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	static T Add<T>(string name) where T : Component { return (T)new GameObject(name).AddComponent(typeof(T)); }

	static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

	[Fact]
	public void FlickersKeepChanging()
	{
		Fresh.World();
		AlphaFlicker glow = null;
		Renderer neon = null;
		Engine.BuildScene(() =>
		{
			glow = Add<AlphaFlicker>("Glow");
			Add<MeshRenderer>(glow.gameObject);
			glow.MinRandom = 0.2f;
			glow.MaxRandom = 0.6f;
			neon = Add<MeshRenderer>("Neon");
			Add<RenderFlicker>(neon.gameObject);
		});
		Engine.Run(0.55f);
		var alphas = new HashSet<float>();
		int toggles = 0;
		for (int i = 0; i < 120; i++)
		{
			bool shown = neon.enabled;
			Engine.Step();
			alphas.Add(glow.renderer.material.color.a);
			if (neon.enabled != shown) toggles++;
		}
		// Over 120 frames every alpha stays between MinRandom and MaxRandom, and more than 20
		// distinct values show that it keeps changing.
		Assert.All(alphas, a => Assert.InRange(a, 0.2f, 0.6f));
		Assert.True(alphas.Count > 20);
		// In the same frames the renderer flicker must switch its renderer between 8 and 21 times.
		Assert.InRange(toggles, 8, 21);
	}

	[Fact]
	public void ObliqueNearClipsAtThePlane()
	{
		Fresh.World();
		Camera cam = null;
		Engine.BuildScene(() =>
		{
			cam = Add<Camera>("Reflection Camera");
			cam.transform.position = new Vector3(0, 5, -10);
			// A new object's transform sits at the origin with no rotation, so the plane here is
			// the floor y = 0.
			Add<ObliqueNear>(cam.gameObject).plane = new GameObject("Floor").transform;
		});
		// A point of the floor plane in view lies on the near plane of the projection.
		Vector3 p = cam.worldToCameraMatrix.MultiplyPoint(new Vector3(2, 0, 10));
		Vector4 clip = cam.projectionMatrix * new Vector4(p.x, p.y, p.z, 1);
		// In clip space the near plane is where z / w equals -1, and before ObliqueNear runs, the
		// plain projection does not put the floor point there.
		Assert.NotEqual(-1, clip.z / clip.w, 3);
		Engine.Step();
		clip = cam.projectionMatrix * new Vector4(p.x, p.y, p.z, 1);
		// After one step the floor point maps to -1 to three places, so the floor has become the
		// near plane.
		Assert.Equal(-1, clip.z / clip.w, 3);
	}

	[Fact]
	public void PositionElementsLogsSizesAndSetsTheWidth()
	{
		Fresh.World();
		PositionElements el = null;
		Engine.BuildScene(() =>
		{
			el = Add<PositionElements>("Banner");
			el.ScaleToWidthOfScreen = true;
			el.renderCamera = Add<Camera>("GUI Camera");
			el.transform.localScale = new Vector3(5, 2, 3);
		});
		Engine.Step();
		// The x scale is set to 1, and y and z keep their values.
		Assert.Equal(new Vector3(1, 2, 3), el.transform.localScale);
		Assert.Contains("Screen width 960", Fresh.Log);
	}

	[Fact]
	public void CollisionsSpawnWhenFastEnough()
	{
		Fresh.World();
		GameObject wall = null, ball = null;
		Engine.BuildScene(() =>
		{
			var spawn = Add<SpawnOnCollision>("Wall");
			spawn.Spawn = new GameObject("Sparks");
			spawn.ObjectTrigger = "Ball";
			spawn.MinMagnitude = 2;
			wall = spawn.gameObject;
			ball = new GameObject("Ball");
		});
		Engine.Step();
		var at = new ContactPoint(new Vector3(1, 2, 3), Vector3.up);
		// Speed 1 is below MinMagnitude 2, and the Pin is not the ObjectTrigger even at speed 5,
		// so neither makes sparks.
		wall.SendMessage("OnCollisionEnter", new Collision(ball, new Vector3(0, 0, 1), at));
		wall.SendMessage("OnCollisionEnter", new Collision(new GameObject("Pin"), new Vector3(0, 0, 5), at));
		Assert.Null(GameObject.Find("Sparks(Clone)"));
		wall.SendMessage("OnCollisionEnter", new Collision(ball, new Vector3(0, 0, 5), at));
		// Only the Ball at speed 5 spawns, and the sparks go to the contact point.
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Sparks(Clone)").transform.position);
	}

	[Fact]
	public void BallEffectsScaleHideResetAndGoWithTheBall()
	{
		Fresh.World();
		GameObject ball = null, fx = null;
		ParticleSystem system = null;
		TrailRenderer trail = null;
		Engine.BuildScene(() =>
		{
			ball = new GameObject("Ball");
			fx = new GameObject("FX");
			fx.transform.localScale = new Vector3(2, 2, 2);
			Add<ParticleScaler>(fx);
			system = Add<ParticleSystem>(fx);
			trail = Add<TrailRenderer>(fx);
			trail.time = 2;
			trail.startWidth = 1;
			Add<Animation>(fx).AddClip("ParticleScale", 10);
			var extras = Add<BallExtras>(ball);
			extras.ExtraObjects = new[] { fx };
			extras.ScaleOnStart = true;
		});
		Engine.Step();
		Assert.Equal(1, system.startSize);
		ball.SendMessage("ScaleParticles", 3f);
		// A scale of 3 triples the start size of 1, the start speed of 5 and the trail width of 1.
		Assert.Equal(new[] { 3f, 15f, 3f }, new[] { system.startSize, system.startSpeed, trail.startWidth });
		Assert.Equal(1, fx.animation["ParticleScale"].time);

		ball.active = false;
		// The extras follow the ball's active state even though they are not its children.
		Assert.False(fx.active);
		ball.active = true;
		Assert.True(fx.active);

		// A reset turns the effect off, clearing the trail, and back on after TurnBackOn seconds.
		ball.BroadcastMessage("ResetParticles");
		// A reset turns off emission, the trail renderer and the object, and zeroes the trail
		// time.
		Assert.False(system.enableEmission || trail.renderer.enabled || fx.active);
		Assert.Equal(0, trail.time);
		Engine.Run(0.55f);
		Assert.True(system.enableEmission && trail.renderer.enabled && fx.active);
		// The trail time comes back to its earlier value of 2.
		Assert.Equal(2, trail.time);

		Object.Destroy(ball);
		Engine.Step();
		// The extras are destroyed along with the ball, and a destroyed Object tests as false.
		Assert.False(fx);

		// An effect spawned and scaled before its Start runs keeps its own sizes as the defaults.
		var fire = (GameObject)Object.Instantiate(Resources.Load("Items/FX/FX_Fire", typeof(GameObject)));
		fire.SendMessage("ScaleParticleEmitter", 2f);
		Engine.Step();
		fire.SendMessage("ScaleParticleEmitter", 1f);
		// Had Start taken the doubled size as its default, scaling back to 1 would leave it
		// doubled; a min size of 0.1 shows that it did not.
		Assert.Equal(0.1f, fire.particleEmitter.minSize);
		Assert.Empty(Engine.Exceptions);
	}

	// The level's sound and state objects, which answer the LevelController's broadcasts by their own names.
	static GameObject Level(out GameObject crowd, out GameObject fan)
	{
		GameObject level = null, c = null, f = null;
		Engine.BuildScene(() =>
		{
			level = new GameObject("LevelController");
			c = new GameObject("Crowd_SND");
			f = new GameObject("Fan");
			foreach (GameObject go in new[] { c, f })
			{
				go.transform.parent = level.transform;
				Add<AudioSource>(go);
				Add<Animation>(go);
			}
			// Crowd_SND gets two named clips for PlayRandomSound to choose from.
			Add<TriggerState>(c).sounds = new[] { new AudioClip { name = "Cheer1" }, new AudioClip { name = "Cheer2" } };
			c.animation.AddClip("Cheer", 1);
			Add<playState>(f);
			f.animation.AddClip("Wave", 1);
			f.animation.AddClip("Sit", 1);
		});
		Engine.Step();
		crowd = c;
		fan = f;
		return level;
	}

	[Fact]
	public void SoundsAndStatesAnswerTheirNames()
	{
		Fresh.World();
		GameObject level = Level(out GameObject crowd, out GameObject fan);
		// The name argument picks the object, so only Crowd_SND plays and Fan stays silent.
		level.BroadcastMessage("PlaySound", "Crowd_SND");
		Assert.True(crowd.audio.isPlaying);
		Assert.False(fan.audio.isPlaying);
		level.BroadcastMessage("StopSound", "Crowd_SND");
		Assert.False(crowd.audio.isPlaying);
		level.BroadcastMessage("PlayRandomSound", "Crowd_SND");
		Assert.True(crowd.audio.isPlaying);
		Assert.Contains(crowd.audio.clip, crowd.GetComponent<TriggerState>().sounds);
		crowd.audio.Stop();
		// A trigger entered by an object named Ball plays the crowd's sound.
		crowd.SendMessage("OnTriggerEnter", new GameObject("Ball").AddComponent(typeof(Collider)));
		Assert.True(crowd.audio.isPlaying);

		level.BroadcastMessage("PlaySound", "Fan");
		Assert.True(fan.audio.isPlaying);
		level.BroadcastMessage("StopSound", "");
		Assert.False(fan.audio.isPlaying);

		// A state plays on the objects that have it; a playing one is not cut into.
		level.BroadcastMessage("Play", "Cheer");
		level.BroadcastMessage("Play", "Wave");
		Assert.True(crowd.animation.IsPlaying("Cheer") && fan.animation.IsPlaying("Wave"));
		level.BroadcastMessage("Play", "Sit");
		// Sit is refused while Wave, one second long, is still playing, and after 1.1 s it plays.
		Assert.True(fan.animation.IsPlaying("Wave"));
		Engine.Run(1.1f);
		level.BroadcastMessage("Play", "Sit");
		Assert.True(fan.animation.IsPlaying("Sit"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TriggerStateIsMutedAtVolumeZero()
	{
		Fresh.World();
		GameObject level = Level(out GameObject crowd, out _);
		crowd.audio.volume = 0;
		level.BroadcastMessage("PlaySound", "Crowd_SND");
		level.BroadcastMessage("PlayRandomSound", "Crowd_SND");
		crowd.SendMessage("OnTriggerEnter", crowd.AddComponent(typeof(Collider)));
		// With the volume at 0, none of the three ways starts playback.
		Assert.False(crowd.audio.isPlaying);
	}
}
