using System;
using UnityEngine;

[Serializable]
public class PlayerController : MonoBehaviour
{
	public static BallController BallCtrl;
	public GameObject BowlingBall;
	public int InPlayBalls;
	public bool RecordingSet;

	public virtual void ballReachedPinArea(GameObject ball)
	{
	}

	public virtual void playerReachedPinArea(GameObject ball)
	{
	}

	public virtual void TargetFollow(Transform target)
	{
	}

	public virtual bool GetTargetFollowLocked()
	{
		return false;
	}
}
