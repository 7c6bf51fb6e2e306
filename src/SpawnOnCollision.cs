using System;
using UnityEngine;

// This script is applied to a wall required its collision to spawn a particle effect
// A check for a minimum velocity is required so that the effect doesn't build up

[Serializable]
public class SpawnOnCollision : MonoBehaviour
{
	public GameObject Spawn;
	public string ObjectTrigger = String.Empty;
	public float MinMagnitude = 0;

	public virtual void OnCollisionEnter(Collision collision) 
	{
		// An empty ObjectTrigger accepts a collision with any object.
		if(collision.gameObject.name==ObjectTrigger || ObjectTrigger==String.Empty)
		{
			// With the default MinMagnitude of 0, every contact spawns an effect.
			if(collision.relativeVelocity.magnitude >= MinMagnitude)
			{
				ContactPoint contact = collision.contacts[0];
				// Spawned at the first contact point with no rotation.
				Instantiate(Spawn, contact.point, Quaternion.identity);
			}
		}
	}
}
