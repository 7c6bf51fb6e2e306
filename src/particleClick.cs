/*
 * Replaces a clicked, visible object with a particle burst shaped like it. The object is then
 * hidden, so it cannot fire again while its renderer is off.
 */
using System;
using UnityEngine;

[Serializable]
public class particleClick : MonoBehaviour
{
	public GameObject particle;
	public bool exactHit = true;

	public virtual void OnMouseDown()
	{
		bool MouseDown = true;

		if (Input.GetMouseButton(0) && renderer.enabled == MouseDown)
		{
			if (exactHit)
			{
				var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				// With exactHit set, the burst fires only when the mouse ray hits this object's
				// own collider within 400 units.
				if ((GetComponent(typeof(Collider)) as Collider).collider.Raycast(ray, out hit, 400f))
				{
					((particle.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = (GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
					// The mesh and scale are written onto the particle object itself before
					// Instantiate, so the new copy inherits them.
					particle.transform.localScale = transform.localScale;
					Instantiate(particle, transform.position, transform.rotation);
					renderer.enabled = false;
				}
			}
			else
			{
				((particle.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = (GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
				particle.transform.localScale = transform.localScale;
				Instantiate(particle, transform.position, transform.rotation);
				renderer.enabled = false;
			}
		}
    }
	
	public virtual void Main()
	{
	}
}
