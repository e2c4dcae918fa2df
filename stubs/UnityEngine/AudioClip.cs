// Stand-in for the Unity engine's AudioClip: a named sound asset without samples (nothing is heard).
namespace UnityEngine
{
	/// A sound asset.
	public class AudioClip : Object
	{
		private float m_length;

		internal AudioClip(string name, float length)
		{
			this.name = name;
			m_length = length;
		}

		/// Length in seconds: a clip with no samples lasts 0.
		public float length
		{
			get { return m_length; }
		}
	}
}
