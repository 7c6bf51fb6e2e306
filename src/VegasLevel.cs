/*
 * Animates two arrays of light objects in two modes. Normal steps one lit light backwards through
 * each array every LightSpeed seconds. Flash blinks all lights together every FlashSpeed seconds
 * for FlashMax ticks, then goes back to Normal. Each step reschedules itself with Invoke, and the
 * Mode check drops stale calls after a switch.
 */
using System;
using UnityEngine;

[Serializable]
public class VegasLevel : MonoBehaviour
{
	public float LightSpeed = 2;
	public GameObject[] Lights;
	public GameObject[] Lights2;
	public int CurLight1;
	public int CurLight2;
	public int CurLightDir1 = -1;
	public int CurLightDir2 = -1;
	public int FlashCount;
	public int FlashMax = 30;
	public int FlashOn;
	public float FlashSpeed = 0.2f;
	public string Mode = string.Empty;

	public virtual void Start()
	{
		StartNormal();
	}
	
	public virtual void StartNormal()
	{
		CancelInvoke();
		Mode = "Normal";
		TurnOff();
		Flash();
	}
	
	public virtual void StartFlash()
	{
		CancelInvoke();
		Mode = "Flash";
		FlashOn = 0;
		FlashCount = 0;
		AllFlash();
	}

	public virtual void AllFlash()
	{
		if (Mode != "Flash")
		{
			return;
		}

		FlashCount++;
		
		// Counting starts at 1, so with FlashMax 30 the lights toggle 29 times, starting lit,
		// before Normal resumes.
		if (FlashCount >= FlashMax)
		{
			StartNormal();
		}
		else
		{
			if (FlashOn != 0)
			{
				FlashOn = 0;
				TurnOff();
			}
			else
			{
				FlashOn = 1;
				TurnOn();
			}
			Invoke("AllFlash", FlashSpeed);
		}
	}

	public virtual void Flash()
	{
		if (Mode != "Normal")
		{
			return;
		}
		
		Lights[CurLight1].renderer.enabled = false;
		Lights2[CurLight2].renderer.enabled = false;
		
		CurLight1--;
		CurLight2--;

		// Indices wrap: with 5 lights, index 0 steps to -1 and becomes 4. Both arrays must be
		// non-empty.
		if (CurLight1 < 0)
		{
			CurLight1 = Lights.Length - 1;
		}
		
		if (CurLight2 < 0)
		{
			CurLight2 = Lights2.Length - 1;
		}
		
		Lights[CurLight1].renderer.enabled = true;
		Lights2[CurLight2].renderer.enabled = true;
		
		Invoke("Flash", LightSpeed);
	}
	
	public virtual void ResetPlayer()
	{
		LightSpeed = 2;
		StartNormal();
	}

	public virtual void ResetFrame()
	{
		LightSpeed = 2;
		StartNormal();
	}
	
	public virtual void Gutterball()
	{
		// All lights stay on until a later call restarts a mode.
		CancelInvoke();
		TurnOn();
	}

	public virtual void SPLITPICKUP()
	{
		// The faster speed takes effect at the next scheduled Flash step and lasts until
		// ResetPlayer or ResetFrame restores 2 seconds.
		LightSpeed = 0.2f;
	}

	public virtual void SPLIT710()
	{
	}

	public virtual void SPLIT()
	{
	}

	public virtual void Miss()
	{
		CancelInvoke();
		TurnOn();
	}

	public virtual void Double()
	{
		StartFlash();
	}

	public virtual void Turkey()
	{
		StartFlash();
	}

	public virtual void StrikeAudio()
	{
		StartFlash();
	}

	public virtual void SpareAudio()
	{
		LightSpeed = 0.2f;
	}

	public virtual void TurnOff()
	{
		int i = 0;

		for(i = 0; i < Lights.Length; i++)
		{
			Lights[i].renderer.enabled = false;
		}

		for(i = 0; i < Lights2.Length; i++)
		{
			Lights2[i].renderer.enabled = false;
		}

		CurLightDir1 = 1;
		CurLightDir2 = 1;
		CurLight1 = 0;
		// The second row starts one index ahead, so its lit light stays offset by one from the
		// first row's.
		CurLight2 = 1;
	}

	public virtual void TurnOn()
	{
		int i = 0;

		for (i = 0; i < Lights.Length; i++)
		{
			Lights[i].renderer.enabled = true;
		}

		for (i = 0; i < Lights2.Length; i++)
		{
			Lights2[i].renderer.enabled = true;
		}

		CurLightDir1 = 1;
		CurLightDir2 = 1;
		CurLight1 = 0;
		CurLight2 = 1;
	}

	public virtual void Main()
	{
	}
}
