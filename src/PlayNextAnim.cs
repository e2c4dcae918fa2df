/*
 * When called, looks up the RedAlertBlink_Animation clip by name on the attached Animation, sets
 * it as the current clip, then plays it.
 */
using UnityEngine;

public class PlayNextAnim : MonoBehaviour {

	public void OnAnimationCompletion() {
		GetComponent<Animation>().clip = GetComponent<Animation>().GetClip("RedAlertBlink_Animation");
        GetComponent<Animation>().Play();
	}

}
