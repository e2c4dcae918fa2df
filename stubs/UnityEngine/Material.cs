// Stand-in for the Unity engine's Material: holds the texture it would draw with.
namespace UnityEngine
{
	/// Drawing settings of a renderer.
	public class Material : Object
	{
		public Material()
		{
		}

		/// A copy of another material.
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
		}

		/// The main texture.
		public Texture mainTexture { get; set; }
	}
}
