using System;
using UnityEngine;

/// <summary>
/// On a ball effect that is left without a transform parent: keeps it at Parent's position, so it
/// follows the ball without taking the ball's scale. DefaultScale is read by ParticleScaler.
/// </summary>
[Serializable]
public class PositionConstraint : MonoBehaviour
{
	public GameObject Parent;
	public float DefaultScale = 1;

	public virtual void LateUpdate()
	{
		// Parent is set only once CustomBall scales the effect.
		if (Parent)
		{
			transform.position = Parent.transform.position;
		}
	}
}
