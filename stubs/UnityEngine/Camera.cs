// Stand-in for the Unity engine's Camera: an orthographic view looking along +z from its transform's position,
// mapping screen and viewport points to the world and back for real; it draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A view of the world. The view is orthographicSize high (half-height) and aspect times that wide.</summary>
	public class Camera : Behaviour
	{
		private float m_Aspect = -1f;

		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public float fieldOfView { get; set; } = 60f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		/// <summary>The enabled camera tagged "MainCamera" on an active object, else the first enabled camera;
		/// with no camera at all, a placeholder "Main Camera" stands for the scene's.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineHost.SceneObjects())
				{
					if (!go.activeInHierarchy)
					{
						continue;
					}
					foreach (Component c in go.m_Components)
					{
						Camera cam = c as Camera;
						if (cam != null && cam.enabled)
						{
							if (go.tag == "MainCamera")
							{
								return cam;
							}
							if (first == null)
							{
								first = cam;
							}
						}
					}
				}
				if (first == null)
				{
					GameObject placeholder = GameObject.CreatePlaceholder("Main Camera", null);
					placeholder.tag = "MainCamera";
					first = placeholder.AddComponent<Camera>();
				}
				return first;
			}
		}

		/// <summary>Old name of main.</summary>
		public static Camera mainCamera
		{
			get { return main; }
		}

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		/// <summary>Width over height; the screen's unless set.</summary>
		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; }
			set { m_Aspect = value; }
		}

		/// <summary>Viewport (0..1 across the view, z = distance from the camera) to world.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = orthographicSize;
			return new Vector3(p.x + (position.x - 0.5f) * 2f * h * aspect, p.y + (position.y - 0.5f) * 2f * h, p.z + position.z);
		}

		/// <summary>Screen pixels (z = distance from the camera) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		/// <summary>World to screen pixels (z = distance from the camera).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = orthographicSize;
			float vx = (position.x - p.x) / (2f * h * aspect) + 0.5f;
			float vy = (position.y - p.y) / (2f * h) + 0.5f;
			return new Vector3(vx * pixelWidth, vy * pixelHeight, position.z - p.z);
		}

		/// <summary>The ray from the near plane at that screen point, along the view (+z).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, new Vector3(0f, 0f, 1f));
		}
	}
}
