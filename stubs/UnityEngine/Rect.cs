// Stand-in for UnityEngine.Rect (Unity's engine is not here).
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		float xMinValue;
		float yMinValue;
		float widthValue;
		float heightValue;

		public Rect(float left, float top, float width, float height)
		{
			xMinValue = left;
			yMinValue = top;
			widthValue = width;
			heightValue = height;
		}

		public float x { get { return xMinValue; } set { xMinValue = value; } }
		public float y { get { return yMinValue; } set { yMinValue = value; } }
		public float width { get { return widthValue; } set { widthValue = value; } }
		public float height { get { return heightValue; } set { heightValue = value; } }

		// Moving one edge keeps the opposite one, as in Unity.
		public float xMin { get { return xMinValue; } set { float max = xMax; xMinValue = value; widthValue = max - value; } }
		public float yMin { get { return yMinValue; } set { float max = yMax; yMinValue = value; heightValue = max - value; } }
		public float xMax { get { return xMinValue + widthValue; } set { widthValue = value - xMinValue; } }
		public float yMax { get { return yMinValue + heightValue; } set { heightValue = value - yMinValue; } }

		// The min edges are inside, the max edges are not.
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
