// Stand-in for the Unity engine's Ray: an origin and a unit direction.
namespace UnityEngine
{
	/// A half-line from origin along direction.
	public struct Ray
	{
		private Vector3 m_origin;
		private Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_origin; }
			set { m_origin = value; }
		}

		/// Always of length 1.
		public Vector3 direction
		{
			get { return m_direction; }
			set { m_direction = value.normalized; }
		}

		/// The point at distance along the ray.
		public Vector3 GetPoint(float distance)
		{
			return m_origin + m_direction * distance;
		}

		public override string ToString()
		{
			return "Origin: " + m_origin + ", Dir: " + m_direction;
		}
	}
}
