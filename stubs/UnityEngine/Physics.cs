// Stand-in for the Unity engine's Physics and RaycastHit: rays against the world boxes of the enabled BoxColliders
// of active objects (position + center scaled by lossyScale, size times lossyScale): the nearest hit, or all of them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What a ray hit.</summary>
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	/// <summary>Scene queries.</summary>
	public sealed class Physics
	{
		/// <summary>Every layer but "Ignore Raycast" (2).</summary>
		private const int kDefaultLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, kDefaultLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, kDefaultLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, kDefaultLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, kDefaultLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The nearest box the ray enters within maxDistance (a ray starting inside a box does not hit it);
		/// ties: the later in scene order.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (RaycastHit each in RaycastAll(new Ray(origin, direction), maxDistance, layerMask))
			{
				if (!hit || each.distance <= hitInfo.distance)
				{
					hitInfo = each;
					hit = true;
				}
			}
			return hit;
		}

		/// <summary>Every box the ray enters within maxDistance, in scene order.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					BoxCollider box = c as BoxCollider;
					float distance;
					if (box != null && box.enabled && Enters(ray.origin, ray.direction, box, out distance) && distance <= maxDistance)
					{
						RaycastHit hit = new RaycastHit();
						hit.collider = box;
						hit.distance = distance;
						hit.point = ray.GetPoint(distance);
						hits.Add(hit);
					}
				}
			}
			return hits.ToArray();
		}

		/// <summary>Slab test of the ray against the collider's world box.</summary>
		private static bool Enters(Vector3 origin, Vector3 dir, BoxCollider box, out float distance)
		{
			Transform t = box.transform;
			Vector3 p = t.position;
			Vector3 s = t.lossyScale;
			Vector3 c = box.center;
			Vector3 size = box.size;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { dir.x, dir.y, dir.z };
			float[] mid = { p.x + c.x * s.x, p.y + c.y * s.y, p.z + c.z * s.z };
			float[] half = { Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f, Math.Abs(size.z * s.z) / 2f };
			double enter = double.NegativeInfinity;
			double exit = double.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				double min = mid[i] - half[i];
				double max = mid[i] + half[i];
				if (d[i] == 0f)
				{
					if (o[i] < min || o[i] > max)
					{
						return false;
					}
					continue;
				}
				double t1 = (min - o[i]) / d[i];
				double t2 = (max - o[i]) / d[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			if (enter > exit || enter < 0.0)
			{
				return false;
			}
			distance = (float)enter;
			return true;
		}
	}
}
