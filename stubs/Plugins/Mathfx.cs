// Stand-in for the Mathfx helper script: Hermite eases from start to end along the smooth curve 3t² - 2t³.
using UnityEngine;

public static class Mathfx
{
	public static float Hermite(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value * value * (3 - 2 * value));
	}
}
