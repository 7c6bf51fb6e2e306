using System;
using UnityEngine;

/// <summary>
/// Posts the final score to a Game Center leaderboard, the lane's GameCenterID.
/// </summary>
[Serializable]
public class High_Scores : MonoBehaviour
{
	public virtual void SubmitScore(int score, string gameCenterId)
	{
		// Only a player signed in to Game Center has a leaderboard to post to.
		if (GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated())
		{
			GameCenterBinding.reportScore(score, gameCenterId);
		}
	}
}
