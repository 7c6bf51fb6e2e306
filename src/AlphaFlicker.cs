/*
 * Fades this object to a random alpha over and over. Each fade ends by calling Flicker again
 * through iTween's oncomplete, so it loops for as long as the object exists.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class AlphaFlicker : MonoBehaviour {
	
	public string easeType = "easeInOutSine";
	public float MinRandom;
	public float MaxRandom = 1;
	public float MinTime = 0.1f;
	public float MaxTime = 0.25f;
	public float MinDelay = 0.1f;
	public float MaxDelay = 0.25f;
	
	
	
	public virtual void Flicker () {
		var alph = MinRandom;
		// When the two bounds are equal, the alpha is fixed and only the duration and delay vary.
		if(MinRandom != MaxRandom) {
			alph = UnityEngine.Random.Range(MinRandom, MaxRandom);
		}
		iTween.FadeTo(gameObject, new Hashtable { {"alpha", alph}, {"time", UnityEngine.Random.Range(MinTime, MaxTime)}, {"delay", UnityEngine.Random.Range(MinDelay, MaxDelay)}, {"easetype", easeType}, {"oncomplete", "Flicker"}, {"oncompletetarget", gameObject} });
	}
	
	public virtual void Start () {
		Flicker();
	}
}
