// Stand-in for the Unity engine's AnimationClip (a named animation asset without curves, with its events) and
// AnimationEvent (a method called by name on the animated object when the clip reaches the event's time).
using System.Collections.Generic;

namespace UnityEngine
{
	/// An animation asset.
	public class AnimationClip : Object
	{
		private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip()
		{
		}

		/// Length in seconds: a clip with no curves lasts 0.
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}

		/// Sends the events a play from one time to another passes (up to the end when it ended there) to the
		/// scripts of the object, as SendMessage does.
		internal void SendEvents(GameObject target, float from, float to, bool ended)
		{
			foreach (AnimationEvent e in m_Events.ToArray())
			{
				bool passed = to >= from ? e.time >= from && (e.time < to || ended) : e.time <= from && (e.time > to || ended);
				if (passed)
				{
					target.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// A call of a method by name at a time of a clip.
	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}
}
