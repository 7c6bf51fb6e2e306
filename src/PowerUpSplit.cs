/*
 * Splits a rolling bowling ball into three half-size balls when the player clicks after the
 * powerup is armed. Start builds the three copies and a slicer attachment ahead of time, frozen
 * and inactive; Rolling arms the powerup a second later, Update fires it on a mouse press, and
 * DoEffect starts an iTween chain (RaiseSlicer, then LowerSlicer, then FinishSlice) that drops the
 * slicer and releases the copies. After the split, LateUpdate keeps the original ball on the
 * middle copy. The replay methods pass recording calls to the copies' TransformRecord components
 * and use the stored click time to replay the split at the same moment.
 */
using UnityEngine;
using System.Collections;



[System.Serializable]
public class PowerUpSplit : MonoBehaviour{
/// <summary>
/// Controller on this ball. It supplies the LevelControl, Player and velocities that the copies
/// inherit.
/// </summary>
BallController BallCtrl; // Assumes BallController script is attached
/// <summary>
/// Controller of the middle copy. The camera switches to this copy and the hidden original is kept
/// on it.
/// </summary>
BallController Ball3Ctrl; // Assumes BallController script is attached

/// <summary>
/// Update reacts to a click only when isReady is set, effectDone is clear and isTooLate is clear.
/// isReady is set one second after launch, effectDone after the first use, and isTooLate after a
/// gutter ball or a replay.
/// </summary>
bool isReady = false;
bool effectDone = false;
bool isTooLate = false;
bool lastMouseButton = false;

float StartTime = 0f;
/// <summary>
/// Time.time of the click. A value of -1 means the split was never fired on this shot, which Replay
/// checks.
/// </summary>
float EffectTime = -1f;

GameObject Ball1;
GameObject Ball2;
GameObject Ball3;

TransformRecord TR1;
TransformRecord TR2;
TransformRecord TR3;

/// <summary>
/// Factor applied to each copy's scale, mass and particles. A ball of local scale 2 gives copies of
/// scale 1.
/// </summary>
float NewScale = .5f;
Vector3 PrevParentScale;

/// <summary>
/// FinishSlice sets this and Replay clears it. While it is set, LateUpdate pins this ball to Ball3.
/// </summary>
bool Split = false;

	GameObject Attachment;
	
	public Vector3 AttachOffset = new Vector3 ( 0f , 21f , 0f ) ;

	/// <summary>
	/// Once DoEffect sets this, LateUpdate stops driving the attachment's height, so the iTween
	/// raise and drop can move it.
	/// </summary>
	bool launchSlicer = false;
	/// <summary>
	/// Limits the physics launch in FinishSlice to one run. Nothing here clears it, so a slice
	/// during a replay only shows the copies.
	/// </summary>
	bool firstSlice = false;
	Vector3 FreezePos;
	
public virtual void Start(){
Debug.Log("PowerUp Bomb Attached");
BallCtrl = (BallController) GetComponent("BallController");

int CurrentUser = PlayerPrefs.GetInt("CurrentPlayer");
	// Name of the player's last chosen ball. All three copies load this name from the BowlingBalls
	// resources.
	string stLastBall =  PlayerPrefs.GetString("User_"+CurrentUser+"stLastBall");
	
	// Balls DON'T have personal textures, since they're just for powerups
	
	Attachment = Instantiate( Resources.Load("Prefabs/SplitterAttachment" , typeof(GameObject) ) ,  this.transform.position , transform.rotation  )as GameObject; 

 Ball1 = Instantiate( Resources.Load( "BowlingBalls/"+stLastBall , typeof(GameObject) ) , this.transform.position , Quaternion.identity )as GameObject;     
            Ball2 = Instantiate( Resources.Load( "BowlingBalls/"+stLastBall , typeof(GameObject) ) , this.transform.position , Quaternion.identity )as GameObject; 
            Ball3 = Instantiate( Resources.Load( "BowlingBalls/"+stLastBall , typeof(GameObject) ) , this.transform.position , Quaternion.identity )as GameObject; 
		
            // Each copy gets the same setup: named BowlingBall, given this ball's LevelControl
            // before Init and its Player after Init, and marked as fired.
            Ball3Ctrl = (BallController) Ball3.GetComponent("BallController");

			Ball3Ctrl.UI_Ball = false;
			Ball3Ctrl.enabled = true;
			Ball3Ctrl.gameObject.name = "BowlingBall";
			Ball3Ctrl.LevelControl = BallCtrl.LevelControl;
			Ball3Ctrl.Init();
			Ball3Ctrl.Player = BallCtrl.Player;
			Ball3Ctrl.IgnoreCollider = false;
			Ball3Ctrl.Fired = true;


    BallController tempCtrl = (BallController) Ball1.GetComponent("BallController");
	    tempCtrl.UI_Ball = false; tempCtrl.gameObject.name = "BowlingBall";
		tempCtrl.enabled = true;
	    tempCtrl.LevelControl = BallCtrl.LevelControl;
	    tempCtrl.Init();
	    tempCtrl.Player = BallCtrl.Player;
	    tempCtrl.IgnoreCollider = false;
	    tempCtrl.Fired = true;
	    
	    
	    
	    tempCtrl = (BallController) Ball2.GetComponent("BallController");
	    tempCtrl.UI_Ball = false; tempCtrl.enabled = true; tempCtrl.gameObject.name = "BowlingBall";
	    tempCtrl.LevelControl = BallCtrl.LevelControl;
	    tempCtrl.Init();
	    tempCtrl.Player = BallCtrl.Player;
	    tempCtrl.IgnoreCollider = false;
	    tempCtrl.Fired = true;
	    
	    Vector3 scale1 = Ball1.transform.localScale;
	    // Copies take this ball's scale times NewScale, not their own prefab scale.
	    scale1.x = this.transform.localScale.x * NewScale; // Scale Down
	    scale1.y = this.transform.localScale.y * NewScale; // Scale Down
	    scale1.z = this.transform.localScale.z * NewScale; // Scale Down
	    Ball1.transform.localScale = scale1;
	    
	    Vector3 scale2 = Ball2.transform.localScale;
	    scale2.x = this.transform.localScale.x * NewScale; // Scale Down
	    scale2.y = this.transform.localScale.y * NewScale; // Scale Down
	    scale2.z = this.transform.localScale.y * NewScale; // Scale Down
	    Ball2.transform.localScale = scale2;
	    
	    Vector3 scale3 = Ball3.transform.localScale;
	    scale3.x = this.transform.localScale.x * NewScale; // Scale Down
	    scale3.y = this.transform.localScale.y * NewScale; // Scale Down
	    scale3.z = this.transform.localScale.y * NewScale; // Scale Down
	    Ball3.transform.localScale = scale3;
	   
	    // These recorders receive the replay calls further down.
	    TR1 = (TransformRecord) Ball1.GetComponent("TransformRecord");
	    	TR2 = (TransformRecord) Ball2.GetComponent("TransformRecord");
	    		TR3 = (TransformRecord) Ball3.GetComponent("TransformRecord");
	   
		Ball1.BroadcastMessage("InitCustomBall" , SendMessageOptions.DontRequireReceiver);
	    Ball2.BroadcastMessage("InitCustomBall" , SendMessageOptions.DontRequireReceiver);
	    	Ball3.BroadcastMessage("InitCustomBall" , SendMessageOptions.DontRequireReceiver);
	    
	    Ball1.BroadcastMessage("changeTexture" , BallCtrl.LevelControl.SphereMap , SendMessageOptions.DontRequireReceiver);
	    Ball2.BroadcastMessage("changeTexture" , BallCtrl.LevelControl.SphereMap , SendMessageOptions.DontRequireReceiver);
	    	Ball3.BroadcastMessage("changeTexture" , BallCtrl.LevelControl.SphereMap , SendMessageOptions.DontRequireReceiver);
	    
	    Ball1.BroadcastMessage("ScaleParticles" , NewScale , SendMessageOptions.DontRequireReceiver);
	    Ball2.BroadcastMessage("ScaleParticles" , NewScale , SendMessageOptions.DontRequireReceiver);
	    	Ball3.BroadcastMessage("ScaleParticles" , NewScale , SendMessageOptions.DontRequireReceiver);
	    
	    // The copies stay kinematic, collision-free and inactive until FinishSlice turns them on.
	    Ball1.rigidbody.isKinematic = true;
	    Ball2.rigidbody.isKinematic = true;
	    	Ball3.rigidbody.isKinematic = true;
	    	
	    Ball1.rigidbody.detectCollisions = false;
	    Ball2.rigidbody.detectCollisions = false;
	    	Ball3.rigidbody.detectCollisions = false;
	    
	    
	    // Mass is halved from each prefab's own mass, not from this ball's mass.
	    Ball1.rigidbody.mass = Ball1.rigidbody.mass * NewScale;
	    Ball2.rigidbody.mass = Ball2.rigidbody.mass * NewScale;
	    	Ball3.rigidbody.mass = Ball3.rigidbody.mass * NewScale;
		Ball1.SetActiveRecursively( false );
	    Ball2.SetActiveRecursively( false );
	    	Ball3.SetActiveRecursively( false );

}
	
	// Powerup Launched
	public virtual void Rolling() {
		// Arms the powerup one second after launch. Until then, Update ignores clicks.
		Invoke("PowerUpReady" , 1f);
	}
	
	// The Powerup can now be shot
	public virtual void PowerUpReady() {
		isReady = true;
	}
	
	// Powerup can no longer be used. It fizzles out
	public virtual void TooLate() {
		isTooLate = true;
	}
	
	
	
	// Ball gets foul / Gutter Ball
	public virtual void Gutterball() {
		TooLate();
	}
	
	public virtual void RaiseSlicer() {
		// Lifts the slicer 5 units over 0.1 s, then chains to LowerSlicer.
		iTween.MoveTo(Attachment , new Hashtable { {"y", (Attachment.transform.position.y + 5)} , {"time" , .1f}, {"easetype" , "linear"}, {"oncomplete" , "LowerSlicer"} , {"oncompletetarget" , gameObject} });
	}
	
	public virtual void LowerSlicer() {
		// Drops the slicer to world height 0 over 0.25 s, then FinishSlice runs.
		iTween.MoveTo(Attachment , new Hashtable { {"y", 0} , {"time" , .25f}, {"easetype" , "linear"}, {"oncomplete" , "FinishSlice"} , {"oncompletetarget" , gameObject} });
	}
	
	public virtual void FinishSlice() {
		 // Hides this ball and shows the copies in its place. Hide is broadcast to any receivers
		 // on this object and its children.
		 Instantiate(Resources.Load("Prefabs/FX_Slice_Flash" , typeof(GameObject)), transform.position, Quaternion.identity);
		 Split = true;
		 gameObject.BroadcastMessage("Hide" , SendMessageOptions.DontRequireReceiver);
		 // The collider is disabled only when a renderer exists.
		 if(gameObject.renderer){
		 	gameObject.collider.enabled = false;
		 	gameObject.renderer.enabled = false;
		 }
		 
		 Ball1.SetActiveRecursively( true );
	     Ball2.SetActiveRecursively( true );
	     Ball3.SetActiveRecursively( true );
		 Ball1.transform.parent = null;
		 Ball2.transform.parent = null;
		 Ball3.transform.parent = null;
		 
		if(!firstSlice){
		 
		 	Ball1.rigidbody.useGravity = true;
	    	Ball2.rigidbody.useGravity = true;
	    	Ball3.rigidbody.useGravity = true;
			Ball1.rigidbody.isKinematic = false; 
			Ball2.rigidbody.isKinematic = false; 
			Ball3.rigidbody.isKinematic = false; 
			Ball1.rigidbody.detectCollisions = true; 
			Ball2.rigidbody.detectCollisions = true; 
			Ball3.rigidbody.detectCollisions = true; 
			Ball1.gameObject.rigidbody.angularVelocity = BallCtrl.gameObject.rigidbody.angularVelocity;
			Ball2.gameObject.rigidbody.angularVelocity = BallCtrl.gameObject.rigidbody.angularVelocity;
			Ball3.gameObject.rigidbody.angularVelocity = BallCtrl.gameObject.rigidbody.angularVelocity;
			// Copies spread 20 units left and right of this ball and 10 units below it. A ball at
			// (0,12,50) puts them at (-20,2,50), (20,2,50) and (0,2,50). The side copies then move
			// sideways at 15, and all three keep this ball's forward z speed.
			Ball1.transform.position = new Vector3(transform.position.x - 20 , transform.position.y - 10, transform.position.z);
			Ball2.transform.position = new Vector3(transform.position.x + 20 , transform.position.y - 10 , transform.position.z);
			Ball3.transform.position = new Vector3(transform.position.x , transform.position.y - 10 , transform.position.z);
			((Rigidbody) Ball1.GetComponent(typeof(Rigidbody))).rigidbody.velocity = new Vector3(-15 , 0 , BallCtrl.rigidbody.velocity.z);
			((Rigidbody) Ball2.GetComponent(typeof(Rigidbody))).rigidbody.velocity = new Vector3(15 , 0 , BallCtrl.rigidbody.velocity.z);
			((Rigidbody) Ball3.GetComponent(typeof(Rigidbody))).rigidbody.velocity = new Vector3(0 , 0 , BallCtrl.rigidbody.velocity.z);
			// If the camera is locked on the ball, it switches to the middle copy.
			if(BallCtrl.Player.GetTargetFollowLocked())
				BallCtrl.Player.TargetFollow(Ball3.transform);
			firstSlice = true;
		}


	}
	

	public virtual void Update(){
		if(!isReady || effectDone || isTooLate) // Only runs once
   			return;
	
	

	    // GetMouseButton is true while the button is held, so a press that started before arming
	    // still fires on the first armed frame.
	    if(Input.GetMouseButton(0)) // WHEN THE USER CLICKS !!!!!!!!!!!!!!!!!!
	    {
	        // This click time is recorded so Replay can schedule the effect at the same offset.
	        EffectTime = Time.time;
	        UsePowerUp( );
	        DoEffect( );
	        effectDone = true;
	    }
	}
	
	public virtual void LateUpdate(){
		// Keeps the hidden original at the middle copy's position, so this ball's position follows
		// the split.
		if(Split)
			BallCtrl.transform.position = Ball3.transform.position;
		
		// The attachment's visibility mirrors this ball, so hiding the ball in FinishSlice also
		// hides the slicer.
		Attachment.renderer.enabled = this.renderer.enabled;
		if(launchSlicer){
			Vector3 attachPos = Attachment.transform.position;
			// After launch, only x and z track the ball. With AttachOffset (0,21,0), a ball at
			// (5,0,40) holds the slicer at x 5, z 40, at whatever height the tween gives it.
			attachPos.x = this.transform.position.x + AttachOffset.x;
			attachPos.z = this.transform.position.z + AttachOffset.z;
			Attachment.transform.position = attachPos;
		}
		else 
			Attachment.transform.position = this.transform.position + AttachOffset;
		

	}
	
	// Powerup finished
	// Destroy model
	public virtual void OnDestroy() {
		// Removes the copies and the slicer along with this component.
		if(Ball1)
			Destroy(Ball1);
		if(Ball2)
			Destroy(Ball2);
		if(Ball3)
			Destroy(Ball3);
		if(Attachment)
			Destroy(Attachment);
	}
	
	// Powerup Used
	public virtual void UsePowerUp() {
		// Three balls now count as in play for the player.
		BallCtrl.Player.InPlayBalls = 3;
		BallCtrl.StopSpinCalc();
		
		int uses = PlayerPrefs.GetInt("PowerUpSplit");
		// Stored uses drop by one but never below zero, so 3 becomes 2 and 0 stays 0.
		PlayerPrefs.SetInt("PowerUpSplit" ,uses - 1 < 0 ? 0: uses - 1);
		
		int CurrentUser = PlayerPrefs.GetInt("CurrentPlayer");
		// Per-user tally of powerups used, keyed by the current player number.
		int PowerUpUses = PlayerPrefs.GetInt("User_"+CurrentUser+"stPowerUpsUsed");
		PlayerPrefs.SetInt("User_"+CurrentUser+"stPowerUpsUsed" , (PowerUpUses +1 ));
	}
	
	// Actual effect
	public virtual void DoEffect() {
		// Lines the slicer up with the ball horizontally over 0.1 s. RaiseSlicer is also called at
		// once below, so the raise chain starts from both places, and firstSlice limits the launch
		// to one.
		iTween.MoveTo(Attachment , new Hashtable { {"x", transform.position.x + AttachOffset.x} , {"z" , transform.position.z + AttachOffset.z} , {"time" , .1f}, {"easetype" , "linear"}, {"oncomplete" , "RaiseSlicer"} , {"oncompletetarget" , gameObject} });
		launchSlicer = true;
		RaiseSlicer();
	}
	
	// For Replays
	public virtual void SetCurrentRecordingPos() {
		// Marks the start of the recording. Replay measures the click time from here.
		StartTime = Time.time;
    }
    
    // Replaying occured
	public virtual void ReplayRecordingFromIndex(int pos) {

		
		 // Each copy's recorder replays from the level's StartReplayFrame.
		 TR1.ReplayRecordingFromIndex (BallCtrl.LevelControl.StartReplayFrame);
		TR2.ReplayRecordingFromIndex (BallCtrl.LevelControl.StartReplayFrame);
		TR3.ReplayRecordingFromIndex (BallCtrl.LevelControl.StartReplayFrame);


	}
	
	public virtual void StopRecording() {

		TR1.StopRecording ();
		TR2.StopRecording ();
		TR3.StopRecording ();

	}
	
	// Replays are complete
	public virtual void StartRecording() {

			// The recorders are enabled before recording starts.
			TR1.enabled = true;
			TR2.enabled = true;
			TR3.enabled = true;
			TR1.StartRecording();
			TR2.StartRecording();
			TR3.StartRecording();
	}

	// Replay
	public virtual void Replay() {
		// Blocks new clicks during the replay, shows the original ball again and hides the copies
		// before the split is replayed.
		TooLate();
		Split = false;
		launchSlicer = false;
		gameObject.rigidbody.isKinematic = false;
		if (gameObject.renderer) {
			gameObject.renderer.enabled = true;
		}
		gameObject.BroadcastMessage("UnHide" , SendMessageOptions.DontRequireReceiver);
		Ball1.SetActiveRecursively( false );
	    Ball2.SetActiveRecursively( false );
	     Ball3.SetActiveRecursively( false );
	      // A shot where the split was never fired has no effect to replay.
	      if (EffectTime == -1)
	        return;
	      // With StartTime 10 and EffectTime 12.5, DoEffect runs 2.5 s into the replay. With
	      // EffectTime 8, the split happened before the recording started, so FinishSlice shows it
	      // at once.
	      if (EffectTime < StartTime)
            FinishSlice();
		else
			Invoke("DoEffect", EffectTime - StartTime);

	}
}
