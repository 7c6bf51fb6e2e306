using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Power-ups on the lane as the host builds it (LaneScene); the test stands in for the player's
/// hands and for physics, as LanePlay does.</summary>
public class PowerUpTests
{
	static GameObject Ball { get { return LaneScene.Player.BowlingBall; } }

	static void StartGame()
	{
		Fresh.Lane(false, "Ann");
		LanePlay.WaitForBall();
	}

	static string Text(string name) { return ((SpriteText)GameObject.Find(name).GetComponent(typeof(SpriteText))).Text; }

	static void Select(string kind)
	{
		LanePlay.Tap("PowerUp_Btn");
		Assert.True(LaneScene.Level.PowerUpMgr.PanelIn);
		LanePlay.Tap("Add" + kind + "_Btn");
		Engine.Run(0.2f, LanePlay.WaitStep);
	}

	// Thrown down the lane past the camera's stop plane, then a tap anywhere on the screen.
	static void ThrowAndTap(float z, bool tap = true)
	{
		LanePlay.Swipe();
		Engine.Run(0.2f, LanePlay.WaitStep);
		LanePlay.Place(Ball, -100);
		Ball.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("LaneCollider"), Ball.rigidbody.velocity));
		Engine.Run(0.5f, LanePlay.WaitStep);
		LanePlay.Place(Ball, -1500);
		Ball.SendMessage("OnTriggerEnter", GameObject.Find("CamStopPlane").collider);
		Engine.Run(0.1f, LanePlay.WaitStep);
		LanePlay.Place(Ball, z);
		if (!tap) return;
		Engine.SetMouse(Vector3.zero, true);
		Engine.Step();
		Engine.SetMouse(Vector3.zero, false);
		Engine.Step();
	}

	static int Effects() { return Object.FindObjectsOfType(typeof(ParticleEmitter)).Length; }

	[Fact]
	public void ABombBoughtWithGoldenPinsBlastsThePinsForAStrikeAndItsReplaysBlastAgain()
	{
		StartGame();
		PlayerPrefs.SetInt("skPinsEarned", 1000);
		// None owned: the game pauses on the power-up shop, where a bomb costs 750 pins and a second
		// one is more than is left.
		Select("Bomb");
		Assert.True(LaneScene.Level.GetIsGamePaused());
		Assert.Equal("750", Text("BombPrice"));
		LanePlay.Tap("BuyBomb_Btn");
		Assert.Equal("1", Text("BombCounter"));
		LanePlay.Tap("BuyBomb_Btn");
		Assert.Equal(1, PlayerPrefs.GetInt("PowerUpBomb"));
		Assert.Equal(750, PlayerPrefs.GetInt("skPinsSpent"));
		Assert.Equal("250", Text("GoldpinTotal_Text"));
		Assert.NotNull(GameObject.Find("Confirm_NoGP"));
		LanePlay.Tap("UnPause_Btn");

		Select("Bomb");
		Assert.NotNull(Ball.GetComponent("PowerUpBomb"));
		Assert.Equal("1", Text("GameBombCounter"));
		ThrowAndTap(-1750);
		Assert.Equal(0, PlayerPrefs.GetInt("PowerUpBomb"));
		// The physics engine's part: the blast throws every pin within its reach, and those fall.
		foreach (Transform pin in LaneScene.Pins.transform)
		{
			Assert.True(pin.rigidbody.velocity.y > 1000);
			pin.localEulerAngles = new Vector3(90, 0, 0);
		}
		Engine.Run(1, LanePlay.WaitStep);
		foreach (Transform pin in LaneScene.Pins.transform) pin.rigidbody.Sleep();
		Assert.True(Engine.RunUntil(() => LanePlay.State == "Replay", 10, LanePlay.WaitStep));
		Assert.Equal("X", ((SpriteText)LaneScene.Card.transform.Find("ScoreFrame_1/Set_2").GetComponent(typeof(SpriteText))).Text);
		Assert.Equal(1, PlayerPrefs.GetInt("pow_bomb1"));
		int shown = Effects();
		Assert.True(Engine.RunUntil(() => Effects() > shown, 2, LanePlay.WaitStep));
		LanePlay.WaitForBall();
		Assert.Equal(1, PlayerPrefs.GetInt("User_1stPowerUpsUsed"));
		Assert.Null(Ball.GetComponent("PowerUpBomb"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheSplitMakesThreeBallsAndTheLastOneToStopEndsTheRoll()
	{
		StartGame();
		PlayerPrefs.SetInt("PowerUpSplit", 1);
		Select("Split");
		ThrowAndTap(-1550);
		Engine.Run(0.5f, LanePlay.WaitStep);
		Assert.Equal(0, PlayerPrefs.GetInt("PowerUpSplit"));
		Assert.False(Ball.renderer.enabled);
		var balls = new List<GameObject>();
		foreach (BallController b in Object.FindObjectsOfType(typeof(BallController))) if (b.gameObject != Ball) balls.Add(b.gameObject);
		Assert.Equal(3, balls.Count);
		Assert.Equal(new[] { -15f, 15f, 0f }, balls.ConvertAll(b => b.rigidbody.velocity.x));

		// The middle ball takes the head pin and three more; each ball stops at the lane's end.
		balls[2].SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Pin_1"), balls[2].rigidbody.velocity));
		foreach (int pin in new[] { 1, 2, 3, 5 }) LaneScene.Pins.transform.Find("Pin_" + pin).localEulerAngles = new Vector3(90, 0, 0);
		foreach (GameObject b in balls)
		{
			Assert.Equal("Rolling", LanePlay.State);
			b.SendMessage("OnTriggerEnter", GameObject.Find("BallStopPlane").collider);
			b.rigidbody.Sleep();
			Engine.Run(0.5f, LanePlay.WaitStep);
		}
		LanePlay.WaitForBall();
		Assert.Equal(6, LaneScene.Pins.PinsUpCount());
		// The second ball is the player's own again, with the split gone.
		Assert.True(Ball.renderer.enabled);
		Assert.Null(Ball.GetComponent("PowerUpSplit"));
		Assert.False(balls[0]);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheSteerArmsASecondIntoTheRollAndEnlargesTheBallForThatRollOnly()
	{
		StartGame();
		PlayerPrefs.SetInt("PowerUpSteer", 1);
		Select("Steer");
		// Spent meanwhile: using it leaves the count at zero, not below.
		PlayerPrefs.SetInt("PowerUpSteer", 0);
		Vector3 size = Ball.transform.localScale;
		float mass = Ball.rigidbody.mass;
		LanePlay.Swipe();
		Engine.SetMouse(Vector3.zero, true);
		Engine.Run(0.4f);
		Assert.Equal(size, Ball.transform.localScale);
		Engine.Run(0.2f);
		Engine.SetMouse(Vector3.zero, false);
		Engine.Run(0.5f);
		Assert.Equal(size.x * 1.3f, Ball.transform.localScale.x, 3);
		Assert.Equal(mass * 1.3f, Ball.rigidbody.mass, 3);
		Assert.Equal(0, PlayerPrefs.GetInt("PowerUpSteer"));
		LanePlay.Roll();
		Assert.Equal(size, Ball.transform.localScale);
		Assert.Equal(mass, Ball.rigidbody.mass);
	}

	[Fact]
	public void APowerUpNeverFiredStaysOutOfTheStrikesReplay()
	{
		StartGame();
		PlayerPrefs.SetInt("PowerUpSteer", 1);
		Select("Steer");
		Vector3 size = Ball.transform.localScale;
		ThrowAndTap(-1750, false);
		foreach (Transform pin in LaneScene.Pins.transform) pin.localEulerAngles = new Vector3(90, 0, 0);
		Ball.SendMessage("OnTriggerEnter", GameObject.Find("BallStopPlane").collider);
		Ball.rigidbody.Sleep();
		Engine.Run(1, LanePlay.WaitStep);
		foreach (Transform pin in LaneScene.Pins.transform) pin.rigidbody.Sleep();
		Assert.True(Engine.RunUntil(() => LanePlay.State == "Replay", 10, LanePlay.WaitStep));
		Engine.Run(0.1f, LanePlay.WaitStep);
		Assert.Equal(size, Ball.transform.localScale);
		LanePlay.WaitForBall();
		Engine.Run(0.6f, LanePlay.WaitStep);
		PlayerPrefs.SetInt("PowerUpSplit", 1);
		Select("Split");
		LanePlay.RollCount(10);
		Assert.Null(GameObject.Find("FX_Slice_Flash(Clone)"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void APowerUpTakenOffTheBallByReopeningThePanelEarnsNoBadgeForTheStrike()
	{
		StartGame();
		PlayerPrefs.SetInt("PowerUpSteer", 1);
		Select("Steer");
		// Reopened, the panel takes the steer off the ball; closed again, the ball is thrown plain.
		LanePlay.Tap("PowerUp_Btn");
		LanePlay.Tap("PowerUp_Btn");
		LanePlay.RollCount(10);
		Assert.Equal("X", ((SpriteText)LaneScene.Card.transform.Find("ScoreFrame_1/Set_2").GetComponent(typeof(SpriteText))).Text);
		Assert.Equal(0, PlayerPrefs.GetInt("pow_steer1"));
	}
}
