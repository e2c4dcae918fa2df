/*
 * Unity component that owns the scene controller and the input manager. Start creates both once,
 * and every frame Update forwards to InputManager.Update unless the game is paused. OnDestroy
 * unregisters and drops the references.
 */
using UnityEngine;

public class MainController : MonoBehaviour , IEventListener
{						// Main Game Driver class
	
    private SceneController m_ptrSceneController;		// Scene controller for the game and also the game levels
    private InputManager m_ptrInputManager;
    private StarManager m_ptrStarManager;
    private bool m_pauseGame;

    private float m_fSplashScreenTimer;
    private const float SPLASH_TIME =  60.0f;
    public int maxFrameRate = 100;

    void Awake()
    {
        Init();
    }
	// Use this for initialization
	void Start () 
	{
        
        StartLevel();    
	}
	
	public void StartLevel()
	{
        
        // Guarded so that calling StartLevel again keeps the existing instances and their touch
        // state.
        if (m_ptrSceneController == null)
        {
            m_ptrSceneController = new SceneController();
            m_ptrInputManager = new InputManager();
        }
	}

    public void OnDestroy()
    {
        UnRegisterEvents();
        m_ptrSceneController = null;
        m_ptrInputManager = null;
        m_ptrStarManager = null;
    }
	// Update is called once per frame
	void Update () 
	{
        if (!m_pauseGame)
        {
            // InputManager is null until StartLevel has run and again after OnDestroy.
            if (m_ptrInputManager != null)
            {
                m_ptrInputManager.Update();
            }

            UpdateScene();
        }
    }

    void UpdateScene()
    {
       
    }

    void OnLevelWasLoaded(int level)
    {
       
    }

    void Init()
    {
        RegisterEvents();
    }
    public void RegisterEvents()
    {
        
    }
    public void UnRegisterEvents()
    {
        
    }
    public void Event_Handler_Callback(EventId type,object data)
    {
        
    }
}
