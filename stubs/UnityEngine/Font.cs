// Stand-in for the Unity engine's Font: a named font asset (no glyphs; nothing is drawn).
namespace UnityEngine
{
	/// A font asset.
	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}
}
