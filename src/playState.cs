/*
 * Plays a named animation clip or the attached sound on request. Unless ForcePlay is set, it skips
 * the request while something is already playing.
 */
using System;
using UnityEngine;

[Serializable]
public class playState : MonoBehaviour
{
	public virtual void Play(string state)
	{		
		if (!animation)
		{
			return;
		}
		
		if (!animation.isPlaying || ForcePlay)
		{
			if (animation[state])
			{
				Debug.Log(gameObject.name + " Play State: " + state);
				animation.Play(state);
			}
		}
	}

	public bool ForcePlay;

	public virtual void PlaySound(string soundName)
	{
		if (!audio)
		{
			return;
		}
		
		if (name == soundName)
		{
			if (!audio.isPlaying || ForcePlay)
			{
				audio.Play();
			}
		}
	}

	public virtual void StopSound(string soundName)
	{	
		if (!audio)
		{
			return;
		}

		// An empty name stops the sound whatever this object is called.
		if (name == soundName || soundName == string.Empty)
		{
			if (audio.isPlaying)
			{
				audio.Stop();
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
