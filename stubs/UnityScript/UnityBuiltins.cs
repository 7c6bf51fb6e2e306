// Stand-in for UnityScript.Lang.UnityBuiltins, UnityScript's global functions (the UnityScript runtime is not here).
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// The number's whole part ("12.7" gives 12); a string that is not a number throws, as in UnityScript.
		public static int parseInt(string value)
		{
			return Convert.ToInt32(Math.Truncate(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture)));
		}

		public static float parseFloat(string value)
		{
			return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
