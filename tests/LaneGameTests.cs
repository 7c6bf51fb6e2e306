/*
 * Plays whole games on the lane scene that Fresh.Lane builds, with LanePlay taps, swipes and rolls
 * standing for the player and physics, and Engine.Run advancing time in steps. Each test then
 * reads what the lane shows: the state name, the active camera, the score card's marks, the game
 * over panel and the PlayerPrefs keys the game writes. Marks and Text read the card's SpriteText
 * parts by name, so every frame asked for must have a ScoreFrame_n object with Set_1 and Set_2
 * children.
 */
using UnityEngine;
using Xunit;

/// <summary>Games on the lane as the host builds it (LaneScene), the test standing in for the player's
/// hands and for physics (LanePlay).</summary>
public class LaneGameTests
{
	/// <summary>
	/// Read again on each use, so it always follows the scene built by the current test's
	/// Fresh.Lane.
	/// </summary>
	static LevelController Level { get { return LaneScene.Level; } }

	// Each frame's two ball marks and its total, frames 1 to n.
	static string[] Marks(GameObject card, int frames)
	{
		// Three slots per frame: index f*3-3 holds ball one, f*3-2 ball two and f*3-1 the total;
		// for frame 2 these are indices 3, 4 and 5.
		var marks = new string[frames * 3];
		for (int f = 1; f <= frames; f++)
		{
			Transform frame = card.transform.Find("ScoreFrame_" + f);
			marks[f * 3 - 3] = Text(frame.Find("Set_1"));
			marks[f * 3 - 2] = Text(frame.Find("Set_2"));
			// The frame's total is on the frame object itself, not on a child.
			marks[f * 3 - 1] = Text(frame);
		}
		return marks;
	}

	/// <summary>
	/// The cast result is used directly, so an object with no SpriteText ends in a
	/// NullReferenceException.
	/// </summary>
	static string Text(Component c) { return ((SpriteText)c.GetComponent(typeof(SpriteText))).Text; }

	[Fact]
	public void TheTipPromptAndTheIntroCameraLeadToTheFirstBall()
	{
		Fresh.Lane(true, "Ann");
		Engine.Run(0.5f);
		Assert.NotNull(GameObject.Find("Confirm_Tutorial"));
		// The prompt holds the game at a time scale of zero until it is answered.
		Assert.Equal(0, Time.timeScale);
		LanePlay.Tap("SkipTut_Btn");
		// Skipping writes 0 to TUTORIAL, so no tips run in this game.
		Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL"));
		Assert.Equal("Intro", LanePlay.State);
		Assert.Equal("Intro", Camera.main.name);
		// The intro camera's five seconds run at twice the speed; then ResetPlayerHelper readies the ball.
		Engine.Run(2.3f, LanePlay.WaitStep);
		Assert.Equal("Intro", LanePlay.State);
		// 2.3 s is still short of the 2.5 s the sped-up intro lasts; 0.4 s more passes it, the
		// state moves to Hold and the lane camera takes over.
		Engine.Run(0.4f, LanePlay.WaitStep);
		Assert.Equal("Hold", LanePlay.State);
		Assert.Equal("LaneCamera", Camera.main.name);
		// Once readied, the ball hangs two levels below the level object and its material uses the
		// level's sphere map.
		Assert.Equal(Level.transform, LaneScene.Player.BowlingBall.transform.parent.parent);
		Assert.Same(Level.SphereMap, LaneScene.Player.BowlingBall.renderer.material.GetTexture("_SphereMap"));
	}

	[Fact]
	public void ASlideMovesTheBallAndASwipeThrowsItButNotWhilePaused()
	{
		Fresh.Lane(false, "Ann");
		LanePlay.WaitForBall();
		Engine.Run(0.5f, LanePlay.WaitStep);
		GameObject ball = LaneScene.Player.BowlingBall;
		// Pressing on the ball's screen position grabs it; a 100 pixel drag to the right while
		// held slides it, and releasing returns the state to Hold.
		Vector3 onBall = Camera.main.WorldToScreenPoint(ball.transform.position);
		Engine.SetMouse(onBall, true);
		Engine.Step();
		Engine.SetMouse(onBall + new Vector3(100, 0, 0), true);
		Engine.Step();
		Assert.Equal("Moving", LanePlay.State);
		Engine.SetMouse(onBall + new Vector3(100, 0, 0), false);
		Engine.Step();
		Assert.Equal("Hold", LanePlay.State);
		// The lane runs along -z, so the bowler's right is -x.
		Assert.True(ball.transform.position.x < -10);

		// While paused a swipe is ignored, so the ball is not fired.
		LanePlay.Tap("Pause_Btn");
		LanePlay.Swipe();
		Assert.False(PlayerController.BallCtrl.Fired);
		LanePlay.Tap("UnPause_Btn");
		Assert.False(Level.GetIsGamePaused());
		Assert.Null(GameObject.Find("BallSelect_Panel"));

		// The curve of the swipe becomes spin, read back through GPSpinFactor; the throw also
		// locks the camera onto the ball and counts one tip.
		LanePlay.Swipe(curve: 0.2f);
		Assert.True(PlayerController.BallCtrl.Fired);
		Assert.Equal("Rolling", LanePlay.State);
		Assert.True(ball.rigidbody.velocity.z < -500);
		Assert.True(Level.GPSpinFactor > 0.1f);
		Assert.True(LaneScene.Player.GetTargetFollowLocked());
		Assert.Equal(1, Level.GetTipNumber());
		Engine.Run(0.5f);
		// Half a second after the throw the ball's TransformRecord has moved past its first
		// recorded position.
		Assert.True(((TransformRecord)ball.GetComponent("TransformRecord")).GetCurrentRecordingPosition() > 0);
	}

	[Fact]
	public void AStrikeASpareAnOpenFrameAndAGutterBallShowOnTheCard()
	{
		Fresh.Lane(false, "Ann");
		LanePlay.WaitForBall();
		// RollCount(n) knocks down n pins; ten on the first ball is a strike.
		LanePlay.RollCount(10);
		// The ball at the lane's end sounds the Lotus lane's gong.
		Assert.True(GameObject.Find("GongSound").audio.isPlaying);
		LanePlay.RollCount(7);
		LanePlay.RollCount(3);
		LanePlay.RollCount(4);
		LanePlay.RollCount(2);
		LanePlay.Gutter();
		LanePlay.RollCount(5);
		// Worked: strike then 7 and 3 gives 10+7+3 = 20; the spare then 4 gives 20+10+4 = 34; the
		// open 4 and 2 gives 40; gutter then 5 gives 45. A strike leaves Set_1 empty and marks X
		// in Set_2, and a gutter ball shows "-".
		Assert.Equal(new[] { "", "X", "20", "7", "/", "34", "4", "2", "40", "-", "5", "45" }, Marks(LaneScene.Card, 4));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ABallThatComesToRestOnTheLaneEndsItsRollOnce()
	{
		Fresh.Lane(false, "Ann");
		LanePlay.WaitForBall();
		LanePlay.Swipe();
		GameObject ball = LaneScene.Player.BowlingBall;
		Engine.Run(0.2f, LanePlay.WaitStep);
		// The hit on LaneCollider is delivered by SendMessage and the ball put to sleep, so the
		// ball stops on the lane before the pins.
		ball.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("LaneCollider"), ball.rigidbody.velocity));
		ball.rigidbody.Sleep();
		Engine.Run(0.5f, LanePlay.WaitStep);
		// The resting ball ends the roll once and leaves no ball in play.
		Assert.Equal(0, LaneScene.Player.InPlayBalls);
		LanePlay.WaitForBall();
		LanePlay.RollCount(10);
		// The stopped roll counts as a zero first ball, and the next ten pins make a spare; the
		// total stays blank while the spare waits for its bonus ball.
		Assert.Equal(new[] { "-", "/", "" }, Marks(LaneScene.Card, 1));
	}

	[Fact]
	public void TwelveStrikesEndAt300WithStatsAHighScoreAndTenGoldenPinsEach()
	{
		Fresh.Lane(false, "Ann");
		LanePlay.WaitForBall();
		// One strike in each of frames 1 to 9 and three in the tenth: each frame scores 30, 300 in
		// all.
		for (int i = 0; i < 12; i++) LanePlay.RollCount(10);
		Assert.Equal("GameOver", LanePlay.State);
		Assert.Equal("Score: 300", Level.EndGameScore.Text);
		// EndCards[0] is the first player's card on the game over panel; only the tenth frame has
		// a Set_3 for its bonus ball.
		Transform tenth = LaneScene.EndCards[0].transform.Find("ScoreFrame_10");
		Assert.Equal(new[] { "X", "X", "X", "300" }, new[] { Text(tenth.Find("Set_1")), Text(tenth.Find("Set_2")), Text(tenth.Find("Set_3")), Text(tenth) });
		Engine.Run(3, LanePlay.WaitStep);
		// Two golden pins (Pin_5, Pin_7) on each strike count ten times each.
		Assert.Equal("240", Level.GPTotalText.Text);

		// The game over button writes the player's stats under User_1st keys and enters 300 at
		// rank 0 of the lane's high score table.
		LanePlay.Tap("FinalGameOver_Btn");
		Assert.Equal(300, PlayerPrefs.GetInt("User_1stHighScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("User_1stTotalGamesPlayed"));
		Assert.Equal(12, PlayerPrefs.GetInt("User_1stStrikesTotal"));
		Assert.Equal(240, PlayerPrefs.GetInt("User_1skPinsEarned"));
		Assert.Equal(300, PlayerPrefs.GetInt("0Score06_Lotus_LaneA"));
		Assert.Equal("Ann", PlayerPrefs.GetString("0ScoreName06_Lotus_LaneA"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TwoPlayersTakeTurnsByFrame()
	{
		Fresh.Lane(false, "Ann", "Bob");
		LanePlay.WaitForBall();
		LanePlay.RollCount(10);
		// Ann's strike ends her frame and the turn passes to player 2, who keeps it for both balls
		// of an open frame before it passes back to player 1.
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentPlayer"));
		Assert.Equal("Bob", Level.PinDisplay.CurrentName);
		LanePlay.RollCount(3);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentPlayer"));
		LanePlay.RollCount(4);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentPlayer"));
		Assert.Equal(1, Level.GetCurrentFrame());
		// LaneScene.Card is Ann's card: the strike is marked, its total blank until the next two
		// balls are rolled.
		Assert.Equal(new[] { "", "X", "" }, Marks(LaneScene.Card, 1));
	}

	[Fact]
	public void ContinueNamesTheSplitLeftStanding()
	{
		Fresh.Lane(false, "Ann");
		LanePlay.WaitForBall();
		// Roll takes the numbers of the pins that fall; leaving 7 and 10 standing is named "7-10
		// Split" both on screen and in SplitName.
		LanePlay.Roll(1, 2, 3, 4, 5, 6, 8, 9);
		Assert.Equal("7-10 Split", Level.SplitType.Text);
		Assert.Equal("7-10 Split", Level.SplitName);
		LanePlay.Gutter();
		// Leaving 4 and 6 standing is named "Goal Posts".
		LanePlay.Roll(1, 2, 3, 5, 7, 8, 9, 10);
		Assert.Equal("Goal Posts", Level.SplitType.Text);
		LanePlay.Gutter();
		// Each named split adds one to User_1stSplitTotal, so two splits give 2 and the unnamed
		// leave adds nothing.
		Assert.Equal(2, PlayerPrefs.GetInt("User_1stSplitTotal"));
		// 4 and 5 stand side by side: no split.
		LanePlay.Roll(1, 2, 3, 6, 7, 8, 9, 10);
		Assert.Equal(2, PlayerPrefs.GetInt("User_1stSplitTotal"));
	}
}
