using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's stand-in for the player's hands and for physics on the lane built by LaneScene: taps
/// on buttons, a swipe on the ball, and after a throw the ball's contacts and triggers as the
/// physics engine would send them, the chosen pins tipped over and every body left to sleep.
/// </summary>
public static class LanePlay
{
	/// <summary>Frame length while waiting for the game: the code's timers allow frames this long.</summary>
	public const float WaitStep = 0.1f;

	public static string State { get { return LaneScene.Level.getState(); } }

	/// <summary>Taps the active button of that name.</summary>
	public static void Tap(string button)
	{
		((UIButton)GameObject.Find(button).GetComponent(typeof(UIButton))).Tap();
	}

	/// <summary>Runs the game until the next ball waits in the bowler's hand, or the game is over.</summary>
	public static bool WaitForBall(float maxSeconds = 120)
	{
		return Engine.RunUntil(() => State == "Hold" || State == "GameOver", maxSeconds, WaitStep);
	}

	/// <summary>A finger on the ball swiped up the screen by rise (a share of the screen height) in
	/// the given seconds, bowed sideways by curve (a share of its length, right positive), then let go.</summary>
	public static void Swipe(float rise = 0.4f, float seconds = 0.25f, float curve = 0, float across = 0)
	{
		Vector3 start = Camera.main.WorldToScreenPoint(LaneScene.Player.BowlingBall.transform.position);
		Vector3 line = new Vector3(across, rise, 0) * Screen.height;
		const int steps = 6;
		for (int i = 0; i <= steps; i++)
		{
			float t = (float)i / steps;
			Vector3 bow = new Vector3(line.y, -line.x, 0) * (curve * 4 * t * (1 - t));
			Engine.SetMouse(start + line * t + bow, true);
			Engine.Step(seconds / steps);
		}
		Engine.SetMouse(start + line, false);
		Engine.Step();
	}

	/// <summary>A throw that knocks down the given pins (none: it passes them), then the game run on
	/// to the next ball.</summary>
	public static void Roll(params int[] pins)
	{
		Swipe();
		GameObject ball = LaneScene.Player.BowlingBall;
		Engine.Run(0.2f, WaitStep);
		Hit(ball, "LaneCollider", -100);
		Engine.Run(0.5f, WaitStep);
		Trigger(ball, "CamStopPlane", -1500);
		Engine.Run(0.2f, WaitStep);
		if (pins.Length > 0)
		{
			Hit(ball, "Pin_" + pins[0], -1800);
			foreach (int pin in pins) Tip(LaneScene.Pins.transform.Find("Pin_" + pin).gameObject);
		}
		Trigger(ball, "BallStopPlane", -2000);
		ball.rigidbody.Sleep();
		Engine.Run(0.5f, WaitStep);
		foreach (Transform pin in LaneScene.Pins.transform) pin.rigidbody.Sleep();
		WaitForBall();
	}

	/// <summary>A throw that knocks down the first n standing pins by number.</summary>
	public static void RollCount(int n)
	{
		var pins = new List<int>();
		for (int i = 1; i <= 10 && pins.Count < n; i++) if (Standing(i)) pins.Add(i);
		Roll(pins.ToArray());
	}

	/// <summary>A throw that drops into the gutter, then the game run on to the next ball.</summary>
	public static void Gutter()
	{
		Swipe();
		GameObject ball = LaneScene.Player.BowlingBall;
		Engine.Run(0.2f, WaitStep);
		Hit(ball, "LaneCollider", -100);
		Engine.Run(0.2f, WaitStep);
		Hit(ball, "gutter", -400);
		WaitForBall();
	}

	public static bool Standing(int pin)
	{
		GameObject go = LaneScene.Pins.transform.Find("Pin_" + pin).gameObject;
		return go.active && Vector3.Dot(go.transform.up, Vector3.up) > 0.7f;
	}

	// Tipped over and still moving, until the host lets it sleep.
	static void Tip(GameObject pin)
	{
		pin.transform.localEulerAngles = new Vector3(90, 0, 0);
		pin.rigidbody.velocity = new Vector3(0, 0, -100);
	}

	static void Hit(GameObject ball, string other, float z)
	{
		Place(ball, z);
		ball.SendMessage("OnCollisionEnter", new Collision(GameObject.Find(other), ball.rigidbody.velocity), SendMessageOptions.DontRequireReceiver);
	}

	// Both sides hear of it: the ball, and the trigger's own scripts.
	static void Trigger(GameObject ball, string other, float z)
	{
		Place(ball, z);
		GameObject trigger = GameObject.Find(other);
		ball.SendMessage("OnTriggerEnter", trigger.collider, SendMessageOptions.DontRequireReceiver);
		trigger.SendMessage("OnTriggerEnter", ball.collider, SendMessageOptions.DontRequireReceiver);
	}

	public static void Place(GameObject ball, float z)
	{
		Vector3 p = ball.transform.position;
		p.z = z;
		ball.transform.position = p;
	}
}
