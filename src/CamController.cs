using System;
using UnityEngine;

/// <summary>
/// On a camera (Replay1, Replay2, Intro, EndGame, Transition) tagged MainCamera and disabled until
/// used. While in use, it is the enabled MainCamera (Camera.main) and the camera that was in use
/// before waits disabled.
/// </summary>
[Serializable]
public class CamController : MonoBehaviour
{
	// Seconds the camera stays in use when SetCurrentCamera is given -1.
	public float Length;

	private Camera PrevCam;

	private GameObject CallbackTarget;

	private string CallbackMethod;

	public CamController()
	{
		Length = 5;
		CallbackMethod = string.Empty;
	}

	public virtual void SetCurrentCamera(float seconds)
	{
		SetCurrentCamera(seconds, null, string.Empty);
	}

	/// <summary>
	/// Makes this camera the one in use for the given seconds (Length for -1), then sends callbackMethod
	/// to callbackTarget. Any other CamController's camera stops first.
	/// </summary>
	public virtual void SetCurrentCamera(float seconds, GameObject callbackTarget, string callbackMethod)
	{
		StopAllCams();
		PrevCam = Camera.main;
		if (PrevCam)
		{
			PrevCam.enabled = false;
		}
		camera.enabled = true;
		CallbackTarget = callbackTarget;
		CallbackMethod = callbackMethod;
		Invoke("EndCam", seconds == -1 ? Length : seconds);
	}

	public virtual void EndCam()
	{
		GameObject target = CallbackTarget;
		string method = CallbackMethod;
		StopCam();
		if (target)
		{
			target.SendMessage(method);
		}
	}

	/// <summary>
	/// Gives the camera back to the one in use before and drops the pending call.
	/// </summary>
	public virtual void StopCam()
	{
		CancelInvoke("EndCam");
		CallbackTarget = null;
		if (camera.enabled)
		{
			camera.enabled = false;
			if (PrevCam)
			{
				PrevCam.enabled = true;
			}
		}
	}

	/// <summary>
	/// Stops every CamController, so a tap that skips ahead drops the replay or score card camera
	/// and its pending call whichever controller it is called on.
	/// </summary>
	public virtual void StopAllCams()
	{
		UnityEngine.Object[] cams = UnityEngine.Object.FindObjectsOfType(typeof(CamController));
		for (int i = 0; i < cams.Length; i++)
		{
			((CamController)cams[i]).StopCam();
		}
	}
}
