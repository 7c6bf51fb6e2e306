// Stand-in for UnityScript.Lang.Extensions, UnityScript's length property on arrays (the UnityScript runtime is not here).
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}
}
