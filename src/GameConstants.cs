/*
 * Gives one shared holder for camera position, rotation and field of view: SharedInstance returns
 * the component that Awake recorded, or creates one on a new GameObject.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour {

	private static GameConstants sharedInstance;
	public Vector3 GAME_CAMERA_POSITION = new Vector3(0.0f, 0.0f, 999.0f);
	public Vector3 GAME_CAMERA_ROTATION = new Vector3(0.0f, 180.0f, 0.0f);
	
	public float GAME_CAMERA_FOV ;
	
	public GameConstants ()
	{
	}
	
	public static GameConstants SharedInstance()
	{
		if(sharedInstance == null)
		{
			sharedInstance = new GameObject("GameConstants").AddComponent<GameConstants>();
		}
		
		
		return sharedInstance;
	}
	
	void Awake ()
	{
		if(sharedInstance == null)
		{
			sharedInstance = this;
		}
	}

	/// <summary>
	/// Dropping the reference on quit lets a later call create a fresh instance.
	/// </summary>
	void OnApplicationQuit()
	{
		sharedInstance = null;
	}
}
