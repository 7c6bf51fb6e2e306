/*
 * Drives the Achievements component through built scenes and full lane games. Each line of the
 * AchievementNames resource must become a badge named by its id. An id stored as a PlayerPrefs int
 * of 1 changes that badge's text, icon and bar colour. Awards pop their text one at a time, with
 * later ones waiting in BadgeQueue. Awards come from the lane's own play in one test and from
 * direct AwardAchievement calls in the others, and each test starts from Fresh state so stored
 * prefs never carry over.
 */
using UnityEngine;
using Xunit;

public class AchievementsTests
{
	[Fact]
	public void EachAchievementLineGetsABadgeEarnedOnesInTheEarnedLookAndAnAwardPopsItsText()
	{
		Fresh.World();
		// The turkey badge is stored as earned before the scene is built, so the list has to read
		// it from PlayerPrefs as it builds rather than from an award.
		PlayerPrefs.SetInt("gb_turkey_1", 1);
		Achievements ach = null;
		Engine.BuildScene(() =>
		{
			ach = (Achievements)new GameObject("Achievements").AddComponent(typeof(Achievements));
			ach.AchievementWindow = new GameObject("AchievementWindow");
			ach.PrevButton = new GameObject("PrevButton");
			ach.NextButton = new GameObject("NextButton");
			ach.Badge = new GameObject("AchievementBadge");
			ach.BadgeText = (SpriteText)new GameObject("BadgeText").AddComponent(typeof(SpriteText));
			ach.BadgeIcon = new GameObject("BadgeIcon");
			ach.BadgeIcon.AddComponent(typeof(MeshRenderer));
		});
		string names = ((TextAsset)Resources.Load("AchievementNames", typeof(TextAsset))).text;
		// One badge child is expected per line of the resource, counted by splitting its text on
		// newlines.
		Assert.Equal(names.Split('\n').Length, ach.AchievementWindow.transform.childCount);

		Badge turkey = (Badge)ach.AchievementWindow.transform.Find("gb_turkey_1").GetComponent(typeof(Badge));
		Badge strike = (Badge)ach.AchievementWindow.transform.Find("gb_strike_1").GetComponent(typeof(Badge));
		Assert.Equal("Turkey", turkey.Title.Text);
		Assert.Equal(turkey.EarnedInfo, turkey.Desc.Text);
		// An earned badge's icon texture carries the achievement id as its name, while an unearned
		// one shows the texture named blank.
		Assert.Equal("gb_turkey_1", turkey.Icon.renderer.material.mainTexture.name);
		Assert.Equal(strike.NonEarnedInfo, strike.Desc.Text);
		Assert.Equal("blank", strike.Icon.renderer.material.mainTexture.name);
		Assert.NotEqual(turkey.Bar.renderer.material.color, strike.Bar.renderer.material.color);

		// A first strike pops its AppData text, and the list then shows it earned.
		ach.StrikeAchievement(1);
		Assert.Equal("Achievement unlocked! First Strike", ach.BadgeText.Text);
		// StrikeAchievement pops the text, and the list is reread here by CheckAchievementsEarned
		// before the strike badge's look is checked again.
		ach.CheckAchievementsEarned();
		Assert.Equal(strike.EarnedInfo, strike.Desc.Text);
		Assert.Equal(turkey.Bar.renderer.material.color, strike.Bar.renderer.material.color);
	}

	// A swipe curved by the given share of its length, as a finger that goes up, bows out and comes
	// back to the line.
	static void CurvedSwipe(float curve)
	{
		Vector3 start = Camera.main.WorldToScreenPoint(LaneScene.Player.BowlingBall.transform.position);
		// The swipe runs up 40 percent of the screen height from the ball's screen point. With
		// curve 1.2 its middle point sits 1.2 times that height to the side, at half height.
		float up = 0.4f * Screen.height;
		foreach (Vector3 p in new[] { Vector3.zero, new Vector3(0, 20, 0), new Vector3(curve * up, up / 2, 0), new Vector3(0, up, 0) })
		{
			// Each point is held for a 0.05 s step, so the swipe takes four held steps before the
			// release at the top.
			Engine.SetMouse(start + p, true);
			Engine.Step(0.05f);
		}
		Engine.SetMouse(start + new Vector3(0, up, 0), false);
		Engine.Step();
	}

	[Fact]
	public void AGameAwardsSplitSpinStreakScoreAndPinBadgesOneAtATimeAndTheListPagesThroughThem()
	{
		Fresh.Lane(false, "Ann");
		LanePlay.WaitForBall();
		Achievements ach = LaneScene.Level.AchievementMgr;
		// Every pin but 4 and 6 falls, leaving the goal-post split, and the second roll clears
		// both for a spare that earns Goal Posts.
		LanePlay.Roll(1, 2, 3, 5, 7, 8, 9, 10);
		LanePlay.Roll(4, 6);
		Assert.Equal("Achievement unlocked! Goal Posts", ach.BadgeText.Text);
		CurvedSwipe(1.2f);
		// The curved throw counts as a strike. With the ten after it, the game is a spare and
		// eleven strikes: 20 for the first frame and 30 for each of the other nine, 290 in all.
		LanePlay.RollCount(10);
		for (int i = 0; i < 10; i++) LanePlay.RollCount(10);
		Assert.Equal("GameOver", LanePlay.State);
		foreach (string id in new[] { "split_goalpost", "spin_x_2", "gb_strike_1", "gb_double_1", "gb_turkey_1", "game_4X_a_row", "game_5X_a_row", "gb_10_strikes", "game_clean", "game_score_250", "earn_gp_1" })
			Assert.Equal(1, PlayerPrefs.GetInt(id));
		// The 290 game stores game_score_250 while game_score_200 stays at 0, so only the one
		// score badge is expected.
		Assert.Equal(0, PlayerPrefs.GetInt("game_score_200"));
		// The golden pins' badge shows while the score's waits its turn.
		Assert.Equal("Achievement unlocked! 100 Golden Pins", ach.BadgeText.Text);
		// Golden pins and the score badge fall due together, so one is on screen and the other
		// waits, leaving one in the queue.
		Assert.Equal(1, ach.BadgeQueue.length);
		// Seven seconds lets the golden pins badge finish and the waiting score badge take its
		// place.
		Engine.Run(7, LanePlay.WaitStep);
		Assert.Equal("Achievement unlocked! 250 Game", ach.BadgeText.Text);

		LanePlay.Tap("FinalGameOver_Btn");
		LanePlay.Tap("Achievement_Btn");
		Badge score = (Badge)ach.AchievementWindow.transform.Find("game_score_250").GetComponent(typeof(Badge));
		Assert.Equal(score.EarnedInfo, score.Desc.Text);
		Transform window = ach.AchievementWindow.transform;
		// The first page puts the window at x 125, and each Next moves it 600 further, so the
		// ninth page sits at 125 + 8 * 600 = 4925.
		Assert.Equal(125, window.position.x);
		Assert.False(ach.PrevButton.active);
		// Nine pages of five: the last holds the forty-first badge alone.
		for (int page = 1; page <= 8; page++)
		{
			LanePlay.Tap("Next_Btn");
			// Running 0.6 s after each tap lets one page slide finish before the next tap.
			Engine.Run(0.6f, LanePlay.WaitStep);
		}
		Assert.Equal(125 + 8 * 600, window.position.x);
		Assert.False(ach.NextButton.active);
		// A quick flick to the right goes back a page for each 800 pixels a second.
		Engine.SetMouse(new Vector3(300, 200, 0), true);
		Engine.Step(0.05f);
		Engine.SetMouse(new Vector3(500, 200, 0), true);
		Engine.Step(0.05f);
		// While the mouse is held, the window follows the drag away from its page position.
		Assert.True(window.position.x < 125 + 8 * 600);
		Engine.SetMouse(new Vector3(500, 200, 0), false);
		Engine.Step(0.05f);
		// After the release and 0.6 s, the window has settled one page back, at 125 + 7 * 600 =
		// 4325.
		Engine.Run(0.6f, LanePlay.WaitStep);
		Assert.Equal(125 + 7 * 600, window.position.x);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnAchievementIsAwardedAndShownOnceAndProgressTowardsOneIsNeitherStoredNorShown()
	{
		Fresh.Lane(false, "Ann");
		Achievements ach = LaneScene.Level.AchievementMgr;
		// A progress of 70 is below 100, so nothing is stored and the badge display stays free.
		ach.AwardAchievement("gb_10_strikes", 70);
		Assert.Equal(0, PlayerPrefs.GetInt("gb_10_strikes"));
		Assert.True(ach.BadgeReady);
		ach.AwardAchievement("gb_turkey_1", 100);
		Assert.False(ach.BadgeReady);
		// Seven seconds is long enough for the shown badge to finish and free the display again.
		Engine.Run(7);
		Assert.True(ach.BadgeReady);
		// An id already stored as earned is neither shown again nor queued.
		ach.AwardAchievement("gb_turkey_1", 100);
		Assert.True(ach.BadgeReady);
		Assert.Equal(0, ach.BadgeQueue.length);
	}

	[Fact]
	public void QueuedAwardsEachGetTheirTimeOnScreen()
	{
		Fresh.Lane(false, "Ann");
		Achievements ach = LaneScene.Level.AchievementMgr;
		foreach (string id in new[] { "gb_strike_1", "gb_double_1", "gb_turkey_1" }) ach.AwardAchievement(id, 100);
		// The first shows at once, each next one once the one before has slid out: the last queued first.
		Engine.Run(5, LanePlay.WaitStep);
		Assert.Equal("Achievement unlocked! Turkey", ach.BadgeText.Text);
		Engine.Run(3, LanePlay.WaitStep);
		Assert.Equal("Achievement unlocked! Double", ach.BadgeText.Text);
	}
}
