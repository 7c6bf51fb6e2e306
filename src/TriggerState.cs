/*
 * Plays named animation states and sounds on its own GameObject. Each sound call acts only when
 * the given name matches this object's name, and every sound path skips sources whose volume is 0.
 */
using UnityEngine;

[System.Serializable]
public class TriggerState : MonoBehaviour {
	
	public AudioClip[] sounds;
	
	public virtual void  Play ( string state  ){
		if (this.animation == null) {
			return;
		}
		if (this.animation.isPlaying || state == string.Empty) {
			return;
		}
		
		// The indexer is null for an unknown state name, so unknown states are ignored.
		if (this.animation[state]) {
			this.animation.Play (state);
		}
	}
	
	public virtual void  PlaySound ( string soundName  ){
		if (this.audio == null) {
			return;
		}
		
		// A volume of 0 counts as muted, so nothing plays.
		if (this.audio.volume == 0) 
			return;
		
		if (this.name == soundName && !this.audio.isPlaying)
		{
			Debug.Log ("play " + soundName);
			this.audio.Play();
		}
	}
	
	public virtual void  PlayRandomSound ( string soundName  ){
		if(this.audio == null){
			return;
		}
		
		if(this.name != soundName){
			return;
		}
		
		if(this.audio.volume == 0) 
			return;
		
		// Random.Range with int bounds excludes the upper bound, so i is a valid index; with an
		// empty sounds array the source plays its own clip.
		int i = Random.Range (0, sounds.Length);
		if (sounds.Length > 0)
			this.audio.clip = sounds[i];
		this.audio.Play ();
	}
	
	public virtual void  StopSound ( string soundName  ){
		if(this.audio == null){
			return;
		}
		
		if(this.audio.volume == 0) 
			return;
		
		// An empty soundName stops playback regardless of this object's name.
		if ((this.name == soundName || soundName == string.Empty) && this.audio.isPlaying) {
			this.audio.Stop();
		}
	}
	
	/// <summary>
	/// Passing its own name lets the name check in PlayRandomSound succeed.
	/// </summary>
	public virtual void  OnTriggerEnter ( Collider other  ){
		if (this.audio == null) {
			return;
		}
		
		if (this.audio.volume == 0) 
			return;
		
		PlayRandomSound(this.name);
	}
}
