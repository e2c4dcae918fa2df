/*
 * Subscribes itself to touch start, moving and end events through the shared event handler as soon
 * as it is constructed, and UnRegisterEvents drops the same three. Its callback matches each of
 * these events but takes no action for any of them.
 */
using UnityEngine;

public class RoomManager : IEventListener {

	public RoomManager()
	{
        RegisterEvents();
	}

    public void RegisterEvents()
    {
        // Register for any events we are interested in
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_START, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_MOVING, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_END, this);
    }

    /// <summary>
    /// Removes exactly the three subscriptions that RegisterEvents makes.
    /// </summary>
    public void UnRegisterEvents()
    {
        // UnRegister for any events we are interested in
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_MOVING, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END, this);
    }

    public void Event_Handler_Callback(EventId type, object data)
    {
      switch (type)
        {
            case EventId.EVENT_TOUCH_START:
                break;

            case EventId.EVENT_TOUCH_MOVING:
                break;

            case EventId.EVENT_TOUCH_END:
                break;

            default:
                break;
        }
    }
}
