/*
 * Shakes the main camera through a lazily created shared instance. startShaking records the
 * camera's local position, each Update then offsets it by a random point within shakeAmount units,
 * and stopShaking restores the recorded position. Update acts only between those two calls, and
 * the owner must call it every frame.
 */
using UnityEngine;

public class Shake {

    public Transform camTransform;
	public float shakeAmount = 15.50f;			
	private Vector3 originalPos;
	private static Shake m_instance;
	public bool isUpdateRequire;

    public Shake()
    {
        isUpdateRequire = false;
    }
	
    public static Shake getSharedInstance()
    {
		if(m_instance == null)
		{
			m_instance = new Shake();	
		}
		return m_instance;
	}
	
    public void startShaking()
    {
        camTransform = Camera.main.transform;
		originalPos = camTransform.localPosition;
		isUpdateRequire =true;
	}
	
    /// <summary>
    /// Update this instance.
    /// </summary>
    public void Update ()
    {
		if(isUpdateRequire == true)
        {
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
		}
    }
	
    public void stopShaking()
    {
		isUpdateRequire = false;

        if (camTransform != null)
        {
			camTransform.localPosition = originalPos;
		}

	}
}
