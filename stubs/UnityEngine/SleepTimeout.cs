// Stand-in for the Unity engine's SleepTimeout: the values Screen.sleepTimeout takes.
namespace UnityEngine
{
	/// Screen sleep settings.
	public sealed class SleepTimeout
	{
		/// The screen never dims.
		public const int NeverSleep = -1;

		/// The device's own setting decides.
		public const int SystemSetting = -2;
	}
}
