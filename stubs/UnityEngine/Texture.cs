// Stand-in for the Unity engine's Texture: an image's size and sampling state (nothing is drawn).
namespace UnityEngine
{
	/// Base of the texture kinds.
	public class Texture : Object
	{
		protected int m_width;
		protected int m_height;

		public virtual int width
		{
			get { return m_width; }
		}

		public virtual int height
		{
			get { return m_height; }
		}

		/// How the texture is sampled when scaled.
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}
}
