// Stand-in for the Unity engine's Renderer, SpriteRenderer, MeshRenderer, LineRenderer and TextMesh: they keep what
// they are given (sprite, material, sorting, text, line points) and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Draws its object; keeps its material and sorting.</summary>
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		private Material m_material;

		/// The renderer's own material; as in the engine there always is one.
		public Material material
		{
			get
			{
				if (m_material == null)
				{
					m_material = new Material();
				}
				return m_material;
			}
			set { m_material = value; }
		}
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}

	/// <summary>Draws a sprite.</summary>
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>Draws a mesh.</summary>
	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Draws a line through its points.</summary>
	public class LineRenderer : Renderer
	{
		private readonly List<Vector3> m_Positions = new List<Vector3>();
		private Color m_StartColor = new Color(1f, 1f, 1f, 1f);
		private Color m_EndColor = new Color(1f, 1f, 1f, 1f);
		private float m_StartWidth = 1f;
		private float m_EndWidth = 1f;

		public void SetPosition(int index, Vector3 position)
		{
			while (m_Positions.Count <= index)
			{
				m_Positions.Add(new Vector3(0f, 0f, 0f));
			}
			m_Positions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
			m_StartColor = start;
			m_EndColor = end;
		}

		public void SetWidth(float start, float end)
		{
			m_StartWidth = start;
			m_EndWidth = end;
		}
	}

	/// <summary>3D text; keeps its text and look.</summary>
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public float characterSize { get; set; } = 1f;
		public int fontSize { get; set; }
		public float offsetZ { get; set; }
	}
}
