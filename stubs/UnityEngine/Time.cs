// Stand-in for UnityEngine.Time (Unity's engine is not here): the clock the host's frames advance.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>This frame's seconds before timeScale; the stand-ins for tweens that ignore timeScale read it.</summary>
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0 ? 0 : value; }
		}

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}

		internal static void ResetClock()
		{
			time = 0; deltaTime = 0; unscaledDeltaTime = 0; realtimeSinceStartup = 0; frameCount = 0;
			scale = 1;
			fixedDeltaTime = 0.02f;
		}
	}
}
