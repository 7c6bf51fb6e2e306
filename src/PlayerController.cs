using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bowler at the foul line: the current player's ball, held until a swipe throws it. A press
/// on the ball dragged sideways slides it along the foul line; swiped upwards and let go, it is
/// thrown with the swipe's speed and direction and spun by its curve.
/// </summary>
[Serializable]
public class PlayerController : MonoBehaviour
{
	public static BallController BallCtrl;

	public LevelController LevelControl;

	public GameObject BowlingBall;

	public int InPlayBalls;

	public bool RecordingSet;

	// Screen pixels a press travels before it counts as a slide or a swipe.
	public float DragThreshold;

	// Swipe speed, in screen heights per second, that throws with full power.
	public float FullPowerSpeed;

	private string BallName;

	private Vector3 CameraStart;

	private bool MouseDown;

	private bool Pressed;

	private Vector3 PressBallPos;

	private float PressTime;

	private List<Vector3> Swipe = new List<Vector3>();

	private bool Scored;

	public PlayerController()
	{
		DragThreshold = 10;
		FullPowerSpeed = 2;
	}

	public virtual void Start()
	{
		CameraStart = Camera.main.transform.position;
	}

	/// <summary>
	/// The current player's ball (loaded again when the player or the chosen ball changed) back at
	/// the foul line, shown, held and reset for the next throw, the camera back behind it, and the
	/// player's next tip counted and shown.
	/// </summary>
	public virtual void ResetPlayer()
	{
		int id = PlayerPrefs.GetInt("CurrentPlayer");
		string ballName = PlayerPrefs.GetString("User_" + id + "stLastBall");
		if (!BowlingBall || ballName != BallName)
		{
			if (BowlingBall)
			{
				Destroy(BowlingBall);
			}
			BowlingBall = (GameObject)Instantiate(Resources.Load("BowlingBalls/" + ballName, typeof(GameObject)));
			BowlingBall.name = "BowlingBall";
			BallName = ballName;
			BallCtrl = (BallController)BowlingBall.GetComponent("BallController");
			BallCtrl.LevelControl = LevelControl;
			BallCtrl.Player = this;
			BallCtrl.Init();
			BowlingBall.BroadcastMessage("changeTexture", LevelControl.SphereMap, SendMessageOptions.DontRequireReceiver);
			LevelControl.PlayerBall = BowlingBall;
		}
		BowlingBall.transform.parent = transform;
		BowlingBall.transform.localPosition = Vector3.zero;
		BowlingBall.transform.localRotation = Quaternion.identity;
		Rigidbody body = BowlingBall.rigidbody;
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
		body.useGravity = false;
		body.isKinematic = true;
		body.detectCollisions = true;
		BallCtrl.enabled = true;
		BallCtrl.UnHide();
		BallCtrl.ResetBall();
		BallCtrl.CasualMode = PlayerPrefs.GetInt("STEER_" + id) != 0;
		Camera.main.transform.position = CameraStart;
		InPlayBalls = 1;
		RecordingSet = false;
		Scored = false;
		Pressed = false;
		LevelControl.setState("Hold");
		LevelControl.Message("IncreaseCounter");
		LevelControl.Message("PlayTutorial");
	}

	public virtual void ResetFrame()
	{
		ResetPlayer();
	}

	public virtual void Update()
	{
		bool pressStarted = Input.GetMouseButton(0) && !MouseDown;
		MouseDown = Input.GetMouseButton(0);
		string state = LevelControl.getState();
		if ((state != "Hold" && state != "Moving" && state != "Charging") || LevelControl.GetIsGamePaused())
		{
			return;
		}
		Vector3 mouse = Input.mousePosition;
		if (MouseDown)
		{
			if (pressStarted)
			{
				RaycastHit hit;
				Pressed = BowlingBall.collider.Raycast(Camera.main.ScreenPointToRay(mouse), out hit, Camera.main.farClipPlane);
				PressBallPos = BowlingBall.transform.position;
				PressTime = Time.realtimeSinceStartup;
				Swipe.Clear();
			}
			if (!Pressed)
			{
				return;
			}
			Swipe.Add(mouse);
			Vector3 drag = mouse - Swipe[0];
			if (state == "Hold" && Mathf.Abs(drag.x) > DragThreshold && Mathf.Abs(drag.x) > drag.y)
			{
				LevelControl.setState("Moving");
			}
			else if (state == "Hold" && drag.y > DragThreshold)
			{
				LevelControl.setState("Charging");
			}
			if (LevelControl.getState() == "Moving")
			{
				// The ball follows the finger sideways, at its own depth from the camera.
				Vector3 screen = Camera.main.WorldToScreenPoint(PressBallPos);
				screen.x += drag.x;
				Vector3 position = BowlingBall.transform.position;
				position.x = Camera.main.ScreenToWorldPoint(screen).x;
				BowlingBall.transform.position = position;
			}
		}
		else if (Pressed)
		{
			Pressed = false;
			if (state == "Charging")
			{
				ThrowBall();
			}
			else
			{
				LevelControl.setState("Hold");
			}
		}
	}

	/// <summary>
	/// Power from the swipe's speed, direction from its line on the screen, spin from how far its
	/// path bows away from that line (right positive), as a share of its length.
	/// </summary>
	public virtual void ThrowBall()
	{
		Vector3 start = Swipe[0];
		Vector3 line = Swipe[Swipe.Count - 1] - start;
		float seconds = Mathf.Max(Time.realtimeSinceStartup - PressTime, 0.01f);
		float power = Mathf.Clamp01(line.magnitude / Screen.height / seconds / FullPowerSpeed);
		float curve = 0;
		for (int i = 0; i < Swipe.Count; i++)
		{
			Vector3 p = Swipe[i] - start;
			float bow = (p.x * line.y - p.y * line.x) / line.sqrMagnitude;
			if (Mathf.Abs(bow) > Mathf.Abs(curve))
			{
				curve = bow;
			}
		}
		BallCtrl.fireBall(power, new Vector3(line.x, 0, line.y).normalized);
		BallCtrl.spinBall(curve);
		LevelControl.setState("Throw");
		LevelControl.setState("Rolling");
		LevelControl.Message("StartRecording");
		if (PlayerPrefs.GetInt("FOLLOW_" + PlayerPrefs.GetInt("CurrentPlayer")) != 0)
		{
			TargetFollow(BowlingBall.transform);
		}
		LevelControl.Message("HideTut");
	}

	/// <summary>
	/// The ball reached the pins' end of the lane: the recording's mark is set, the camera eases out
	/// and the level starts its wait for the camera's end.
	/// </summary>
	public virtual void playerReachedPinArea(GameObject ball)
	{
		RecordingSet = true;
		SmoothFollowLocked follow = (SmoothFollowLocked)Camera.main.GetComponent("SmoothFollowLocked");
		if (follow)
		{
			follow.StopFollow(false);
		}
		LevelControl.CamReachedEnd();
	}

	public virtual void ballReachedPinArea(GameObject ball)
	{
		if (Scored)
		{
			return;
		}
		Scored = true;
		LevelControl.determineScore();
	}

	public virtual void TargetFollow(Transform target)
	{
		SmoothFollowLocked follow = (SmoothFollowLocked)Camera.main.GetComponent("SmoothFollowLocked");
		if (follow)
		{
			follow.SetTarget(target);
		}
	}

	public virtual bool GetTargetFollowLocked()
	{
		SmoothFollowLocked follow = (SmoothFollowLocked)Camera.main.GetComponent("SmoothFollowLocked");
		return follow && follow.IsLockedOn();
	}
}
