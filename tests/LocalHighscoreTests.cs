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
			Assert.Equal(100, PlayerPrefs.GetInt("0Score" + lane));
			Assert.Equal(10, PlayerPrefs.GetInt("9Score" + lane));
		}

		Assert.Equal(2, table.SubmitScore("Ann", 85, "07_Ice_DragonA"));
		Assert.Equal("Ann", PlayerPrefs.GetString("2ScoreName07_Ice_DragonA"));
		Assert.Equal(80, PlayerPrefs.GetInt("3Score07_Ice_DragonA"));
		Assert.Equal(20, PlayerPrefs.GetInt("9Score07_Ice_DragonA"));

		// The table wakes again in the next scene and keeps what was played.
		Engine.Reset();
		Engine.BuildScene(() => new GameObject("LocalHighscore").AddComponent(typeof(LocalHighscore)));
		Assert.Equal(85, PlayerPrefs.GetInt("2Score07_Ice_DragonA"));
		Assert.Equal("Ann", PlayerPrefs.GetString("2ScoreName07_Ice_DragonA"));
	}
}
