using System;

/// <summary>
/// Implemented by every class that registers with the EventHandler to be told of game events.
/// </summary>
public interface IEventListener
{
	/// <summary>
	/// Called by the EventHandler for each event the listener registered for, with the event's data
	/// </summary>
	void Event_Handler_Callback(EventId type, object data);
}
