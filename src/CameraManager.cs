/*
 * Keeps a single game camera, built from the GameCamera prefab. The shorter CreateGameCamera
 * overloads pass defaults down to the full one: field of view 60, near plane 0.3, far plane 1000,
 * clear flags Nothing. Each call replaces the camera created before.
 */
using UnityEngine;

public class CameraManager {
	
	public const string GAMECAMERA_TAG = "MainCamera";
	
	static CameraManager sharedInstance;

	GameObject m_gameCamera;
	GameObject m_uiCamera;
	
	private CameraManager() {}
	
	public static CameraManager SharedInstance() {
		if(sharedInstance == null) {
			sharedInstance = new CameraManager();
		}
		
		return sharedInstance;
	}
	
	public GameObject CreateGameCamera(Vector3 pos, Vector3 rot) {
		return CreateGameCamera(pos, rot, 60f, CameraClearFlags.Nothing);
	}
	
	public GameObject CreateGameCamera(Vector3 pos, Vector3 rot, float fovAngle, CameraClearFlags flags) {
		return CreateGameCamera(pos, rot, fovAngle, 0.3f, 1000f, flags);
	}
	
	public GameObject CreateGameCamera(Vector3 pos, Vector3 rot, float fovAngle, float nearPlane, float farPlane, CameraClearFlags flags) {
		if(m_gameCamera) {
			// Object.Destroy is deferred to frame end, so the old and new cameras coexist until
			// then.
			Object.Destroy(m_gameCamera);
		}
		
			
		// The position, rotation, field of view, planes and flags are applied to the created
		// prefab.
		m_gameCamera = Utility.instantiateGameObjectFormBundle(null,"Prefabs/CameraPrefabs/GameCamera");
		m_gameCamera.transform.position = pos;
		m_gameCamera.transform.eulerAngles = rot;
		Camera cam = m_gameCamera.GetComponent<Camera>();
		cam.fieldOfView = fovAngle;
		cam.nearClipPlane = nearPlane;
		cam.farClipPlane = farPlane;
		cam.clearFlags = flags;
		
		return m_gameCamera;
	}
	
	/// <summary>
	/// Searches by the MainCamera tag instead of returning m_gameCamera, so it can return a
	/// different tagged camera or null.
	/// </summary>
	public GameObject GetGameCamera() {
		GameObject camera = GameObject.FindWithTag(GAMECAMERA_TAG);
		return camera;
	}
	
}
