// Stand-in for the Unity engine's Screen: a fixed 1024 x 600 screen (the game's own default size) and its sleep setting.
namespace UnityEngine
{
	/// <summary>The display.</summary>
	public sealed class Screen
	{
		private static int s_SleepTimeout = SleepTimeout.SystemSetting;

		public static int width
		{
			get { return 1024; }
		}

		public static int height
		{
			get { return 600; }
		}

		/// <summary>Kept; nothing sleeps.</summary>
		public static int sleepTimeout
		{
			get { return s_SleepTimeout; }
			set { s_SleepTimeout = value; }
		}
	}
}
