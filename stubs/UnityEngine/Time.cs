// Stand-in for the Unity engine's Time: game time that the player loop (EngineHost) advances by a fixed step each frame.
namespace UnityEngine
{
	/// <summary>Frame clock. deltaTime is EngineHost.FrameStep times timeScale.</summary>
	public sealed class Time
	{
		internal static float s_Time;
		internal static int s_FrameCount;
		private static float s_TimeScale = 1f;

		/// <summary>Game time in seconds at the start of this frame.</summary>
		public static float time
		{
			get { return s_Time; }
		}

		/// <summary>Seconds the current frame lasts.</summary>
		public static float deltaTime
		{
			get { return EngineHost.FrameStep * s_TimeScale; }
		}

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		/// <summary>The physics step (the engine's default); the game only reads it.</summary>
		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		/// <summary>Frames begun so far.</summary>
		public static int frameCount
		{
			get { return s_FrameCount; }
		}
	}
}
