// Stand-in for UnityEngine.Ray (Unity's engine is not here).
using System.Globalization;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 originValue;
		Vector3 directionValue;

		public Ray(Vector3 origin, Vector3 direction)
		{
			originValue = origin;
			directionValue = direction.normalized;
		}

		public Vector3 origin { get { return originValue; } set { originValue = value; } }
		public Vector3 direction { get { return directionValue; } set { directionValue = value.normalized; } }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", originValue, directionValue);
		}
	}
}
