// Stand-in for the Unity engine's Camera: keeps its settings; screen and world points convert as for an orthographic camera at its position.
namespace UnityEngine
{
	public partial class Camera
	{
		public float orthographicSize { get; set; } = 5f;
		public bool isOrthoGraphic { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.All())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		// World units per pixel: the screen's height spans twice orthographicSize.
		float UnitsPerPixel
		{
			get { return 2f * orthographicSize / Screen.height; }
		}

		/// <summary>Pixels from the lower left corner; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x / UnitsPerPixel + Screen.width * 0.5f, d.y / UnitsPerPixel + Screen.height * 0.5f, d.z);
		}

		/// <summary>The world point at a screen position, z units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel, c.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel, c.z + position.z);
		}

		/// <summary>A ray from the near plane at a screen position, straight ahead along z.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
		}
	}
}
