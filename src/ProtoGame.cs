/*
 * Thin wrapper around the shared Map. The constructor registers for EVENT_UPDATE_SCORE, which is
 * currently handled with an empty case. Init, Update and Destroy are forwarded to the map.
 */
using UnityEngine;

public class ProtoGame: IEventListener
{
    public ProtoGame()
    {
        m_mapManager = Map.GetSharedInstance();
        RegisterEvents();
    }

    public void Destroy()
    {
        m_mapManager.Destroy();
        UnRegisterEvents();
    }

    /// <summary>
    /// The constructor does not call this, so owners must call it separately.
    /// </summary>
    public void Init()
    {
        m_mapManager.Init();
    }

    public void Update()
    {
        m_mapManager.Update();
    }

    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UPDATE_SCORE, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPDATE_SCORE, this);
    }

    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_UPDATE_SCORE:
                {
                }
                break;
        }
    }

    public Map m_mapManager;
}
