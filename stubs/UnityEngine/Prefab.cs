// The stand-in engine's prefab files (Unity's prefab assets are not here): a prefab is a small JSON file under
// Resources that Resources.Load turns into an object tree outside the scene.
namespace UnityEngine
{
	static class Prefab
	{
		internal static GameObject Load(string file) { return null; }
	}
}
