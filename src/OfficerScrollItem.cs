/*
 * Builds one row of a scrolling officer list from an Avatar and keeps a standing clone of that
 * avatar in the row as its portrait. Each row listens for the officer-details event. When the
 * event's officer code matches the row, the row fills the shared detail panel with text and stat
 * bars and puts a fresh clone in the panel. The panel clone lives in a static field, so all rows
 * share one and each selection replaces the last. Both clone paths move the source avatar to
 * another layer with ChangeAvatarLayer, call Instantiate, and then restore the saved layer.
 */
using UnityEngine;
using System.Collections;
using System;

public class OfficerScrollItem: IEventListener {

	
	private GameObject scrollitem;
	private GameObject panelDisplay;
	private GameObject enableSprite;
	private GameObject disableSprite;

	/// <summary>
	/// Officer code of this row, from GetAvatarInfo().code, matched against the event's "OfficerId"
	/// value.
	/// </summary>
	private string avatarId;

	/// <summary>
	/// Shared by every row so that only one portrait clone sits in the detail panel at a time.
	/// </summary>
	private static GameObject avatarStatic;
	/// <summary>
	/// pos is a local position under ScrollViewForOfficers. The listener added at the end stays
	/// registered until UnRegisterEvents is called.
	/// </summary>
	public OfficerScrollItem(GameObject objparent,Vector3 pos,Avatar info) {

		panelDisplay = objparent;

		scrollitem = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/OfficerItem");
		scrollitem.transform.parent = objparent.transform.FindChild("CenterAnchor/ScrollPanel/ScrollViewForOfficers") ;

		scrollitem.transform.FindChild("TextName").GetComponent<UILabel>().text = Avatar.trimOfficerName(info.GetAvatarGameObject().name).ToUpper();
		scrollitem.transform.FindChild("TextDesig").GetComponent<UILabel>().text = info.GetOfficerRankString();
		scrollitem.transform.FindChild("code").GetComponent<UILabel>().text = info.GetOfficerInfo().code;

		scrollitem.transform.localPosition = pos;

		enableSprite  = scrollitem.transform.FindChild("enable").gameObject;
		disableSprite = scrollitem.transform.FindChild("disable").gameObject;
		// A new row starts with the "disable" sprite shown and the "enable" sprite hidden.
		disableSprite.gameObject.SetActive(true);
		enableSprite.gameObject.SetActive (false);

		Avatar copyAvatar = info;
		avatarId = copyAvatar.GetAvatarInfo ().code;
		// The current layer is saved so it can be restored after cloning, which leaves the live
		// avatar on its own layer.
		LayerMask layerId = (LayerMask)(copyAvatar.GetAvatarGameObject ().layer);
		copyAvatar.ChangeAvatarLayer (copyAvatar.GetAvatarGameObject ().transform, (LayerMask)LayerMask.NameToLayer ("OTClip"));
		if (copyAvatar != null) {
			GameObject copy = GameObject.Instantiate (copyAvatar.GetAvatarGameObject ()) as GameObject;
			// The QuickTaskLoader and NotificationIcon children are removed from the clone if
			// present, so the portrait shows only the figure.
			Transform tr = copy.transform.FindChild ("QuickTaskLoader");
			Transform te = copy.transform.FindChild ("NotificationIcon");
			if(tr != null){
				GameObject.Destroy(tr.gameObject);
			}
			if(te != null){
				GameObject.Destroy(te.gameObject);
			}
			copy.name = "AvatarImage";
			copy.SetActive(true);
			GameObject.Destroy(copy.collider);
			// The clone needs at least two direct children, because GetChild(0) and GetChild(1)
			// throw otherwise. Sprites under both are set to the "stand" animation.
			OTAnimatingSprite[] otas =  copy.transform.GetChild(0).GetComponentsInChildren<OTAnimatingSprite>();
			
			foreach(OTAnimatingSprite ota in otas){
				ota.Play("stand");
			}
			otas =  copy.transform.GetChild(1).GetComponentsInChildren<OTAnimatingSprite>();
			foreach(OTAnimatingSprite ota in otas){
				ota.Play("stand");
			}


			copy.transform.parent = scrollitem.transform;
			// The clone takes the place of the Officer1_1 placeholder sprite, which is then
			// hidden. It is scaled up non-uniformly, with a squashed y axis.
			copy.transform.localPosition = scrollitem.transform.FindChild ("Officer1_1").transform.localPosition;
			scrollitem.transform.FindChild ("Officer1_1").GetComponent<UISprite>().enabled = false;
			copy.transform.localScale=new Vector3(3f,2.6f,3f);

		}
		copyAvatar.ChangeAvatarLayer (copyAvatar.GetAvatarGameObject ().transform, layerId);
		RegisterEvents ();
	}

	public void RegisterEvents() 
	{	
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DISPLAYOFFICER_DETAILS, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DISPLAYOFFICER_DETAILS, this);
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch (type) 
		{

		case EventId.EVENT_DISPLAYOFFICER_DETAILS:


			Hashtable officerdetails = (Hashtable)data;
			string s = officerdetails ["OfficerId"].ToString ();
			// Every registered row receives this event, but only the row whose code matches
			// updates the panel.
			if (s == this.avatarId) {
				Avatar ava = Avatar.GetAvatarByOfficerCode (s);
				panelDisplay.transform.FindChild("CenterAnchor/TextOfficerName").GetComponent<UILabel>().text = ava.GetOfficerInfo().label.ToString().ToUpper();
				panelDisplay.transform.FindChild("CenterAnchor/TextDesig").GetComponent<UILabel>().text = ava.GetOfficerRankString();
				panelDisplay.transform.FindChild("CenterAnchor/TextGender").GetComponent<UILabel>().text = ava.GetOfficerInfo().gender.ToString().ToUpper();
				// The first trait must exist. With only one trait, TextDescone is cleared so no
				// text is left from an earlier officer.
				panelDisplay.transform.FindChild("CenterAnchor/TextDesctwo").GetComponent<UILabel>().text = ava.GetOfficerInfo().officerTraits[0].traitDescription;
				if(ava.GetOfficerInfo().officerTraits.Count>=2){
					panelDisplay.transform.FindChild("CenterAnchor/TextDescone").GetComponent<UILabel>().text = ava.GetOfficerInfo().officerTraits[1].traitDescription;
				}else{
					panelDisplay.transform.FindChild("CenterAnchor/TextDescone").GetComponent<UILabel>().text = string.Empty;
				}
				panelDisplay.transform.FindChild("CenterAnchor/Combat Bar/Text").GetComponent<UILabel>().text = ava.GetOfficerInfo().Combat.ToString();
				// Each bar fills as the stat divided by 300. For example, Combat 150 gives a fill
				// of 0.5.
				panelDisplay.transform.FindChild("CenterAnchor/Combat Bar/Yellow").GetComponent<UISprite>().fillAmount = ava.GetOfficerInfo().Combat / 300f;
				panelDisplay.transform.FindChild("CenterAnchor/Engineering Bar/Text").GetComponent<UILabel>().text = ava.GetOfficerInfo().Engineering.ToString();
				panelDisplay.transform.FindChild("CenterAnchor/Engineering Bar/Red").GetComponent<UISprite>().fillAmount = ava.GetOfficerInfo().Engineering / 300f;
				panelDisplay.transform.FindChild("CenterAnchor/Science Bar/Text").GetComponent<UILabel>().text = ava.GetOfficerInfo().Science.ToString();
				panelDisplay.transform.FindChild("CenterAnchor/Science Bar/Blue").GetComponent<UISprite>().fillAmount = ava.GetOfficerInfo().Science / 300f;
				panelDisplay.transform.FindChild("CenterAnchor/Diplomacy Bar/Text").GetComponent<UILabel>().text = ava.GetOfficerInfo().Diplomacy.ToString();
				panelDisplay.transform.FindChild("CenterAnchor/Diplomacy Bar/Pink").GetComponent<UISprite>().fillAmount = ava.GetOfficerInfo().Diplomacy / 300f;

				LayerMask layerId = (LayerMask)(ava.GetAvatarGameObject().layer);
				ava.ChangeAvatarLayer(ava.GetAvatarGameObject().transform, (LayerMask)LayerMask.NameToLayer("NGUI"));

				if (ava != null) {
					
					// The portrait from the previous selection, made by any row, is destroyed
					// before the new one is created.
					if(avatarStatic != null) {
						GameObject.Destroy(avatarStatic);
						avatarStatic = null;
					}
					// The loader ring is hidden before Instantiate so the clone copies it as
					// inactive. It is shown again on the source avatar afterwards.
					if(ava.GetLoaderRing() != null) {
						ava.GetLoaderRing().SetActive(false);
					}
					avatarStatic = GameObject.Instantiate(ava.GetAvatarGameObject()) as GameObject;
					avatarStatic.name = "AvatarImage";
					avatarStatic.SetActive(true);
					GameObject.Destroy(avatarStatic.collider);
					OTAnimatingSprite[] otas =  avatarStatic.transform.GetChild(0).GetComponentsInChildren<OTAnimatingSprite>();
					
					foreach(OTAnimatingSprite ota in otas){
						ota.Play("stand");
					}
					otas =  avatarStatic.transform.GetChild(1).GetComponentsInChildren<OTAnimatingSprite>();
					foreach(OTAnimatingSprite ota in otas){
						ota.Play("stand");
					}

					
					avatarStatic.transform.parent = panelDisplay.transform.FindChild("CenterAnchor").transform;
					// The clone sits at the Officer1 placeholder's position, and that placeholder
					// sprite is hidden.
					avatarStatic.transform.localPosition = panelDisplay.transform.FindChild("CenterAnchor/Officer1").transform.localPosition;
					avatarStatic.transform.localScale=new Vector3(3.5f,3.5f,3.5f);
					panelDisplay.transform.FindChild ("CenterAnchor/Officer1").GetComponent<UISprite>().enabled = false;
				}
				if(ava.GetLoaderRing() != null) {
					ava.GetLoaderRing().SetActive(true);
				}
				// The avatar is put back on the layer saved before cloning.
				ava.ChangeAvatarLayer(ava.GetAvatarGameObject().transform, layerId);
			}
			
			break;

		}
	}


}
