/*
 * Keeps a set of extra objects in step with the ball. They are destroyed with it, deactivated and
 * reactivated as it is disabled and enabled, moved to its layer, and sent particle messages. Every
 * loop skips a null array and any entry already destroyed. CleanUp nulls the array, so every later
 * call does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class BallExtras : MonoBehaviour
{
	public GameObject[] ExtraObjects;
	public bool ScaleOnStart;
	public float DefaultScale;
	public BallExtras() {
		DefaultScale = 1;
	}
	public void CleanUp() {
		if(ExtraObjects != null) {
			for(int i = 0; i < ExtraObjects.Length; i++) {
				if(ExtraObjects[i]) {
					Destroy(ExtraObjects[i]);
				}
			}
			ExtraObjects = null;
		}
	}
	public void OnDestroy() {
		this.CleanUp();
	}
	public void OnDisable() {
		Hide();
	}
	public void OnEnable() {
		UnHide();
	}
	public void Hide() {
		if(ExtraObjects != null) {
			for(int i = 0; i < ExtraObjects.Length; i++) {
				if(ExtraObjects[i]) {
					ExtraObjects[i].SetActiveRecursively(false);
				}
			}
		}
	}
	public void UnHide() {
		if(ExtraObjects != null) {
			for(int i = 0; i < ExtraObjects.Length; i++) {
				if(ExtraObjects[i]) {
					ExtraObjects[i].SetActiveRecursively(true);
				}
			}
		}
	}
	public void MatchLayer() {
		if(ExtraObjects != null) {
			for(int i = 0; i < ExtraObjects.Length; i++) {
				if(ExtraObjects[i]) {
					ExtraObjects[i].layer = gameObject.layer;
				}
			}
		}
	}
	public void ScaleParticles(float scale) {
		if(ExtraObjects != null) {
			for(int i = 0; i < ExtraObjects.Length; i++) {
				if(ExtraObjects[i]) {
					// BroadcastMessage reaches each extra and its children, while the turn-on and
					// turn-off methods use SendMessage, which reaches only the extra itself.
					ExtraObjects[i].BroadcastMessage("ScaleParticleEmitter", scale, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	public void Replay() {
		ResetParticles();
	}
	public void ResetParticles() {
		if(ExtraObjects != null) {
			for(int i = 0; i < ExtraObjects.Length; i++) {
				if(ExtraObjects[i]) {
					ExtraObjects[i].BroadcastMessage("ResetParticles", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	public void TurnOffParticles() {
		if(ExtraObjects != null) {
			for(int i = 0; i < ExtraObjects.Length; i++) {
				if(ExtraObjects[i]) {
					ExtraObjects[i].SendMessage("ParticlesTurnOff", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	public void TurnOnParticles() {
		if(ExtraObjects != null) {
			for(int i = 0; i < ExtraObjects.Length; i++) {
				if(ExtraObjects[i]) {
					ExtraObjects[i].SendMessage("ParticlesTurnOn", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	public void ScaleParticlesOnStart() {
		ScaleParticles(DefaultScale);
	}
	public void Start() {
		// With ScaleOnStart set, particles start at DefaultScale, which is 1 unless it is changed.
		if(ScaleOnStart) {
			ScaleParticlesOnStart();
		}
	}
}
