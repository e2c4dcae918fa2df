// Stand-in for the Unity engine's Handheld: device vibration, counted instead of felt.
namespace UnityEngine
{
	/// Handheld device features.
	public sealed class Handheld
	{
		private static int s_vibrateCount;

		/// Vibrates the device: here only counted.
		public static void Vibrate()
		{
			s_vibrateCount++;
		}

		/// How many times Vibrate was called (stand-in only, for checks).
		public static int vibrateCount
		{
			get { return s_vibrateCount; }
		}
	}
}
