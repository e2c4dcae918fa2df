/*
 * Loads a StaticRoomInfo for each entry of the "oc3" entity group into a list and subscribes to
 * touch-start events. The touch handler, Update and Destroy do nothing.
 */
using System.Collections.Generic;
using System.Collections;

public class StaticRoom : IEventListener {

	List<StaticRoomInfo> m_pszStaticRooms = new List<StaticRoomInfo>();

	public StaticRoom()
	{
		// Each key of the group's entities table becomes a lookup code with "oc3-" in front. A
		// missing group or entities entry makes this cast or the loop below throw.
		Hashtable m_hashwalleable=((Hashtable)MainDriver.g_hashEntityGroups ["oc3"])["entities"] as Hashtable;
		

		foreach (string key in m_hashwalleable.Keys) {
					
			Hashtable m_hashwalleable1=HashTableRetrieval.GetHashTableFromStringCode("oc3-"+key);
			
			StaticRoomInfo staticRoomInfo = new StaticRoomInfo(m_hashwalleable1);
			
			m_pszStaticRooms.Add(staticRoomInfo);
		}

		RegisterEvents();
	}

	void Init()
	{

	}

	public void Destroy()
	{
	}

	public void Update ()
	{

	}

	void UpdateStaticRooms()
	{
		foreach (StaticRoomInfo i in m_pszStaticRooms) {
		}
	}



	#region Event Handlers

	public void RegisterEvents()
	{
			EventHandler.SharedInstance().AddListener (EventId.EVENT_TOUCH_START, this);
	}

	public void UnRegisterEvents()
	{
			EventHandler.SharedInstance().RemoveListener (EventId.EVENT_TOUCH_START, this);
	}

	public void Event_Handler_Callback(EventId type, object data )
	{
		switch (type) {
			
		case EventId.EVENT_TOUCH_START:
			{
				break;
			}
		}



	}
	#endregion
}
