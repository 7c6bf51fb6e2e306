/*
 * A ball component, attached by type name, that lets the player detonate the ball once it has
 * rolled for a second. Start spawns an attachment prefab that tracks the ball each frame. On a
 * press, Explode pushes every tagged pin, spends one bomb and counts a use for the current player;
 * DoEffect stops the ball controller and spawns particles and a camera shake; scoring follows one
 * second later. During a replay the visual effect is scheduled again at the same offset from the
 * recording start.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PowerUpBomb : MonoBehaviour
{
	private BallController BallCtrl;

	private bool isReady;

	private bool effectDone;

	private float explosionRad;

	private float explosionPower;

	private float explosionLift;

	private bool isTooLate;

	private bool lastMouseButton;

	private float StartTime;

	private float EffectTime;

	private GameObject Particle1;

	private GameObject Particle2;

	private bool Invoking;

	private GameObject Attachment;

	public Vector3 AttachOffset;

	public PowerUpBomb()
	{
		this.explosionRad = 200f;
		this.explosionPower = 2000000f;
		this.explosionLift = 150000f;
		// -1 marks that no detonation has happened yet; Replay checks for it.
		this.EffectTime = -1f;
		this.AttachOffset = new Vector3(0, 17, 0);
	}

	public virtual void Start()
	{
		Debug.Log("PowerUp Bomb Attached");
		this.Attachment = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BombAttachment", typeof(GameObject)), this.transform.position, this.transform.rotation);
		this.BallCtrl = (BallController)this.GetComponent("BallController");
		// With CopyMaterials 1 all the ball's shared materials are copied; otherwise the
		// attachment uses AttachmentMaterial if set, else the ball's first shared material.
		if ((this.BallCtrl.CopyMaterials == 1))
		{
			this.Attachment.renderer.sharedMaterials = this.renderer.sharedMaterials;
		}
		else
		{
			if (this.BallCtrl.AttachmentMaterial)
			{
				this.Attachment.renderer.material = this.BallCtrl.AttachmentMaterial;
			}
			else
			{
				this.Attachment.renderer.sharedMaterial = this.renderer.sharedMaterial;
			}
		}
	}

	public virtual void Rolling()
	{
		// Input counts only one second after rolling starts.
		this.Invoke("PowerUpReady", 1);
	}

	public virtual void PowerUpReady()
	{
		this.isReady = true;
	}

	public virtual void TooLate()
	{
		this.isTooLate = true;
	}

	public virtual void Gutterball()
	{
		this.TooLate();
	}

	public virtual void Update()
	{
		// Visibility and position follow the ball every frame, even after detonation, 17 units up
		// by default.
		this.Attachment.renderer.enabled = this.renderer.enabled;
		this.Attachment.transform.position = this.transform.position + this.AttachOffset;
		if (((!this.isReady || this.effectDone) || this.isTooLate))
		{
			return;
		}
		// GetMouseButton is true while held, so a button already down when the bomb becomes ready
		// detonates at once; effectDone stops a second detonation.
		if (Input.GetMouseButton(0))
		{
			this.EffectTime = Time.time;
			this.Explode();
			this.DoEffect();
			this.effectDone = true;
			this.BallCtrl.LevelControl.StopBallRollingSound();
			this.BallCtrl.LevelControl.StopCrowdRollingSound();
			// Sleeping the rigidbody halts the ball at the blast point.
			this.BallCtrl.rigidbody.Sleep();
			this.Invoke("DoScoring", 1);
		}
	}

	public virtual void DoScoring()
	{
		this.BallCtrl.Player.ballReachedPinArea(this.gameObject);
	}

	public virtual void ResetPlayerHelper()
	{
		this.DestroyParticles();
	}

	public virtual void ResetFrameHelper()
	{
		this.DestroyParticles();
	}

	public virtual void PinResetFrame()
	{
		this.DestroyParticles();
	}

	public virtual void OnDestroy()
	{
		this.DestroyParticles();
		UnityEngine.Object.Destroy(this.Attachment);
	}

	public virtual void DestroyParticles()
	{
		if (this.Particle1)
		{
			this.Particle1.particleEmitter.enabled = false;
			this.Particle1.SetActiveRecursively(false);
			UnityEngine.Object.Destroy(this.Particle1);
		}
		if (this.Particle2)
		{
			this.Particle2.particleEmitter.enabled = false;
			this.Particle2.SetActiveRecursively(false);
			UnityEngine.Object.Destroy(this.Particle2);
		}
	}

	public virtual void DoEffect()
	{
		this.BallCtrl.enabled = false;
		this.BallCtrl.LevelControl.playSound("Bomb_SND");
		this.Attachment.SetActiveRecursively(false);
		this.Particle1 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX_Bomb_Cloud", typeof(GameObject)), this.transform.position, Quaternion.identity);
		this.Particle2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX_Bomb_Flash", typeof(GameObject)), this.transform.position, Quaternion.identity);
		iTween.ShakePosition(Camera.main.gameObject, new Hash { { "x", 10 }, { "y", 10 }, { "time", 2 } });
	}

	public virtual void Explode()
	{
		int currentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
		// The player index is inlined into the key: player 2 reads "User_2stPowerUpsUsed".
		int powerUpsUsed = PlayerPrefs.GetInt("User_" + currentPlayer + "stPowerUpsUsed");
		PlayerPrefs.SetInt("User_" + currentPlayer + "stPowerUpsUsed", powerUpsUsed + 1);
		Vector3 position = this.transform.position;
		int bombs = PlayerPrefs.GetInt("PowerUpBomb");
		// The owned count is clamped so it never drops below 0.
		PlayerPrefs.SetInt("PowerUpBomb", Mathf.Max(bombs - 1, 0));
		GameObject[] pins = GameObject.FindGameObjectsWithTag("Pins");
		for (int i = 0; i < pins.Length; i++)
		{
			if (pins[i])
			{
				if (pins[i].rigidbody)
				{
					// Pins without a rigidbody are skipped; the force acts only within the 200
					// radius and weakens with distance.
					pins[i].rigidbody.AddExplosionForce(this.explosionPower, position, this.explosionRad, this.explosionLift);
				}
			}
		}
	}

	public virtual void SetCurrentRecordingPos()
	{
		this.StartTime = Time.time;
	}

	public virtual void Replay()
	{
		// Cancels pending DoScoring and PowerUpReady calls so they don't fire during the replay.
		this.CancelInvoke();
		this.DestroyParticles();
		this.BallCtrl.enabled = true;
		this.BallCtrl.LevelControl.StopSpecSound("Bomb_SND");
		this.Attachment.SetActiveRecursively(true);
		if ((this.EffectTime != -1))
		{
			// The delay is the detonation time minus the recording start: started at 10.0,
			// detonated at 13.5, DoEffect runs 3.5 s into the replay. Only the visuals replay;
			// Explode is not called again.
			this.Invoke("DoEffect", this.EffectTime - this.StartTime);
			this.Invoking = true;
		}
	}

	public virtual void Main()
	{
	}
}
