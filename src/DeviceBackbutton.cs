/*
 * Forwards device back-button and popup button presses to whichever officer story, exploration
 * mission, sector exploration, offer manager, red alert, episode or away mission is currently
 * active. Other code stores the active screens in the public fields and reaches this object
 * through the static Instance. Red alerts, episodes and away missions are looked up through their
 * controllers at the moment of the press. Officer story, mission, red alert, episode and away
 * mission handlers do nothing when there is no target.
 */
using UnityEngine;

public class DeviceBackbutton : MonoBehaviour {
    public OfficerStory m_SelectedOfficerStory = null;
    public Mission m_SelectedExplorationMission = null;
    public ExplorationControl m_SelectedSectorExploration = null;
    public OfferManager m_offerManagerInstance = null;
    public ExplorationMapMenuAction m_ExplorationMapMenuInstance;

    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened instance and stays null until one
    /// awakes.
    /// </summary>
    public static DeviceBackbutton Instance;

    void Awake() {
        Instance = this;
    }

    public void OnClickOfficerStoryBack() {
        if (m_SelectedOfficerStory != null)
        {
            m_SelectedOfficerStory.OnClickDelay();
        }
    }
	
	public void OnClickOfficerStoryRewards () {
        if (m_SelectedOfficerStory != null) {
			m_SelectedOfficerStory.OnClickEngage ();
		}
	}

    public void OnClickRedalertBack() {
        // The current alert is looked up on every press rather than cached, so the press reaches
        // whichever alert is showing now.
        if (RedAlertControl.SharedInstance().GetCurrentRedAlert() != null) {
            RedAlertControl.SharedInstance().GetCurrentRedAlert().OnClickExit();
        }
    }

    public void OnClickExplorationMissionBack() {
        if (m_SelectedExplorationMission != null) {
            m_SelectedExplorationMission.OnClickMissionInfoExit();
        }
    }
		
	/// <summary>
	/// On the mission start screen, back counts as rejecting the mission rather than exiting the
	/// info view.
	/// </summary>
	public void OnClickExplorationMissionInfoBack () {
		if (m_SelectedExplorationMission != null) {
			m_SelectedExplorationMission.OnClickMissionStartScreenReject();
		}
	}

    public void OnClickEpisodeBack() {
        if (EpisodeControl.SharedInstance().GetCurrentEpisode() != null) {
            EpisodeControl.SharedInstance().GetCurrentEpisode().OnClickDelay();
        }
    }
    
    public void OnClickAwayMissionBack() {
        if (AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null) {
            AwayMissionControl.SharedInstance().GetCurrentAwayMission().OnClickDelay();
        }
    }
    /// <summary>
    /// Unlike the story and mission handlers, this one and the offer handlers below call their
    /// target without a null check.
    /// </summary>
    public void OnClickSectorExplorationAccept() {
		m_SelectedSectorExploration.OnClickAccept();
	}
    public void OnClickSystemExploredPopupAccept()
    {
        m_ExplorationMapMenuInstance.OnClickAccept();
    }

	public void OnClickContinueOnAnnouncement () {
        m_offerManagerInstance.OnContinueClick();
	}

	public void OnClickCloseOnAnnouncement () {
        m_offerManagerInstance.OnCloseClick();
	}

	public void OnClickBackOnAnnouncement () {
	}
}
