/*
 * Drives a hint animation through the Animator's "Show" flag, clearing it on start and on
 * completion, then broadcasting that the hint loop finished.
 */
using UnityEngine;

public class HintLoopBehaviour : MonoBehaviour {

	Animator anim;

	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<Animator>();
		anim.SetBool("Show",false);
	}

	public void OnDownAnimationCompletion () 
	{
	
	}

	public void OnUpAnimationCompletion () 
	{
		
	}

	public void OnAnimationDone () 
	{
		anim.SetBool("Show",false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HINTLOOP_ANIMATION_COMPLETED);
	}
}
