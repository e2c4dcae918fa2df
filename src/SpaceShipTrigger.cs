/*
 * Physics trigger on the spaceship that reacts to colliders by tag. Reward hits are forwarded,
 * while self-asteroids and comets are destroyed and reported with their position. Each tag is
 * tested independently.
 */
using UnityEngine;
using System.Collections;
public class SpaceShipTrigger : MonoBehaviour {

    public SpaceShipTrigger()
    {

    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "DestroyingReward")
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DESTROY_REWARD, other.transform.gameObject);
        }
        
        if (other.tag == "SelfAsteroid")
        {
            Object.Destroy(other.gameObject);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_GENERATE_SELFASTEROID_REWARD, other.transform.position);
        }
        if (other.tag == "Comet")
        {
            // The comet's parent object is destroyed. Unity defers Object.Destroy to the end of
            // the frame, so the position and name read below are still available.
            Object.Destroy(other.transform.parent.gameObject);

            Hashtable hashTable = new Hashtable();
            hashTable.Add("Pos", other.transform.position);
            hashTable.Add("CometName", other.gameObject.name);

            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_COMET_COLLIDED, hashTable);

        }
    }

}
