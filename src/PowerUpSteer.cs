using UnityEngine;
using System.Collections;



[System.Serializable]
public class PowerUpSteer : MonoBehaviour{
BallController BallCtrl; // Assumes BallController script is attached


bool isReady = false;
bool effectDone = false;
bool isTooLate = false;
bool lastMouseButton = false;

float StartTime = 0f;
float EffectTime = -1f;

Vector3  DefaultScale = new Vector3(); 
float DefaultMass;
Vector3 PrevParentScale;

Vector3  NewScale = new Vector3(1.3f,1.3f,1.3f); 
Vector3  EndScale = new Vector3(); 

GameObject Attachment;

	public Vector3 AttachOffset = new Vector3 ( -7 , 12f , 10f ) ;

public virtual void Start(){
Debug.Log("PowerUp Big Attached");
BallCtrl = (BallController) GetComponent("BallController");
	
	Attachment = Instantiate( Resources.Load("Prefabs/Inflator" , typeof(GameObject) ) ,  this.transform.position , Quaternion.identity  )as GameObject; 
	
			// Stored so the inflation can be reset in OnDestroy and Replay.
			DefaultScale = gameObject.transform.localScale;
			DefaultMass = gameObject.rigidbody.mass;
			
			BallCtrl = (BallController) GetComponent("BallController");
			// The attachment material comes from the ball's copied materials, a configured
			// attachment material, or the ball's own material, in that order.
			if(BallCtrl.CopyMaterials == 1)
				Attachment.renderer.materials = this.renderer.materials;
			else if(BallCtrl.AttachmentMaterial)
				Attachment.renderer.material = BallCtrl.AttachmentMaterial;
			else
				Attachment.renderer.material= this.renderer.material;
				
			Vector3 attachAngles = Attachment.transform.localEulerAngles;
			attachAngles.x = 38; attachAngles.y = 0; attachAngles.z = 25;
			Attachment.transform.localEulerAngles = attachAngles;
	
}
	
	// Powerup Launched
	public virtual void Rolling() {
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
	
	public virtual void MakeBig(){
			Attachment.SetActiveRecursively( false );
		
		// Mass grows by the x factor only, from the starting mass; 1.3 turns a mass of 6 into 7.8.
		gameObject.rigidbody.mass = DefaultMass * NewScale.x;
		// The target is relative to the starting scale, so repeated calls do not compound.
		EndScale = Vector3.Scale( NewScale, DefaultScale );
		iTween.ScaleTo( gameObject , new Hashtable { {"scale", EndScale}, {"time", .5f}, {"easetype", "spring"} , {"oncomplete" , "ScaleUpdate"} , {"oncompletetarget" , gameObject} });
		
	}
	
	public virtual void ScaleUpdate(){
		// Particles are scaled by the share of the final size reached, giving exactly 1.3 when the
		// tween ends on EndScale.
		gameObject.BroadcastMessage("ScaleParticles" , (NewScale.x * ( gameObject.transform.localScale.x / EndScale.x)), SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Used by Replay when the effect came before recording started: the zero-time tween snaps
	/// straight to the inflated size.
	/// </summary>
	public virtual void FinishSlice(){
		EndScale = Vector3.Scale( NewScale, DefaultScale );
		
			Attachment.SetActiveRecursively( false );
		
		iTween.ScaleTo( gameObject , new Hashtable { {"scale", EndScale}, {"time", 0f}, {"easetype", "spring"} , {"oncomplete" , "ScaleUpdate"} , {"oncompletetarget" , gameObject} });
		gameObject.BroadcastMessage("ScaleParticles" , (NewScale.x * ( gameObject.transform.localScale.x / EndScale.x)), SendMessageOptions.DontRequireReceiver);
	}
	
	

	public virtual void Update(){
		if(!isReady || effectDone || isTooLate) // Only runs once
   			return;
	
	

	    if(Input.GetMouseButton(0)) // WHEN THE USER CLICKS !!!!!!!!!!!!!!!!!!
	    {
	        EffectTime = Time.time;
	        UsePowerUp( );
	        DoEffect( );
	        effectDone = true;
	    }
	}
	
	public virtual void LateUpdate(){
		Attachment.renderer.enabled = this.renderer.enabled;
		Attachment.transform.position = this.transform.position + AttachOffset;
	}
	
	// Powerup finished
	// Destroy model
	public virtual void OnDestroy() {
		// Restores the ball's size, mass and particle scale when the powerup component is removed.
		gameObject.transform.localScale = DefaultScale;
		// The Rigidbody may already be gone when the whole ball is destroyed.
		if (gameObject.rigidbody)
			gameObject.rigidbody.mass = DefaultMass;
		gameObject.BroadcastMessage("ScaleParticles" , (1) , SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("ResetParticles" , SendMessageOptions.DontRequireReceiver);
	
		
	if(Attachment){
		Destroy(Attachment);
	}
		
	}
	
	// Powerup Used
	public virtual void UsePowerUp() {
		int uses = PlayerPrefs.GetInt("PowerUpSteer");
		// The stored count is clamped so it never goes below zero.
		PlayerPrefs.SetInt("PowerUpSteer" ,uses - 1 < 0 ? 0: uses - 1);
		
		int CurrentUser = PlayerPrefs.GetInt("CurrentPlayer");
		int PowerUpUses = PlayerPrefs.GetInt("User_"+CurrentUser+"stPowerUpsUsed");
		PlayerPrefs.SetInt("User_"+CurrentUser+"stPowerUpsUsed" , (PowerUpUses +1 ));
	}
	
	// Actual effect
	public virtual void DoEffect() {
		MakeBig(); 
	}
	
	// For Replays
	public virtual void SetCurrentRecordingPos() {
		StartTime = Time.time;
    }


	// Replay
	public virtual void Replay() {
		TooLate();
		
			Attachment.SetActiveRecursively( true );
		
		gameObject.rigidbody.isKinematic = false;
		if (gameObject.renderer) {
			gameObject.renderer.enabled = true;
		}
		// The scale and mass are reset before the effect replays so it grows from the default size again.
		gameObject.transform.localScale = DefaultScale;
		gameObject.rigidbody.mass = DefaultMass;

		// A shot where the power-up was never used has no effect to replay.
		if (EffectTime == -1)
			return;
		if (EffectTime < StartTime)
            FinishSlice();
		else
			Invoke("DoEffect", EffectTime - StartTime);
		
	}
}
