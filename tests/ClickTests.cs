/*
 * Builds a camera and three clickable cubes to check the click components. particleClick spawns
 * its particle object once in the clicked object's place and hides the object. stateClick plays a
 * state, then its return state when clicked mid-play. DragTransform tints on hover and drags the
 * object at its own depth. Every mouse change gets a step of its own, so a press and its release
 * land in separate frames.
 */
using UnityEngine;
using Xunit;

public class ClickTests
{
	static GameObject Clickable(string name, float x)
	{
		// A cube primitive comes with the collider the mouse hits and the renderer that the hide
		// and tint checks read.
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		go.transform.position = new Vector3(x, 0, 0);
		return go;
	}

	static Vector3 OnScreen(GameObject go) { return Camera.main.WorldToScreenPoint(go.transform.position); }

	static void Click(GameObject go)
	{
		Engine.SetMouse(OnScreen(go), true);
		Engine.Step();
		Engine.SetMouse(OnScreen(go), false);
		Engine.Step();
	}

	[Fact]
	public void ClicksBurstPlayStatesAndDrag()
	{
		Fresh.World();
		GameObject crystal = null, burst = null, door = null, box = null;
		Engine.BuildScene(() =>
		{
			// The MainCamera tag lets Camera.main, which OnScreen uses, find this camera; at z -10
			// it views the cubes on the z = 0 plane.
			var cam = new GameObject("Camera") { tag = "MainCamera" };
			cam.AddComponent(typeof(Camera));
			cam.transform.position = new Vector3(0, 0, -10);
			crystal = Clickable("Crystal", -3);
			crystal.transform.localScale = new Vector3(2, 2, 2);
			burst = new GameObject("Burst");
			burst.AddComponent(typeof(ParticleEmitter));
			burst.AddComponent(typeof(MeshFilter));
			((particleClick)crystal.AddComponent(typeof(particleClick))).particle = burst;
			door = Clickable("Door", 0);
			var sc = (stateClick)door.AddComponent(typeof(stateClick));
			sc.state = "Open";
			sc.returnState = "Close";
			door.AddComponent(typeof(Animation));
			door.animation.AddClip("Open", 1);
			door.animation.AddClip("Close", 1);
			box = Clickable("Box", 3);
			box.AddComponent(typeof(DragTransform));
		});
		// One step runs each component's Start before the first click.
		Engine.Step();

		// The crystal bursts once, in its own shape and size, and hides.
		Click(crystal);
		var clone = GameObject.Find("Burst(Clone)");
		Assert.Equal(crystal.transform.position, clone.transform.position);
		Assert.Equal(new Vector3(2, 2, 2), clone.transform.localScale);
		Assert.Same(crystal.GetComponent<MeshFilter>().mesh, clone.GetComponent<MeshFilter>().mesh);
		Assert.False(crystal.renderer.enabled);
		Click(crystal);
		// A second click on the hidden crystal makes no second clone.
		Assert.Single(Object.FindObjectsOfType(typeof(ParticleEmitter)), e => e.name == "Burst(Clone)");

		// A click plays the state; a click while it plays switches to the return state.
		Click(door);
		Assert.True(door.animation.IsPlaying("Open"));
		Click(door);
		Assert.True(door.animation.IsPlaying("Close"));

		// The box tints under the mouse and follows it while held, at its own depth.
		Engine.SetMouse(OnScreen(box), false);
		Engine.Step();
		Assert.Equal(Color.blue, box.renderer.material.color);
		Vector3 grab = OnScreen(box) + new Vector3(5, 5, 0);
		Engine.SetMouse(grab, true);
		Engine.Step();
		Engine.SetMouse(grab + new Vector3(-60, 40, 0), true);
		Engine.Step();
		Engine.Step();
		// The grab was 5 px right of and above the centre. Moving the mouse by (-60, 40) puts the
		// centre at grab + (-65, 35), so the grab offset is kept.
		Vector3 dropped = grab + new Vector3(-65, 35, 0);
		// Screen points compare with their z, so equality also shows the box stayed at its depth.
		Assert.True(OnScreen(box) == dropped);
		Engine.SetMouse(new Vector3(900, 600, 0), false);
		Engine.Run(0.1f);
		// Released far away, the box stays where it was dropped and loses its tint, since the
		// mouse is no longer over it.
		Assert.True(OnScreen(box) == dropped);
		Assert.Equal(Color.white, box.renderer.material.color);
		Assert.Empty(Engine.Exceptions);
	}
}
