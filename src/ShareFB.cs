/*
 * Unity component whose public methods build Facebook post requests and send them as
 * EVENT_FB_POST_MESSAGE events, with a Hashtable payload carrying the post text.
 */
using UnityEngine;
using System.Collections;

public class ShareFB : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnLevelUp(){
		MenuSocialScreen.isFromFBButton = true;
		Hashtable dict = new Hashtable ();
		string postDescription = "I just reached Level " + HUDdisplay.GetCurrentLevel () + " in " + Const.GAME_NAME + "!";
		dict.Add( "description", postDescription );
		dict.Add( "type", "levelup" );
		EventDelegate.Execute(UIController.GetSharedInstance().m_ptrdeviceBackbutton.GetComponent<UIButton>().onClick);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_POST_MESSAGE,dict);
	}

	public void OnAchievementComplete(){
		Hashtable hash = new Hashtable();
		hash.Add("description", "Test");
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_POST_MESSAGE, hash);
	}

	public void OnStoryComplete(){
		Hashtable hash = new Hashtable();
		hash.Add("description", "Test");
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_POST_MESSAGE, hash);
	}

	/// <summary>
	/// Fires the post event with no payload, and only when the child label's text contains "share"
	/// in any letter case.
	/// </summary>
	public void OnAssigmentComplete(){
		string obj = transform.FindChild (string.Empty).GetComponent<UILabel> ().text;
		if (obj.ToLower ().Contains ("share")) {
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_POST_MESSAGE);
		}
	}
}
