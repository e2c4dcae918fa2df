/*
 * Relays the end of the achievement animation as an EVENT_ACHIEVEMENT_ANIMATION_COMPLETED event
 * through the shared EventHandler.
 */
using UnityEngine;

public class AchievementBehaviour : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// On achievement animation done.
    /// </summary>
    public void OnAnimationDone()
    {
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ACHIEVEMENT_ANIMATION_COMPLETED);
    }
}
