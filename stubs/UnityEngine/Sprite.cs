// Stand-in for the Unity engine's Sprite: a rectangle of a texture with a pivot and a world size.
namespace UnityEngine
{
	/// A 2D graphic cut from a texture.
	public class Sprite : Object
	{
		private Texture2D m_texture;
		private Rect m_rect;
		private Vector2 m_pivot;
		private float m_pixelsPerUnit;

		internal Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			m_texture = texture;
			m_rect = rect;
			m_pivot = pivot;
			m_pixelsPerUnit = pixelsPerUnit;
		}

		/// Makes a sprite from part of a texture; pivot is relative (0..1) to the rectangle.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite(texture, rect, pivot, pixelsPerUnit);
			sprite.name = texture != null ? texture.name : string.Empty;
			return sprite;
		}

		public Texture2D texture
		{
			get { return m_texture; }
		}

		/// The part of the texture, in pixels.
		public Rect rect
		{
			get { return m_rect; }
		}

		public float pixelsPerUnit
		{
			get { return m_pixelsPerUnit; }
		}

		/// The sprite's box in its own space (world units), the pivot at the origin.
		public Bounds bounds
		{
			get
			{
				float w = m_rect.width / m_pixelsPerUnit;
				float h = m_rect.height / m_pixelsPerUnit;
				Vector3 center = new Vector3((0.5f - m_pivot.x) * w, (0.5f - m_pivot.y) * h, 0f);
				return new Bounds(center, new Vector3(w, h, 0f));
			}
		}
	}
}
