/*
 * Runs one away mission as a state machine driven by touch and game events. Outside an episode it
 * opens with a start popup, then a cutscene and intro animation; inside an episode it goes
 * straight to officer selection. A story scene follows, then a planet map whose nodes open
 * dialogue, description popups and challenges until every required node is explored. The
 * constructor registers the object as a listener, and Event_Handler_Callback turns taps, story,
 * timer and challenge events into SetState calls. OnStateChange builds the scene for each new
 * state while Update ticks the story, challenge or star field. Explored flags, the clicked node
 * and the pending next state are shared across these handlers, and Destroy tears everything down
 * and reports success or failure through EVENT_AWAY_MISSION_COMPLETED.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IEventListener so EventHandler can deliver events to Event_Handler_Callback;
/// listening starts at the end of the constructor and stops at the start of Destroy.
/// </summary>
public class AwayMission : IEventListener {

    #region Variables
    /// <summary>
    /// Mission definition read for popup texts, the intro sprite, the story, the planet map and the
    /// rewards; when no episode is running, node rewards are added to its income by
    /// CreateDescriptionPopUp.
    /// </summary>
    private AwayMissionInfo m_AwayMissionInfo;
    /// <summary>
    /// Selects what Update ticks and how EVENT_FIRST is read. SetState changes it and runs
    /// OnStateChange only when the value differs. The popup builders and IntializeAwayMission
    /// assign it directly, so no OnStateChange setup runs for AwayMissionDescription,
    /// AwayMissionComplete or CharacterSelect.
    /// </summary>
    public EAwayMissionStates m_CurrentState;
    /// <summary>
    /// State entered when the description popup's OK button is pressed: Mission starts the node's
    /// challenge and PlanetaryBackground returns to the map. It is reset to NONE once acted on.
    /// </summary>
    private EAwayMissionStates m_NextState;

    /// <summary>
    /// Holds whichever of the start, failure or success popups is open; each builder overwrites it,
    /// and the accept, reject and abort paths destroy it.
    /// </summary>
    public GameObject m_AwayMissionPopUp = null;
    private UILabel m_AwayMissionTitle;
    private UILabel m_AwayMissionDescription;
    private UILabel m_AwayMissionPlanetName;

    /// <summary>
    /// Planet image in the current popup; it is hidden when the popup shows an officer instead of a
    /// planet.
    /// </summary>
    private GameObject m_PlanetSprite;
    /// <summary>
    /// The popup's planet name and image come from the first of these that is set: quadrant system
    /// info, then a non-empty quadrant label with its code, then a non-empty officer code.
    /// </summary>
    private QuadrantSystemInfo m_QuadrantSystemInfo;
    
    private string m_QuadrantLabel;
    private string m_QuadrantCode;
    
    /// <summary>
    /// Officer shown in a popup when no quadrant is given; OnClickDelay resumes this officer's
    /// paused story if the avatar is set.
    /// </summary>
    private string m_OfficerCode;
    private Avatar officer = null;

    /// <summary>
    /// Scale given to the planet sprite in every popup, whichever branch filled it.
    /// </summary>
    Vector3 planetImageScaleValue = new Vector3(1.5f, 1.5f, 1.5f);

    /// <summary>
    /// Compared by reference with the collider hit by the NGUI raycast in EVENT_FIRST to detect
    /// button presses.
    /// </summary>
    private BoxCollider m_AwayMissionAcceptButtonCollider;
    private BoxCollider m_AwayMissionRejectButtonCollider;

    /// <summary>
    /// Story scene created in StartStory and ticked by Update. It is set back to null when
    /// EVENT_STORY_COMPLETE ends it, which also turns later story-complete events into no-ops.
    /// </summary>
    public ChallengeStory m_IntroStory = null;
    /// <summary>
    /// Roots handed to ChallengeStory for its scene: the story root and its background and avatar
    /// children. All three are destroyed when the story completes.
    /// </summary>
    private GameObject m_ChallengeRoot = null;
    private GameObject m_Background = null;
    private GameObject m_Avatar = null;

    /// <summary>
    /// Parent of the planet map, hidden while popups, dialogue or a challenge are up and shown
    /// again on returning to the map. Its scale is 9.5 while the map is built and 8.5 afterwards.
    /// </summary>
    private GameObject m_AwayMissionRoot = null;
    
    /// <summary>
    /// Copy of the officers chosen for the mission, and their codes in "category-code" form. The
    /// codes, plus any node aliens, are what the story and the challenges receive.
    /// </summary>
    private List<Avatar> m_OfficerList = null;
    private List<string> m_OfficerCodesList = null;

    private GameObject m_PlanetBackground = null;
    /// <summary>
    /// Maps each map node GameObject to its data, so a raycast hit on a node's BoxCollider resolves
    /// to its PlanetMapInfo.
    /// </summary>
    private Dictionary<GameObject, PlanetMapInfo> m_MapNodeDictionary = null;
    /// <summary>
    /// Explored flag per node code, all false when the map is built. A node is marked explored when
    /// the map is shown again after it. Destroy treats optional nodes as explored when deciding the
    /// result.
    /// </summary>
    private Dictionary<string, bool> m_MapNodeExplored = null;
    /// <summary>
    /// Node the player last tapped on the map; dialogue, description popups, challenges and the
    /// explored mark all read it. While the map is built it is left at the last node that has
    /// parents.
    /// </summary>
    private PlanetMapInfo m_CurrentNode = null;

    /// <summary>
    /// Log-style popup shown for node descriptions and challenge success, together with its OK
    /// button collider and the avatar placed inside it.
    /// </summary>
    public GameObject m_DescriptionPopUp = null;
    private BoxCollider m_DescriptionPopAcceptButton = null;
    public Avatar m_DescriptionCharacter = null;

    /// <summary>
    /// Star field, spaceship and popup shown during PlanetaryDialogue. The index is the dialogue
    /// line on screen and is -1 before the first one.
    /// </summary>
    private StarManager m_StarManager = null;
    private GameObject m_PlanetaryDialoguePopUp = null;
    private GameObject m_PlanetaryDialogueSpaceShip = null;
    private int m_PlanetaryDialogueIndex = 0;

    /// <summary>
    /// Intro animation shown by StartAwayMission, and the timer whose destruction removes it and
    /// opens officer selection.
    /// </summary>
    private GameObject m_IntroAnimBackground = null;
    private Timer m_IntroAnimTimer = null;
    /// <summary>
    /// Set when the player rejects or aborts; Destroy uses it to log an abort instead of a failure.
    /// </summary>
    public bool Abort = false;
    
    /// <summary>
    /// Avatar shown beside the current dialogue line. ShowNextDialogue destroys it if it was
    /// created just for the dialogue, otherwise restores it.
    /// </summary>
    private Avatar m_DisplayAvatar = null; 
    #endregion

    /// <summary>
    /// Touch is disabled before anything else. Inside an episode the scene roots are created and
    /// officer selection opens at once; otherwise the mission code is cached for dilithium usage
    /// and the start popup is shown. Listening begins last, whichever branch ran.
    /// </summary>
    public AwayMission(AwayMissionInfo _Info, QuadrantSystemInfo _QuadrantSystemInfo, string _QuadrantLabel, string _QuadrantCode, string _OfficerName )
    {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_TOUCH);

        m_AwayMissionInfo = _Info;
        m_QuadrantSystemInfo = _QuadrantSystemInfo;
        m_QuadrantLabel = _QuadrantLabel;
        m_QuadrantCode = _QuadrantCode;
        m_OfficerCode = _OfficerName;
        Map.GetSharedInstance().m_state = Map.MMState.NONE;

        if(EpisodeControl.SharedInstance().GetCurrentEpisode() != null) 
        {
            IntializeAwayMission();
            UIController.GetSharedInstance().SetState(UIController.EUIState.AwayMissionCharacterSelectionScreen);
        }
        else
        {
            //Cache this so we can retrieve it if we have to.
            ChallengeControl.SharedInstance().setCurrentMissionCodeForDilithiumUsage(m_AwayMissionInfo.code, m_AwayMissionInfo.label, "AwayMission");
            CreateAwayMissionDescriptionPopUp();
        }

        RegisterEvents();
    }

    /// <summary>
    /// Creates the dictionaries, the officer code list and the scene roots that the story and the
    /// planet map hang from. It runs in the constructor inside an episode and again in
    /// StartAwayMission; each run creates new objects and replaces the fields. SetOfficersList
    /// needs the code list created here.
    /// </summary>
    private void IntializeAwayMission()
    {
        m_MapNodeDictionary = new Dictionary<GameObject, PlanetMapInfo>();
        m_MapNodeExplored = new Dictionary<string, bool>();

        // The state to switch to when all popups are dismissed
        m_CurrentState = EAwayMissionStates.CharacterSelect;
        // ChallengeRoot is scaled and its two children get the same scale again, so their world
        // scale is the product: 6.25 × 6.25 = 39.0625 wide and 6 × 6 = 36 high.
        m_ChallengeRoot = new GameObject("ChallengeRoot");
        m_ChallengeRoot.transform.localScale = new Vector3(6.25f, 6, 1);
        m_ChallengeRoot.transform.position = new Vector3(0, 0, 0);

        m_Background = new GameObject("Background");
        m_Background.transform.parent = m_ChallengeRoot.transform;
        m_Background.transform.localPosition = new Vector3(0, 0, 0);
        m_Background.transform.localScale = new Vector3(6.25f, 6, 1);

        m_Avatar = new GameObject("Avatars");
        m_Avatar.transform.parent = m_ChallengeRoot.transform;
        m_Avatar.transform.localPosition = new Vector3(0, 0, 0);
        m_Avatar.transform.localScale = new Vector3(6.25f, 6, 1);

        // The map root has no parent, so destroying the story roots when the story completes
        // leaves the map intact.
        m_AwayMissionRoot = new GameObject("AwayMissionRoot");
        m_AwayMissionRoot.transform.localScale = new Vector3(9.5f, 9.5f, 1);
        m_AwayMissionRoot.transform.position = new Vector3(0, 0, 0);
        m_OfficerCodesList = new List<string>();
    }

    /// <summary>
    /// Runs when the cutscene video finishes. It recreates the scene roots, hides the episode UI
    /// and plays the intro animation over the NGUI camera. The EVENT_TIMER_DESTROYED handler
    /// matches the 5 second timer started here to remove the animation and open officer selection.
    /// </summary>
    private void StartAwayMission()
    {
        // Init variables
        IntializeAwayMission();
        // Dismiss the Episode UI
        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_HIDE_UI_AND_GAME );

        //Remove new mission hint
        HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.NEW_MISSION);
        
        // Parented under the first child of the NGUI camera, with unit scale and zero position,
        // and put on the NGUI layer so that camera renders it.
        m_IntroAnimBackground = Utility.instantiateGameObjectFormBundle(null, "Exploration/Prefabs/AwayMissionIntroAnim");
        m_IntroAnimBackground.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_IntroAnimBackground.transform.localScale = Vector3.one;
        m_IntroAnimBackground.transform.localPosition = Vector3.zero;
        m_IntroAnimBackground.layer = LayerMask.NameToLayer("NGUI");

        // Load the images into the sprite
        SpriteRenderer background = m_IntroAnimBackground.transform.FindChild("PlanetBehind").GetComponent<SpriteRenderer>();
        // The planet image is the challenge bundle asset named after the mission code with "_1"
        // appended; the map background built in PlanetaryBackground loads the same asset.
        background.sprite =Utility.instantiateGameObjectFormBundle( BundleDownloader.GetSharedInstance().getChallengeBundleFomeCode(m_AwayMissionInfo.code),
                                   m_AwayMissionInfo.code + "_1", 0);

        //Set the banner
        UILabel campaignTitle = m_IntroAnimBackground.transform.FindChild("Text-ProdigalSon").GetComponent<UILabel>();
        campaignTitle.text = m_AwayMissionInfo.popupTitle.ToUpper();

        // Set the text
        UILabel titleText = m_IntroAnimBackground.transform.FindChild("Text-NewEpisode").GetComponent<UILabel>();
        titleText.text = "AWAY MISSION";

        // Play the animation: This animation has 3 keys: Bending light, warpout,warp in and then Text blinking.
        //At thekey Warpin: we call the function with the call back using a Animation Event
        m_IntroAnimBackground.animation.Play("NewEpisode-Animation");

        // Requested change where the story should still happen immediately to "Buy Time"
        m_IntroAnimTimer = TimerController.SharedInstance().AddTimer(5.0f, Const.NOTIFICATION_TYPE.NONE, null);

        // The ship sound plays only when sound effects are enabled; the popup sounds in this class
        // are played without this check.
        if (SoundManager.SharedInstance.isSFXEnable == true)
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipFlyingIn, 1, false, 1, -1);


    }

    //Initial PopUp of Away Mission Details
    private void CreateAwayMissionDescriptionPopUp()
    {        
        // Builds the start popup for a mission outside an episode and sets AwayMissionDescription,
        // so EVENT_FIRST then watches its accept and reject buttons. Accept plays the cutscene
        // that leads to StartAwayMission; reject aborts through OnClickDelay.
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1, -1);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1, false, 1, -1);

        // Dismiss the Episode UI
        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_HIDE_UI_AND_GAME ); 
        // The device back button is routed to OnClickAwayMissionBack while this popup is open; the
        // accept handler clears all UI delegates again.
        m_AwayMissionPopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/StartEpisodePopup");
        
        EventDelegate del = new EventDelegate(DeviceBackbutton.Instance, "OnClickAwayMissionBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(del);

        m_AwayMissionPopUp.name = "StartAwayMission";
        m_AwayMissionPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_AwayMissionPopUp.transform.localPosition = Vector3.zero;
        m_AwayMissionPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        
        m_AwayMissionPopUp.transform.localPosition = new Vector3(260,310,0);
        // These child paths must exist in the StartEpisodePopup prefab; FindChild returns null for
        // a missing child, and the GetComponent call on it would throw.
        m_AwayMissionTitle = m_AwayMissionPopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();        
        m_AwayMissionDescription = m_AwayMissionPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
        m_AwayMissionPlanetName = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
        
        m_PlanetSprite = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").gameObject;
        m_PlanetSprite.SetActive(true);
        
        m_AwayMissionTitle.text = m_AwayMissionInfo.popupTitle.ToUpper();    
        m_AwayMissionDescription.text = m_AwayMissionInfo.startDescription;

        //Check for mission card type and set the planet name and image accordingly.
        
        if (m_QuadrantSystemInfo !=null)
        {
            // The problem is the planet name value is teh label of the quadrant. So parsing the label to get only text after ':'
            string planetName = m_QuadrantSystemInfo.label.Substring(m_QuadrantSystemInfo.label.IndexOf(':') + 2);
            // For a label "Zone 1: Ardent" the colon is at index 6, so the substring starts at 8
            // and gives "Ardent", shown upper-cased. The sprite name is the system code plus "_3".
            m_AwayMissionPlanetName.text = planetName.ToUpper();           
            m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantSystemInfo.code + "_3";
        }
        else if (m_QuadrantLabel != null && m_QuadrantLabel.CompareTo(string.Empty) != 0)
        {
            // A quadrant label is shown as given, without the colon parsing used for system info.
            m_AwayMissionPlanetName.text = m_QuadrantLabel.ToUpper();
            m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantCode + "_3";
        }
        else if (m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
        {
            // Officer missions hide the planet sprite and show a copy of the officer's avatar in
            // its place, with the officer's label as the name.
            m_PlanetSprite.SetActive(false);
            OfficerInfo officerInfo = new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode(m_OfficerCode));
            m_AwayMissionPlanetName.text = officerInfo.label.ToUpper();            	
            // An officer not already present is created at a fixed map tile, so that there is an
            // avatar to copy.
            officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);
			if(officer == null)
			{
              	officer = CharacterControl.SharedInstance().InitAvatar (Map.m_pszTileArray[Map.getIndexfromRowandColumn (31, 4)], EAvatarRole.OFFICER, m_OfficerCode, true);
			}
			// The avatar's state is saved, and it is moved to the NGUI layer and made inactive
			// before it is cloned, so the copy carries those settings. RestoreToPreviousState
			// afterwards returns the real avatar to its saved state.
			officer.SaveStateToHolder();
			LayerMask tempLayerMask = (LayerMask)officer.GetAvatarGameObject().layer;
			officer.ChangeAvatarLayer(officer.GetAvatarGameObject().transform, (LayerMask)LayerMask.NameToLayer("NGUI"));

            if (officer != null)
            {
        		officer.SetState(E_AVATAR_STATES.STATE_INACTIVE);

                // Notification and task icons and the collider are removed from the copy, so it
                // shows only the figure and the NGUI raycast that looks for the popup buttons
                // cannot hit it.
                GameObject avatarImage = Object.Instantiate(officer.GetAvatarGameObject()) as GameObject;
                avatarImage.name = "AvatarImage";

                if (avatarImage.transform.FindChild("NotificationIcon") != null)
                {
                    Object.Destroy(avatarImage.transform.FindChild("NotificationIcon").gameObject);
                }

                if (avatarImage.transform.FindChild("QuickTaskLoader") != null)
                {
                    Object.Destroy(avatarImage.transform.FindChild("QuickTaskLoader").gameObject);
                }

                avatarImage.SetActive(true);

                Object.Destroy(avatarImage.collider);

                // The copy is drawn on sorting layer ID 5 at scale 3.5, at the planet sprite's
                // spot inside the popup's left anchor.
                avatarImage.transform.GetComponentInChildren<MeshRenderer>().sortingLayerID = 5;
                avatarImage.transform.parent = m_AwayMissionPopUp.transform.FindChild("Anchor - Left").transform;
                avatarImage.transform.localPosition = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").transform.localPosition;
                avatarImage.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);                
            }
			officer.RestoreToPreviousState();

        }

        m_PlanetSprite.transform.localScale = planetImageScaleValue;
        
        // Button colliders are cached here for EVENT_FIRST to compare against.
        m_AwayMissionAcceptButtonCollider = m_AwayMissionPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
        m_AwayMissionRejectButtonCollider = m_AwayMissionPopUp.transform.FindChild("Anchor - Right/btn_Reject").GetComponent<BoxCollider>();

        // Assigned directly, so OnStateChange does not run; the popup itself is the whole setup
        // for this state.
        m_CurrentState = EAwayMissionStates.AwayMissionDescription;
     }

//season-1 mods

    //Destory Popup : This will be called when Away Mission is complete. Displays the failure messgae on Planet Nodes
    public void CreateAwayMissionFailurePopup()
    {
        // Shows the failure popup with the mission's failure text after a challenge fails outside
        // an episode, and shows the officer training hint. It fills the planet or officer display
        // the same way as the start popup. It then enters AwayMissionComplete, where pressing
        // accept returns to the map panel or main menu and stops the mission.
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1, -1);

        HintLoopManager.GetSharedInstance().ShowHintType( EHintLoopType.TRAIN_OFFICER );

        // Dismiss the Episode UI
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);      


        m_AwayMissionPopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/MissionFailurePopUp");
        m_AwayMissionPopUp.name = "AwayMissionFail";
        m_AwayMissionPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_AwayMissionPopUp.transform.localPosition = Vector3.zero;
        m_AwayMissionPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        
        m_AwayMissionPopUp.transform.localPosition = new Vector3(240, 360, 0);
        m_AwayMissionTitle = m_AwayMissionPopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();        
        m_AwayMissionDescription = m_AwayMissionPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
        m_AwayMissionPlanetName = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
        
        m_PlanetSprite = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").gameObject;
        m_PlanetSprite.SetActive(true);
        
        m_AwayMissionTitle.text = m_AwayMissionInfo.popupTitle.ToUpper();    
        m_AwayMissionDescription.text = m_AwayMissionInfo.failureDescription;
        
        //Check for mission card type and set the planet name and image accordingly.
        if ( m_QuadrantSystemInfo !=null)
        {
            // The problem is the planet name value is teh label of the quadrant. So parsing the label to get only text after ':'
            string planetName = m_QuadrantSystemInfo.label.Substring(m_QuadrantSystemInfo.label.IndexOf(':') + 2);
            m_AwayMissionPlanetName.text = planetName.ToUpper();           
            m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantSystemInfo.code + "_3";
        }
        else if (m_QuadrantLabel != null && m_QuadrantLabel.CompareTo(string.Empty) != 0)
        {
            m_AwayMissionPlanetName.text = m_QuadrantLabel.ToUpper();
            m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantCode + "_3";
        }
        else if (m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
        {            
            m_PlanetSprite.SetActive(false);
            OfficerInfo officerInfo = new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode(m_OfficerCode));
            m_AwayMissionPlanetName.text = officerInfo.label.ToUpper();            	
            officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);
			if(officer == null)
			{
              	officer = CharacterControl.SharedInstance().InitAvatar (Map.m_pszTileArray[Map.getIndexfromRowandColumn (31, 4)], EAvatarRole.OFFICER, m_OfficerCode, true);
			}
			officer.SaveStateToHolder();
			LayerMask tempLayerMask = (LayerMask)officer.GetAvatarGameObject().layer;
			officer.ChangeAvatarLayer(officer.GetAvatarGameObject().transform, (LayerMask)LayerMask.NameToLayer("NGUI"));
			
            if (officer != null)
            {                
	            officer.SetState(E_AVATAR_STATES.STATE_INACTIVE);
                GameObject avatarImage = Object.Instantiate(officer.GetAvatarGameObject()) as GameObject;
                avatarImage.name = "AvatarImage";

                avatarImage.SetActive(true);

                if (avatarImage.transform.FindChild("NotificationIcon") != null)
                {
                    Object.Destroy(avatarImage.transform.FindChild("NotificationIcon").gameObject);
                }

                if (avatarImage.transform.FindChild("QuickTaskLoader") != null)
                {
                    Object.Destroy(avatarImage.transform.FindChild("QuickTaskLoader").gameObject);
                }

                Object.Destroy(avatarImage.collider);

                avatarImage.transform.GetComponentInChildren<MeshRenderer>().sortingLayerID = 5;
                avatarImage.transform.parent = m_AwayMissionPopUp.transform.FindChild("Anchor - Left").transform;
                avatarImage.transform.localPosition = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").transform.localPosition;
                avatarImage.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);                
            }
			officer.RestoreToPreviousState();
        }        
        m_PlanetSprite.transform.localScale = planetImageScaleValue;
        
        // Only the accept button is cached from this popup; in AwayMissionComplete EVENT_FIRST
        // checks nothing else.
        m_AwayMissionAcceptButtonCollider = m_AwayMissionPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();

        m_CurrentState = EAwayMissionStates.AwayMissionComplete;

        UIController.GetSharedInstance().ClearAlldelegates();
    }

    /// <summary>
    /// Shows the success popup with the mission's success text once the last required node is
    /// explored outside an episode. It matches the failure popup, but it hides the share button,
    /// leaves the UI delegates in place and recolors the description. It leaves the mission in
    /// AwayMissionComplete for EVENT_FIRST.
    /// </summary>
    public void CreateAwayMissionSuccessPopup()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1, -1);
        // Dismiss the Episode UI
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
        
        
            m_AwayMissionPopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/MissionSuccessPopUp");

        m_AwayMissionPopUp.name = "AwayMissionFail";
        m_AwayMissionPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_AwayMissionPopUp.transform.localPosition = Vector3.zero;
        m_AwayMissionPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        
        m_AwayMissionPopUp.transform.localPosition = new Vector3(240, 360, 0);
        m_AwayMissionTitle = m_AwayMissionPopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();        
        m_AwayMissionDescription = m_AwayMissionPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
        m_AwayMissionPlanetName = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
        
        m_PlanetSprite = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").gameObject;
        m_PlanetSprite.SetActive(true);

        
        m_AwayMissionTitle.text = m_AwayMissionInfo.popupTitle.ToUpper();    
        m_AwayMissionDescription.text = m_AwayMissionInfo.successDescription;
        
        // Only the success popup recolors its description, here to opaque RGB 56, 194, 255.
        m_AwayMissionDescription.color = new Color32((byte)56, (byte)194, (byte)255, (byte)255);
        
        
        //Check for mission card type and set the planet name and image accordingly.
        if ( m_QuadrantSystemInfo !=null)
        {
            // The problem is the planet name value is teh label of the quadrant. So parsing the label to get only text after ':'
            string planetName = m_QuadrantSystemInfo.label.Substring(m_QuadrantSystemInfo.label.IndexOf(':') + 2);
            m_AwayMissionPlanetName.text = planetName.ToUpper();
            
            m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantSystemInfo.code + "_3";
        }
        else if (m_QuadrantLabel != null && m_QuadrantLabel.CompareTo(string.Empty) != 0)
        {
            m_AwayMissionPlanetName.text = m_QuadrantLabel.ToUpper();
            m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantCode + "_3";
        }
        else if (m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
        {            
            m_PlanetSprite.SetActive(false);
            OfficerInfo officerInfo = new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode(m_OfficerCode));
            m_AwayMissionPlanetName.text = officerInfo.label.ToUpper();
            officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);
			if(officer == null)
			{
              	officer = CharacterControl.SharedInstance().InitAvatar (Map.m_pszTileArray[Map.getIndexfromRowandColumn (31, 4)], EAvatarRole.OFFICER, m_OfficerCode, true);
			}
			officer.SaveStateToHolder();
			LayerMask tempLayerMask = (LayerMask)officer.GetAvatarGameObject().layer;
			officer.ChangeAvatarLayer(officer.GetAvatarGameObject().transform, (LayerMask)LayerMask.NameToLayer("NGUI"));
			
            if (officer != null)
            {                
	            officer.SetState(E_AVATAR_STATES.STATE_INACTIVE);

                GameObject avatarImage = Object.Instantiate(officer.GetAvatarGameObject()) as GameObject;
                avatarImage.name = "AvatarImage";

                if (avatarImage.transform.FindChild("NotificationIcon") != null)
                {
                    Object.Destroy(avatarImage.transform.FindChild("NotificationIcon").gameObject);
                }

                if (avatarImage.transform.FindChild("QuickTaskLoader") != null)
                {
                    Object.Destroy(avatarImage.transform.FindChild("QuickTaskLoader").gameObject);
                }

                avatarImage.SetActive(true);

                Object.Destroy(avatarImage.collider);

                avatarImage.transform.GetComponentInChildren<MeshRenderer>().sortingLayerID = 5;
                avatarImage.transform.parent = m_AwayMissionPopUp.transform.FindChild("Anchor - Left").transform;
                avatarImage.transform.localPosition = m_AwayMissionPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").transform.localPosition;
                avatarImage.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);                
            }
			officer.RestoreToPreviousState();
        }        
        m_PlanetSprite.transform.localScale = planetImageScaleValue;
        
        m_AwayMissionAcceptButtonCollider = m_AwayMissionPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
        
          // The share button in the success prefab is hidden every time this popup is built.
          m_AwayMissionPopUp.transform.FindChild("Anchor - Right/btn_Share").gameObject.SetActive(false);

        m_CurrentState = EAwayMissionStates.AwayMissionComplete;

    }

    //END : season-1 mods

    public void Destroy()
    {
        // Tears down the mission and reports the result; it stops listening first, so events
        // raised during cleanup are not handled here. The mission counts as won only when the map
        // was built, had at least one node, and every node is explored once optional nodes are
        // counted as explored. Example: A is required and explored, B is optional and unexplored,
        // so the mission is won; if A were unexplored, it would be lost.
        UnRegisterEvents();
        
        if(EpisodeControl.SharedInstance().GetCurrentEpisode() == null)
        {
        }

        bool win = true;
        // Null or empty explored flags mean the map was never built or had no nodes, so the
        // mission is not won.
        if (m_MapNodeExplored == null || (m_MapNodeExplored != null && m_MapNodeExplored.Keys.Count == 0))
        {
            win = false;
        }
        if (m_MapNodeExplored != null)
        {
            // Optional nodes are forced to explored, so only required nodes can cause a loss.
            foreach (GameObject mapNode in m_MapNodeDictionary.Keys)
            {
                if (m_MapNodeDictionary[mapNode].isOptional)
                {
                    m_MapNodeExplored[m_MapNodeDictionary[mapNode].code] = true;
                }
            }
            foreach (string explored in m_MapNodeExplored.Keys)
            {
                if (m_MapNodeExplored[explored] == false)
                {
                    win = false;
                }
            }
        }

        // Clean up
        if (m_OfficerList != null && m_CurrentState == EAwayMissionStates.CharacterSelect)
        {
            foreach (Avatar officer in m_OfficerList)
            {
                officer.RestoreToPreviousState();
            }
        }
        if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
        {
            ChallengeControl.SharedInstance().StopChallenge();
        }
        // Roots already destroyed by the story-complete handler compare equal to null under
        // Unity's overloaded equality, so these checks skip them.
        if (m_ChallengeRoot != null)
        {
            Object.Destroy(m_ChallengeRoot);
        }
        if (m_Background != null)
        {
            Object.Destroy(m_Background);
        }
        if (m_Avatar != null)
        {
            Object.Destroy(m_Avatar);
        }
        if (m_PlanetBackground != null)
        {
            Object.Destroy(m_PlanetBackground);
        }
        if (m_AwayMissionRoot != null)
        {
            Object.Destroy(m_AwayMissionRoot);
        }

        if (win == true)
        {                                   
            // On a win the payload carries the mission and the officers. If the officerReward code
            // starts with "oc110" and has no avatar yet, it also carries a newly created reward
            // avatar.
            Hashtable data = new Hashtable();
            data.Add("AwayMission", m_AwayMissionInfo);
            data.Add("Success", true);
	        data.Add("Officers", m_OfficerList);
	        if(m_AwayMissionInfo.officerReward.StartsWith("oc110") && Avatar.GetAvatarByOfficerCode(m_AwayMissionInfo.officerReward) == null)
	        {
	        	data.Add("Reward", CharacterControl.SharedInstance().InitAvatar(m_AwayMissionInfo.officerReward, true));
	        }

            // Each open assignment of away-mission type with this mission's code gets its own
            // EVENT_ASSIGNMENT_ACTIONTYPE_AWAYMISSION, carrying the assignment and its index in
            // the list.
            for (int indx = 0; indx < UIController.GetSharedInstance().m_pszAssignmentsData.Count; indx++)
            {
                if ((UIController.GetSharedInstance().m_pszAssignmentsData[indx].entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_AWAYMISSION) && (UIController.GetSharedInstance().m_pszAssignmentsData[indx].entities.code == m_AwayMissionInfo.code))
                {
                    Hashtable assignmentData = new Hashtable();
                    assignmentData.Add("AwayMission", m_AwayMissionInfo);
                    assignmentData.Add("Code", UIController.GetSharedInstance().m_pszAssignmentsData[indx].entities.code);
                    assignmentData.Add("Assignment", UIController.GetSharedInstance().m_pszAssignmentsData[indx]);
                    assignmentData.Add("Index", indx);
	        	EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_AWAYMISSION, assignmentData);
                }
            }
	        
	        // Success analytics are logged only for missions outside an episode, with the current
	        // level passed as a string.
	        if(EpisodeControl.SharedInstance().GetCurrentEpisode() == null)
            {

                Hashtable parameters = new Hashtable();
                parameters.Add(Analytics.Attribute_key.Item_name.ToString(), m_AwayMissionInfo.label);
                parameters.Add(Analytics.Attribute_key.Item_code.ToString(), m_AwayMissionInfo.code);
                parameters.Add(Analytics.Attribute_key.Category.ToString(), m_AwayMissionInfo.categoryCode);
                parameters.Add(Analytics.Attribute_key.Current_level.ToString(), HUDdisplay.g_icurrentLevel.ToString());
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, Analytics.EventId.Awaymission_Success.ToString(), parameters);
            }
	        
	        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_AWAY_MISSION_COMPLETED, data);
                     
        }
        else
        {

            // On a loss the officer training hint is shown. Analytics are logged only outside an
            // episode: as an abort when Abort was set, as a failure otherwise. The completion
            // event is raised with Success false in every case.
            HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.TRAIN_OFFICER);
            //Analytics call for checking Away Mission fail.
            
            //Adding Analytics when Awaymission is completed and failed.
            if (EpisodeControl.SharedInstance().GetCurrentEpisode() == null 
                && !Abort)
            {
                Hashtable parameters = new Hashtable();
                parameters.Add(Analytics.Attribute_key.Item_name.ToString(), m_AwayMissionInfo.label);
                parameters.Add(Analytics.Attribute_key.Item_code.ToString(), m_AwayMissionInfo.code);
                parameters.Add(Analytics.Attribute_key.Category.ToString(), m_AwayMissionInfo.categoryCode);
                parameters.Add(Analytics.Attribute_key.Current_level.ToString(), HUDdisplay.g_icurrentLevel.ToString());
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, Analytics.EventId.Awaymission_Failed.ToString(), parameters);
            }
            else if (EpisodeControl.SharedInstance().GetCurrentEpisode() == null
                && Abort )
            {
                Hashtable parameters = new Hashtable();
                parameters.Add(Analytics.Attribute_key.Item_name.ToString(), m_AwayMissionInfo.label);
                parameters.Add(Analytics.Attribute_key.Item_code.ToString(), m_AwayMissionInfo.code);
                parameters.Add(Analytics.Attribute_key.Category.ToString(), m_AwayMissionInfo.categoryCode);
                parameters.Add(Analytics.Attribute_key.Current_level.ToString(), HUDdisplay.g_icurrentLevel.ToString());
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, Analytics.EventId.Awaymission_Abort.ToString(), parameters);
            }
            Hashtable data = new Hashtable();
            data.Add("AwayMission", m_AwayMissionInfo);
            data.Add("Success", false);
			EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_AWAY_MISSION_COMPLETED, data );
		}
    }

    public AwayMissionInfo GetAwayMissionInfo()
    {
        return m_AwayMissionInfo;
    }

    /// <summary>
    /// Copies the chosen officers and rebuilds their codes as categoryCode, a dash, then code; for
    /// category "A" and code "B" the entry is "A-B". m_OfficerCodesList must already exist, so
    /// IntializeAwayMission has to run first. Later changes to the caller's list do not reach the
    /// copy.
    /// </summary>
    public void SetOfficersList(List<Avatar> _OfficersList)
    {
        m_OfficerList = new List<Avatar>(_OfficersList);
        
        m_OfficerCodesList.Clear();
        for (int ctr = 0; ctr < m_OfficerList.Count; ctr++)
        {
            m_OfficerCodesList.Add(m_OfficerList[ctr].GetOfficerInfo().categoryCode + "-" + m_OfficerList[ctr].GetOfficerInfo().code);
        }
    }

    /// <summary>
    /// OnStateChange runs only on a real change; setting the current state again does nothing.
    /// </summary>
    public void SetState(EAwayMissionStates _State)
    {
        if (_State != m_CurrentState)
        {
            m_CurrentState = _State;
            OnStateChange();
        }
    }

    /// <summary>
    /// Sets up the scene for the state just entered. The main camera's orthographic size is reset
    /// to 2760 on every change, and PlanetaryDialogue lowers it to 500. Mission has no setup here,
    /// because the challenge is started before that state is set. PopUp, CharacterSelect and the
    /// completion states have no case.
    /// </summary>
    private void OnStateChange()
    {
        Camera.main.orthographicSize = 2760f;
        switch (m_CurrentState)
        {
            case EAwayMissionStates.StartStory:
            {
                // The story gets its own copy of the officer codes.
                List<string> Officers = new List<string>( m_OfficerCodesList );
                
                m_IntroStory = new ChallengeStory( m_ChallengeRoot, m_Avatar, m_Background, Officers, null );

                // Dismiss the Episode UI
                EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_HIDE_UI_AND_GAME );
               
                // Stories are read from a table whose code is "Parse" plus the story file code.
                // Every entry whose story_id matches the mission's storyId is loaded, not just the
                // first.
                StoryFile storyData = new StoryFile(HashTableRetrieval.GetHashTableFromStringCode("Parse" + m_AwayMissionInfo.story.storyFile));
                for (int idx = 0; idx < storyData.Stories.Count; idx++)
                    {
                	    if (storyData.Stories[idx].story_id == m_AwayMissionInfo.storyId)
                	    {
                            m_IntroStory.LoadBackgroundAndCharacters(storyData.Stories[idx]);
                 	    }
                    }
                
                //For first time DestroySpeechBubble is called.
                if (PopUp.g_BackBtnTutorialPopupExists)
                    DestroySpeechBubble();
            }
            break;
            case EAwayMissionStates.PlanetaryBackground:
            {
                // The map is built on the first entry only; later entries, after a popup or a
                // challenge, take the else branch and refresh it.
                if (m_PlanetBackground == null)
                {
                     
                    // During the ship tutorial the tutorial is advanced once before and once after
                    // the background is loaded.
                    if (MainDriver.g_bIsShipTutorialRunning)
                    {
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
                    }
                    
                    // The background sits under the map root at local scale 4, so one local unit
                    // of a node offset is 4 × 9.5 = 38 world units while the root is at its build
                    // scale of 9.5.
                    m_PlanetBackground = new GameObject("PlanetBackground");
                    m_PlanetBackground.transform.parent = m_AwayMissionRoot.transform;
                    m_PlanetBackground.transform.localScale = new Vector3(4f, 4f, 4f);
                    m_PlanetBackground.transform.localPosition = new Vector3( -160.0f, 75.0f, 0.0f );
                    m_PlanetBackground.layer = LayerMask.NameToLayer("Default");
                    SpriteRenderer background = m_PlanetBackground.AddComponent<SpriteRenderer>();
                    background.sprite = Utility.instantiateGameObjectFormBundle(BundleDownloader.GetSharedInstance().getChallengeBundleFomeCode(m_AwayMissionInfo.code),
                                      m_AwayMissionInfo.code + "_1", 0);
                        // The cutscene background sound is stopped once the map background is in
                        // place.
                        SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_AwayMissionBackgroundCutScene1, true, false);
              
                    if (MainDriver.g_bIsShipTutorialRunning)
                    {
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
                    }
                    
                    // Nodes are created in planetMap order. A node's parents are found by name
                    // among the nodes already created, so each parent must come earlier in the
                    // list. Node codes must be unique, because they are dictionary keys and Add
                    // throws on a duplicate.
                    for (int node = 0; node < m_AwayMissionInfo.planetMap.Count; node++)
                    {
                        PlanetMapInfo info = m_AwayMissionInfo.planetMap[node];
                        GameObject mapNode = new GameObject(info.code);
                        mapNode.transform.parent = m_PlanetBackground.transform;
                        mapNode.transform.localScale = Vector3.one / 4f;
                        mapNode.transform.localPosition = Vector3.zero;
                        mapNode.layer = LayerMask.NameToLayer("Default");
                        SpriteRenderer nodeUnexplored = mapNode.AddComponent<SpriteRenderer>();
                        nodeUnexplored.sprite = Resources.Load<Sprite>("UI/Images/PlanetMapNodeUnexplored");
                        nodeUnexplored.sortingOrder = 1;
                        // Each node is first placed at the main camera's bottom-left viewport
                        // corner, then offset in the background's local space by 125/4 per grid
                        // column and 110/4 per grid row. Grid (2, 1) adds 62.5 and 27.5.
                        mapNode.transform.position = Camera.main.ViewportToWorldPoint(Vector3.zero);
                        Vector3 position = mapNode.transform.localPosition;
                        position.x += info.grid.x * 125f / 4f;
                        position.y += info.grid.y * 110f / 4f;
                        position.z = 0f;
                        mapNode.transform.localPosition = position;
                        // This collider is what the map raycast in EVENT_FIRST hits.
                        mapNode.AddComponent<BoxCollider>();
                        
                        m_MapNodeDictionary.Add(mapNode, info);
                        m_MapNodeExplored.Add(info.code, false);
                        // Nodes with parents start hidden and get segmented connector lines toward
                        // each parent; nodes without parents are visible at once with a pulsing
                        // animation.
                        if (m_AwayMissionInfo.planetMap[node].parentNode.Count > 0)
                        {
                            mapNode.SetActive(false);
                            // Every node with parents overwrites m_CurrentNode here, so after the
                            // build it holds the last such node; a map tap sets it again.
                            m_CurrentNode = info;

                            GameObject connectors = new GameObject("Connections");
                            connectors.transform.parent = mapNode.transform;
                            connectors.transform.localPosition = Vector3.zero;
                            connectors.transform.localScale = new Vector3(11f, 7f, 1f);
                            Sprite connectorSprite = Resources.Load<Sprite>("Common/Images/Ship/White");

                            for (int line = 0; line < m_AwayMissionInfo.planetMap[node].parentNode.Count; line++)
                            {
                                // Segments start 22 units off the node toward the parent. Each
                                // segment advances by 1.5 times its own world height, and drawing
                                // stops within 20 units of the parent; the do-while draws at least
                                // one. With the root at 9.5, a segment's world height is 7 × 0.25
                                // × 4 × 9.5 = 66.5, so each step is 99.75 units.
                                Vector3 pivotPosition = m_PlanetBackground.transform.FindChild(m_AwayMissionInfo.planetMap[node].parentNode[line].code).position;
                                position = mapNode.transform.position;
                                position = Vector3.MoveTowards(position, pivotPosition, 22f);
                                pivotPosition.z = -5f;
                                position.z = -5f;
                                do
                                {
                                    GameObject connector = new GameObject("Line");
                                    connector.AddComponent<SpriteRenderer>().sprite = connectorSprite;
                                    connector.transform.parent = connectors.transform;
                                    connector.transform.localScale = Vector3.one;
                                    position = Vector3.MoveTowards(position, pivotPosition, connector.transform.lossyScale.y * 1.5f);
                                    connector.transform.localPosition = connectors.transform.InverseTransformPoint(position);
                                    float yComponent = position.y - pivotPosition.y;
                                    float xComponent = position.x - pivotPosition.x;
                                    // Atan2 of the offset from the parent gives its angle in
                                    // radians; 57.29578 converts it to degrees, and subtracting 90
                                    // turns the sprite's vertical axis along the line. Example: a
                                    // parent directly to the left gives 0° − 90° = −90°.
                                    connector.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan2(yComponent, xComponent) * 57.29578f - 90f));
                                }
                                while (Vector3.Distance(pivotPosition, position) > 20f);
                            }
                        }
                        else
                        {
                            // Root nodes pulse with the AwayMissionNodeAnim clip, loaded from
                            // Resources and added to a new Animation component.
                            mapNode.gameObject.AddComponent<Animation>();
                            mapNode.animation.AddClip(Resources.Load<AnimationClip>("Exploration/Animations/AwayMissionNodeAnim"), "AwayMissionNodeAnim");
                            mapNode.animation.Play("AwayMissionNodeAnim");
                        }
                    }
                    // The root is shrunk to 8.5 after the connectors are placed. Their steps were
                    // measured at the build scale of 9.5, and the whole map, lines included,
                    // scales down together.
                    m_AwayMissionRoot.transform.localScale = new Vector3(8.5f, 8.5f, 1f);
                }
                else
                {
                    // Dismiss the Episode UI
                    EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_HIDE_UI_AND_GAME );
                    
                    m_AwayMissionRoot.SetActive(true);

                    // Re-entry marks the tapped node explored and gives every explored node the
                    // explored sprite at full alpha, without the pulse. It then reveals each node
                    // whose parents are all explored. Example: C with parents A and B stays hidden
                    // until both A and B are explored; a node without parents is unlocked from the
                    // start.
                    m_MapNodeExplored[m_CurrentNode.code] = true;

                    foreach (GameObject mapNode in m_MapNodeDictionary.Keys)
                    {
                        if (m_MapNodeExplored[m_MapNodeDictionary[mapNode].code])
                        {
                            Object.Destroy(mapNode.animation);
                            mapNode.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/Images/PlanetMapNodeExplored");
                            Color color = mapNode.GetComponent<SpriteRenderer>().color;
                            color.a = 1f;
                            mapNode.GetComponent<SpriteRenderer>().color = color;
                        }

                        bool unLock = true;
                        
                        if (m_MapNodeDictionary[mapNode].parentNode.Count > 0)
                        {
                            for (int parent = 0; parent < m_MapNodeDictionary[mapNode].parentNode.Count; parent++)
                            {
                                PlanetMapInfo parentNode = m_MapNodeDictionary[mapNode].parentNode[parent];
                            
                                if (m_MapNodeExplored[parentNode.code] == false)
                                {
                                    unLock = false;
                                }
                            }
                        }

                        if (unLock)
                        {
                            mapNode.gameObject.SetActive(true);
                            
                            // Loaded sprites keep their asset name, so the name check tells
                            // still-unexplored nodes, which get the pulse, apart from explored
                            // ones.
                            if (mapNode.GetComponent<SpriteRenderer>().sprite.name == "PlanetMapNodeUnexplored")
                            {
                                mapNode.gameObject.AddComponent<Animation>();
                                mapNode.animation.AddClip(Resources.Load<AnimationClip>("Exploration/Animations/AwayMissionNodeAnim"), "AwayMissionNodeAnim");
                                mapNode.animation.Play("AwayMissionNodeAnim");
                            }
                        }
                    }

                    // The map is finished when every non-optional node is explored; optional nodes
                    // never hold it back. Outside an episode the success popup follows; inside one
                    // the mission is stopped directly.
                    bool finish = true;
                    foreach (GameObject mapNode in m_MapNodeDictionary.Keys)
                    {
                        if( (!m_MapNodeDictionary[mapNode].isOptional) && (m_MapNodeExplored[m_MapNodeDictionary[mapNode].code] == false) )
                        {
                            finish = false;
                        }
                    }
                    
                    if (finish == true)
                    {
                        if (m_PlanetBackground != null)
                        {
                            Object.Destroy(m_PlanetBackground);
                        }

                        //season-1 mods
                        if (EpisodeControl.SharedInstance().GetCurrentEpisode() == null)
                        {
	                        //Moved out from destroy since popups are needed to be called after the
	                        //completion of away mission
                            CreateAwayMissionSuccessPopup();
                        }
                        else
                        {
                            AwayMissionControl.SharedInstance().StopAwayMission();
                        }
                        //END : season-1 mods
                    }
                }
            }
            break;
            case EAwayMissionStates.Mission:
            {
            }
            break;
            // Hides the map and shows a star field, the player's ship and the dialogue popup under
            // the NGUI camera. The ship prefab is chosen by the ship code stored in the session's
            // HUD details.
            case EAwayMissionStates.PlanetaryDialogue:
            {
                // Dismiss the Episode UI
                EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_HIDE_UI_AND_GAME );

                m_AwayMissionRoot.SetActive(false);
                Camera.main.orthographicSize = 500f;
                m_StarManager = new StarManager();
                string shipCode = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["shipCode"].ToString();
                if(shipCode.CompareTo("o2444") == 0)
                {
					m_PlanetaryDialogueSpaceShip = Utility.instantiateGameObjectFormBundle(null, "MiniGame/Prefabs/SpaceShip/SpaceShip");
                }
                else
                if(shipCode.CompareTo("o2445") == 0)
                {
                    m_PlanetaryDialogueSpaceShip = Utility.instantiateGameObjectFormBundle(null, "MiniGame/Prefabs/SpaceShip/SpaceShip_TNG");
                }
				// The ship is scaled and placed 25 units in front of the main camera, at the
				// viewport center.
				m_PlanetaryDialogueSpaceShip.transform.localScale = new Vector3(6f, 5.5f, 10f);
				m_PlanetaryDialogueSpaceShip.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 25f));
                m_PlanetaryDialogueSpaceShip.name = "PlanetaryDialogueSpaceShip";

                // The dialogue popup comes from Resources rather than a bundle. ShowNextDialogue
                // fills it, and EVENT_FIRST destroys it after the last line.
                m_PlanetaryDialoguePopUp = Object.Instantiate(Resources.Load<GameObject>("UI/Prefabs/PopUps/PlanetaryDialoguePopUp")) as GameObject;
                m_PlanetaryDialoguePopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
                m_PlanetaryDialoguePopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                
                m_PlanetaryDialoguePopUp.name = "PlanetaryDialoguePopUp";
            }
            break;
        }
    }

    /// <summary>
    /// Ticks the story, the running challenge or the star field, according to the state; other
    /// states need no per-frame work here.
    /// </summary>
    public void Update()
    {
        switch (m_CurrentState)
        {
            case EAwayMissionStates.StartStory:
            {
                m_IntroStory.Update();
            }
            break;
            case EAwayMissionStates.Mission:
            {
                // Challenge updates run only while ChallengeControl reports a current challenge.
                if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
                {
                    ChallengeControl.SharedInstance().Update();
                }
            }
            break;
            case EAwayMissionStates.PlanetaryDialogue:
            {
                m_StarManager.Update();
            }
            break;
        }
    }

    /// <summary>
    /// Opens the log popup used for node descriptions and challenge success, with an optional
    /// avatar and reward line, and enters PopUp so EVENT_FIRST waits for OK. Non-VIP avatars are
    /// titled by rank and VIPs by their upper-cased label; with no avatar, the title label keeps
    /// its prefab text. A non-zero reward is credited as the popup opens: to the episode if one
    /// runs, otherwise to the mission's income.
    /// </summary>
    private void CreateDescriptionPopUp(Avatar descriptionCharacter, string popupTitle, string descriptionText, Cost reward)
    {
        m_AwayMissionRoot.SetActive(false);
        // Dismiss the Episode UI
        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_HIDE_UI_AND_GAME );
        m_DescriptionPopUp = Object.Instantiate(Resources.Load<GameObject>("UI/Prefabs/PopUps/Captains Log")) as GameObject;
        m_DescriptionPopUp.name = "CaptainsLog";
        m_DescriptionPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_DescriptionPopUp.transform.localPosition = Vector3.zero;
        m_DescriptionPopUp.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            
        UILabel description = m_DescriptionPopUp.transform.FindChild("Anchor - Center/CenterPannel_011/Text_Captain").GetComponent<UILabel>();
        if (descriptionCharacter != null && descriptionCharacter.GetVip() == false)
        {
            description.text = descriptionCharacter.GetOfficerRankString();
        }
        else if (descriptionCharacter != null)
        {
            description.text = descriptionCharacter.GetOfficerInfo().label.ToUpper();
        }
        
        UILabel descriptionPopUpText = m_DescriptionPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_Log").GetComponent<UILabel>();
        descriptionPopUpText.text = descriptionText;
        // With a reward, the scrolling text's clip area, label and collider are set to 300 high
        // and centered at -150, and the reward line is shown.
        if (reward != Cost.zero)
        {
            Vector4 clipRange = descriptionPopUpText.transform.parent.GetComponent<UIPanel>().clipRange;
            clipRange.y = -150f;
            clipRange.w = 300f;
            descriptionPopUpText.transform.parent.GetComponent<UIPanel>().clipRange = clipRange;
            Vector3 size = descriptionPopUpText.transform.GetComponent<BoxCollider>().size;
            size.y = 300f;
            descriptionPopUpText.transform.GetComponent<BoxCollider>().size = size;
            descriptionPopUpText.height = 300;
            Vector3 center = descriptionPopUpText.transform.GetComponent<BoxCollider>().center;
            center.y = -150f;
            descriptionPopUpText.transform.GetComponent<BoxCollider>().center = center;

            m_DescriptionPopUp.transform.FindChild("Anchor - Center/Rewards").gameObject.SetActive(true);
            UILabel rewardLabel = m_DescriptionPopUp.transform.FindChild("Anchor - Center/Rewards/Text_Resource").GetComponent<UILabel>();
            rewardLabel.text = string.Empty;

            // Each non-zero resource adds "+ n NAME, ", and the trailing comma is then trimmed:
            // command 50 and points 10 give "+ 50 COMMAND, + 10 XP". Badges are shown as
            // DILITHIUM.
            if (reward.command != 0)
            {
                rewardLabel.text += "+ " + reward.command.ToString() + " COMMAND, ";
            }
            if (reward.research != 0)
            {
                rewardLabel.text += "+ " + reward.research.ToString() + " RESEARCH, ";
            }
            if (reward.power != 0)
            {
                rewardLabel.text += "+ " + reward.power.ToString() + " POWER, ";
            }
            if (reward.badges != 0)
            {
                rewardLabel.text += "+ " + reward.badges.ToString() + " DILITHIUM, ";
            }
            if (reward.points != 0)
            {
                rewardLabel.text += "+ " + reward.points.ToString() + " XP, ";
            }

            if( rewardLabel.text.EndsWith( ", " ) )
            {
                rewardLabel.text = rewardLabel.text.Remove( rewardLabel.text.LastIndexOf( ',' ) );
            }
            
            // The node's income is passed by both its description popup and its success popup, and
            // each showing credits it.
            if (EpisodeControl.SharedInstance().GetCurrentEpisode() != null)
            {
                EpisodeControl.SharedInstance().GetCurrentEpisode().AddReward(reward);
            }
            else
            {
                m_AwayMissionInfo.income += reward;
            }
        }

        UILabel title = m_DescriptionPopUp.transform.FindChild("Anchor - Center/Text_Captain's Log").GetComponent<UILabel>();
        title.text = popupTitle;
        
        m_DescriptionPopUp.transform.FindChild("Anchor - Right/btn_Accept/Text_Accept").GetComponent<UILabel>().text = "OK";
        m_DescriptionPopAcceptButton = m_DescriptionPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();

        if(descriptionCharacter!=null)
        {
            //Temporary code start: Pause the story officer
            for(int idx=0; idx < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; idx++)
            {
                // Any officer story tied to this avatar is paused and its icons are hidden while
                // the avatar appears in the popup; the OK handler resumes the story.
                if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_officerAvatar == descriptionCharacter)
                {
                    if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_LoadingIcon!=null)
                    {
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_LoadingIcon.SetActive(false);
                    }
                    if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_NotificationIcon!=null)
                    {
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_NotificationIcon.SetActive(false);
                    }
                    OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].PauseStory();
                }
            }//Temporary code end: Pause the story officer
            // The avatar itself, not a copy, is moved into the popup. Its state is saved, it goes
            // to the NGUI layer with sorting order 2, and it is parented at the glow's position
            // plus (1, 2) local units at scale 4.5. The OK handler later destroys or restores it.
            m_DescriptionCharacter = descriptionCharacter;
            
            m_DescriptionCharacter.SaveStateToHolder();
            m_DescriptionCharacter.ChangeAvatarLayer(m_DescriptionCharacter.GetAvatarGameObject().transform, (LayerMask)LayerMask.NameToLayer("NGUI"));
            m_DescriptionCharacter.ChangeAvatarSortingOrder(m_DescriptionCharacter.GetAvatarGameObject().transform, 2);
            
            GameObject glow = m_DescriptionPopUp.transform.FindChild("Anchor - Center/CharacterGlow").gameObject;
            glow.SetActive(true);            
            glow.GetComponent<UISprite>().depth = 0; // This makes sure the glow is on the bottom          
            
            Vector3 glowPosition = glow.transform.position;
            glowPosition.z = -1;
            
            m_DescriptionCharacter.SetState(E_AVATAR_STATES.STATE_INACTIVE);
            m_DescriptionCharacter.GetAvatarGameObject().transform.parent = m_DescriptionPopUp.transform.FindChild("Anchor - Center");
            m_DescriptionCharacter.GetAvatarGameObject().transform.position = glowPosition;
            m_DescriptionCharacter.GetAvatarGameObject().transform.localPosition += new Vector3(1f, 2f, 0f);
            m_DescriptionCharacter.GetAvatarGameObject().transform.localScale = new Vector3(4.5f, 4.5f, 1f);
            m_DescriptionCharacter.GetAvatarGameObject().SetActive(true);
        }
        else 
        {
            // Hide the glow when there is no character
            GameObject glow = m_DescriptionPopUp.transform.FindChild("Anchor - Center/CharacterGlow").gameObject;
            glow.SetActive(false);
            m_DescriptionCharacter = null;
        }
        // PopUp has no OnStateChange case, but SetState still resets the main camera size.
        SetState(EAwayMissionStates.PopUp);

        //For the first time when Backbutton is pressed as well as no speech bubble is destroyed
        if (PopUp.g_BackBtnTutorialPopupExists && m_DescriptionCharacter != null)
            m_DescriptionCharacter.GetAvatarGameObject().SetActive(false);
    }

    /// <summary>
    /// Starts the tapped node. If it has dialogue lines, the dialogue state is entered and the
    /// first line is shown; otherwise the description step runs at once.
    /// </summary>
    private void StartPlanetaryDialogueSequence()
    {
        if (m_CurrentNode.planetaryDialogues.Count > 0)
        {
            SetState(EAwayMissionStates.PlanetaryDialogue);
            m_PlanetaryDialogueIndex = -1;
            ShowNextDialogue();

        }
        else
        {
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1, false, 1, -1);
            ShowDescriptionPopUp();
        }
    }
    
    /// <summary>
    /// Advances to the next dialogue line and returns true, or returns false when no line is left.
    /// Past the last line, indexing the character list throws inside the try, and the catch turns
    /// that into false, which EVENT_FIRST uses to close the sequence. The previous avatar is
    /// cleaned up before that lookup, so the last one is released even on the false return, and the
    /// popup sound plays on that call too.
    /// </summary>
    private bool ShowNextDialogue()
    {
        try
        {
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_VisualSequencePopUpSound, 1, false, 1, -1);

            // Destroy the current officer character and restore to the original state
            m_PlanetaryDialogueIndex++;

            //Only if there are multiple dialogue cuts
            if (m_PlanetaryDialogueIndex > 0
                && m_DisplayAvatar != null)
            {
                if (m_DisplayAvatar.GetAvatarRole() == EAvatarRole.INDIVIDUAL_AVATAR)
                {
                    m_DisplayAvatar.Destroy();
                    m_DisplayAvatar = null;
                }
                else
                {
                    m_DisplayAvatar.RestoreToPreviousState();
                    m_DisplayAvatar = null;
                }
            }

            // The character string picks the avatar. A crew rank uses a temporary male crew
            // member, and any other rank uses the officer assigned to that rank. Anything else is
            // an officer code, created and marked INDIVIDUAL_AVATAR if not already present, so
            // that the next call destroys it instead of restoring it.
            if (Avatar.GetRankByStringCode(m_CurrentNode.planetaryDialogueCharacters[m_PlanetaryDialogueIndex]) == EOfficerRank.crew)
            {
                m_DisplayAvatar = CharacterControl.SharedInstance().GetTempCrew(EAvatarGender.MALE);
            }
            else 
            if (Avatar.GetRankByStringCode(m_CurrentNode.planetaryDialogueCharacters[m_PlanetaryDialogueIndex]) != EOfficerRank.NONE)
            {
                m_DisplayAvatar = Avatar.GetAssignedOfficerAtRank(m_CurrentNode.planetaryDialogueCharacters[m_PlanetaryDialogueIndex]);
            }
            else
            {
                m_DisplayAvatar = Avatar.GetAvatarByOfficerCode(m_CurrentNode.planetaryDialogueCharacters[m_PlanetaryDialogueIndex]);
                if (m_DisplayAvatar == null)
                {
                    m_DisplayAvatar = CharacterControl.SharedInstance().InitAvatar(m_CurrentNode.planetaryDialogueCharacters[m_PlanetaryDialogueIndex], false);
                    m_DisplayAvatar.SetAvatarRole(EAvatarRole.INDIVIDUAL_AVATAR);
                }                    
            }
            
            // The avatar itself is moved into the popup: inactive, on the NGUI layer, at the
            // glow's position with scale 3.5. Its saved state is what RestoreToPreviousState
            // returns to.
            m_DisplayAvatar.SaveStateToHolder();
            m_DisplayAvatar.ChangeAvatarLayer(m_DisplayAvatar.GetAvatarGameObject().transform, (LayerMask)LayerMask.NameToLayer("NGUI"));
            
            GameObject glow = m_PlanetaryDialoguePopUp.transform.FindChild("BottomAnchor/Panel/Character_Glow").gameObject;
            glow.GetComponent<UISprite>().depth = -1; // This makes sure the glow is on the bottom
            
            Vector3 glowPosition = glow.transform.position;
            glowPosition.z = -1;
            
            m_DisplayAvatar.GetAvatarGameObject().SetActive(true);
            m_DisplayAvatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
            m_DisplayAvatar.GetAvatarGameObject().transform.parent = m_PlanetaryDialoguePopUp.transform.FindChild("BottomAnchor/Panel");
            m_DisplayAvatar.GetAvatarGameObject().transform.position = glowPosition;
            m_DisplayAvatar.GetAvatarGameObject().transform.localScale = new Vector3(3.5f, 3.5f, 1f);
            
            UILabel text = m_PlanetaryDialoguePopUp.transform.FindChild("BottomAnchor/Panel/Text_Dialogue").GetComponent<UILabel>();
            text.text = m_CurrentNode.planetaryDialogues[m_PlanetaryDialogueIndex];
            
            UILabel rank = m_PlanetaryDialoguePopUp.transform.FindChild("BottomAnchor/Panel/Text_Rank").GetComponent<UILabel>();
            rank.text = m_DisplayAvatar.GetOfficerRankString();      
            
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Plays the popup's clip forward, or backward from its end when playInverse is set, and
    /// ClampForever holds it at its last frame. A forward request while the clip is playing stops
    /// it first; stopping rewinds a legacy Animation clip, so the forward play starts from the
    /// beginning.
    /// </summary>
    public void PlanetaryDialogPopUpAnimation(bool playInverse)
    {
        int iPlayBackSpeed;
        if (playInverse)
        {
            iPlayBackSpeed = -1;
        }
        else
        {
            iPlayBackSpeed = 1;
        }
        
        
        if (m_PlanetaryDialoguePopUp.animation.IsPlaying("PlanetoryPopUpAnimation"))
        {
            if (!playInverse)
            {
                m_PlanetaryDialoguePopUp.animation.Stop("PlanetoryPopUpAnimation");
            }
        }
        
        if (playInverse)
        {
            // Playing backward starts from the clip's end time with speed -1.
            m_PlanetaryDialoguePopUp.animation["PlanetoryPopUpAnimation"].time = m_PlanetaryDialoguePopUp.animation["PlanetoryPopUpAnimation"].length;
        }

        m_PlanetaryDialoguePopUp.animation["PlanetoryPopUpAnimation"].wrapMode = WrapMode.ClampForever;
        
        m_PlanetaryDialoguePopUp.animation["PlanetoryPopUpAnimation"].speed = iPlayBackSpeed;
        m_PlanetaryDialoguePopUp.animation.Play("PlanetoryPopUpAnimation");
    }

    /// <summary>
    /// Shows the node's description popup if the node has text, and decides what OK leads to. It
    /// leads to the node's challenge when the node has one with a scenario type, otherwise back to
    /// the map. A node with a challenge but no description starts the challenge straight away.
    /// </summary>
    private void ShowDescriptionPopUp()
    {
        if (m_CurrentNode.description.Length > 0)
        {
            Avatar descriptionCharacter = null;
            
            // A string with "oc" and a dash is a full officer code, looked up or created when its
            // data table exists. "oc" without a dash is a rank code. Anything else is a bare code
            // tried with the "oc100-", "oc90-" and "oc110-" prefixes in that order. Example: "xyz"
            // with no avatar is looked up as "oc100-xyz" first.
            if (m_CurrentNode.descriptionCharacter.ToLower().Contains("oc"))
            {
                if (m_CurrentNode.descriptionCharacter.ToLower().Contains("-"))
                {
                    descriptionCharacter = Avatar.GetAvatarByOfficerCode(m_CurrentNode.descriptionCharacter);
                    if (descriptionCharacter == null)
                    {   
                        Hashtable hasTable = HashTableRetrieval.GetHashTableFromStringCode(m_CurrentNode.descriptionCharacter);
                        // An avatar is created only when a data table exists for the code;
                        // otherwise no character is shown and the popup hides the glow.
                        if(hasTable != null)
                        {
                            descriptionCharacter = CharacterControl.SharedInstance().InitAvatar(m_CurrentNode.descriptionCharacter,true);
                        }
                        else
                        {
                            descriptionCharacter = null;
                        }
                    }
                }
                else
                {
                    EOfficerRank officerRank = Avatar.GetRankByStringCode(m_CurrentNode.descriptionCharacter);
                    if (officerRank != EOfficerRank.NONE)
                    {
                        descriptionCharacter = Avatar.GetAssignedOfficerAtRank(officerRank);
                    }
                    else
                    {
                        descriptionCharacter = null;
                    }
                }
            }
            else
            {
               descriptionCharacter = Avatar.GetAvatarByOfficerCode(m_CurrentNode.descriptionCharacter);
                if (descriptionCharacter == null)
                {
                    Hashtable hasTable = HashTableRetrieval.GetHashTableFromStringCode( "oc100-" + m_CurrentNode.descriptionCharacter);
                    if(hasTable != null)
                    {
                        descriptionCharacter = CharacterControl.SharedInstance().InitAvatar("oc100-" + m_CurrentNode.descriptionCharacter,true);

                    }
                    else
                    {
                        hasTable = HashTableRetrieval.GetHashTableFromStringCode("oc90-" + m_CurrentNode.descriptionCharacter);
                        if(hasTable != null)
                        {
                            descriptionCharacter = CharacterControl.SharedInstance().InitAvatar("oc90-" + m_CurrentNode.descriptionCharacter,true);
                            
                        }
                        else
                        {
                            hasTable = HashTableRetrieval.GetHashTableFromStringCode("oc110-" + m_CurrentNode.descriptionCharacter);
                            if(hasTable != null)
                            {
                                descriptionCharacter = CharacterControl.SharedInstance().InitAvatar("oc110-" + m_CurrentNode.descriptionCharacter,true);

                            }
                            else
                            {
                                // If none of the prefixed codes has data, the first avatar in the
                                // crew list is used, so that list must not be empty.
                                descriptionCharacter = CharacterControl.SharedInstance().m_pszCrewAvatarList[0];
                            }
                        }
                    }
                }
            }

            CreateDescriptionPopUp( descriptionCharacter , m_CurrentNode.descriptionTitle, m_CurrentNode.description, m_CurrentNode.income);
        }
        
        if (m_CurrentNode.challenge != null && m_CurrentNode.scenarioType!=null )
        {
            m_NextState = EAwayMissionStates.Mission;
            
            // With no description text no popup waits for OK, so the challenge starts here with
            // the mission's officer codes plus the node's aliens, and m_NextState is cleared.
            if (m_CurrentNode.description.Length <= 0)
            {
                m_AwayMissionRoot.SetActive(false);
                List<string> Officers = new List<string>( m_OfficerCodesList );
                foreach (string alien in m_CurrentNode.aliens)
                {
                    Officers.Add(alien);
                }
                ChallengeControl.SharedInstance().StartChallenge(m_CurrentNode.challenge, Officers, m_CurrentNode.difficulty,m_CurrentNode.scenarioType);
                m_NextState = EAwayMissionStates.NONE;
                SetState(EAwayMissionStates.Mission);
            }
        }
        else if (m_CurrentNode.challenge == null)
        {
            // A node without a challenge returns to the map once its popup is dismissed.
            m_NextState = EAwayMissionStates.PlanetaryBackground;
        }      
    }

    /// <summary>
    /// Removes the BubbleText child from every story character; StartStory calls it when the
    /// back-button tutorial popup is up, and m_IntroStory must be set.
    /// </summary>
    public void DestroySpeechBubble()
    {
        for (int ctr = 0; ctr < m_IntroStory.GetStoryCharacters().Count; ctr++)
        {
            Avatar be = m_IntroStory.GetStoryCharacters()[ctr];
            Transform bubble = be.GetAvatarGameObject().transform.FindChild("BubbleText");
            if (bubble != null)
            {
               Object.Destroy(bubble.gameObject);
            }
        } 
    }

    /// <summary>
    /// Used by the start popup's reject button to abort. Abort lets Destroy log an abort rather
    /// than a failure, and the officer shown in the popup gets its story resumed. The UI returns to
    /// the exploration map panel, or to the main menu with the previous camera for holodeck
    /// challenges, before the mission is stopped.
    /// </summary>
    public void OnClickDelay()
    { 
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_AbortMission, 1, false, 1, -1);
        Abort = true; 
        //Temporary code start: Restarting the story officer if mission is cancelled in between
        if(officer!=null)
        {
            for(int idx=0; idx < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; idx++)
            {
                if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_officerAvatar == officer)
                {
                    if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_LoadingIcon!=null)
                    {
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_LoadingIcon.SetActive(true);
                    }
                    if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_NotificationIcon!=null)
                    {
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_NotificationIcon.SetActive(true);
                    }
                    OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].ResumeStory();
                }
            }//Temporary code end: Restarting the story officer if mission is cancelled in between               
        }
        Object.Destroy(m_AwayMissionPopUp);
        if (!SessionManager.SharedInstance().isChallengeFromHolodeck)
        {
            // Bring back the Episode UI
            EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_SHOW_EXPLORATIONMAPPANEL );
        }
        else
        {
            MainDriver.GetSharedInstance().ResetCameraToPreviousState();
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
        }
			AwayMissionControl.SharedInstance().StopAwayMission();

    }

    // Interface IEventListener
    #region EventSystem
    public void RegisterEvents()
    {
        // The five listeners added here match the five that UnRegisterEvents removes. EVENT_FIRST
        // carries a screen position, which the handler casts to Vector2.
        EventHandler.SharedInstance().AddListener(EventId.EVENT_STORY_COMPLETE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_COMPLETED, this);

		EventHandler.SharedInstance().AddListener(EventId.EVENT_CUTSCENE_VIDEO_FINISHED, this );
    }
    
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_STORY_COMPLETE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_COMPLETED, this);

		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CUTSCENE_VIDEO_FINISHED, this );
    }
    
    /// <summary>
    /// The cutscene's end starts the intro, and the intro timer opens officer selection. Story
    /// completion moves to the map, and taps are read according to the current state. Challenge
    /// results lead to a success popup, back to the map, or to the failure path.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
			case EventId.EVENT_CUTSCENE_VIDEO_FINISHED:
			{
				StartAwayMission();
			}
			break;
            case EventId.EVENT_STORY_COMPLETE:
            {
                // Only a completion without data, while the intro story is alive, ends the story.
                // Officers created just for the mission (individual or alien) are destroyed and
                // the rest restored. The story roots are destroyed, and the map is entered.
                if (data == null && m_IntroStory != null)
                {
                    foreach (Avatar officer in m_OfficerList)
                    {
				        if(officer.GetAvatarRole() == EAvatarRole.INDIVIDUAL_AVATAR || officer.GetAvatarRole() == EAvatarRole.ALIEN)
				        {
			    	        officer.Destroy();
				        }
				        else
				        {
			    	        officer.RestoreToPreviousState();
				        }
                    }
                    Object.Destroy(m_ChallengeRoot);
                    Object.Destroy(m_Background);
                    Object.Destroy(m_Avatar);                   
                    m_IntroStory.Destroy();
                    m_IntroStory = null;
                    SetState(EAwayMissionStates.PlanetaryBackground);
                }
            }
            break;
            case EventId.EVENT_TIMER_DESTROYED:
            {
                // Only the intro timer matters; events for other timers are ignored.
                if ((Timer)data == m_IntroAnimTimer)
                {
                    m_IntroAnimTimer = null;
                    Object.Destroy(m_IntroAnimBackground);
                    UIController.GetSharedInstance().SetState(UIController.EUIState.AwayMissionCharacterSelectionScreen);
                }
            }
            break;
            case EventId.EVENT_FIRST:
            {
                // In PlanetaryDialogue a tap rewinds the popup. If another line exists it is shown
                // and the popup replays; otherwise the star field, popup and ship are destroyed,
                // the index returns to -1, and the node's description step follows.
                if (m_CurrentState == EAwayMissionStates.PlanetaryDialogue)
                {
                    PlanetaryDialogPopUpAnimation(true);                    
                    
                    if (!ShowNextDialogue())
                    {
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1, -1);
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1, false, 1, -1);
                        
                        m_StarManager.Destroy();
                        m_StarManager = null;

                        Object.Destroy(m_PlanetaryDialoguePopUp);
                        Object.Destroy(m_PlanetaryDialogueSpaceShip);
                        m_PlanetaryDialogueIndex = -1;                        

                        ShowDescriptionPopUp();
                    }
                    else
                    {
                        PlanetaryDialogPopUpAnimation(false);
                    }
                }
                else if (m_CurrentState == EAwayMissionStates.PlanetaryBackground)
                {
                    // A map tap casts a ray from the tapped point along +z against the Default
                    // layer, where the map node colliders are. Any node hit becomes m_CurrentNode,
                    // explored or not. An unexplored node starts its dialogue unless a popup is
                    // open. Outside the ship tutorial, an explored node shows an "Explored!"
                    // message and puts the main UI camera back at a fixed position and size.
                    RaycastHit info;
                    Vector3 position = Camera.main.ScreenToWorldPoint((Vector2)data);
                    if (Physics.Raycast(position, Vector3.forward, out info, Mathf.Infinity, 1 << LayerMask.NameToLayer("Default")))
                    {
                        m_CurrentNode = m_MapNodeDictionary[info.collider.gameObject];
                        if (m_MapNodeExplored[m_CurrentNode.code] == false && PopUp.g_PopupExists==false)
                        {
                            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1, -1);
                            StartPlanetaryDialogueSequence();

                            // During the ship tutorial, while its step index is below 13, the
                            // tutorial is advanced after the node opens.
                            if ((MainDriver.g_bIsShipTutorialRunning == true) && (TutorialController.getSharedInstance().getCurrentTutorialIndex() < 13))
                            {
                                // Temp Patch when award and Player do not merge well.
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
                            }
                        }
                        else if (PopUp.g_PopupExists == false && (MainDriver.g_bIsShipTutorialRunning==false))
                        {
                            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false, 1, -1);
                            //Exposing PopUp for planetory map explored.
                            UIController.GetSharedInstance().GetPopupSharedInstance().createPopUpWithTitleAndMessage(
                               "Explored!",
                               "This node has been explored already.");
                            UIController.camera_main.transform.position = new Vector3(-1400f, 325f, -1000f);
                            UIController.camera_main.orthographicSize = 2760f;
                        }
                    }
                }
                else if (m_CurrentState == EAwayMissionStates.PopUp)
                {
                    // Popup taps use the NGUI camera and layer; the ray origin is pulled back half
                    // a unit, so a collider at the tapped depth lies ahead of it.
                    RaycastHit info;
                    Vector3 position = UIController.camera_nui.ScreenToWorldPoint((Vector2)data);
                    position.z = position.z - 0.5f;
                    if (Physics.Raycast(position, Vector3.forward, out info, Mathf.Infinity, 1 << LayerMask.NameToLayer("NGUI")))
                    {
                        // On OK the avatar's officer story resumes. A non-VIP individual or alien
                        // avatar is destroyed, and any other is restored to its saved state. The
                        // popup is destroyed before m_NextState is acted on.
                        if (info.collider == m_DescriptionPopAcceptButton)
                        {
                            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1, false, 1, -1);

                            if (m_DescriptionCharacter != null)
                            {
                                //Temporary code start: Resuming the story officer
				                for(int idx=0; idx < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; idx++)
				                {
				                    if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_officerAvatar == m_DescriptionCharacter)
				                    {
				                        if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_LoadingIcon!=null)
				                        {
				                            OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_LoadingIcon.SetActive(true);
				                        }
				                        if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_NotificationIcon!=null)
				                        {
				                            OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].m_NotificationIcon.SetActive(true);
				                        }
				                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[idx].ResumeStory();
				                    }
				                }//Temporary code end: Resuming the story officer
                                if(m_DescriptionCharacter.GetVip() == false && 
                                    (m_DescriptionCharacter.GetAvatarRole() == EAvatarRole.INDIVIDUAL_AVATAR 
                                     || 
                                     m_DescriptionCharacter.GetAvatarRole() == EAvatarRole.ALIEN))
                                {
                                    m_DescriptionCharacter.Destroy();
                                }
                                else
                                {
                                    m_DescriptionCharacter.RestoreToPreviousState();
                                }
                            }

                            Object.Destroy(m_DescriptionPopUp);

                            switch (m_NextState)
                            {
                                case EAwayMissionStates.PlanetaryBackground:
                                {
                                    m_NextState = EAwayMissionStates.NONE;
                                    SetState(EAwayMissionStates.PlanetaryBackground);
                                }
                                break;
                                case EAwayMissionStates.Mission:
                                {
                                    // Tutorial settings for one challenge code and step index are
                                    // changed before the challenge starts. The challenge gets the
                                    // officer codes plus the node's aliens, and during the ship
                                    // tutorial the new-challenge tutorial is announced afterwards.
                                    if (MainDriver.g_bIsShipTutorialRunning == true)
                                    {
                                        string challengeCode = m_CurrentNode.challenge.code;
                                        if (string.Equals(challengeCode, "o1305"))
                                        {
                                            TutorialController.getSharedInstance().isNewChallengeTimerPopUpEnabled = false;
                                            TutorialController.getSharedInstance().isOldChallengeTimerTutorialEnabled = false;
                                        }
                                    }

                                    if ((MainDriver.g_bIsShipTutorialRunning == true) && (TutorialController.getSharedInstance().getCurrentTutorialIndex() < 13))
                                    {
                                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_TUTORIAL_VIEW);
                                    }

                                    m_AwayMissionRoot.SetActive(false);
                                    List<string> Officers = new List<string>(m_OfficerCodesList);
                                    foreach (string alien in m_CurrentNode.aliens)
                                    {
                                        Officers.Add(alien);
                                    }
                                    
                                    ChallengeControl.SharedInstance().StartChallenge(m_CurrentNode.challenge, Officers, m_CurrentNode.difficulty, m_CurrentNode.scenarioType);
                                    m_NextState = EAwayMissionStates.NONE;
                                    SetState(EAwayMissionStates.Mission);

                                    if( MainDriver.g_bIsShipTutorialRunning )
                                    {
                                        EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_NEW_CHALLENGE_TUTORIAL_START);
                                    }

                                }
                                break;
                            }
                        }
                    }
                }
                else if (m_CurrentState == EAwayMissionStates.AwayMissionDescription)
                {
                    RaycastHit info;
                    Vector3 position = UIController.camera_nui.ScreenToWorldPoint((Vector2)data);
                    position.z = position.z - 0.5f;
                    if (Physics.Raycast(position, Vector3.forward, out info, Mathf.Infinity, 1 << LayerMask.NameToLayer("NGUI")))
                    {
                        // Accepting clears UI delegates, hides the UI and plays the cutscene at
                        // index 3 of MainDriver's list; EVENT_CUTSCENE_VIDEO_FINISHED then calls
                        // StartAwayMission.
                        if (info.collider == m_AwayMissionAcceptButtonCollider)
                        {
							UIController.GetSharedInstance().ClearAlldelegates();
                            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false, 1, -1);
                            Object.Destroy(m_AwayMissionPopUp);
                            EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_HIDE_UI_AND_GAME );
							MediaPlayer.getInstance().playVideo( MainDriver.GetSharedInstance().videosCutScene[3],"3", MainDriver.GetSharedInstance().m_mediaPlayerObj, false );
                        }
                        else if (info.collider == m_AwayMissionRejectButtonCollider)
                        {                          
                          OnClickDelay();
                        }
                    }
                }
                else if (m_CurrentState == EAwayMissionStates.AwayMissionComplete)
                {
                    RaycastHit info;
                    Vector3 position = UIController.camera_nui.ScreenToWorldPoint((Vector2)data);
                    position.z = position.z - 0.5f;
                    if (Physics.Raycast(position, Vector3.forward, out info, Mathf.Infinity, 1 << LayerMask.NameToLayer("NGUI")))
                    {
                        // Accepting the success or failure popup returns to the map panel, or to
                        // the main menu for holodeck challenges, and stops the mission.
                        if (info.collider == m_AwayMissionAcceptButtonCollider)
                        {
                            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false, 1, -1);
                            Object.Destroy(m_AwayMissionPopUp);
                            if (!SessionManager.SharedInstance().isChallengeFromHolodeck)
                            {
                                // Bring back the Episode UI
                                EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_SHOW_EXPLORATIONMAPPANEL );
                            }
                            else
                            {
                                MainDriver.GetSharedInstance().ResetCameraToPreviousState();
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
                            }
                            AwayMissionControl.SharedInstance().StopAwayMission();
                        }                        
                    }
                }
                break;
            }
            case EventId.EVENT_CHALLENGE_COMPLETED:
            {
                // The payload must be a Hashtable with a bool "Success" entry; the unboxing cast
                // throws otherwise.
                Hashtable challengeData = data as Hashtable;
                if ((bool)challengeData[ "Success" ] == true)
                {
                    // With an empty success description, no popup is shown and the map is shown
                    // again at once.
                    if (m_CurrentNode.successDescripiton.Length > 0)
                    {
                        Avatar descriptionCharacter = null;

                        // Success characters resolve differently from description ones: an "oc"
                        // string is a rank code, or an existing avatar if it contains "oc110", and
                        // is never created. Other strings use the same prefix search and crew
                        // fallback.
                        if (m_CurrentNode.successDescriptionCharacter.ToLower().Contains("oc"))
                        {
                            EOfficerRank officerRank = Avatar.GetRankByStringCode(m_CurrentNode.successDescriptionCharacter);
                            
                            if (officerRank != EOfficerRank.NONE)
                            {
                                descriptionCharacter = Avatar.GetAssignedOfficerAtRank(officerRank);
                            }
                            else if (m_CurrentNode.successDescriptionCharacter.ToLower().Contains("oc110"))
                            {
                                descriptionCharacter = Avatar.GetAvatarByOfficerCode(m_CurrentNode.successDescriptionCharacter);
                            }
                            else
                            {
                                descriptionCharacter = null;
                            }
                        }
                        else
                        {
                            descriptionCharacter = Avatar.GetAvatarByOfficerCode(m_CurrentNode.successDescriptionCharacter);
                            if (descriptionCharacter == null)
                            {
                                Hashtable hasTable = HashTableRetrieval.GetHashTableFromStringCode("oc100-" + m_CurrentNode.successDescriptionCharacter);
                                if(hasTable != null)
                                {
                                    descriptionCharacter = CharacterControl.SharedInstance().InitAvatar("oc100-" + m_CurrentNode.successDescriptionCharacter,true);
                                    
                                }
                                else
                                {
                                    hasTable = HashTableRetrieval.GetHashTableFromStringCode("oc90-" + m_CurrentNode.successDescriptionCharacter);
                                    if(hasTable != null)
                                    {
                                        descriptionCharacter = CharacterControl.SharedInstance().InitAvatar("oc90-" + m_CurrentNode.successDescriptionCharacter,true);
                                        
                                    }
                                    else
                                    {
                                        hasTable = HashTableRetrieval.GetHashTableFromStringCode("oc110-" + m_CurrentNode.successDescriptionCharacter);
                                        if(hasTable != null)
                                        {
                                            descriptionCharacter = CharacterControl.SharedInstance().InitAvatar("oc110-" + m_CurrentNode.successDescriptionCharacter,true);
                                            
                                        }
                                        else
                                        {
                                            descriptionCharacter = CharacterControl.SharedInstance().m_pszCrewAvatarList[0];
                                        }
                                    }
                                }
                            }
                        }

                        CreateDescriptionPopUp( descriptionCharacter, "Challenge Success!", m_CurrentNode.successDescripiton, m_CurrentNode.income);
                        
                        // m_NextState is set after the popup is built; it is read only when OK is
                        // pressed.
                        m_NextState = EAwayMissionStates.PlanetaryBackground;
                    }
                    else
                    {
                        SetState(EAwayMissionStates.PlanetaryBackground);
                    }
                }
                else
                {
                    //season-1 mods
                    if (EpisodeControl.SharedInstance().GetCurrentEpisode() == null)
                    {
                        //Moved out from Destroy since popups are needed to be called 
                        //after the completion of away mission.
                        CreateAwayMissionFailurePopup();
                    }
                    else
                    {
                        // A failed challenge ends the mission: outside an episode through the
                        // failure popup, whose accept stops it, and inside one by stopping it at
                        // once.
                        AwayMissionControl.SharedInstance().StopAwayMission();
                    }
                }
                break;
            }
        }
    }
    #endregion
}
