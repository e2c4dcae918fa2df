using System;
using System.Collections.Generic;

/// <summary>
/// Process-wide singleton that keeps one listener list per EventId and calls the listeners in the
/// order they were added.
/// </summary>
public class EventHandler
{
	#region Private_Members
	
	
/// <summary>
/// This array contains the list of event listeners and their respective callback methods for each event
/// </summary>
	
private List<IEventListener>[] eventListeners;
private static EventHandler sharedInstance;
	#endregion
	
	#region Public_Methods
	/// <summary>
	/// Private constructor since this class is a singleton
	/// </summary>
	private EventHandler()
	{
		// Fixed table of 490 lists. Every EventId cast to int must lie in 0 to 489, or indexing
		// throws IndexOutOfRangeException.
		eventListeners = new List<IEventListener>[490];
		
		for(int i = 0; i < 490; i++)
		{
		
			eventListeners[i] = new List<IEventListener>();
		}
		
	}
	/// <summary>
	/// Using the EventHandler Singleton
	/// </summary>
	public	static EventHandler SharedInstance()
	{
		
		if(sharedInstance == null)
		{
			sharedInstance = new EventHandler();
		}
		
		return sharedInstance;
	}
	
	/// <summary>
	/// This method adds new listeners to any of the event to which the "newDelegate" is interested
	/// </summary>
	public	void AddListener(EventId type, IEventListener newDelegate)
	{
		// Repeated registration is ignored, so a listener is called once per trigger.
		if(eventListeners[(int)type].Contains(newDelegate))
		{
			return;
		}
		
		eventListeners[(int)type].Add(newDelegate);
	}
	
	/// <summary>
	/// This method removes listeners from the eventlisteners array
	/// </summary>
	public	void RemoveListener(EventId type, IEventListener newDelegate)
	{
		// Removing a listener that was never added leaves the list unchanged.
		eventListeners[(int)type].Remove(newDelegate);
	}
	
	/// <summary>
	/// This method initiates the event for the relevent type 
	/// </summary>
	public	void TriggerEvent(EventId type)
	{ 
		TriggerEvent(type, null);
	}
	
	public	void TriggerEvent(EventId type, object data)
	{
		// While the loader UI is active, touch events are dropped before any listener sees them.
		// Other events still go through.
		if(MainDriver.GetSharedInstance().m_ptrLoaderUiRoot != null 
			&& MainDriver.GetSharedInstance().m_ptrLoaderUiRoot.activeSelf == true)
		{
			if(type == EventId.EVENT_TOUCH_START || type == EventId.EVENT_TOUCH_END || type == EventId.EVENT_TOUCH_MOVING 
				|| type == EventId.EVENT_TOUCH_START || type == EventId.EVENT_TOUCH_SWIPE || type == EventId.EVENT_TOUCH_DOUBLE_TAP 
				|| type == EventId.EVENT_TOUCH_PINCH)
			{
				return;
			}
		}
		
		// The back-button tutorial popup blocks only touch start, so later move and end events
		// still dispatch.
		if(PopUp.g_BackBtnTutorialPopupExists && type == EventId.EVENT_TOUCH_START){
			return;
		}
		
		if(PopUp.g_PopupExists || MainMenuAction.g_bscreenshotPopupenable)
		{
			if(type == EventId.EVENT_TOUCH_START || type == EventId.EVENT_TOUCH_END || type == EventId.EVENT_TOUCH_MOVING 
				|| type == EventId.EVENT_TOUCH_START || type == EventId.EVENT_TOUCH_SWIPE || type == EventId.EVENT_TOUCH_DOUBLE_TAP 
				|| type == EventId.EVENT_TOUCH_PINCH)
			{
				return;
			}
		}
		
		// A touch start that belongs to an NGUI button press is consumed once and the flag reset,
		// so the scene behind the button does not also react.
		if(type == EventId.EVENT_TOUCH_START && UIButton.g_IsNGUIButtonClicked == true)
		{
			UIButton.g_IsNGUIButtonClicked = false;
			return ;
		}
		
		// cache the list of listeners since a callback might alter the online list while enumerating
		List<IEventListener> cachedListeners = new List<IEventListener>();
		
		// cache the listeners
		
		foreach(IEventListener eventListener in this.eventListeners[(int)type])
		{
			// Dispatch runs over this snapshot. A listener that registers or unregisters during a
			// callback does not break enumeration, and a listener removed mid-dispatch still
			// receives this event.
			cachedListeners.Add(eventListener);
		}

		// trigger the event
		for(int i = 0; i < cachedListeners.Count; i++)
		{

			cachedListeners[i].Event_Handler_Callback(type, data);
		}
		
		// clear the lists
		cachedListeners.Clear();
		cachedListeners = null;

	}
	
	#endregion
	
}
