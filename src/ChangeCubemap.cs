using System;
using UnityEngine;

/// <summary>
/// On a ball: puts the lane's reflection map on the ball's materials.
/// </summary>
[Serializable]
public class ChangeCubemap : MonoBehaviour
{
	public virtual void changeTexture(Texture2D sphereMap)
	{
		Material[] materials = renderer.materials;
		for (int i = 0; i < materials.Length; i++)
		{
			materials[i].SetTexture("_SphereMap", sphereMap);
		}
	}
}
