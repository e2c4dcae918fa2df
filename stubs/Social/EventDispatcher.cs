// Stand-in for Stan's Assets' event system (UnionAssets.FLE: EventDispatcher, CEvent and the listener delegates): named events with listeners.
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	/// A listener that takes no argument.
	public delegate void EventHandlerFunction();

	/// A listener that takes the event.
	public delegate void DataEventHandlerFunction(CEvent e);

	/// <summary>
	/// One dispatched event: its name and the data sent with it.
	/// </summary>
	public class CEvent
	{
		/// The event's name.
		public string name;
		/// The data sent with the event, or null.
		public object data;

		public CEvent(string name, object data)
		{
			this.name = name;
			this.data = data;
		}
	}

	/// <summary>
	/// A component others listen to by event name. A listener is added once; dispatch calls the
	/// listeners present when it starts, so one may remove itself while called.
	/// </summary>
	public class EventDispatcher : MonoBehaviour
	{
		private readonly Dictionary<string, List<EventHandlerFunction>> m_listeners = new Dictionary<string, List<EventHandlerFunction>>();
		private readonly Dictionary<string, List<DataEventHandlerFunction>> m_dataListeners = new Dictionary<string, List<DataEventHandlerFunction>>();

		public void addEventListener(string eventName, EventHandlerFunction handler)
		{
			List<EventHandlerFunction> list;
			if (!m_listeners.TryGetValue(eventName, out list))
			{
				list = new List<EventHandlerFunction>();
				m_listeners[eventName] = list;
			}
			if (!list.Contains(handler))
			{
				list.Add(handler);
			}
		}

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			List<DataEventHandlerFunction> list;
			if (!m_dataListeners.TryGetValue(eventName, out list))
			{
				list = new List<DataEventHandlerFunction>();
				m_dataListeners[eventName] = list;
			}
			if (!list.Contains(handler))
			{
				list.Add(handler);
			}
		}

		public void removeEventListener(string eventName, EventHandlerFunction handler)
		{
			List<EventHandlerFunction> list;
			if (m_listeners.TryGetValue(eventName, out list))
			{
				list.Remove(handler);
			}
		}

		public void removeEventListener(string eventName, DataEventHandlerFunction handler)
		{
			List<DataEventHandlerFunction> list;
			if (m_dataListeners.TryGetValue(eventName, out list))
			{
				list.Remove(handler);
			}
		}

		/// Calls the event's listeners, with no data.
		public void dispatch(string eventName)
		{
			dispatch(eventName, null);
		}

		/// Calls the event's listeners; those taking the event get a CEvent carrying the data.
		public void dispatch(string eventName, object data)
		{
			List<EventHandlerFunction> list;
			if (m_listeners.TryGetValue(eventName, out list))
			{
				foreach (EventHandlerFunction handler in list.ToArray())
				{
					handler();
				}
			}
			List<DataEventHandlerFunction> dataList;
			if (m_dataListeners.TryGetValue(eventName, out dataList))
			{
				CEvent e = new CEvent(eventName, data);
				foreach (DataEventHandlerFunction handler in dataList.ToArray())
				{
					handler(e);
				}
			}
		}
	}
}
