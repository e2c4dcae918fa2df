/*
 * Runs the mini game. The constructor moves the camera, creates the star, reward, laser, score and
 * spaceship managers, records a start timestamp, starts a lithium timer, spawns the spaceship
 * trigger, computes screen-edge world positions, registers events and turns on multitouch input.
 * Update ticks the managers in a fixed order. Destroy tears them down, logs duration analytics and
 * moves the camera away. The static flags carry the running and lithium state to code that has no
 * instance.
 */
using UnityEngine;
using System;
using System.Collections;

public class MiniGameManager : IEventListener
{
    public MiniGameManager()
    {
        // The camera is placed before Init, so the screen-edge positions computed in
        // SetScreenPosition use this camera position.
        Camera.main.transform.position = new Vector3(0, 0, -1000.0f);
        m_ptrStarManager = new StarManager();
        m_ptrIRewardManager = new RewardManager();
        m_ptrILaserManager = new LaserManager();
        m_ptrIScoreManager = new ScoreManager();
        m_ptrISpaceShipManager = new SpaceShipManager();
        // Kept so that Destroy can report Duration in TimerController timestamp units.
        m_StartTime = TimerController.SharedInstance().GetTimeStamp();


        
        // The returned Timer is kept so the timer-destroyed callback can tell this timer from
        // others by reference.
        LithiumGenerateTime  = TimerController.SharedInstance().AddTimer(100.0f,Const.NOTIFICATION_TYPE.NONE,null);
        CanGenerateLithium = false;
        
        Init();
        m_IsMiniGameActive = true;
        RegisterEvents();
        // Enables the multi-finger pass in every InputManager while the mini game runs.
        InputManager.m_IsMultiTouchEnabled = true;
        Debug.Log("@@@@@Enterd constructor@@@@@" + InputManager.m_IsMultiTouchEnabled);
    }
    /// <summary>
    /// Cleared here on construction and set true each time the lithium timer ends; readers see it
    /// through the class, not an instance.
    /// </summary>
    public static bool CanGenerateLithium = false;
    void Init()
    {
       
        Const.g_ptrSpaceShipTrigger = Utility.instantiateGameObjectFormBundle(null, "MiniGame/Prefabs/SpaceShip/SpaceShipTrigger");
        SetScreenPosition();
    }

    void SetScreenPosition()
    {
        // Left and Down are both taken from the screen origin; Right and Up differ from it on one
        // axis.
        Const.g_v3OutOfScreenRight = CurrentObject.GetWorldPosForScreenPoint(new Vector3(Camera.main.pixelWidth, 0.0f, 0));
        Const.g_v3OutOfScreenLeft = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0.0f, 0.0f, 0));
        Const.g_v3OutOfScreenUp = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0.0f, Camera.main.pixelHeight, 0));
        Const.g_v3OutOfScreenDown = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0, 0));
    }

    public void Destroy()
    {
        MonoBehaviour.Destroy(Const.g_ptrSpaceShipTrigger);
        Debug.Log("@@@@@Enterd destroy@@@@@" + InputManager.m_IsMultiTouchEnabled);
        InputManager.m_IsMultiTouchEnabled = false;
        // Elapsed time in the same units that GetTimeStamp returns.
        int endTime = TimerController.SharedInstance().GetTimeStamp() - m_StartTime;
        Hashtable analyticsHashtable = new Hashtable();
        analyticsHashtable.Add("Start time",m_StartTime.ToString());
        analyticsHashtable.Add("Duration", endTime.ToString());
        analyticsHashtable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());


        Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Mini Game", analyticsHashtable);
        if (m_asteroidManager != null)
        {
            m_asteroidManager.Destroy();
            m_asteroidManager = null;
        }
        // The shared AsteroidManager is set up only after
        // EVENT_MINIGAME_START_ASTEROID_GENERATION, hence this check.
        if (AsteroidManager.SharedInstance().IsInitialized())
        {
            AsteroidManager.SharedInstance().Destroy();

        }

        // The manager fields are nulled after Destroy, so Update must not be called after this
        // point.
        m_ptrStarManager.Destroy();
        m_ptrStarManager = null;
        m_ptrIRewardManager.Destroy();
        m_ptrIRewardManager = null;
        m_ptrILaserManager.Destroy();
        m_ptrILaserManager = null;
        m_ptrIScoreManager.Destroy();
        m_ptrIScoreManager = null;
        m_ptrISpaceShipManager.Destroy();
        m_ptrISpaceShipManager = null;
        m_IsMiniGameActive = false;
        UnRegisterEvents();
        if (Camera.main != null)
        {
            // The camera is moved only if a main camera still exists.
            Camera.main.transform.position = new Vector3(-1400, 325, -1000);
        }
    }

    public void Update()
    {
        m_ptrStarManager.Update();
        // Asteroids are updated only once the generation event has initialised them.
        if (AsteroidManager.SharedInstance().IsInitialized())
            AsteroidManager.SharedInstance().Update();
        m_ptrILaserManager.Update();
        m_ptrIRewardManager.Update();
        m_ptrIScoreManager.Update();
        m_ptrISpaceShipManager.Update();

    }
    public static bool IsRunning()
    {
        return m_IsMiniGameActive;
    }
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_START_ASTEROID_GENERATION, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);

    }
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_START_ASTEROID_GENERATION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
    }
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_TIMER_DESTROYED:
                // The data is cast to Timer for this event. Only the current lithium timer
                // matches; it sets the flag and is re-armed, so the flag is raised again on every
                // cycle.
                if((Timer)data == LithiumGenerateTime)
                {
                    CanGenerateLithium = true;
                    LithiumGenerateTime =TimerController.SharedInstance().AddTimer(100.0f, Const.NOTIFICATION_TYPE.NONE, null);
                }
                break;
            case EventId.EVENT_MINIGAME_START_ASTEROID_GENERATION:
                AsteroidManager.SharedInstance().Init();
                break;
        }
    }

    private AsteroidManager m_asteroidManager = null;
    private StarManager m_ptrStarManager;
    private RewardManager m_ptrIRewardManager;
    private LaserManager m_ptrILaserManager;
    private ScoreManager m_ptrIScoreManager;
    private SpaceShipManager m_ptrISpaceShipManager;
    public Timer LithiumGenerateTime;
    private int m_StartTime;
    private int OldCulling;
    private static bool m_IsMiniGameActive;

}
