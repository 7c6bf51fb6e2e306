// Stand-in for UnityEngine.Screen (Unity's engine is not here): a fixed-size screen the host may resize.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static bool fullScreen { get; set; } = true;
		internal static void Reset() { width = 960; height = 640; fullScreen = true; }
	}
}
