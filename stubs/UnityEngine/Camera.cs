// Stand-in for UnityEngine.Camera (Unity's engine is not here): projection math only; it renders nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static Camera mainCamera;

		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		Matrix4x4? customProjection;

		/// <summary>The enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				if (mainCamera && mainCamera.enabled && mainCamera.gameObject.active && mainCamera.tag == "MainCamera") return mainCamera;
				mainCamera = null;
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					var c = (Camera)o;
					if (c.enabled && c.gameObject.active && c.tag == "MainCamera") { mainCamera = c; break; }
				}
				return mainCamera;
			}
		}
		internal static void ResetMain() { mainCamera = null; }

		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }
		/// <summary>
		/// Always zero in this stub, while Unity reports how fast the camera moved.
		/// </summary>
		public Vector3 velocity { get { return Vector3.zero; } }

		public Matrix4x4 projectionMatrix
		{
			get { return customProjection ?? (orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane)); }
			set { customProjection = value; }
		}
		/// <summary>World to camera space, which looks down -z as in Unity.</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
			// The value set is ignored here. In Unity, setting it replaces the view matrix until
			// ResetWorldToCameraMatrix is called.
			set { }
		}

		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0) return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, local.z);
			return new Vector3((local.x / (h * aspect) * 0.5f + 0.5f) * pixelWidth, (local.y / h * 0.5f + 0.5f) * pixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var local = new Vector3((position.x / pixelWidth - 0.5f) * 2 * h * aspect, (position.y / pixelHeight - 0.5f) * 2 * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1));
			return new Ray(near, far - near);
		}

		/// <summary>Draws nothing: the stand-in has no renderer.</summary>
		public void Render() { }
	}
}
