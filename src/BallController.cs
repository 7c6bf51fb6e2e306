/*
 * Drives a thrown ball named BowlingBall. Init sets up recording, any custom-ball setup, the
 * ConstantForce and a shadow. fireBall and spinBall launch and curve the ball. Update reports spin
 * travel to LevelControl and ends a roll that has come to rest. The collision and trigger handlers
 * play sounds, stop the torque and end the roll at the gutter or a stop plane. Shared flags carry
 * a throw through its stages, and ResetBall clears them for the next throw; each way a roll ends
 * takes one from Player.InPlayBalls, and the last ball moves the level on. Launch, spin, Update
 * and the collision and trigger handlers do nothing on a UI ball, without LevelControl, or under a
 * name other than BowlingBall.
 */
using System;
using UnityEngine;

[Serializable]
public class BallController : MonoBehaviour
{
	public float Spin;
	public PlayerController Player;
	public LevelController LevelControl;
	public bool UI_Ball;
	public GameObject UI_Cam;
	public GameObject UI_Prefab;
	public bool UI_BallSel;
	public GameObject Shadow;
	public GameObject ShadowRef;
	public Vector3 ShadowOffset;
	private float HorDistance;
	public Shader UIShader;
	public string UIShaderName;
	public bool ChangeAllShaders;
	public bool IgnoreCollider;
	/// <summary>
	/// The gutter branch and the rest check in Update both require this flag and clear it, so each
	/// of them ends a throw only once.
	/// </summary>
	public bool Fired;
	private bool MouseDown;
	private Vector2 HeldMousePos;
	public float Speed;
	/// <summary>
	/// Set by the first pin hit, so the pin-count sound plays once per throw; ResetBall clears it.
	/// </summary>
	private bool InitHit;
	private float SysSpin;
	private Ray mouseClickRay;
	private RaycastHit mouseHit;
	private bool CalcSpin;
	/// <summary>
	/// Gates all Update work: once it drops to false, Update returns at once until fireBall sets it
	/// again.
	/// </summary>
	private bool DoAllSpin;
	private PinController PinSetup;
	private ConstantForce CForce;
	public bool PlayContactOnce;
	/// <summary>
	/// Set by every PlayContactSound call, even when there is no sound to play. Update's rest check
	/// needs it, and the StopRollingSound trigger clears it.
	/// </summary>
	private bool PlayedContact;
	public float ContactVelocity;
	public string ContactSound;
	public string RollingSound;
	private bool PlayingRollingSound;
	public int CopyMaterials;
	public Material AttachmentMaterial;
	public bool CasualMode;
	public string BallType;
	private float IOSTurnScale;
	private float TurnScale;
	private Vector2 lastMousePos;
	public GameObject SteeringArrow;
	public float Angle;
	private float CamWidth;
	private CustomBall CustomBallRef;
	private Vector3 DefaultScale;
	/// <summary>
	/// Set by testBall; from then on Update returns at once, and ResetBall does not clear it.
	/// </summary>
	private bool TestBall;
	/// <summary>
	/// With these defaults, spinBall's torque is curve × Spin × SysSpin = curve × 945, and
	/// fireBall's force is mag × 50000.
	/// </summary>
	public BallController() {
		Spin = 105;
		ShadowOffset = new Vector3(0, 15, 0);
		Speed = 50000;
		SysSpin = 9;
		DoAllSpin = true;
		PlayContactOnce = true;
		ContactVelocity = 400;
		ContactSound = "Contact_SND";
		RollingSound = "Rolling_SND";
		BallType = String.Empty;
		IOSTurnScale = 400;
		TurnScale = 3;
	}
	public void InitUI() {}
	public void StopSpinCalc() {
		CalcSpin = false;
	}
	/// <summary>
	/// Must run before a throw: it fills PinSetup, CForce and DefaultScale, which the collision
	/// handlers and ResetBall read.
	/// </summary>
	public void Init() {
		if(name != "BowlingBall") {
			return;
		}
		if(LevelControl) {
			PinSetup = LevelControl.PinSetup;
		}
		gameObject.AddComponent("TransformRecord");
		TransformRecord currentTR = (gameObject.GetComponent("TransformRecord") as TransformRecord);
		currentTR.Init();
		currentTR.RecordScale = false;
		currentTR.RecordOnStart = false;
		currentTR.LoopReplay = false;
		currentTR.Frequency = 0.1f;
		currentTR.DestroyCollider = false;
		DefaultScale = transform.localScale;
		if(gameObject.GetComponent("CustomBall")) {
			CustomBallRef = gameObject.GetComponent("CustomBall") as CustomBall;
			CustomBallRef.InitCustomBall();
			CustomBallRef.ScaleParticles(1);
			// A bouncy custom ball switches to a bounce sound that plays on every contact. It
			// drops the rolling sound, since PlayRollingSound skips an empty name.
			if(CustomBallRef.Bouncy != 0) {
				RollingSound = String.Empty;
				ContactSound = "BasketballBounce_SND";
				PlayContactOnce = false;
			}
		}
		CForce = gameObject.GetComponent(typeof(ConstantForce)) as ConstantForce;
		if(ShadowRef) {
			Shadow = Instantiate(ShadowRef, transform.position, Quaternion.identity) as GameObject;
			// Transform.rotation returns a copy, so each component change is written back before
			// the rotation is read again; w keeps the value Instantiate gave it.
			Quaternion shadowRotation = Shadow.transform.rotation;
			shadowRotation.x = 1;
			Shadow.transform.rotation = shadowRotation;
			shadowRotation = Shadow.transform.rotation;
			shadowRotation.y = 0;
			Shadow.transform.rotation = shadowRotation;
			shadowRotation = Shadow.transform.rotation;
			shadowRotation.z = 0;
			Shadow.transform.rotation = shadowRotation;
			Shadow.name = "Shadow";
		}
	}
	public void CleanUp() {
		if(Shadow) {
			Destroy(Shadow);
		}
	}
	public void OnDestroy() {
		this.CleanUp();
	}
	/// <summary>
	/// In once mode the sound plays only until PlayedContact is set; with PlayContactOnce false,
	/// every call plays it.
	/// </summary>
	public void PlayContactSound() {
		if(ContactSound != String.Empty)
			if((!PlayedContact && PlayContactOnce) || !PlayContactOnce) {
				LevelControl.playSound(ContactSound);
			}
		PlayedContact = true;
	}
	/// <summary>
	/// Plays once per throw; ResetBall clears PlayingRollingSound.
	/// </summary>
	public void PlayRollingSound() {
		if(RollingSound != String.Empty && !PlayingRollingSound) {
			LevelControl.playSound(RollingSound);
		}
		PlayingRollingSound = true;
	}
	/// <summary>
	/// BroadcastMessage reaches this object and its children, so this class's own Hide and UnHide
	/// run along with any other receivers.
	/// </summary>
	public void OnDisable() {
		gameObject.BroadcastMessage("Hide", SendMessageOptions.DontRequireReceiver);
	}
	public void OnEnable() {
		gameObject.BroadcastMessage("UnHide", SendMessageOptions.DontRequireReceiver);
	}
	public void Hide() {
		if(renderer) {
			renderer.enabled = false;
		}
		if(Shadow) {
			Shadow.SetActiveRecursively(false);
		}
		// The custom ball's effects are destroyed here, and UnHide does not bring them back.
		if(CustomBallRef) {
			CustomBallRef.DestroyEffects();
		}
	}
	public void UnHide() {
		if(renderer) {
			renderer.enabled = true;
		}
		if(Shadow) {
			Shadow.SetActiveRecursively(true);
		}
	}
	/// <summary>
	/// Multiplies in place, so calls compound: scale 2 applied twice turns the default (0, 15, 0)
	/// into (0, 60, 0).
	/// </summary>
	public void ScaleParticles(float scale) {
		ShadowOffset.x = ShadowOffset.x * scale;
		ShadowOffset.y = ShadowOffset.y * scale;
		ShadowOffset.z = ShadowOffset.z * scale;
	}
	/// <summary>
	/// Launches like fireBall but skips its guards, Fired and spin tracking; setting TestBall stops
	/// all later Update work.
	/// </summary>
	public void testBall(float mag, Vector3 direction) {
		HorDistance = transform.position.x;
		float force = mag * Speed;
		Angle = 0;
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		rigidbody.AddForce(direction.x * force * -1, 0, direction.z * force * -1, ForceMode.Acceleration);
		TestBall = true;
	}
	public void ResetBall() {
		Fired = false;
		PlayedContact = false;
		collider.enabled = true;
		CalcSpin = false;
		DoAllSpin = false;
		PlayingRollingSound = false;
		IgnoreCollider = false;
		InitHit = false;
		transform.localScale = DefaultScale;
	}
	public void fireBall(float mag, Vector3 direction) {
		// Fired keeps a second launch out until ResetBall, a gutter or stop-plane hit or a stop on the
		// lane clears it.
		if(Fired || !LevelControl || UI_Ball || name != "BowlingBall") {
			return;
		}
		CalcSpin = true;
		DoAllSpin = true;
		HorDistance = transform.position.x;
		Fired = true;
		transform.parent = LevelControl.transform;
		// For example, mag 0.02 with the default Speed 50000 gives 1000, applied against
		// direction's x and z. ForceMode.Acceleration makes the push independent of the ball's
		// mass.
		float force = mag * Speed;
		Angle = 0;
		Destroy(gameObject.GetComponent("FollowMouse"));
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		CamWidth = Screen.width / 2f;
		rigidbody.AddForce(direction.x * force * -1, 0, direction.z * force * -1, ForceMode.Acceleration);
	}
	/// <summary>
	/// The sign of curve picks the side LevelControl scales to, and zero picks neither. The torque
	/// is about z: curve −0.5 gives −472.5 with the defaults.
	/// </summary>
	public void spinBall(float curve) {
		if(UI_Ball || !LevelControl || name != "BowlingBall") {
			return;
		}
		if(curve < 0) {
			LevelControl.ScaleLeft();
		}
		else if(curve > 0) {
			LevelControl.ScaleRight();
		}
		LevelControl.GPSpinFactor = Mathf.Abs(curve);
		rigidbody.AddTorque(0, 0, curve * Spin * SysSpin, ForceMode.Acceleration);
	}
	public void Replay() {
		enabled = true;
		if(SteeringArrow) {
			SteeringArrow.SetActiveRecursively(false);
		}
	}
	public void BallSelect() {
		if(!UI_Ball || !LevelControl || name != "BowlingBall") {
			return;
		}
		UI_BallSel = false;
	}
	public void ResetPlayer() {
		if(!UI_Ball || !LevelControl || name != "BowlingBall") {
			return;
		}
		UI_BallSel = true;
	}
	public void Update() {
		if(UI_Ball || !LevelControl || name != "BowlingBall" || !DoAllSpin || TestBall) {
			return;
		}
		// While the ball spins faster than 1 rad/s about z in either direction, each frame reports
		// the distance travelled since the stored HorDistance, then stores the current z. For
		// example, stored 10 and z 14 report 4 and store 14.
		if(CalcSpin) {
			if(rigidbody.angularVelocity.z > 1 || rigidbody.angularVelocity.z < -1) {
				LevelControl.UpdateSpinFactor(Mathf.Abs(HorDistance - transform.position.z));
				HorDistance = transform.position.z;
			}
		}
		else {
			// Runs once: with DoAllSpin now false, later Updates return at the top, though the
			// rest check below still runs this frame.
			DoAllSpin = false;
			LevelControl.StopSpinFactor();
		}
		if(Fired && PlayedContact) {
			// Only an exact zero on all three axes counts as rest, so a ball still creeping does
			// not end the roll.
			if(rigidbody.velocity.x == 0) {
				if(rigidbody.velocity.y == 0) {
					if(rigidbody.velocity.z == 0) {
						// Cleared as in the gutter, so a ball at rest ends its roll once.
						Fired = false;
						if(Player) {
							Player.InPlayBalls = Player.InPlayBalls - 1;
							// Only the last ball in play ends the turn; otherwise the count just
							// drops.
							if(Player.InPlayBalls <= 0) {
								LevelControl.StopBallRollingSound();
								LevelControl.StopCrowdRollingSound();
								Player.ballReachedPinArea(gameObject);
								LevelControl.playRandomSound("CrowdTrigger_SND");
								LevelControl.setState("Gutterball");
							}
						}
						return;
					}
				}
			}
		}
		if(Fired && PlayedContact && CasualMode) {
			float D = 1;
			float tiltForce;
			// Casual mode steers by device tilt. At deltaTime 0.02 and acceleration.y 0.5, the
			// ball gets a sideways velocity change of 0.02 × 400 × 0.5 = 4.
			tiltForce = Time.deltaTime * IOSTurnScale * D * iPhoneInput.acceleration.y;
gameObject.rigidbody.AddForce(tiltForce, 0, 0, ForceMode.VelocityChange);
		}
	}
	/// <summary>
	/// LateUpdate runs after Update, so the shadow takes the ball's position for this frame, moved
	/// by ShadowOffset.
	/// </summary>
	public void LateUpdate() {
		if(Shadow) {
			Shadow.transform.position = transform.position + ShadowOffset;
		}
		if(CustomBallRef) {
			CustomBallRef.ForceUpdate();
		}
	}
	public void OnCollisionEnter(Collision collision) {
		if(UI_Ball || !LevelControl || name != "BowlingBall" || IgnoreCollider) {
			return;
		}
		int R;
		// A golden pin struck at a relative speed of 300 or more plays one of three sounds.
		// Random.Range with ints excludes 4, so R is 1 to 3.
		if(collision.gameObject.name == "Pin_1" || collision.gameObject.name == "Pin_2" || collision.gameObject.name == "Pin_3" || collision.gameObject.name == "Pin_4" || collision.gameObject.name == "Pin_5" || collision.gameObject.name == "Pin_6" || collision.gameObject.name == "Pin_7" || collision.gameObject.name == "Pin_8" || collision.gameObject.name == "Pin_9" || collision.gameObject.name == "Pin_10") {
			if(PinSetup.HitGoldenPin(collision.gameObject.name)) {
				if(collision.relativeVelocity.magnitude >= 300) {
					R = UnityEngine.Random.Range(1, 4);
					LevelControl.playSound(R + "_GoldPin_SND");
				}
			}
			LevelControl.StopBallRollingSound();
		}
		Vector3 torque;
		// A fired ball hitting the gutter ends its throw here. Without Fired, this branch is
		// skipped and the gutter case at the end only plays the contact sound.
		if(collision.gameObject.name == "gutter" && Fired) {
			if(collision.relativeVelocity.magnitude >= ContactVelocity) {
				PlayContactSound();
			}
			Fired = false;
			CalcSpin = false;
			// ConstantForce.torque is a copy, so each axis is zeroed and written back; the same
			// pattern recurs below to stop the constant spin.
			torque = CForce.torque;
			torque.x = 0;
			CForce.torque = torque;
			torque = CForce.torque;
			torque.y = 0;
			CForce.torque = torque;
			torque = CForce.torque;
			torque.z = 0;
			CForce.torque = torque;
			rigidbody.AddForce(0, 0, rigidbody.velocity.z * 0.25f, ForceMode.Force);
			LevelControl.playSound("Gutter_SND");
			if(Player) {
				Player.InPlayBalls = Player.InPlayBalls - 1;
				// IgnoreCollider makes later collisions and triggers return at once, so this ball
				// cannot count again.
				IgnoreCollider = true;
				if(Player.InPlayBalls <= 0) {
					LevelControl.StopBallRollingSound();
					LevelControl.StopCrowdRollingSound();
					Player.ballReachedPinArea(gameObject);
					LevelControl.playRandomSound("CrowdTrigger_SND");
					LevelControl.setState("Gutterball");
				}
			}
			return;
		}
		if(collision.gameObject.name == "Pin_1" || collision.gameObject.name == "Pin_2" || collision.gameObject.name == "Pin_3" || collision.gameObject.name == "Pin_4" || collision.gameObject.name == "Pin_5" || collision.gameObject.name == "Pin_6" || collision.gameObject.name == "Pin_7" || collision.gameObject.name == "Pin_8" || collision.gameObject.name == "Pin_9" || collision.gameObject.name == "Pin_10") {
			// Only the first pin hit of a throw picks a sound, based on pins still standing and
			// ball speed. For example, 10 up at speed 600 plays 6_Pin_SND, and 3 up at 800 plays
			// 2_Pin_SND. Hitting Pin_7 or Pin_10 first plays the single-pin sound.
			if(!InitHit) {
				InitHit = true;
				CalcSpin = false;
				LevelControl.StopBallRollingSound();
				torque = CForce.torque;
				torque.x = 0;
				CForce.torque = torque;
				torque = CForce.torque;
				torque.y = 0;
				CForce.torque = torque;
				torque = CForce.torque;
				torque.z = 0;
				CForce.torque = torque;
				R = LevelControl.PinSetup.PinsUpCount();
				if(collision.gameObject.name == "Pin_7" || collision.gameObject.name == "Pin_10") {
					LevelControl.playSound("1_Pin_SND");
					return;
				}
				if(R == 10) {
					if(rigidbody.velocity.magnitude >= 700) {
						LevelControl.playSound("10_Pin_SND");
						return;
					}
					else if(rigidbody.velocity.magnitude >= 500) {
						LevelControl.playSound("6_Pin_SND");
						return;
					}
					else {
						LevelControl.playSound("4_Pin_SND");
						return;
					}
				}
				else if(R >= 6) {
					if(rigidbody.velocity.magnitude >= 700) {
						LevelControl.playSound("6_Pin_SND");
						return;
					}
					else if(rigidbody.velocity.magnitude >= 500) {
						LevelControl.playSound("4_Pin_SND");
						return;
					}
					else {
						LevelControl.playSound("2_Pin_SND");
						return;
					}
				}
				else if(R >= 4) {
					if(rigidbody.velocity.magnitude >= 700) {
						LevelControl.playSound("6_Pin_SND");
						return;
					}
					else if(rigidbody.velocity.magnitude >= 500) {
						LevelControl.playSound("4_Pin_SND");
						return;
					}
					else {
						LevelControl.playSound("2_Pin_SND");
						return;
					}
				}
				else if(R >= 2) {
					if(rigidbody.velocity.magnitude >= 700) {
						LevelControl.playSound("2_Pin_SND");
						return;
					}
					else if(rigidbody.velocity.magnitude >= 500) {
						LevelControl.playSound("1_Pin_SND");
						return;
					}
					else {
						LevelControl.playSound("1_Pin_SND");
						return;
					}
				}
				else {
					LevelControl.playSound("1_Pin_SND");
					return;
				}
			}
		}
		else if(collision.gameObject.name == "Basket_Back") {
			torque = CForce.torque;
			torque.x = 0;
			CForce.torque = torque;
			torque = CForce.torque;
			torque.y = 0;
			CForce.torque = torque;
			torque = CForce.torque;
			torque.z = 0;
			CForce.torque = torque;
			CalcSpin = false;
			// TooLate goes to this object and its children, without needing a receiver.
			gameObject.BroadcastMessage("TooLate", SendMessageOptions.DontRequireReceiver);
			LevelControl.StopBallRollingSound();
			LevelControl.playSound("Net_SND");
		}
		else if(collision.gameObject.name == "Bottom") {
			torque = CForce.torque;
			torque.x = 0;
			CForce.torque = torque;
			torque = CForce.torque;
			torque.y = 0;
			CForce.torque = torque;
			torque = CForce.torque;
			torque.z = 0;
			CForce.torque = torque;
			CalcSpin = false;
			LevelControl.StopBallRollingSound();
		}
		else if(collision.gameObject.name == "LaneCollider") {
			PlayRollingSound();
			if(collision.relativeVelocity.magnitude >= ContactVelocity) {
				PlayContactSound();
			}
		}
		else if(collision.gameObject.name == "gutter") {
			// Reached when the gutter is hit without Fired, for example after the roll has already
			// ended there.
			if(collision.relativeVelocity.magnitude >= ContactVelocity) {
				PlayContactSound();
			}
		}
}
	public void OnTriggerEnter(Collider other) {
		if(UI_Ball || !LevelControl || name != "BowlingBall" || IgnoreCollider) {
			return;
		}
		if(other.gameObject.name == "CamStopPlane") {
			// The player is told only while RecordingSet is false.
			if(Player && !Player.RecordingSet) {
				Player.playerReachedPinArea(other.gameObject);
				LevelControl.Message("SetCurrentRecordingPos");
			}
		}
		else if(other.gameObject.name == "StopRollingSound") {
			LevelControl.StopBallRollingSound();
			// Clearing PlayedContact lets the contact sound play again and holds off Update's rest
			// check until the next contact.
			PlayedContact = false;
		}
		else if(other.gameObject.name == "BallStopPlane") {
			CalcSpin = false;
			Fired = false;
			LevelControl.DoFastScoreGP();
			if(Player) {
				Player.InPlayBalls = Player.InPlayBalls - 1;
				if(Player.InPlayBalls <= 0) {
					LevelControl.StopBallRollingSound();
					Player.ballReachedPinArea(other.gameObject);
					gameObject.BroadcastMessage("TooLate", SendMessageOptions.DontRequireReceiver);
					// The last ball waits 1.5 s before ReachCamStop sends StopRecording.
					Invoke("ReachCamStop", 1.5f);
				}
			}
			// Set whether or not there is a Player, so every later trigger or collision is
			// ignored.
			IgnoreCollider = true;
		}
	}
	public void ReachCamStop() {
		LevelControl.Message("StopRecording");
	}
}
