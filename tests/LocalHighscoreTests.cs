/*
 * Drives LocalHighscore, which keeps per-lane tables of ten ranks, 0 to 9, in PlayerPrefs under
 * keys "{rank}Score{lane}" and "{rank}ScoreName{lane}". Building the component seeds any all-time
 * table that is missing and clears the daily tables, such as 07_Ice_DragonD, when the stored
 * CurrentDay is not today. SubmitScore inserts a score, shifts the lower ranks down and drops the
 * last, and returns the rank taken or -1. The last test plays a full game through PerfectGame and
 * reads the high score panel's text fields.
 */
using UnityEngine;
using Xunit;

public class LocalHighscoreTests
{
	[Fact]
	public void EachLanesAllTimeTableIsSeededOnceAndASubmittedScoreTakesItsRank()
	{
		Fresh.World();
		LocalHighscore table = null;
		Engine.BuildScene(() => table = (LocalHighscore)new GameObject("LocalHighscore").AddComponent(typeof(LocalHighscore)));
		foreach (string lane in new[] { "06_Lotus_LaneA", "07_Ice_DragonA" })
		{
			// Seeded rank r holds 100 - 10r: 100 at rank 0 down to 10 at rank 9.
			Assert.Equal(100, PlayerPrefs.GetInt("0Score" + lane));
			Assert.Equal(10, PlayerPrefs.GetInt("9Score" + lane));
		}

		// 85 beats the seeded 80 at rank 2 and takes that rank; 80 moves to rank 3, the old rank 8
		// value 20 moves to rank 9 and the 10 drops out.
		Assert.Equal(2, table.SubmitScore("Ann", 85, "07_Ice_DragonA"));
		Assert.Equal("Ann", PlayerPrefs.GetString("2ScoreName07_Ice_DragonA"));
		Assert.Equal(80, PlayerPrefs.GetInt("3Score07_Ice_DragonA"));
		Assert.Equal(20, PlayerPrefs.GetInt("9Score07_Ice_DragonA"));

		// The table wakes again in the next scene and keeps what was played.
		Engine.Reset();
		// Waking again does not seed over the table, so the 85 entered above stays at rank 2.
		Engine.BuildScene(() => new GameObject("LocalHighscore").AddComponent(typeof(LocalHighscore)));
		Assert.Equal(85, PlayerPrefs.GetInt("2Score07_Ice_DragonA"));
		Assert.Equal("Ann", PlayerPrefs.GetString("2ScoreName07_Ice_DragonA"));
	}

	static LocalHighscore Table()
	{
		LocalHighscore table = null;
		Engine.BuildScene(() => table = (LocalHighscore)new GameObject("LocalHighscore").AddComponent(typeof(LocalHighscore)));
		return table;
	}

	[Fact]
	public void AnEqualScoreGoesBelowTheOldOneAndOneBelowTheTableIsNotPlaced()
	{
		Fresh.World();
		LocalHighscore table = Table();
		string old = PlayerPrefs.GetString("1ScoreName06_Lotus_LaneA");
		// 90 ties rank 1; the new entry goes below it at rank 2, so rank 1 keeps its old name and
		// everything from 80 down moves one rank.
		Assert.Equal(2, table.SubmitScore("Ann", 90, "06_Lotus_LaneA"));
		Assert.Equal(old, PlayerPrefs.GetString("1ScoreName06_Lotus_LaneA"));
		Assert.Equal(80, PlayerPrefs.GetInt("3Score06_Lotus_LaneA"));
		// 5 is below the lowest score of 10, so nothing is placed and rank 9 keeps 20.
		Assert.Equal(-1, table.SubmitScore("Bob", 5, "06_Lotus_LaneA"));
		Assert.Equal(20, PlayerPrefs.GetInt("9Score06_Lotus_LaneA"));
	}

	[Fact]
	public void TheDailyTablesAreKeptTheSameDayAndClearedOnAnother()
	{
		Fresh.World();
		int today = System.DateTime.Now.DayOfYear;
		PlayerPrefs.SetInt("CurrentDay", today);
		PlayerPrefs.SetInt("0Score07_Ice_DragonD", 150);
		PlayerPrefs.SetString("0ScoreName07_Ice_DragonD", "Ann");
		Table();
		Assert.Equal(150, PlayerPrefs.GetInt("0Score07_Ice_DragonD"));
		// today % 365 + 1 never equals today for day numbers 1 to 366 (365 gives 1, 366 gives 2),
		// so the next wake sees a new day.
		PlayerPrefs.SetInt("CurrentDay", today % 365 + 1);
		Engine.Reset();
		Table();
		// On a new day the daily table is cleared to 0 and empty names, and CurrentDay is set back
		// to today.
		Assert.Equal(0, PlayerPrefs.GetInt("0Score07_Ice_DragonD"));
		Assert.Equal("", PlayerPrefs.GetString("0ScoreName07_Ice_DragonD"));
		Assert.Equal(today, PlayerPrefs.GetInt("CurrentDay"));
	}

	/// <summary>Ann's perfect game on the lane, to the game over panel.</summary>
	internal static void PerfectGame()
	{
		Fresh.Lane(false, "Ann");
		LanePlay.WaitForBall();
		for (int i = 0; i < 12; i++) LanePlay.RollCount(10);
		Engine.Run(3, LanePlay.WaitStep);
		LanePlay.Tap("FinalGameOver_Btn");
	}

	static string Text(string name) { return ((SpriteText)GameObject.Find(name).GetComponent(typeof(SpriteText))).Text; }

	[Fact]
	public void AfterAGameTheLanesTablesShowItsRankHighlightedAndPageToTheOtherLane()
	{
		PerfectGame();
		// The tables put a colour's ToString text before each line: yellow for the player's new
		// entry, white for the rest.
		string yellow = Color.yellow.ToString(), white = Color.white.ToString();
		LanePlay.Tap("HighScore_Btn");
		Assert.Equal("Lotus Lane", Text("TitleName"));
		Assert.Equal("All-Time", Text("LaneSub"));
		// The 300 takes rank 0 and pushes the seeded 10 out, so the list starts 300, 100, 90 and
		// ends at 20.
		Assert.StartsWith(yellow + "300\n" + white + "100\n" + white + "90\n", Text("ScoreField"));
		Assert.StartsWith(yellow + "1.   Ann\n" + white + "2.   ", Text("NameField"));
		Assert.EndsWith(white + "20\n", Text("ScoreField"));
		// The first lane has no earlier table, so PrevTable_Btn is absent; likewise the last lane
		// has no NextTable_Btn.
		Assert.Null(GameObject.Find("PrevTable_Btn"));

		LanePlay.Tap("Today_Btn");
		Assert.Equal("Today", Text("LaneSub"));
		Assert.Equal(yellow + "300\n", Text("ScoreField"));
		Assert.Equal(yellow + "1.   Ann\n", Text("NameField"));

		LanePlay.Tap("NextTable_Btn");
		Assert.Equal("Ice Dragon", Text("TitleName"));
		// An empty daily table shows this message in the name field instead of a list.
		Assert.Equal("No scores today.", Text("NameField"));
		Assert.Null(GameObject.Find("NextTable_Btn"));
		LanePlay.Tap("AllTime_Btn");
		Assert.StartsWith(white + "100\n", Text("ScoreField"));
		LanePlay.Tap("PrevTable_Btn");
		Assert.Equal("Lotus Lane", Text("TitleName"));
		Assert.Empty(Engine.Exceptions);
	}
}
