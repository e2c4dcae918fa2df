/*
 * Converts screen points to world points. Subtracting the camera's z from screenPos.z gives the
 * depth ScreenToWorldPoint needs: with a camera at z -10 looking along +z, a screen z of 0 lands
 * at world z 0.
 */
using UnityEngine;

public class CurrentObject : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static Vector3 GetWorldPosForScreenPoint(Vector3 screenPos)
	{
		Vector3 newObjPos; 
		newObjPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, screenPos.z - Camera.main.transform.position.z));
		return newObjPos;
	}

	public static Vector3 GetWorldPosForScreenPoint(Vector3 screenPos, Camera camera)
	{
		Vector3 newObjPos; 
		newObjPos = camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, screenPos.z - camera.transform.position.z));
		return newObjPos;
	}

}
