/*
 * Runs a paged narration popup before the intro challenge. InitializeData must run first, because
 * it builds the panel that startIntroChallengePopUp and displayMissionLayer look up. The start
 * call hides the game UI, sets the title and takes the page list from the challenge data's "info"
 * entry. While _isIntroChallengeTapped is set, each first-touch event advances one page and
 * updates the info label; multi-page lists also play that page's voice clip. When the pages run
 * out, the panel is destroyed and listening stops. A single page then hands off to the intro
 * challenge tutorial, while several pages either start the ship tutorial or, if the bundle
 * download is unfinished, show the loader and set a static flag.
 */
using System;
using System.Collections;
using UnityEngine;

public class ChallengeIntroPopUp : IEventListener
{
    private int ScreenWidth;
    private int ScreenHeight;

    public GameObject m_ptrInitiateIntroChallengePanel;

    /// <summary>
    /// Backing field for the lazily created singleton returned by GetSharedInstance.
    /// </summary>
    private static ChallengeIntroPopUp m_ptrChallengeIntroPopup = null; 

    /// <summary>
    /// Gates tap handling in Event_Handler_Callback; nothing here ever sets it to false.
    /// </summary>
    bool _isIntroChallengeTapped = true;
    ArrayList descriptionArray = null;
    ArrayList voiceArray = null;

    /// <summary>
    /// Zero-based position of the page on screen; it is reset in InitializeData and incremented on
    /// each tap.
    /// </summary>
    int index = 0;

    /// <summary>
    /// Set to true when narration ends before the bundle download is complete; nothing here resets
    /// it.
    /// </summary>
    public static bool shipTutorialAfterNarrationComplete = false;

    public ChallengeIntroPopUp()
    {
        RegisterEvents();
    }

    public void InitializeData()
    {
        // OnDestroy unregisters the listener, so registering again here lets a later run of the
        // popup receive taps.
        RegisterEvents();
        
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
        index = 0;
        // If a tap arrives before startIntroChallengePopUp, descriptionArray is still null, so the
        // panel is destroyed with no hand-off.
        descriptionArray = null;
        
        m_ptrInitiateIntroChallengePanel = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/ChallengeIntroPanel").gameObject;
    }
    
    public static ChallengeIntroPopUp GetSharedInstance()
    {
        if (m_ptrChallengeIntroPopup == null)
        {
            m_ptrChallengeIntroPopup = new ChallengeIntroPopUp();
        }
       
        return m_ptrChallengeIntroPopup;
    }
    
    public void startIntroChallengePopUp(Hashtable challengeData, string title)
    {
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);        
		m_ptrInitiateIntroChallengePanel.transform.FindChild ("Anchor - Center/CenterPanel/lbl_Title").GetComponent<UILabel> ().text = title;
        // A missing "info" key gives null, and an empty list gives no page 0; in both cases
        // displayMissionLayer throws when it indexes the list.
        descriptionArray = (ArrayList)challengeData["info"];
        displayMissionLayer();              
    }
    
    public void introMissionPopUpTapped()
    {       
        // Incrementing before the check means that with three pages, taps one and two show pages 1
        // and 2, and tap three makes index 3 and ends the popup.
        index++;
        
        if(descriptionArray != null && (index < descriptionArray.Count))
        {
            displayMissionLayer();
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_ANALYTICS_STEP); 
        }
        else
        {
            // The panel is destroyed and listening stops before any hand-off, so later taps no
            // longer reach this object.
            OnDestroy();
            if(descriptionArray != null)
            {                
                // A one-page list played no narration, so it goes straight to the intro challenge
                // tutorial.
                if(descriptionArray.Count == 1)
                {
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_ANALYTICS_STEP); 
                    TutorialController.getSharedInstance().startIntroChallengeTutorial();
                }
                else
                {   
					// If assets are ready, the ship tutorial starts now; otherwise only the flag
					// is set and the loader screen is shown.
					if (BundleDownloader.GetSharedInstance ().bIsDownloadComplete) {
						startShipTutorialAfterNarrationComplete ();
					} else {
						shipTutorialAfterNarrationComplete = true;
						SoundManager.SharedInstance.StopAllSounds ();
						SoundManager.SharedInstance.unloadSounds (SoundManager.SOUND_CATEGORY.NARRATION);
						EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_TUTORIAL_ANALYTICS_STEP);
						MainDriver.GetSharedInstance ().m_ptrLoaderUiRoot.SetActive (true);
						MainDriver.GetSharedInstance ().m_ptrLoaderUiRoot.transform.FindChild ("Camera/Panel/Anchor - Center").gameObject.SetActive (true);
						MainDriver.GetSharedInstance ().m_ptrLoaderUiRoot.transform.FindChild ("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive (true);
						MainDriver.GetSharedInstance ().m_ptrLoaderUiRoot.transform.FindChild ("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive (false);
						Utility.Log ("AAA Black 333 FALSE");									
						TutorialController.getSharedInstance ().introChallengeTutorialCompleted ();

						// The no-internet popup is raised only when no BundleDownloader popup is
						// already showing and there is no connection.
						if (BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay == null && !Utility.isInternetAvailable ())
							BundleDownloader.GetSharedInstance ().okNativeNoInternetPopup ("Assets Not Downloaded", "Required assets haven't been downloaded owing to a connectivity error. The game will quit. Please try relaunching with internet connectivity.", "Ok", string.Empty, BundleDownloader.NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
					}
                }                
            }
        }
    }
    
    public void startShipTutorialAfterNarrationComplete()
    {
		MainDriver.GetSharedInstance ().m_ptrLoaderUiRoot.SetActive (true);
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_TUTORIAL_ANALYTICS_STEP);
		// Marks the intro mission as finished and sets the quick-task flag before the main menu
		// and ship tutorial events fire.
		MainDriver.g_bIsIntroMissionFinished = true;
		SoundManager.SharedInstance.StopAllSounds();
        SoundManager.SharedInstance.unloadSounds(SoundManager.SOUND_CATEGORY.NARRATION);
        MainDriver.m_bIsQuickTask = true;
		//Make main menu visible.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
			
		MainDriver.GetSharedInstance ().m_ptrLoaderUiRoot.transform.FindChild ("Camera/Panel/Anchor - Center").gameObject.SetActive (true);
		MainDriver.GetSharedInstance ().m_ptrLoaderUiRoot.transform.FindChild ("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive (true);
		MainDriver.GetSharedInstance ().m_ptrLoaderUiRoot.transform.FindChild ("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive (false);

		Utility.Log ("AAA Black 666 FALSE");

        // Fired after the loader's center anchor and texture are shown and its black background is
        // hidden.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_START_SHIP_TUTORIAL);
        
        Avatar.SetAssignedOfficerAtRank(null, true);
    }

    public void displayMissionLayer()
    {
		//Hide loader before displaying Tutorial.
		MainDriver.GetSharedInstance().m_ptrLoaderUiRoot.SetActive(false);

		string infoString = descriptionArray[index].ToString ();
		m_ptrInitiateIntroChallengePanel.transform.FindChild ("Anchor - Center/CenterPanel/lbl_Info").GetComponent<UILabel> ().text = infoString;
        // Voice clips play only for multi-page lists; an index above 4 stops all sounds and plays
        // nothing.
        if(descriptionArray.Count > 1)
        {
            SoundManager.SharedInstance.StopAllSounds();
            switch(index)
            {
                case 0:
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_GreetingsAdmiral, 1f);
                break;
                
                case 1:
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_YouveBeen, 1f);
                break;
                case 2:
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_PleaseBeAware, 1f);
                break;
                
                case 3:
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_AdditionallyYour, 1f);
                break;
                
                case 4:
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ButBeWarned, 1f);
                break;
            }
        }
    }

    #region Register and Unregister
    /*
    	* @Description	:	Register for the screen touch event.
    */
    public void RegisterEvents()
    {   
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
    }
    	
    /*
    	* @Description	:	Unregister for the screen touch event.
    */
    public void UnRegisterEvents()
    {   
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);        
    }
    #endregion

    /*
    	* @Description		:	This method gets called when touch event happens.
    */
    public void Event_Handler_Callback(EventId type, System.Object data)
    {        
        switch(type)
        {
            case EventId.EVENT_FIRST : //Screen first touch event is received.
                
                // Always true in this code, so every first touch advances the popup.
                if (_isIntroChallengeTapped)
                {                    
                    introMissionPopUpTapped();
                }
                break;
            default				: break;
        }
    }

    /*
    	* @Description			:	Unregisters from touch events and destroys the popup panel.
    */
    public void OnDestroy()
    {
        UnRegisterEvents();

        // The null check covers OnDestroy running before InitializeData has created the panel.
        if (m_ptrInitiateIntroChallengePanel != null)
        {
            MonoBehaviour.Destroy(m_ptrInitiateIntroChallengePanel);
        }
    }
}
