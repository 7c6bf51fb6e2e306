// Stand-in for Unity's particle components (Unity's engine is not here): settings are kept; nothing is drawn.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool enabled { get { return enabledSelf; } set { enabledSelf = value; } }
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float angularVelocity { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 worldVelocity { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
