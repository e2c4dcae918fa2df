// Stand-in for the Unity engine's yield instructions: YieldInstruction, WaitForSeconds, WaitForEndOfFrame and Coroutine (a running coroutine).
using System.Collections;

namespace UnityEngine
{
	/// <summary>Base of what a coroutine may yield to wait.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>Waits that many seconds of game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	/// <summary>Waits until the end of the frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		/// <summary>What the routine last yielded.</summary>
		internal object m_Wait;
		internal int m_YieldFrame;
		internal float m_ResumeTime;
		internal int m_EndOfFrame;
		internal bool m_Done;
		internal bool m_Stopped;
	}
}
