/*
 * Listens for EVENT_GENERATE_REWARD from construction until Destroy unregisters it. The callback's
 * case for that event is empty, and Init and Update do nothing.
 */
using UnityEngine;

public class SectorManager :  IEventListener
{
    public SectorManager()
    {
        Init();
        RegisterEvents();
    }
    void Init()
    {
       
    }

    public void Destroy()
    {
        UnRegisterEvents();
    }

    public void Update()
    {
    }

    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_GENERATE_REWARD, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GENERATE_REWARD, this);
    }

    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_GENERATE_REWARD:
                {
                }
                break;
        }
    }

}
