/*
 * Records a GameObject's transform at a fixed interval and plays the samples back from a chosen
 * index, looping if asked. Recording and replay each run as a chain of Invoke calls that
 * reschedule themselves. Clearing the IsRecording or Replaying flag ends a chain at its next tick,
 * and CancelInvoke drops a pending one. The lists are created in Init from Awake. Each Record call
 * appends to every enabled list, so a single index reads matching samples from all of them.
 */
using UnityEngine;
using System.Collections.Generic;
	
	
	
[System.Serializable]
public class TransformRecord : MonoBehaviour {
	public bool RecordPosition;
	public bool RecordRotation;
	public bool RecordScale;
	public float Frequency;
	public bool RecordOnStart;
	
	public bool DisablePhysics;
	public bool DestroyCollider;
	
	public bool LoopReplay;
	
	public bool IsLocal;
	
	/// <summary>
	/// ReplayStartIndex is where replay starts and where looping jumps back to.
	/// </summary>
	private int ReplayStartIndex;
	private List<Vector3> Positions ;
	private List<Quaternion> Rotations ;
	private List<Vector3> Scales ;
	
	private bool IsRecording ;
	
	private int ReplayIndex ;
	private bool Replaying ;
	
	/// <summary>
	/// These are the starting defaults; RecordScale and IsLocal start false.
	/// </summary>
	public TransformRecord()
	{
		this.RecordPosition = true;
		this.RecordRotation = true;
		this.Frequency = 0.1f;
		this.RecordOnStart = true;
		this.DisablePhysics = true;
		this.DestroyCollider = true;
		this.LoopReplay = true;
	}
	
	public virtual void  Awake (){
		Init();
	}
	
	public virtual void  Start (){
		if (RecordOnStart){
			StartRecording();
		}
	}
	
	public virtual void  Init (){
		Positions = new List<Vector3>();
		Rotations = new List<Quaternion>();
		Scales = new List<Vector3>();
	}
	
	/// <summary>
	/// Rotation is always taken in world space and scale always in local space, whatever IsLocal
	/// says. Only position follows IsLocal.
	/// </summary>
	public virtual void  Record (){
		if (!IsRecording) {
			return;
		}
		
		if (RecordPosition) {
			if (IsLocal) {
				Positions.Add (this.gameObject.transform.localPosition);
			} else {
				Positions.Add (this.gameObject.transform.position);
			}
		}
		
		if (RecordRotation) {
			Rotations.Add (this.gameObject.transform.rotation);
		}
		
		if (RecordScale) {
			Scales.Add (this.gameObject.transform.localScale);
		}
		
		Invoke ("Record", this.Frequency);
	}
	
	public virtual void  StartRecording (){
		if (IsRecording) {
			return;
		}
		
		// A Record call left pending from an earlier run is cancelled first, so restarting never
		// runs two sampling chains.
		CancelInvoke ("Record");
		IsRecording = true;
		Record();
	}
	
	public virtual bool  IsReplaying (){
		return Replaying;
	}
	
	/// <summary>
	/// Applies the sample at ReplayIndex to each non-empty list, advances the index and schedules
	/// the next step after Frequency seconds.
	/// </summary>
	void Replay() {
		if(!Replaying)
			return;
			
		// The end of the recording is judged by the first list that holds samples; with looping
		// off, the chain just stops and Replaying stays true.
		if (ReplayIndex > GetCurrentRecordingPosition()) {
			if (LoopReplay) 
				ReplayIndex = ReplayStartIndex;
			else 
				return;
		}
		
		if(Positions.Count > 0){
		
			if (IsLocal) {
				this.gameObject.transform.localPosition = Positions[ReplayIndex];
			} else {
				this.gameObject.transform.position = Positions[ReplayIndex];
			}

		}
		if (Rotations.Count > 0) {
			this.gameObject.transform.rotation = Rotations[ReplayIndex];
		}
		
		if (Scales.Count > 0) {
			this.gameObject.transform.localScale = Scales[ReplayIndex];
		}
		
		ReplayIndex++;
		
		Invoke("Replay",Frequency);
	}
	
	public virtual void  StopReplay (){
		Replaying = false;
	}
	
	public virtual void  StopRecording (){
		IsRecording = false;
	}
	
	/// <summary>
	/// Returns the last valid index of the first non-empty list. Empty lists give 0, the same
	/// result as a single sample.
	/// </summary>
	public virtual int  GetCurrentRecordingPosition (){
		if(Positions.Count != 0)
			return Positions.Count - 1;
		
		if(Rotations.Count != 0)
			return Rotations.Count - 1;
			
		if(Scales.Count != 0)
			return Scales.Count - 1;
			
		return 0;
	}
	
	public virtual void  PinsResetFrame (){
		ClearRecording();
	}
	
	/// <summary>
	/// Cancels both chains and empties the lists. The list objects created by Init are kept and
	/// reused.
	/// </summary>
	public virtual void  ClearRecording (){
		CancelInvoke("Record");
		CancelInvoke("Replay");
		
		StopRecording();
		StopReplay();
		Positions.Clear();
		Rotations.Clear();
		Scales.Clear();
	}
	
	public virtual void  ReplayRecordingFromIndex ( int pos  ){
		ReplayStartIndex = pos;
		
		CancelInvoke("Replay");
		
		// Physics is turned off so gravity and collisions do not fight the replayed transform.
		// Nothing here turns it back on when replay stops.
		if(DisablePhysics)
		if(gameObject.GetComponent(typeof(Rigidbody))){
			((Rigidbody)GetComponent(typeof(Rigidbody))).rigidbody.useGravity = false;
			((Rigidbody)GetComponent(typeof(Rigidbody))).rigidbody.isKinematic = true;
			((Rigidbody)GetComponent(typeof(Rigidbody))).rigidbody.detectCollisions = false;
		}

		ReplayIndex = ReplayStartIndex;

		// Replaying must be true before the first step, or Replay returns at once.
		Replaying = true;
		
		CancelInvoke ("Replay");
		Replay();
		
	}
	
	/// <summary>
	/// pos is a fraction of the recording. With 11 samples, 0.5 gives index 5 and 0.99 gives
	/// (int)9.9 = 9. If every list is empty, the previous ReplayStartIndex is kept.
	/// </summary>
	public virtual void  ReplayRecordingFrom ( float pos  ){
		if(Positions.Count != 0)
			ReplayStartIndex = (int)((Positions.Count - 1) * pos);
		else if(Rotations.Count != 0)
			ReplayStartIndex = (int)((Rotations.Count - 1) * pos);
		else if(Scales.Count != 0) 
			ReplayStartIndex = (int)((Scales.Count - 1) * pos);
			
		ReplayRecordingFromIndex(ReplayStartIndex);
	}
	
	public virtual void  ReplayRecording (){
		ReplayRecordingFromIndex(0);
	}
	
}
