// Stand-in for Unity's physics types (Unity's engine is not here): bodies keep their state and forces change
// velocity, but nothing moves or collides by itself; the host sends the collision and trigger events.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
	}

	public class PhysicMaterial : Object { }

	/// <summary>A box collider: center and size in the object's local space.</summary>
	public class Collider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public PhysicMaterial material { get; set; }
		public bool enabled { get { return enabledSelf; } set { enabledSelf = value; } }

		/// <summary>Intersects the ray with the box; the texture coordinate is where the hit falls across it.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Transform t = transform;
			// A box scaled to zero on an axis has no size to hit (InverseTransformPoint takes a zero scale as 1).
			if (t.lossyScale.x == 0 || t.lossyScale.y == 0 || t.lossyScale.z == 0) return false;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] - 1e-4f || o[i] > max[i] + 1e-4f) return false;
					continue;
				}
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				if (a > b) { float s = a; a = b; b = s; }
				if (a > tNear) { tNear = a; axis = i; }
				if (b < tFar) tFar = b;
				if (tNear > tFar) return false;
			}
			float tHit = tNear >= 0 ? tNear : tFar;
			if (tHit < 0) return false;
			Vector3 local = o + d * tHit;
			Vector3 world = t.TransformPoint(local);
			float dist = Vector3.Distance(ray.origin, world);
			if (dist > distance) return false;
			int u = axis == 0 ? 2 : 0, v = axis == 1 ? 2 : 1;
			hitInfo = new RaycastHit
			{
				point = world,
				distance = dist,
				collider = this,
				textureCoord = new Vector2(Frac(local[u], min[u], max[u]), Frac(local[v], min[v], max[v]))
			};
			return true;
		}
		static float Frac(float x, float a, float b) { return b - a == 0 ? 0 : Mathf.Clamp01((x - a) / (b - a)); }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;

		static Vector3 Change(Vector3 f, ForceMode mode, float mass)
		{
			switch (mode)
			{
				case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f * (1 / mass);
				default: return f;
			}
		}

		public void AddForce(float x, float y, float z, ForceMode mode) { velocity += Change(new Vector3(x, y, z), mode, mass); }
		public void AddTorque(float x, float y, float z, ForceMode mode) { angularVelocity += Change(new Vector3(x, y, z), mode, mass); }

		/// <summary>An impulse away from the blast, fading to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = transform.position - explosionPosition;
			float dist = away.magnitude;
			if (explosionRadius > 0 && dist > explosionRadius) return;
			Vector3 dir = dist > 0 ? away * (1 / dist) : Vector3.up;
			dir = (dir + Vector3.up * upwardsModifier).normalized;
			float falloff = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
			velocity += dir * (explosionForce * falloff / mass);
		}

		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		/// <summary>A body at rest sleeps.</summary>
		public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		public Vector3 torque { get; set; }
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	/// <summary>What the host hands to OnCollisionEnter, as the physics engine would.</summary>
	public class Collision
	{
		public Collision(GameObject other, Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}
		public GameObject gameObject { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }
	}

	public struct LayerMask
	{
		static readonly System.Collections.Generic.Dictionary<string, int> layers = new System.Collections.Generic.Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }
		};

		/// <summary>Built-in layers as Unity numbers them; the project's own layers take numbers from 8 on first use.</summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.TryGetValue(layerName, out int n)) layers[layerName] = n = 8 + layers.Count - 4;
			return n;
		}
	}
}
