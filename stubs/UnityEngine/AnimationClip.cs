// Stand-in for the Unity engine's AnimationClip: a named animation asset without curves.
namespace UnityEngine
{
	/// An animation asset.
	public class AnimationClip : Object
	{
		public AnimationClip()
		{
		}

		/// Length in seconds: a clip with no curves lasts 0.
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }
	}
}
