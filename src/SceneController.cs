using UnityEngine;

//-------------------------------------
//This class handles loading of scenes
//-------------------------------------
public class SceneController 
{
    /// <summary>
    /// Needs a GameObject named "MainDriver" with an AsynchrounousLoader in the scene, or
    /// construction fails.
    /// </summary>
    public SceneController()
    {
        m_currentSceneID = SceneID.SCENE_LOADER;
        m_isLoading = false;
        m_ptrAsyncLoad = GameObject.Find("MainDriver").GetComponent<AsynchrounousLoader>();
    }
	//------------------------
	//To get the current scene ID
	//------------------------
	public SceneID GetCurrentSceneID()
	{
		return m_currentSceneID;
	}
	//------------------------
	//To switch from current scene to different scene
	//------------------------
	public void SwitchScene(SceneID sceneId)
    {
		// Switching to the scene already current is ignored.
		if (m_currentSceneID == sceneId)
			return;

        m_isLoading = true;
        m_currentSceneID = sceneId;
        m_ptrAsyncLoad.LoadLevel((int)sceneId);//load level asynchronously
        
	}
	//------------------------
	//To reload current scene
	//------------------------
	public void ReloadCurrentScene()// To reload the current scene
    {
        m_isLoading = true;
        // Loads synchronously; the ID is then set to SCENE_NONE so a later SwitchScene to the same
        // scene is not ignored.
        Application.LoadLevel((int)m_currentSceneID);
        m_currentSceneID = SceneID.SCENE_NONE;
	}
	//------------------------
	//For asynchronous load
	//------------------------
	public void OnLoadComplete(SceneID sceneId)	//asynchronous load completed
	{
		// Called by the loader when the async load ends; only now is the loading flag cleared.
		m_isLoading = false;
		m_currentSceneID = sceneId;
	}
    public void Destroy()
    {
        
    }
	public SceneID m_currentSceneID;
	private bool m_isLoading;	//to make sure we dont have twoi laods happening simultaneously
	private AsynchrounousLoader m_ptrAsyncLoad;
}
