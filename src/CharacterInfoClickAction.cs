using UnityEngine;


/// <summary>
/// Character info click action.
/// </summary>
public class CharacterInfoClickAction : MonoBehaviour 
{
    #region Click events
    /// <summary>
    /// On click character info back.
    /// </summary>
    public void OnClickCharacterInfoBack()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Open, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICERSINFO_EXIT);
    }

	/// <summary>
	/// Raises the exit event before the click event so the info panel closes first, then the sick
	/// officers list reacts.
	/// </summary>
	public void OnClickSickOfficerInfoBack()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Open, 1.0f, false, 1, -1);
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SICKOFFICERS_INFO_EXIT);
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SICKOFFICERS_CLICK);
	}
    public void OnEnable()
    {
    }

    /// <summary>
    /// On click VIP info back.
    /// </summary>
    public void OnClickVipInfoBack()
    {
        // Clears the blinking text animations before leaving the VIP screen so they do not keep
        // running on the next screen.
        TextBlink.getSharedInstance ().DestroyBlinkingAnimations (null);
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Close, 1.0f, false, 1, -1);

        // Returns to the Federation room only when that was the current room; any other value
        // leads to the Trexilian cantina.
        if (VIPRoomAction.currentRoom == UIController.EUIState.FederationRoom)
        {
            UIController.GetSharedInstance ().SetState (UIController.EUIState.FederationRoom);
        } 
        else
        {
            UIController.GetSharedInstance ().SetState (UIController.EUIState.TrexilianCantina);
        }
    }

    /// <summary>
    /// On click away mission character select back.
    /// </summary>
    public void OnClickAwayMissionCharacterSelectBack()
    {
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_AWAYMISSION_SELECT_BACK);
    }

    /// <summary>
    /// On click away mission character select.
    /// </summary>
    public void OnClickAwayMissionCharacterSelect()
    {
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_AWAYMISSION_SELECT);
    }

    /// <summary>
    /// On click mission character select back.
    /// </summary>
    public void OnClickMissionCharacterSelectBack()
    {
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_MISSION_SELECT_BACK);
    }

    /// <summary>
    /// On click mission character select.
    /// </summary>
    public void OnClickMissionCharacterSelect()
    {
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_MISSION_SELECT);
    }

    /// <summary>
    /// On click left arrow.
    /// </summary>
    public void OnClickLeftArrow()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICERINFO_LEFTARROW_CLICK);
    }

    /// <summary>
    /// On click VIP left arrow.
    /// </summary>
    public void OnClickVIPleftArrow()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_VIPINFO_LEFTARROW_CLICK);
    }

    /// <summary>
    /// On click VIP right arrow.
    /// </summary>
    public void OnClickVIPrightArrow()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_VIPINFO_RIGHTARROW_CLICK);
    }

    /// <summary>
    /// On click right arrow.
    /// </summary>
    public void OnClickRightArrow()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICERINFO_RIGHTARROW_CLICK);
    }

    /// <summary>
    /// On click assign.
    /// </summary>
    public void OnClickAssign()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_OfficerSelectSound, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICERINFO_ASSIGN_CLICK);
    }

    /// <summary>
    /// On click collect.
    /// </summary>
    public void OnClickCollect()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_OfficerSelectSound, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICERINFO_COLLECT_CLICK);
    }

    /// <summary>
    /// On click VIP assign.
    /// </summary>
    public void OnClickVipAssign()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_OfficerSelectSound, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_VIP_SELECT_CLICKED);
    }

    /// <summary>
    /// On click train.
    /// </summary>
    public void OnClickTrain()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Officer_Training_Window_Open, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICER_TRAIN);
    }

    /// <summary>
    /// On click recruit.
    /// </summary>
    public void OnClickRecruit()
    {
    }

    /// <summary>
    /// On click dilithium purchase.
    /// </summary>
    public void OnClickDilithiumPurchase()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICER_RECRUIT_POPUP);
    }

	public void OnClickHealOfficer()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICER_HEAL_OFFICER);
	}

	/// <summary>
	/// On click recruit left arrow.
	/// </summary>
	public void OnClickRecruitLeftArrow()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_RECRUITPANEL_CLICKLEFT);
	}
	
	/// <summary>
	/// On click recruit right arrow.
	/// </summary>
	public void OnClickRecruitRightArrow()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_RECRUITPANEL_CLICKRIGHT);
	}
    #endregion
}
