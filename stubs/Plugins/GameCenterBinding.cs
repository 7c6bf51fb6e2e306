// Stand-in for the Game Center plug-in: Game Center is not available here and no player is authenticated; calls are recorded and logged.
using UnityEngine;

public static class GameCenterBinding
{
	/// <summary>What was asked: authentications, achievement lists shown, and the last achievement reported.</summary>
	public static int AuthenticateCalls { get; set; }
	public static int ShowAchievementsCalls { get; set; }
	public static string LastAchievementId { get; set; }
	public static float LastAchievementPercent { get; set; }
	public static string LastScoreBoard { get; set; }

	public static bool isGameCenterAvailable() { return false; }

	public static bool isPlayerAuthenticated() { return false; }

	public static void authenticateLocalPlayer()
	{
		AuthenticateCalls++;
		Debug.Log("GameCenterBinding.authenticateLocalPlayer");
	}

	public static void reportAchievement(string achievementId, float percentComplete)
	{
		LastAchievementId = achievementId;
		LastAchievementPercent = percentComplete;
		Debug.Log("GameCenterBinding.reportAchievement: " + achievementId + " " + percentComplete);
	}

	public static void reportScore(long score, string leaderboardId)
	{
		LastScoreBoard = leaderboardId;
		Debug.Log("GameCenterBinding.reportScore: " + score + " " + leaderboardId);
	}

	public static void showAchievements()
	{
		ShowAchievementsCalls++;
		Debug.Log("GameCenterBinding.showAchievements");
	}
}
