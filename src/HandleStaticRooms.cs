using UnityEngine;

public class HandleStaticRooms : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Raises the static-room click with no payload; listeners must find the room themselves.
    /// </summary>
    public void OnClickStaticRoom()
    {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_STATICROOM_CLICK);
    }
}
