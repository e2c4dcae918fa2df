// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn, so no button is ever pressed.
namespace UnityEngine
{
	/// Immediate-mode GUI.
	public sealed class GUI
	{
		/// Draws a button; true when it was clicked this frame. Nothing is drawn here, so never.
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}
}
