// Stand-in for the Unity engine's Transform: the hierarchy (parent, children, Find by path with scene placeholders), local and world position and scale, and rotation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Place of an object in the hierarchy and in the world. World position is the parent's world
	/// position plus the local position scaled by the parent's world scale (rotation moves nothing).</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		private Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
		private Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
		/// <summary>Local rotation as Euler angles in degrees (Unity's Z, X, Y order).</summary>
		private Vector3 m_LocalEuler = new Vector3(0f, 0f, 0f);

		internal Transform()
		{
		}

		/// <summary>The parent; setting it keeps the world position and scale, as the engine does.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (ReferenceEquals(value, m_Parent) || ReferenceEquals(value, this))
				{
					return;
				}
				Vector3 worldPosition = position;
				Vector3 worldScale = lossyScale;
				Vector3 worldEuler = eulerAngles;
				bool wasActive = gameObject.activeInHierarchy;
				if (!ReferenceEquals(m_Parent, null))
				{
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if (!ReferenceEquals(value, null))
				{
					value.m_Children.Add(this);
				}
				position = worldPosition;
				m_LocalScale = Divide(worldScale, ReferenceEquals(value, null) ? new Vector3(1f, 1f, 1f) : value.lossyScale);
				eulerAngles = worldEuler;
				bool nowActive = gameObject.activeInHierarchy;
				if (wasActive && !nowActive)
				{
					EngineHost.Deactivate(gameObject);
				}
				else if (!wasActive && nowActive)
				{
					EngineHost.Activate(gameObject);
				}
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		/// <summary>The child at index. A placeholder that has fewer children gets blank ones, standing for
		/// what the scene holds.</summary>
		public Transform GetChild(int index)
		{
			while (index >= m_Children.Count && gameObject.m_IsPlaceholder && index >= 0)
			{
				GameObject.CreatePlaceholder("Child" + m_Children.Count, this);
			}
			if (index < 0 || index >= m_Children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return m_Children[index];
		}

		/// <summary>The descendant at a name or path "A/B"; under a placeholder a missing one is made there, unless it
		/// is a copy made at run time ("...(Clone)"), which no scene holds.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = current.ChildNamed(part);
				if (next == null)
				{
					if (!current.gameObject.m_IsPlaceholder || part.EndsWith("(Clone)"))
					{
						return null;
					}
					next = GameObject.CreatePlaceholder(part, current).m_Transform;
				}
				current = next;
			}
			return current;
		}

		/// <summary>Old name of Find.</summary>
		public Transform FindChild(string name)
		{
			return Find(name);
		}

		/// <summary>The descendant at a path, or null; makes nothing.</summary>
		internal Transform FindExisting(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length > 0)
				{
					current = current.ChildNamed(part);
					if (current == null)
					{
						return null;
					}
				}
			}
			return current;
		}

		private Transform ChildNamed(string name)
		{
			foreach (Transform child in m_Children)
			{
				if (child.gameObject.m_Name == name)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>Walks the children by index, as the engine does.</summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Children.Count; i++)
			{
				yield return m_Children[i];
			}
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			get
			{
				if (ReferenceEquals(m_Parent, null))
				{
					return m_LocalPosition;
				}
				Vector3 p = m_Parent.position;
				Vector3 s = m_Parent.lossyScale;
				return new Vector3(p.x + s.x * m_LocalPosition.x, p.y + s.y * m_LocalPosition.y, p.z + s.z * m_LocalPosition.z);
			}
			set
			{
				if (ReferenceEquals(m_Parent, null))
				{
					m_LocalPosition = value;
					return;
				}
				Vector3 p = m_Parent.position;
				m_LocalPosition = Divide(new Vector3(value.x - p.x, value.y - p.y, value.z - p.z), m_Parent.lossyScale);
			}
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				if (ReferenceEquals(m_Parent, null))
				{
					return m_LocalScale;
				}
				Vector3 s = m_Parent.lossyScale;
				return new Vector3(s.x * m_LocalScale.x, s.y * m_LocalScale.y, s.z * m_LocalScale.z);
			}
		}

		/// <summary>The point in this transform's local space (inverse of the position mapping).</summary>
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = this.position;
			return Divide(new Vector3(position.x - p.x, position.y - p.y, position.z - p.z), lossyScale);
		}

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			Vector3 d = relativeTo == Space.World ? translation : RotateVector(WorldRotation(), translation);
			Vector3 p = position;
			position = new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(m_LocalEuler); }
			set { m_LocalEuler = ToEuler(FromQuaternion(value)); }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = ToEuler(FromQuaternion(value)); }
		}

		/// <summary>World rotation as Euler angles in degrees.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				return ReferenceEquals(m_Parent, null) || IsIdentity(m_Parent.WorldRotation()) ? m_LocalEuler : ToEuler(WorldRotation());
			}
			set
			{
				if (ReferenceEquals(m_Parent, null) || IsIdentity(m_Parent.WorldRotation()))
				{
					m_LocalEuler = value;
					return;
				}
				m_LocalEuler = ToEuler(Mul(Conjugate(m_Parent.WorldRotation()), FromEuler(value)));
			}
		}

		/// <summary>Turns by Euler angles (degrees) about the object's own or the world axes.</summary>
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Q turn = FromEuler(eulerAngles);
			Q world = WorldRotation();
			this.eulerAngles = ToEuler(relativeTo == Space.Self ? Mul(world, turn) : Mul(turn, world));
		}

		/// <summary>Turns the forward (z) axis toward the target.</summary>
		public void LookAt(Transform target)
		{
			Vector3 from = position;
			Vector3 to = target.position;
			double dx = to.x - from.x;
			double dy = to.y - from.y;
			double dz = to.z - from.z;
			float yaw = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
			float pitch = (float)(Math.Atan2(-dy, Math.Sqrt(dx * dx + dz * dz)) * 180.0 / Math.PI);
			eulerAngles = new Vector3(pitch, yaw, 0f);
		}

		private static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		/// <summary>A unit quaternion for the rotation math.</summary>
		private struct Q
		{
			public double x, y, z, w;

			public Q(double x, double y, double z, double w)
			{
				this.x = x;
				this.y = y;
				this.z = z;
				this.w = w;
			}
		}

		private Q WorldRotation()
		{
			Q local = FromEuler(m_LocalEuler);
			return ReferenceEquals(m_Parent, null) ? local : Mul(m_Parent.WorldRotation(), local);
		}

		private static bool IsIdentity(Q q)
		{
			return Math.Abs(q.w) > 0.9999999;
		}

		private static Q Mul(Q a, Q b)
		{
			return new Q(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		private static Q Conjugate(Q q)
		{
			return new Q(-q.x, -q.y, -q.z, q.w);
		}

		private static Vector3 RotateVector(Q q, Vector3 v)
		{
			Q r = Mul(Mul(q, new Q(v.x, v.y, v.z, 0.0)), Conjugate(q));
			return new Vector3((float)r.x, (float)r.y, (float)r.z);
		}

		private static Q FromQuaternion(Quaternion q)
		{
			return new Q(q.x, q.y, q.z, q.w);
		}

		/// <summary>Euler angles (degrees) to a quaternion: Z first, then X, then Y.</summary>
		private static Q FromEuler(Vector3 e)
		{
			double k = Math.PI / 360.0;
			Q qx = new Q(Math.Sin(e.x * k), 0.0, 0.0, Math.Cos(e.x * k));
			Q qy = new Q(0.0, Math.Sin(e.y * k), 0.0, Math.Cos(e.y * k));
			Q qz = new Q(0.0, 0.0, Math.Sin(e.z * k), Math.Cos(e.z * k));
			return Mul(Mul(qy, qx), qz);
		}

		/// <summary>A quaternion to Euler angles in degrees, each in [0, 360).</summary>
		private static Vector3 ToEuler(Q q)
		{
			double sinX = 2.0 * (q.w * q.x - q.y * q.z);
			sinX = Math.Max(-1.0, Math.Min(1.0, sinX));
			double x = Math.Asin(sinX);
			double y, z;
			if (Math.Abs(sinX) < 0.9999)
			{
				y = Math.Atan2(2.0 * (q.x * q.z + q.w * q.y), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
				z = Math.Atan2(2.0 * (q.x * q.y + q.w * q.z), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
			}
			else
			{
				y = Math.Atan2(2.0 * (q.x * q.y - q.w * q.z) * Math.Sign(sinX), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
				z = 0.0;
			}
			return new Vector3(Degrees(x), Degrees(y), Degrees(z));
		}

		private static float Degrees(double radians)
		{
			double d = radians * 180.0 / Math.PI;
			d %= 360.0;
			if (d < 0.0)
			{
				d += 360.0;
			}
			return Math.Abs(d) < 1e-4 || Math.Abs(d - 360.0) < 1e-4 ? 0f : (float)d;
		}
	}
}
