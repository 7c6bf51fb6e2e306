using System;
using UnityEngine;

/*
 * This script is applied to each ball. This tells the Ball Selection manager that
 * the current ball has been selected. Also, the script will remove the lock sprite if
 * the ball has been purchased
 */

[Serializable]
public class BallIcon : MonoBehaviour
{
	public BallSelection BallSelectionRef;
	public GameObject Lock;
	
	public virtual void SelectBall()
	{
		// This is the name of the ball
		// This tells the ball selection manager that this ball has been selected
		BallSelectionRef.SetDisplayBall(name,gameObject,false);
	}
	
	public virtual void CheckIfLocked()
	{
		// First check if the ball object has a lock
		// See if the ball has been purchased before
		if(Lock && PlayerPrefs.HasKey(name+"Purchased"))
		{
			// Unlock the ball by destoying the Sprite container
			Destroy(Lock);
		}
	}
	
	/// <summary>
	/// Runs each time the ball is enabled, so a purchase made since the last showing is reflected
	/// when the menu reappears.
	/// </summary>
	public virtual void OnEnable()
	{
		// This function will run right when the ball menu pops
		CheckIfLocked();
	}
}
