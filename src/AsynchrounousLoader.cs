using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the MainDriver object of the loader scene and loads a scene in the background for
/// SceneController. When the load is done it tells the MainDriver's SceneController, which then
/// clears its loading flag.
/// </summary>
public class AsynchrounousLoader : MonoBehaviour
{
	/// <summary>
	/// Starts loading the scene with this build index; the current scene's objects go when it is
	/// loaded, except those kept with DontDestroyOnLoad.
	/// </summary>
	public void LoadLevel(int sceneIndex)
	{
		StartCoroutine(LoadLevelAsync(sceneIndex));
	}

	private IEnumerator LoadLevelAsync(int sceneIndex)
	{
		m_ptrLoadOperation = Application.LoadLevelAsync(sceneIndex);
		yield return m_ptrLoadOperation;
		m_ptrLoadOperation = null;

		// The driver outlives the load (DontDestroyOnLoad in MainDriver.Init), so its controller
		// is still the one that asked for this scene.
		MainDriver driver = MainDriver.GetSharedInstance();
		if (driver != null && driver.m_ptrISceneController != null)
		{
			driver.m_ptrISceneController.OnLoadComplete((SceneID)sceneIndex);
		}
	}

	private AsyncOperation m_ptrLoadOperation;
}
