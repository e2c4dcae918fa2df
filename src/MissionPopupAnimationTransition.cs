/*
 * Plays a two-stage popup animation chosen by the popup type set on this component. Enabling the
 * object starts that type's formation clip. When OnFormationAnimationCompletion is called, it
 * switches to the type's blink clip and recolours labels and buttons that it finds by child paths
 * under the popup's anchors. A type other than the three handled here plays no clip, but it still
 * gets the shared recolouring.
 */
using UnityEngine;

public class MissionPopupAnimationTransition : MonoBehaviour {

	public PopupType	m_ePopupType;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Each enable reassigns and restarts the clip, so reopening the popup replays the formation
	/// from the start.
	/// </summary>
	void OnEnable()
	{
		if(m_ePopupType==PopupType.MissionFailure)
		{
			animation.clip	= animation.GetClip("MissionFailure_PopupFormation");	
			animation.Play();
		}
		else if(m_ePopupType==PopupType.MissionStart)
		{
			animation.clip = animation.GetClip("MissionStart_PopupFormation");	
			animation.Play();
		}
		else if(m_ePopupType==PopupType.MissionSuccess)
		{
			animation.clip = animation.GetClip("MissionSuccess_PopupFormation");	
			animation.Play();
		}
	}

	void OnFormationAnimationCompletion()
	{
		if(m_ePopupType==PopupType.MissionFailure)
		{
			animation.clip	= animation.GetClip("MissionFailure_PopupBlink");	
			animation.Play();
		}
		else if(m_ePopupType==PopupType.MissionStart)
		{
		
			// The start popup recolours its reject button and label, and the success popup does
			// the same for its share button. Each path must exist under this transform, or
			// FindChild returns null and the GetComponent call throws.
			UILabel	Text_Delay	=	transform.FindChild("Anchor - Right/btn_Reject/Text_Delay").GetComponent<UILabel>();
			Text_Delay.color	=	Color.black;
			UISprite	btn_Reject	=	transform.FindChild("Anchor - Right/btn_Reject").GetComponent<UISprite>();
			btn_Reject.color	=	new Color32(038 , 106 ,220 , 255);


			animation.clip = animation.GetClip("MissionStart_PopupBlink");	
			animation.Play();
		}
		else if(m_ePopupType==PopupType.MissionSuccess)
		{
			animation.clip = animation.GetClip("MissionSuccess_PopupBlink");	
			animation.Play();

			UILabel	Text_EnagageShare	=	transform.FindChild("Anchor - Right/btn_Share/Text_Enagage").GetComponent<UILabel>();
			Text_EnagageShare.color	=	Color.black;

			UISprite	btn_Share	=	transform.FindChild("Anchor - Right/btn_Share").GetComponent<UISprite>();
			btn_Share.color	=	new Color32(038 , 106 ,220 , 255);
		}
		// These colours are applied for every popup type, failure included, so each popup using
		// this component needs all of these child paths.
		UILabel Text_EpisodeDescription	=	transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
		Text_EpisodeDescription.color	=	new Color32(038 , 194 ,225 , 255);

		UILabel	Text_PlanetName	=	transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
		Text_PlanetName.color	=	Color.white;

		UILabel	Text_Title	=	transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
		Text_Title.color	=	Color.white;
		
		UISprite	btn_Accept	=	transform.FindChild("Anchor - Right/btn_Accept").GetComponent<UISprite>();
		btn_Accept.color	=	Color.white;

		UILabel	Text_Enagage	=	transform.FindChild("Anchor - Right/btn_Accept/Text_Enagage").GetComponent<UILabel>();
		Text_Enagage.color	=	Color.black;

	}

	// Update is called once per frame
	void Update () {
	
	}
}
