using System;
using UnityEngine;

/// <summary>
/// On "Commentators", which LevelController takes under itself, so its Message broadcasts of the
/// commentary events reach this. Each event's lines are on the sound object of the event's name
/// below (a TriggerState with the lines as its sounds).
/// </summary>
[Serializable]
public class CommentatorMgr : MonoBehaviour
{
	// Nothing to set up: each line's sound object is found by name when it plays.
	public virtual void Init()
	{
	}

	// Plays one of the event's lines, only while commentary (COMM) is on.
	public virtual void Say(string soundName)
	{
		if (PlayerPrefs.GetInt("COMM") != 0)
		{
			gameObject.BroadcastMessage("PlayRandomSound", soundName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void Miss()
	{
		Say("Miss");
	}

	public virtual void One()
	{
		Say("One");
	}

	public virtual void Few()
	{
		Say("Few");
	}

	public virtual void Most()
	{
		Say("Most");
	}

	public virtual void StrikeAudio()
	{
		Say("StrikeAudio");
	}

	public virtual void Double()
	{
		Say("Double");
	}

	public virtual void Turkey()
	{
		Say("Turkey");
	}

	public virtual void SpareAudio()
	{
		Say("SpareAudio");
	}

	public virtual void SPLIT()
	{
		Say("SPLIT");
	}

	public virtual void SPLIT710()
	{
		Say("SPLIT710");
	}

	public virtual void SPLITPICKUP()
	{
		Say("SPLITPICKUP");
	}

	public virtual void Gutterball()
	{
		Say("Gutterball");
	}

	public virtual void ENDGREAT()
	{
		Say("ENDGREAT");
	}

	public virtual void ENDGOOD()
	{
		Say("ENDGOOD");
	}

	public virtual void ENDOK()
	{
		Say("ENDOK");
	}

	public virtual void ENDBAD()
	{
		Say("ENDBAD");
	}
}
