/*
 * Drives the in-challenge HUD. It caches NGUI widgets found at fixed child paths and routes button
 * clicks to its own handlers. It shows the current challenge, taken from ChallengeControl's shared
 * instance, as a progress bar, a ten-cell damage bar, a countdown and a neutral-cube count.
 * Players spend cubes on the attack and repair buttons and on up to two perk buttons that
 * ShowStartOverlay builds from the ship's capabilities. Update moves progress toward its target
 * and starts the success sequence when the bar fills; AddDamage starts the failure sequence when
 * the unlocked cells are all filled. Awake must run Init first, because every widget field starts
 * null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengeUI : MonoBehaviour, IEventListener 
{
	/// <summary>
	/// Fill sprite for challenge progress; its fillAmount always mirrors m_CurrentProgressValue,
	/// which runs from 0 to 1.
	/// </summary>
	private UISprite m_ptrProgressBar = null;
	private GameObject m_ptrHealthBar = null;
	/// <summary>
	/// These three lists run in parallel, with indexes 0 to 9 filled by Init from children Bar1 to
	/// Bar10. Index i in each list is the same damage cell, and the code enables one of its three
	/// sprites to show that cell as filled, empty or locked.
	/// </summary>
	private List<UISprite> m_pszActiveDamageBar = null;
	private List<UISprite> m_pszInActiveDamageBar = null;
	private List<UISprite> m_pszLockedDamageBar = null;
	/// <summary>
	/// Countdown label. Besides showing time, it blinks in the final seconds because its enabled
	/// flag is toggled each time m_BlinkingAnimationTimer expires.
	/// </summary>
	private UILabel m_ptrTimer = null;
	private GameObject m_ptrTimerBg1 = null;
	private GameObject m_ptrTimerBg2 = null;
	private GameObject m_ptrTimerBg3 = null;
	/// <summary>
	/// Center panel that serves as both the start overlay and the pause overlay. It also parents
	/// the four trait description objects cached in m_ptrTraitsLabels.
	/// </summary>
	private GameObject m_ptrPauseBackground = null;
	private UILabel m_ptrCubeCountText = null;
	/// <summary>
	/// Accept button on the overlay. Its click runs StartButton, which handles both the first start
	/// and resuming after a pause.
	/// </summary>
	private GameObject m_ptrBtnStarMission = null;
	private UISprite m_PlaySprite = null;
	private UISprite m_PauseSprite = null;
	private GameObject m_btnPause = null;
    /// <summary>
    /// Looked up and wired only when the challenge is not a training challenge, so it stays null in
    /// training. Every use is guarded by that same check.
    /// </summary>
    private GameObject m_ptrExit = null;
	/// <summary>
	/// Buttons 1 and 2 are the fixed attack and repair actions. Buttons 3 and 4 are perk slots:
	/// ShowStartOverlay hides them and re-enables each one only for a matching earned capability.
	/// </summary>
	private GameObject m_ptrButton1 = null;
	private GameObject m_ptrButton2 = null;
	private GameObject m_ptrButton3 = null;
	private GameObject m_ptrButton4 = null;
	private GameObject m_ptrFacePanel = null;
	private GameObject m_ptrBottomPanelBg2 = null;
	private UILabel m_ptrEnergyText = null;
	private UIButton m_btnSpendDilithium = null;
	/// <summary>
	/// Null until the countdown first drops into its final window. After that, a new 0.4 s timer
	/// replaces it each time the previous one expires.
	/// </summary>
	private Timer m_BlinkingAnimationTimer = null;
	/// <summary>
	/// Number of damage cells currently shown filled, which is also the index of the next cell
	/// AddDamage fills.
	/// </summary>
	private int m_DamageValue = 0;
	/// <summary>
	/// m_ProgressValue is the target set by AttackButton; m_CurrentProgressValue is the displayed
	/// value, which Update moves toward the target.
	/// </summary>
	private float m_ProgressValue = 0.0f;
	private float m_CurrentProgressValue = 0.0f;
	/// <summary>
	/// True while the overlay is up after a pause. StartButton and ShowStartOverlay use it to tell
	/// a resume from a fresh start, and the action buttons ignore clicks while it is set.
	/// </summary>
	private bool m_bPaused = false;
	private GameObject m_ptrStartLabel = null;
	private GameObject m_ptrSuccessLabel = null;
	private GameObject m_ptrFailureLabel = null;
	/// <summary>
	/// Number of unlocked damage cells: the scenario's healthBarSize plus one per DamageBar+
	/// capability, capped at the ten cells. AddDamage fails the challenge when m_DamageValue
	/// reaches it.
	/// </summary>
	private int m_DamageBarSize = 0;
	private EChallengeType challengeType;
	/// <summary>
	/// Local positions for the skill type label and the recommended-for label. ShowStartOverlay
	/// overwrites them only for diplomacy and engineering, so other challenge types use whatever
	/// these fields hold at that point.
	/// </summary>
	private Vector3 skillTypePosition = new Vector3( -152.9f, 180.0f, 0.0f);
	private Vector3 skillRecommendedTextPosition = new Vector3( -97.3f, 180.0f, 0.0f );
	/// <summary>
	/// Ensures the success sequence in Update fires once per run; ShowStartOverlay clears it on a
	/// fresh start.
	/// </summary>
	private bool m_bChallengeFinished = false;
	/// <summary>
	/// Index 0 describes the attack button, 1 the repair button, and 2 and 3 the perk buttons 3 and
	/// 4.
	/// </summary>
	private GameObject[] m_ptrTraitsLabels = null;
	/// <summary>
	/// Colour for the average and skill labels. Only the diplomacy case in ShowStartOverlay
	/// replaces it.
	/// </summary>
	private Color32 textColorForChallengeName = new Color32( 49, 194, 255, 255 );
	private AudioSource m_audioSource;
	
	// Button Cost Gameobject
	private Dictionary<UIButton, int> buttonCostDict;
	
	// additional icons perk
	private int numberOfAdditonalIcons = 0;
	/// <summary>
	/// Additional-icons perk settings, copied in ShowStartOverlay from the capability's earning,
	/// powerIcon and duration. The timer is non-null only while the perk is active, and
	/// EVENT_TIMER_DESTROYED clears it.
	/// </summary>
	private int additionalIconsCost = 0;
	private int additionalIconsDuration = 0;
	private Timer additionalIconsTimer = null;

	// halt icons perk
	private int haltTimerCost = 0;
	/// <summary>
	/// Halt-timer perk settings. Its duration is taken from the capability's earning field, not its
	/// duration field, and while haltTimer is non-null the challenge countdown is kept paused.
	/// </summary>
	private int haltTimerDuration = 0;
	private Timer haltTimer = null;

	// halt damage perk
	private int haltDamageCost = 0;
	/// <summary>
	/// Halt-damage perk settings. While haltDamageTimer is non-null, AddDamage returns without
	/// adding damage.
	/// </summary>
	private int haltDamageDuration = 0;
	private Timer haltDamageTimer = null;

	// Use this for initialization
	void Awake ()
	{
		// Init has to run before everything below, because it fills every widget field used here
		// and registers the event listeners.
		Init();
		
		// Start with an empty progress bar and no damage. ShowStartOverlay later applies the
		// scenario's locked cells.
		m_ptrProgressBar.fillAmount 				= 0.0f;
		// reset damage bar
		m_DamageValue = 0;
		// Loops over all ten cells so each one shows its empty sprite rather than its filled one.
		for ( int i = 0; i < m_pszActiveDamageBar.Count; i++ )
		{
			m_pszActiveDamageBar[i].enabled 		= false;
			m_pszInActiveDamageBar[i].enabled 		= true;
		}

		// The labels show the cube cost of attack (progressIcons) and repair (repairIcons). The
		// cast needs the scenario to be a Scenarios_1_4_1; any other type throws
		// InvalidCastException here and at every similar cast below.
		m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons.ToString();
		m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons.ToString();

		// Each onClick list is replaced rather than appended to, so only these handlers remain.
		// EventDelegate finds the handler by method name, so the strings must match the method
		// names in this class.
		List<EventDelegate> atkButtonCbDelegate = new List<EventDelegate>();
		atkButtonCbDelegate.Add( new EventDelegate( this, "AttackButton" ) );
		m_ptrButton1.GetComponent<UIButton>().onClick = atkButtonCbDelegate;

		List<EventDelegate> defButtonCbDelegate = new List<EventDelegate>();
		defButtonCbDelegate.Add( new EventDelegate( this, "DefenseButton" ) );
		m_ptrButton2.GetComponent<UIButton>().onClick = defButtonCbDelegate;

		List<EventDelegate> pauseButtonCbDelegate = new List<EventDelegate>();
		pauseButtonCbDelegate.Add( new EventDelegate( this, "PauseButton" ) );
		m_btnPause.GetComponent<UIButton>().onClick = pauseButtonCbDelegate;

		// The exit button is wired only outside training, since m_ptrExit is null there.
		if (!MainDriver.GetSharedInstance().m_bIsTrainingChallenge) {
			List<EventDelegate> exitButtonCbDelegate = new List<EventDelegate>();
			exitButtonCbDelegate.Add( new EventDelegate( this, "ExitButton" ) );
			m_ptrExit.GetComponent<UIButton>().onClick = exitButtonCbDelegate;
		}

		List<EventDelegate> startButtonCbDelegate = new List<EventDelegate>();
		startButtonCbDelegate.Add( new EventDelegate( this, "StartButton" ) );
		m_ptrBtnStarMission.GetComponent<UIButton>().onClick = startButtonCbDelegate;

		// Both flags start cleared, so the first StartButton click takes the fresh-start path.
		m_bPaused = false;
		m_bChallengeFinished = false;
	}

	/// <summary>
	/// Refreshes the HUD each time the object becomes active: cube count, restored progress fill
	/// and cost labels.
	/// </summary>
	void OnEnable()
	{
		// During the ship tutorial, pause and repair keep whatever enabled state they have, which
		// ShowStartOverlay sets to disabled.
		if(!MainDriver.g_bIsShipTutorialRunning)
		{
			m_btnPause.GetComponent<UIButton>().enabled 				= true;
			m_ptrButton2.GetComponent<UIButton>().enabled 				= true;
		}
		
		// cube count text
		if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager() != null )
		{
			// Shows the current neutral cube count when a cube manager exists.
			m_ptrCubeCountText.text = ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount().ToString();
		}
		else
		{
			// With no cube manager, the count reads 0 and both action buttons get the same
			// unaffordable look the handlers apply when the count falls below a cost.
			m_ptrCubeCountText.text = "0";

			// Button 1
			m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
			m_ptrButton1.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
			m_ptrButton1.GetComponent<UIButton>().UpdateColor(true, true);
			// Button 2
			m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
			m_ptrButton2.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
			m_ptrButton2.GetComponent<UIButton>().UpdateColor(true, true);
		}

		// Restores the fill that OnDisable zeroed. m_CurrentProgressValue survives a disable and
		// enable, so progress reappears where it was.
		m_ptrProgressBar.fillAmount = m_CurrentProgressValue;

		m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons.ToString();
		m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons.ToString();
	}
	
	/// <summary>
	/// Clears only the visible count and fill. The progress values in fields are kept so OnEnable
	/// can restore them.
	/// </summary>
	void OnDisable()
	{
		m_ptrCubeCountText.text = "0";
		m_ptrProgressBar.fillAmount = 0.0f;
	}

	/*
	 * NAME : Init
	 * DESC : initializes members
	 */
	void Init()
	{
		// Every FindChild path must match the prefab hierarchy exactly. A missing child returns
		// null and the GetComponent call after it throws.
		m_ptrProgressBar 	= transform.FindChild( "Anchor - Top/Panel/Barfillone/Bar" ).GetComponent<UISprite>();
		
		m_ptrHealthBar 		= transform.FindChild( "Anchor - Top/Panel/Barfilltwo" ).gameObject;
		
		m_pszActiveDamageBar = new List<UISprite>();
		m_pszInActiveDamageBar = new List<UISprite>();
		m_pszLockedDamageBar = new List<UISprite>();
		// The loop runs 1 to 10 to match the child names Bar1 to Bar10, so Bar n lands at list
		// index n-1.
		for( int i=1; i<=10; i++ )
		{
			m_pszActiveDamageBar.Add( transform.FindChild( "Anchor - Top/Panel/Barfilltwo/Panel/Bar" + i + "/enable" ).GetComponent<UISprite>() );
			m_pszInActiveDamageBar.Add( transform.FindChild( "Anchor - Top/Panel/Barfilltwo/Panel/Bar" + i + "/disable" ).GetComponent<UISprite>() );
			m_pszLockedDamageBar.Add( transform.FindChild( "Anchor - Top/Panel/Barfilltwo/Panel/Bar" + i + "/locked" ).GetComponent<UISprite>() );
		}
		
		m_ptrTimer					= transform.FindChild( "Anchor - Top/Panel/Timer/BGone/lbl_timer" ).GetComponent<UILabel>();
		m_ptrTimerBg1 				= transform.FindChild( "Anchor - Top/Panel/Timer/BGone" ).gameObject;
		m_ptrTimerBg2 				= transform.FindChild( "Anchor - Top/Panel/Timer/BGTwo" ).gameObject;
		m_ptrTimerBg3 				= transform.FindChild( "Anchor - Top/Panel/Timer/BGthree" ).gameObject;
		
		m_ptrPauseBackground 		= transform.FindChild( "Anchor - Center/Panel" ).gameObject;
		
		m_ptrCubeCountText			= transform.FindChild( "Anchor - Bottom/Panel/BGone/CubeCount" ).GetComponent<UILabel>();

		m_ptrBtnStarMission			= transform.FindChild( "Anchor - Center/Panel/btn_Accept" ).gameObject;
		if (!MainDriver.GetSharedInstance().m_bIsTrainingChallenge) {
			m_ptrExit					= transform.FindChild( "Anchor - Center/Panel/btn_Reject" ).gameObject;
        }

		m_PlaySprite				= transform.FindChild( "Anchor - Top/Panel/BorderYellow/btnplay" ).GetComponent<UISprite>();
		m_PauseSprite				= transform.FindChild( "Anchor - Top/Panel/BorderYellow/btnpause" ).GetComponent<UISprite>();
		m_btnPause					= transform.FindChild( "Anchor - Top/Panel/BorderYellow" ).gameObject;
		
		m_ptrButton1				= transform.FindChild( "Anchor - Bottom/Panel/Button1" ).gameObject;
		m_ptrButton2				= transform.FindChild( "Anchor - Bottom/Panel/Button2" ).gameObject;
		m_ptrButton3				= transform.FindChild( "Anchor - Bottom/Panel/Button3" ).gameObject;
		m_ptrButton4				= transform.FindChild( "Anchor - Bottom/Panel/Button4" ).gameObject;
		
		// The dilithium button starts disabled with its Initial child shown. StartButton and the
		// resume paths switch it to its Load child.
		m_btnSpendDilithium			= transform.FindChild( "Anchor - Top/Panel/SpendDilithium" ).GetComponent<UIButton>();
		m_btnSpendDilithium.enabled = false;
		m_btnSpendDilithium.transform.FindChild("Initial").gameObject.SetActive(true);
		m_btnSpendDilithium.transform.FindChild("Load").gameObject.SetActive(false);
		m_btnSpendDilithium.GetComponent<UISprite>().color = new Color32( 170, 56, 123, 255 );
		
		// Greyed when dilithium use is off or fewer than 2 remain, the amount DilithiumButton
		// reports as spent. The intro-mission check after it greys it regardless.
		if (( UIController.GetSharedInstance().isDilithiumUsageOn == false) || (HUDdisplay.g_iDilithium < 2))
			m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;

		if (MainDriver.g_bIsIntroMissionFinished == false) {
			m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;
		}
		
		m_ptrFacePanel				= transform.FindChild( "Anchor - Bottom/Panel/BGBack" ).gameObject;
		m_ptrBottomPanelBg2			= transform.FindChild( "Anchor - Bottom/Panel/BGtwo" ).gameObject;
		m_ptrEnergyText				= transform.FindChild( "Anchor - Bottom/Panel/BGone/TextEnergy" ).GetComponent<UILabel>();
		
		m_ptrStartLabel				= transform.FindChild( "Anchor - Bottom/Panel/BGstart" ).gameObject;
		m_ptrSuccessLabel			= transform.FindChild( "Anchor - Bottom/Panel/BGsuccess" ).gameObject;
		m_ptrFailureLabel			= transform.FindChild( "Anchor - Bottom/Panel/BGalert" ).gameObject;
		// 0.57 is the face panel fill with no perk buttons. ShowStartOverlay resets it to this and
		// changes it to 0.356 when perk slot 3 is used and 0.14 when slot 4 is used.
		m_ptrFacePanel.GetComponent<UISprite>().fillAmount = .57f;
		
		// The array order sets which trait panel each button describes; ShowStartOverlay indexes
		// it by slot.
		m_ptrTraitsLabels			= new GameObject[4];
		m_ptrTraitsLabels[0]		= m_ptrPauseBackground.transform.FindChild("TraitOne").gameObject;
		m_ptrTraitsLabels[1]		= m_ptrPauseBackground.transform.FindChild("TraitTwo").gameObject;
		m_ptrTraitsLabels[2]		= m_ptrPauseBackground.transform.FindChild("TraitThree").gameObject;
		m_ptrTraitsLabels[3]		= m_ptrPauseBackground.transform.FindChild("TraitFour").gameObject;
		
		// Subscribes to cube-collected, timer-destroyed and fail-animation events;
		// Event_Handler_Callback handles all three.
		RegisterEvents();
	}

	/*
	 * NAME : Update
	 * DESC : update called once per frame
	 */
	public void Update ()
	{
		// Progress only animates upward. When the target is reset to 0, the displayed value is not
		// lowered here; ShowStartOverlay resets both values on a fresh start.
		if ( m_CurrentProgressValue < m_ProgressValue )
		{
			// Moves at most 0.5 per second, so going from 0 to 1 takes two seconds. At 60 fps each
			// frame adds about 0.0083.
			m_CurrentProgressValue = Mathf.MoveTowards( m_CurrentProgressValue, m_ProgressValue, 0.5f * Time.deltaTime );
			m_ptrProgressBar.fillAmount = m_CurrentProgressValue;

				// Success needs a full bar, no earlier success this run, and a challenge not
				// already over. Because AddDamage sets m_ChallengeOver on failure, a bar that
				// fills after a failure does not also succeed.
				if (m_ptrProgressBar.fillAmount >= 1f && !m_bChallengeFinished && !ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver) {
					//play sound here
							
						SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ChallengeProgressBarLevelFull, 1.0f, false, 1, -1);
							
						// Marking the challenge over makes the button handlers and AddDamage
						// ignore further input during the delay.
						m_bChallengeFinished = true;
						ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver = true;
						m_ProgressValue = 0.0f;
						m_DamageValue = 0;
		
						m_ptrSuccessLabel.animation.Play("ChallengeBottomPanelsAnim");
		
						if(MainDriver.g_bIsShipTutorialRunning)
						{
							EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_HIDE_TUTORIAL_VIEW );
						}
	
						// The 2.4 s delay lets the success panel animation play before the state
						// changes. InvokeChallengeFail uses the same delay on the failure side.
						Invoke("SetChallengeSuccess", 2.4f);
				}

		}
		
		// When the challenge has no remaining-time timer, the else branch shows the scenario's
		// full time instead of a countdown.
		Timer ptrTimer = ChallengeControl.SharedInstance().GetCurrentChallenge().GetRemainingTime();
		
		if ( ptrTimer != null )
		{
			// to show alert icons & timer red

			if (ptrTimer.GetTimeRemaining() <= 10000) {
				// Button 1
				m_ptrButton1.GetComponent<UISprite>().color = new Color32( 225,15,25,255 );
				// Button 2
				m_ptrButton2.GetComponent<UISprite>().color = new Color32( 225,15,25,255 );
				// Button 3
				m_ptrButton3.GetComponent<UISprite>().color = new Color32( 225,15,25,255 );
				// Button 4
				m_ptrButton4.GetComponent<UISprite>().color = new Color32( 225,15,25,255 );

				m_ptrFacePanel.GetComponent<UISprite>().color = new Color32( 225,15,25,255 );
				m_ptrCubeCountText.color 					= new Color32( 225,15,25,255 );
				m_ptrEnergyText.color 						= new Color32( 225,15,25,255 );
				m_ptrTimerBg1.GetComponent<UISprite>().color= new Color32( 225,15,25,255 );
				m_ptrTimerBg2.GetComponent<UISprite>().color= new Color32( 100,0,0,255 );
				m_ptrTimerBg3.GetComponent<UISprite>().color= new Color32( 100,0,0,255 );
				m_ptrBottomPanelBg2.GetComponent<UISprite>().color = new Color32( 100,0,0,255 );

				
				// Blinking starts only once here. After that, Event_Handler_Callback creates the
				// next 0.4 s timer and toggles the label each time the current one expires.
				if ( m_BlinkingAnimationTimer == null )
				{
					m_BlinkingAnimationTimer = TimerController.SharedInstance().AddTimer( 1.0f * 0.4f );
				}
			}
			
			
			
			
			// Rewritten every frame from the timer, so pausing the timer freezes the displayed
			// time.
			m_ptrTimer.text = ptrTimer.GetFormattedTimeRemaining().formattedTime;
			// to past 20 sec tutorial popup
			if (MainDriver.g_bIsIntroMissionFinished == false) {
				// While the intro mission is running, at step 13, 14 or 16, when the whole-second
				// remaining time is exactly 20 and the popup has not been shown, this moves the
				// tutorial to step 14 and pauses the countdown. Integer division maps 20000 to
				// 20999 ms to 20, so it fires on the first frame in that window, and the flag
				// stops it from firing again.
				int currentStepCount = TutorialController.getSharedInstance().newChallengeStepCount;
				if (currentStepCount == 13 || currentStepCount == 14 || currentStepCount == 16) {
					if (!TutorialController.getSharedInstance().isNewChallengeTimerPopUpEnabled) {
						int tempTimeRemaining = (int)(ptrTimer.GetTimeRemaining ());
						tempTimeRemaining /= 1000;
						if (tempTimeRemaining == 20) {
							TutorialController.getSharedInstance().setNewChallengeTutorialCount(14);
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_TUTORIAL_NEXT_STEP);
							ChallengeControl.SharedInstance().GetCurrentChallenge().pauseChallengeTimer ();
							TutorialController.getSharedInstance().isNewChallengeTimerPopUpEnabled = true;
						}
					}
				}
			}
		}
		else
		{
			// Formats the scenario's totalChallengeTime through Time_HHMMSS, so the label shows
			// the full duration before a countdown exists.
			m_ptrTimer.text = new Time_HHMMSS( ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).totalChallengeTime ).formattedTime;
		}
	}

	/*
     * NAME : AttackButton
     * DESC : Attack Button 
     */
    public void AttackButton()
    {	
    	// Acts only when not paused, the challenge is not over and there are at least
    	// progressIcons neutral cubes. The cube manager is dereferenced here without a null check.
    	if( m_bPaused == false  && ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver == false &&
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() >= ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons )
    	{	
			// Medical challenges get their own sound; all other types share the special-ability
			// sound.
			if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.MEDICAL)
			{
				SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_MedicalTricorderSound, 1.0f, false, 1, -1);
			}
			else
			{
				SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_SpecialAbilitySound, 1.0f, false, 1, -1);
			}

			// Spends the attack cost before progress changes, so the affordability checks below
			// see the reduced count.
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().DecrementNeutralCubesCount( ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons );

			// In the intro mission, an attack also closes the tutorial view, resumes the countdown
			// paused by the 20-second popup and re-enables cube collection. At tutorial index 14
			// or 16 with at least 4 cubes left, it shows the arrow if none exists, and it
			// re-enables the repair button.
			if (MainDriver.g_bIsIntroMissionFinished == false) {
				EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_TUTORIAL_VIEW);
				ChallengeControl.SharedInstance().GetCurrentChallenge().resumeChallengeTimer ();
				ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().m_CollectCubeEnabled = true;
				int neutralCubeCount = ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount();
				int currentState = TutorialController.getSharedInstance().getCurrentTutorialIndex();
				if (currentState == 14 || currentState == 16) {
					if (neutralCubeCount >=4) {
						if (TutorialController.getSharedInstance().g_ptrArrowGameObject == null) {
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_SHOW_TUTORIAL_ARROW, null);
						}
					}
				}
				m_ptrButton2.GetComponent<UIButton>().enabled = true;
			}

			// After spending, each button whose cost now exceeds the count gets the unaffordable
			// look. The affordable look comes back only through EVENT_NEUTRAL_CUBE_COLLECTED.
			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons )
			{
				m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton1.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton1.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons )
			{
				m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton2.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton2.GetComponent<UIButton>().UpdateColor(true, true);
			}
			
			// Perk buttons are checked only while enabled. buttonCostDict holds keys only for perk
			// buttons set up in ShowStartOverlay, and the && short-circuit skips the lookup
			// otherwise.
			if( m_ptrButton3.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton3.GetComponent<UIButton>() ] )
			{
				m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton3.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton3.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( m_ptrButton4.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton4.GetComponent<UIButton>() ] )
			{
				m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton4.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton4.GetComponent<UIButton>().UpdateColor(true, true);
			}
				
    		// Adds progressPercentage, a percent, to the target. Lerp(0, 1, t) returns t clamped
    		// to 0..1, so a target of 0.3 with 25 gives (30 + 25) / 100 = 0.55. Clamp01 keeps the
    		// target at most 1, where Update triggers success.
    		m_ProgressValue = Mathf.Lerp(	0.0f, 
				    						1.0f, 
				    						( 100 * m_ProgressValue + ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressPercentage ) / 100 );
			m_ProgressValue = Mathf.Clamp01( m_ProgressValue );
    	} 
    }
	
	/*
     * NAME : DefenseButton
     * DESC : Defense Button
     */
    public void DefenseButton()
    {
    	// Same guard as AttackButton, but checked against the repair cost repairIcons.
    	if( m_bPaused == false && ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver == false &&
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() >= ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons )
    	{
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_SpecialAbilitySound, 1.0f, false, 1, -1);

			// Spends the repair cost first, so the affordability checks below use the new count.
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().DecrementNeutralCubesCount( ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons );

			// Repeats the intro-mission tutorial steps from AttackButton, so either action
			// dismisses the 20-second popup.
			if (MainDriver.g_bIsIntroMissionFinished == false) {
				EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_TUTORIAL_VIEW);
				ChallengeControl.SharedInstance().GetCurrentChallenge().resumeChallengeTimer ();
				ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().m_CollectCubeEnabled = true;
				int neutralCubeCount = ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount();
				int currentState = TutorialController.getSharedInstance().getCurrentTutorialIndex();
				if (currentState == 14 || currentState == 16) {
					if (neutralCubeCount >=4) {
						if (TutorialController.getSharedInstance().g_ptrArrowGameObject == null) {
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_SHOW_TUTORIAL_ARROW, null);
						}
					}
				}
				m_ptrButton2.GetComponent<UIButton>().enabled = true;
			}
			
			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons )
			{
				m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton1.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton1.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons )
			{
				m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton2.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton2.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( m_ptrButton3.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton3.GetComponent<UIButton>() ] )
			{
				m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton3.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton3.GetComponent<UIButton>().UpdateColor(true, true);
			}
			
			if( m_ptrButton4.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton4.GetComponent<UIButton>() ] )
			{
				m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton4.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton4.GetComponent<UIButton>().UpdateColor(true, true);
			}
			
			// Empties up to repairValue cells from the top down. With m_DamageValue 5 and
			// repairValue 2, cells 4 and 3 turn back to empty. The >= 0 test skips negative
			// indexes when the repair is larger than the damage.
			for ( int i = 1; i <= ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairValue; i++ )
			{
	    		if( m_DamageValue - i >= 0 )
	    		{
		    		m_pszActiveDamageBar[m_DamageValue - i].enabled = false;
		    		m_pszInActiveDamageBar[m_DamageValue - i].enabled = true;
		    	}
	    	}
	    	// Lowers the count and clamps it to 0..9. For example, 5 - 2 gives 3, and 1 - 2 clamps
	    	// to 0.
	    	m_DamageValue = Mathf.Clamp( m_DamageValue - ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairValue, 0, 9 );
	    	
			// change color
			Color32 toColor = (Color32)Color.green;
			
	    	// Picks the fill colour from the remaining damage: below 4, 4 to 7, or 8 and up. These
	    	// bands differ from those in AddDamage, which uses below 5, 5 to 7, and 8 and up.
	    	if( m_DamageValue < 4 )
	    	{
		    	toColor = new Color32( 0, 234, 46, 255 );
			}
			else
			if( m_DamageValue >= 4 &&
				m_DamageValue < 8 )
			{
				toColor = new Color32( 242, 230, 0, 255 );
			}
			else
			{
				toColor = new Color32( 206, 0, 8, 255 );
			}
			
			// Recolours all ten filled sprites, including hidden ones, so the next cell AddDamage
			// enables already has the current colour.
			for( int i=0; i<m_pszActiveDamageBar.Count; i++ )
			{
				UISprite ptrActiveBar = m_pszActiveDamageBar[i];
				ptrActiveBar.color = toColor;
			}
    	}
    }
    
	/*
     * NAME : DilithiumButton
     * DESC : Dilithium Button
     */
    public void DilithiumButton()
    {	
    	// Acts only when not paused and a countdown timer exists, and does nothing at all during
    	// the ship tutorial.
    	if( m_bPaused == false  && ChallengeControl.SharedInstance().GetCurrentChallenge().GetRemainingTime() != null )
    	{
    		if(MainDriver.g_bIsShipTutorialRunning)
    			return;
    		
    		// When dilithium use is off or fewer than 2 remain, the button is disabled and greyed
    		// instead of spending anything.
    		if (( UIController.GetSharedInstance().isDilithiumUsageOn == false) || (HUDdisplay.g_iDilithium < 2))
    		{
    			m_btnSpendDilithium.enabled = false;
    			m_btnSpendDilithium.GetComponent<UIButton>().enabled = false;
				m_btnSpendDilithium.GetComponent<UIButton>().disabledColor = Color.gray;
				m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;
    		}
    		else
    		{
				// Calls HUDdisplay.ChangeCostValues with these fixed arguments before logging and
				// spawning the cubes.
				HUDdisplay.ChangeCostValues( false, 0, 0, 0, 2, 0 );

				//analytics for dilithium usage
				Hashtable eventAttributes = new Hashtable();
				// The attribute keys and event name are strings the analytics service receives.
				// DilithiumCost is a hard-coded "2", matching the amount passed to dilithiumUsed
				// below.
				eventAttributes.Add("Item_name", ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().label);
				eventAttributes.Add("Item_code", ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().code);
				eventAttributes.Add("Category", ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().categoryCode);
				eventAttributes.Add("DilithiumCost", "2");
				eventAttributes.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Challenge_Icon_Boost", eventAttributes);

				// to play specific sound for spend dilithium.............
				SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_DilithiumSpent, 1.0f, false, 1, -1);

				// Spawns 10 neutral cubes through the cube manager, then reports 2 dilithium spent
				// to ChallengeControl.
				ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GenerateCubesOfType( ECubeType.NEUTRAL_CUBE, 10 );
				ChallengeControl.SharedInstance().dilithiumUsed(2);
    		}

    	}
    }

	/*
     * NAME : ExitButton
     * DESC : Exit Button
     */
    public void ExitButton()
    {
    	//to play the specefic sound on exit button
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_AbortButtonSound, 1.0f, false, 1, -1);

		// Marks at most one owner as aborted, checked in order: red alert first, then episode,
		// then away mission.
		if( RedAlertControl.SharedInstance().GetCurrentRedAlert() != null )
    	{
    		RedAlertControl.SharedInstance().GetCurrentRedAlert().Abort = true;
    	}
    	else
		if( EpisodeControl.SharedInstance().GetCurrentEpisode() != null )
    	{
    		EpisodeControl.SharedInstance().GetCurrentEpisode().Abort = true;
    	}
		else
		if( AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null )
    	{
    		AwayMissionControl.SharedInstance().GetCurrentAwayMission().Abort = true;
    	}
		
    	// The challenge is stopped whether or not an owner was found. Clearing m_bPaused makes the
    	// next StartButton take the fresh-start path.
    	ChallengeControl.SharedInstance().StopChallenge();
    	m_bPaused = false;

		if( MainDriver.g_bIsShipTutorialRunning )
		{
			// During the ship tutorial, sends the analytics step id "79" as a string payload.
			EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_TUTORIAL_ANALYTICS_STEP, "79" );
		}
    }
    
	/*
	 * NAME : PauseButton
	 * DESC : Pause Button
	 */
    public void PauseButton()
    {
		// Works as a toggle. It pauses only when not already paused and the state is IN_CHALLENGE;
		// every other call runs the resume branch.
		if( m_bPaused == false && ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.IN_CHALLENGE )
		{
			//to play the specefec sound on pause button
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_InfoTap, 1.0f, false, 1, -1);

			// The three perk timers are paused with the challenge, so their durations do not run
			// out behind the overlay.
			ChallengeControl.SharedInstance().GetCurrentChallenge().PauseChallenge();
			
			if( haltDamageTimer != null )
			{
				haltDamageTimer.PauseTimer();
			}
			
			if( haltTimer != null )
			{
				haltTimer.PauseTimer();
			}
			
			if( additionalIconsTimer != null )
			{
				additionalIconsTimer.PauseTimer();
			}
			
			// The accept button is relabelled so the overlay reads as a resume. m_bPaused is set
			// before ShowStartOverlay so that method skips its fresh-start reset.
			m_ptrBtnStarMission.transform.FindChild("TextStartMission").GetComponent<UILabel>().text = "RESUME MISSION";
			m_bPaused = true;
			ShowStartOverlay();
			
			// Stops the looping gameplay sound for the four listed types; other types have no loop
			// to stop.
			switch( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType)
			{
				case EChallengeType.DIPLOMACY:
					SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_DiplomacyChallengeGameplay, true, false);
				break;
				case EChallengeType.ENGINEERING:
					SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_EngineeringChallengeGameplay, true, false);
				break;
				case EChallengeType.MEDICAL:
					SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_MedicalChallengeGameplay, true, false);
				break;
				case EChallengeType.SCIENCE:
					SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_ScienceChallengeGameplay, true, false);
				break;	
					
			}
		}
		else
		{
			//to play the specefec sound on pause button
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_StartMission, 1.0f, false, 1, -1);

			// Without a cube manager, resume stops after the sound, and the overlay and m_bPaused
			// stay as they were.
			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager() == null )
			{
				return;
			}
			
			m_PlaySprite.enabled = false;
			m_PauseSprite.enabled = true;
			
			// ResumeChallenge runs before the perk timers are resumed, so the halt-timer step
			// below can pause the countdown again.
			ChallengeControl.SharedInstance().GetCurrentChallenge().ResumeChallenge();
			
			if( haltDamageTimer != null )
			{
				haltDamageTimer.ResumeTimer(true);
			}
			
			if( haltTimer != null )
			{
				// While the halt perk is active, the countdown is paused again after
				// ResumeChallenge, so it stays frozen until haltTimer expires and
				// Event_Handler_Callback resumes it.
				haltTimer.ResumeTimer(true);
				ChallengeControl.SharedInstance().GetCurrentChallenge().GetRemainingTime().PauseTimer();
			}
			
			if( additionalIconsTimer != null )
			{
				additionalIconsTimer.ResumeTimer(true);
			}
			
			// Switches the dilithium button to its Load look; the checks below grey it when it
			// cannot be used.
			m_btnSpendDilithium.enabled = true;
			m_btnSpendDilithium.transform.FindChild("Initial").gameObject.SetActive(false);
			m_btnSpendDilithium.transform.FindChild("Load").gameObject.SetActive(true);
			
			if (( UIController.GetSharedInstance().isDilithiumUsageOn == false) || (HUDdisplay.g_iDilithium < 2))
				m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;

			if (MainDriver.g_bIsIntroMissionFinished == false) {
				m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;
			}
			
			// Hides the overlay and clears m_bPaused, so the action buttons accept clicks again.
			m_ptrPauseBackground.SetActive(false);
			m_bPaused = false;

			switch( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType)
			{
				case EChallengeType.DIPLOMACY:
					// Restarts the type's gameplay loop with loop set to true, mirroring the stops
					// in the pause branch.
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_DiplomacyChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.ENGINEERING:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_EngineeringChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.MEDICAL:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_MedicalChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.SCIENCE:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ScienceChallengeGameplay, 1.0f, true, 1,0 );
				break;
			}
		}
	}
	
	/*
	 * NAME : StartButton
	 * DESC : Start Button
	 */
    public void StartButton()
    {
    	//to play the specefec sound on Start mission button
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_StartMission, 1.0f, false, 1, -1);

		// Not paused means a fresh start. The else branch is a resume, the same as PauseButton's
		// resume but without the cube-manager check.
		if( m_bPaused == false )
		{
			// Each challenge character is restored before the state switches to IN_CHALLENGE.
			for( int i = 0; i < ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllChallengeCharactersList().Count; i++ )
			{
				ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllChallengeCharactersList()[i].RestoreToPreviousState();
			}
			
			// Setting IN_CHALLENGE makes PauseButton's pause branch available.
			ChallengeControl.SharedInstance().GetCurrentChallenge().SetState( EChallengeState.IN_CHALLENGE );
			
			m_btnSpendDilithium.enabled = true;
			m_btnSpendDilithium.transform.FindChild("Initial").gameObject.SetActive(false);
			m_btnSpendDilithium.transform.FindChild("Load").gameObject.SetActive(true);
			// Unlike the resume paths, a fresh start also resets the button's base colour before
			// the grey checks.
			m_btnSpendDilithium.GetComponent<UISprite>().color = new Color32( 170, 56, 123, 255 );

			if (( UIController.GetSharedInstance().isDilithiumUsageOn == false) || (HUDdisplay.g_iDilithium < 2))
				m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;

			if (MainDriver.g_bIsIntroMissionFinished == false) {
				m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;
			}

			m_ptrPauseBackground.SetActive(false);
			
			// Plays the start panel animation. The success and failure panels use the same clip
			// name.
			m_ptrStartLabel.animation.Play("ChallengeBottomPanelsAnim");
			
			switch( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType)
			{
				case EChallengeType.DIPLOMACY:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_DiplomacyChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.ENGINEERING:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_EngineeringChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.MEDICAL:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_MedicalChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.SCIENCE:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ScienceChallengeGameplay, 1.0f, true, 1,0 );
				break;
			}
		}
		else
		{
			// Resume path. The perk timers come back after the challenge does, and haltTimer
			// pauses the countdown again just as PauseButton does.
			ChallengeControl.SharedInstance().GetCurrentChallenge().ResumeChallenge();
			
			if( haltDamageTimer != null )
			{
				haltDamageTimer.ResumeTimer(true);
			}
			
			if( haltTimer != null )
			{
				haltTimer.ResumeTimer(true);
				ChallengeControl.SharedInstance().GetCurrentChallenge().GetRemainingTime().PauseTimer();
			}
			
			if( additionalIconsTimer != null )
			{
				additionalIconsTimer.ResumeTimer(true);
			}
			
			m_btnSpendDilithium.enabled = true;
			m_btnSpendDilithium.transform.FindChild("Initial").gameObject.SetActive(false);
			m_btnSpendDilithium.transform.FindChild("Load").gameObject.SetActive(true);

			if (( UIController.GetSharedInstance().isDilithiumUsageOn == false) || (HUDdisplay.g_iDilithium < 2))
				m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;
			if (MainDriver.g_bIsIntroMissionFinished == false) {
				m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;
			}
			
			m_ptrPauseBackground.SetActive(false);
			m_bPaused = false;

			switch( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType)
			{
				case EChallengeType.DIPLOMACY:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_DiplomacyChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.ENGINEERING:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_EngineeringChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.MEDICAL:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_MedicalChallengeGameplay, 1.0f, true, 1,0 );
				break;
				case EChallengeType.SCIENCE:
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ScienceChallengeGameplay, 1.0f, true, 1,0 );
				break;
			}
		}
		
		// Both paths end showing the pause icon, since the challenge is now running.
		m_PlaySprite.enabled = false;
		m_PauseSprite.enabled = true;
		
		// During the ship tutorial, the pause button keeps its grey disabled look;
		// ShowStartOverlay disabled it.
		if( MainDriver.g_bIsShipTutorialRunning )
		{
			m_btnPause.GetComponent<UIButton>().disabledColor = Color.gray;
			m_btnPause.GetComponent<UIButton>().UpdateColor( false, true );
		}
	}

	/*
	 * NAME : ShowStartOverlay
	 * DESC : shows challenge strting overlay
	 */
	public void ShowStartOverlay()
	{
		// Shows the overlay with the play icon and locks the dilithium button in its Initial look
		// until the challenge runs.
		m_PlaySprite.enabled = true;
		m_PauseSprite.enabled = false;
		m_btnSpendDilithium.enabled = false;
		m_ptrPauseBackground.SetActive(true);
		m_btnSpendDilithium.transform.FindChild("Initial").gameObject.SetActive(true);
		m_btnSpendDilithium.transform.FindChild("Load").gameObject.SetActive(false);

		// Removes any speech bubble so it does not stay on screen over the overlay.
		ChallengeControl.SharedInstance().GetCurrentChallenge().DestroySpeechBubble();

		if (( UIController.GetSharedInstance().isDilithiumUsageOn == false) || (HUDdisplay.g_iDilithium < 2))
			m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;
		if (MainDriver.g_bIsIntroMissionFinished == false) {
			m_btnSpendDilithium.GetComponent<UISprite>().color = Color.gray;
		}

		// Set Values
		// required
		int iRequiredAverage 					= ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeDifficultyLevel() * 20;

		// current
		List<int> officers = ChallengeControl.SharedInstance().GetCurrentChallenge().GetOfficersSkillList( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType );
		// The required average is difficulty × 20, so difficulty 3 gives 60. The current average
		// is the integer mean of the officers' skills for this type: 45, 50 and 52 give 147 / 3 =
		// 49. An empty officer list throws DivideByZeroException.
		int iCurrentAverage 					= 0;
		for( int i=0; i<officers.Count; i++ )
		{
			iCurrentAverage = iCurrentAverage + officers[i];
		}
		iCurrentAverage = iCurrentAverage / officers.Count;

		// These labels are looked up on every call rather than cached. The recommended-for path
		// contains a space in the child name.
		UILabel ptrCurrrentAverageNumLabel			= transform.FindChild("Anchor - Center/Panel/TextCurrentAvgNum").GetComponent<UILabel>();
		UILabel ptrRequiredAverageNumLabel			= transform.FindChild("Anchor - Center/Panel/TextRequiredAvgNum").GetComponent<UILabel>();
		UILabel ptrSkillTypeLabel					= transform.FindChild("Anchor - Center/Panel/TextSkillType").GetComponent<UILabel>();
		UILabel ptrSkillRecommendedLabel			= transform.FindChild("Anchor - Center/Panel/TextSkillRecommended for").GetComponent<UILabel>();
	
		ptrCurrrentAverageNumLabel.text = iCurrentAverage.ToString();
		ptrRequiredAverageNumLabel.text = iRequiredAverage.ToString();
		ptrSkillTypeLabel.text = ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().skill;

		
		// pause button and abort
		m_btnPause.GetComponent<UIButton>().enabled = true;
		
		// The exit button is enabled only outside training, matching where m_ptrExit is set.
		if (!MainDriver.GetSharedInstance().m_bIsTrainingChallenge) {
			m_ptrExit.GetComponent<UIButton>().enabled = true;
		}

		// The ship tutorial locks the repair and pause buttons. OnEnable and StartButton's resume
		// paths leave them locked.
		if( MainDriver.g_bIsShipTutorialRunning )
		{
			m_ptrButton2.GetComponent<UIButton>().enabled = false;
			m_btnPause.GetComponent<UIButton>().enabled = false;
			m_btnPause.GetComponent<UIButton>().disabledColor = Color.gray;
			m_btnPause.GetComponent<UIButton>().UpdateColor( false, true );
		}

		
		// start
		if( m_bPaused == false )
		{
			// The block below runs only on a fresh start, so pausing shows the overlay without
			// resetting damage, progress or perks.
			m_bChallengeFinished = false;
			m_ptrBtnStarMission.transform.FindChild("TextStartMission").GetComponent<UILabel>().text = "START MISSION";
			
			// to set values for diff challenges
			switch( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType)
			{
				// All four types set their three panel texts. Only diplomacy and engineering move
				// the skill labels, and only diplomacy changes their colour.
				case EChallengeType.DIPLOMACY:
					m_ptrStartLabel.GetComponentInChildren<UILabel>().text = "RESOLVE CONFLICT!";
					m_ptrSuccessLabel.GetComponentInChildren<UILabel>().text = "DIPLOMACY SUCCESS!";
					m_ptrFailureLabel.GetComponentInChildren<UILabel>().text = "DIPLOMACY FAILED!";
					skillTypePosition = new Vector3( -140.6f, 180.0f, 0.0f);
					skillRecommendedTextPosition = new Vector3( -72.7f, 180.0f, 0.0f );
					textColorForChallengeName = new Color32( 182, 145, 18, 255 );
				break;
				case EChallengeType.ENGINEERING:
					m_ptrStartLabel.GetComponentInChildren<UILabel>().text = "ENGINEER SOLUTION!";
					m_ptrSuccessLabel.GetComponentInChildren<UILabel>().text = "ENGINEERING SUCCESS!";
					m_ptrFailureLabel.GetComponentInChildren<UILabel>().text = "ENGINEERING FAILED!";
					skillTypePosition = new Vector3( -131.9f, 180.0f, 0.0f);
					skillRecommendedTextPosition = new Vector3( -56.4f, 180.0f, 0.0f );
				break;
				case EChallengeType.MEDICAL:
					m_ptrStartLabel.GetComponentInChildren<UILabel>().text = "BEGIN PROCEDURE!";
					m_ptrSuccessLabel.GetComponentInChildren<UILabel>().text = "PROCEDURE SUCCESS!";
					m_ptrFailureLabel.GetComponentInChildren<UILabel>().text = "PROCEDURE FAILED!";
				break;
				case EChallengeType.SCIENCE:
					m_ptrStartLabel.GetComponentInChildren<UILabel>().text = "INVESTIGATE THEORY!";
					m_ptrSuccessLabel.GetComponentInChildren<UILabel>().text = "SCIENCE SUCCESS!";
					m_ptrFailureLabel.GetComponentInChildren<UILabel>().text = "SCIENCE FAILED!";
				break;
					
			}
			// Applies the positions and colour fields, which may still hold values from an earlier
			// call for types that do not set them.
			ptrSkillTypeLabel.transform.localPosition = skillTypePosition;
			ptrSkillRecommendedLabel.transform.localPosition = skillRecommendedTextPosition;
			ptrCurrrentAverageNumLabel.color = textColorForChallengeName;	
			ptrRequiredAverageNumLabel.color = textColorForChallengeName;
			ptrSkillTypeLabel.color = textColorForChallengeName;
			// Hides the failure and success panels' sprites and the label on their first child, so
			// only the start panel is visible.
			m_ptrFailureLabel.GetComponent<UISprite>().enabled						= false;
			m_ptrFailureLabel.transform.GetChild(0).GetComponent<UILabel>().enabled	= false;
			
			m_ptrSuccessLabel.GetComponent<UISprite>().enabled						= false;
			m_ptrSuccessLabel.transform.GetChild(0).GetComponent<UILabel>().enabled	= false;
			
			// The as cast yields null for any other scenario type, and the healthBarSize read
			// below then throws.
			Scenarios_1_4_1 ptrScenario = ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario() as Scenarios_1_4_1;
	
			// DAMAGE BAR
			m_DamageBarSize = 0;
			m_DamageValue	= 0;
			// Cells below healthBarSize become empty and unlocked; the rest are locked. With
			// healthBarSize 6, cells 0 to 5 are empty, 6 to 9 are locked, and m_DamageBarSize ends
			// at 6.
			for ( int i=0; i < m_pszLockedDamageBar.Count; i++ )
			{
				if( i < ptrScenario.healthBarSize )
				{
					m_pszLockedDamageBar[i].enabled = false;
					m_pszInActiveDamageBar[i].enabled 	= true;
					m_pszActiveDamageBar[i].enabled = false;
					
					m_DamageBarSize++;
				}
				else
				{
					m_pszLockedDamageBar[i].enabled 	= true;
					m_pszInActiveDamageBar[i].enabled 	= false;
					m_pszActiveDamageBar[i].enabled = false;
				}
			}

			// TIMER
			m_ptrTimer.enabled = true;
			// Dropping the reference means a pending blink timer's expiry no longer matches, so
			// blinking stops and the label stays enabled.
			m_BlinkingAnimationTimer = null;
			
			// Resets both the target and the displayed progress. Update only moves upward, so it
			// would not lower the bar by itself.
			m_CurrentProgressValue	= 0.0f;
			m_ProgressValue			= 0.0f;
			m_ptrProgressBar.fillAmount 			= 0.0f;
			
			// START BUTTON
			m_ptrBtnStarMission.animation.Play("OldChallengeStartAnimation");

			// Button Cost
			buttonCostDict = new Dictionary<UIButton, int>();

			// Restores the normal colours that Update replaced during the final ten seconds.
			m_ptrFacePanel.GetComponent<UISprite>().color = new Color32( 0,140,175,225 );
			m_ptrCubeCountText.color 					= new Color32( 0,0,0,255 );
			m_ptrEnergyText.color 						= new Color32( 0,0,0,255 );
			m_ptrTimerBg1.GetComponent<UISprite>().color= new Color32( 235,180,70,255 );
			m_ptrTimerBg2.GetComponent<UISprite>().color= new Color32( 245,200,125,255 );
			m_ptrTimerBg3.GetComponent<UISprite>().color= new Color32( 235,180,70,255 );
			m_ptrBottomPanelBg2.GetComponent<UISprite>().color = new Color32( 235,180,40,255 );

			// Other Button
			if( m_ptrButton3.GetComponent<UIButton>().enabled )
			{
				// Perk buttons still enabled from a previous run get the unaffordable look before
				// being disabled below.
				m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton3.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton3.GetComponent<UIButton>().UpdateColor(true, true);
			}
			if( m_ptrButton4.GetComponent<UIButton>().enabled )
			{
				m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton4.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton4.GetComponent<UIButton>().UpdateColor(true, true);
			}

			// PERKS
			m_ptrTraitsLabels[ 2 ].SetActive( false );
			// The perk trait panels are hidden until a matching perk is assigned to the slot.
			m_ptrTraitsLabels[ 3 ].SetActive( false );
			
			// Both perk slots are cleared so the capability loop fills them in order: the first
			// matching perk takes button 3, the second takes button 4, and later ones are ignored.
			m_ptrButton3.GetComponent<UIButton>().enabled = false;
			m_ptrButton3.SetActive( false );

			m_ptrButton4.GetComponent<UIButton>().enabled = false;
			m_ptrButton4.SetActive( false );
			// Resets the face panel to its no-perk fill before the loop narrows it for each perk
			// slot.
			m_ptrFacePanel.GetComponent<UISprite>().fillAmount = .57f;
			// Each capability's type is a comma-separated list of challenge types, and any entry
			// that maps to this challenge's type applies it. Non-default capabilities are perks;
			// default ones restyle the attack or repair button.
			for( int i = 0; i < Map.GetSharedInstance().m_pszCurrentShipCapabilities.Count; i++ )
			{
				string[] pChallengeString = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].type.Split(new char[] { ',' });
				for(int j = 0; j < pChallengeString.Length; j++ )
				{
					if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == 
					    ChallengeData.GetChallengeTypeFromString( pChallengeString[j] ) )
					{
						// earning perk
						if( Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].is_default == false )
						{
							// Each DamageBar+ unlocks the next locked cell, up to ten. With
							// healthBarSize 6, one such capability raises m_DamageBarSize to 7.
							if( Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].earningType == "DamageBar+" )
							{
								if( m_DamageBarSize < m_pszLockedDamageBar.Count )
								{
									m_pszLockedDamageBar[m_DamageBarSize].enabled = false;
									m_DamageBarSize++;
								}
							}
							else
							if( Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].earningType == "Additional Icons" )
							{
								// Uses the first free perk slot. Both slots write the same shared
								// fields, so if two additional-icons perks match, the later one's
								// earning, cost and duration apply to either button.
								if( m_ptrButton3.GetComponent<UIButton>().enabled == false )
								{
									List<EventDelegate> onclickDelegate = new List<EventDelegate>();
									onclickDelegate.Add( new EventDelegate( this, "AdditionIcons" ) );
									m_ptrButton3.SetActive( true );
									m_ptrButton3.GetComponent<UIButton>().enabled = true;
									m_ptrButton3.GetComponent<UIButton>().onClick = onclickDelegate;
									m_ptrFacePanel.GetComponent<UISprite>().fillAmount = .356f;
									// data
									numberOfAdditonalIcons = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].earning;
									additionalIconsCost = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].powerIcon;
									additionalIconsDuration = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].duration;
									// The cost is registered under this button, so the
									// affordability checks in the handlers and the cube-collected
									// event can find it.
									buttonCostDict.Add( m_ptrButton3.GetComponent<UIButton>(), additionalIconsCost );
									// Icon sprite names are the capability code with "_2"
									// appended.
									m_ptrButton3.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].code + "_2";
									m_ptrButton3.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.black;
									m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = additionalIconsCost.ToString();
									m_ptrButton3.transform.FindChild("lbl_button").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].label;
									// Traits
									m_ptrTraitsLabels[ 2 ].SetActive( true );
									// Shows the perk's description in the trait panel that matches
									// its slot.
									m_ptrTraitsLabels[ 2 ].transform.FindChild("lblDescription").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].description;
								}
								else
								if( m_ptrButton4.GetComponent<UIButton>().enabled == false )
								{
									List<EventDelegate> onclickDelegate = new List<EventDelegate>();
									onclickDelegate.Add( new EventDelegate( this, "AdditionIcons" ) );
									m_ptrButton4.SetActive( true );
									m_ptrButton4.GetComponent<UIButton>().enabled = true;
									m_ptrButton4.GetComponent<UIButton>().onClick = onclickDelegate;
									m_ptrFacePanel.GetComponent<UISprite>().fillAmount = .14f;
									// data
									numberOfAdditonalIcons = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].earning;
									additionalIconsCost = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].powerIcon;
									additionalIconsDuration = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].duration;
									buttonCostDict.Add( m_ptrButton4.GetComponent<UIButton>(), additionalIconsCost );
									m_ptrButton4.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].code + "_2";
									m_ptrButton4.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.black;
									m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = additionalIconsCost.ToString();
									m_ptrButton4.transform.FindChild("lbl_button").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].label;
									// traits
									m_ptrTraitsLabels[ 3 ].SetActive( true );
									m_ptrTraitsLabels[ 3 ].transform.FindChild("lblDescription").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].description;	
								}
							}
							else
							if( Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].earningType == "Timer" )
							{
								// Halt-timer perk in the first free slot. Like the other perks, a
								// second match overwrites the shared cost and duration fields.
								if( m_ptrButton3.GetComponent<UIButton>().enabled == false )
								{
									List<EventDelegate> onclickDelegate = new List<EventDelegate>();
									onclickDelegate.Add( new EventDelegate( this, "HaltTimer" ) );
									m_ptrButton3.SetActive( true );
									m_ptrButton3.GetComponent<UIButton>().enabled = true;
									m_ptrButton3.GetComponent<UIButton>().onClick = onclickDelegate;
									m_ptrFacePanel.GetComponent<UISprite>().fillAmount = .356f;
									// data
									haltTimerCost = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].powerIcon;
									haltTimerDuration = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].earning;
									buttonCostDict.Add( m_ptrButton3.GetComponent<UIButton>(), haltTimerCost );
									m_ptrButton3.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].code + "_2";
									m_ptrButton3.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.black;
									m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = haltTimerCost.ToString();
									m_ptrButton3.transform.FindChild("lbl_button").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].label;
									// Traits
									m_ptrTraitsLabels[ 2 ].SetActive( true );
									m_ptrTraitsLabels[ 2 ].transform.FindChild("lblDescription").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].description;
								}
								else
								if( m_ptrButton4.GetComponent<UIButton>().enabled == false )
								{
									List<EventDelegate> onclickDelegate = new List<EventDelegate>();
									onclickDelegate.Add( new EventDelegate( this, "HaltTimer" ) );
									m_ptrButton4.SetActive( true );
									m_ptrButton4.GetComponent<UIButton>().enabled = true;
									m_ptrButton4.GetComponent<UIButton>().onClick = onclickDelegate;
									m_ptrFacePanel.GetComponent<UISprite>().fillAmount = .14f;
									// data
									haltTimerCost = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].powerIcon;
									haltTimerDuration = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].earning;
									buttonCostDict.Add( m_ptrButton4.GetComponent<UIButton>(), haltTimerCost );
									m_ptrButton4.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].code + "_2";
									m_ptrButton4.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.black;
									m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = haltTimerCost.ToString();
									m_ptrButton4.transform.FindChild("lbl_button").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].label;
									// traits
									m_ptrTraitsLabels[ 3 ].SetActive( true );
									m_ptrTraitsLabels[ 3 ].transform.FindChild("lblDescription").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].description;	
								}
							}
							else
							if( Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].earningType == "Halt Damage" )
							{
								// Halt-damage perk in the first free slot, with cost from
								// powerIcon and length from duration.
								if( m_ptrButton3.GetComponent<UIButton>().enabled == false )
								{
									List<EventDelegate> onclickDelegate = new List<EventDelegate>();
									onclickDelegate.Add( new EventDelegate( this, "HaltDamage" ) );
									m_ptrButton3.SetActive( true );
									m_ptrButton3.GetComponent<UIButton>().enabled = true;
									m_ptrButton3.GetComponent<UIButton>().onClick = onclickDelegate;
									m_ptrFacePanel.GetComponent<UISprite>().fillAmount = .356f;
									// data
									haltDamageCost = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].powerIcon;
									haltDamageDuration = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].duration;
									buttonCostDict.Add( m_ptrButton3.GetComponent<UIButton>(), haltDamageCost );
									m_ptrButton3.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].code + "_2";
									m_ptrButton3.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.black;
									m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = haltDamageCost.ToString();
									m_ptrButton3.transform.FindChild("lbl_button").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].label;
									// Traits
									m_ptrTraitsLabels[ 2 ].SetActive( true );
									m_ptrTraitsLabels[ 2 ].transform.FindChild("lblDescription").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].description;
								}
								else
								if( m_ptrButton4.GetComponent<UIButton>().enabled == false )
								{
									List<EventDelegate> onclickDelegate = new List<EventDelegate>();
									onclickDelegate.Add( new EventDelegate( this, "HaltDamage" ) );
									m_ptrButton4.SetActive( true );
									m_ptrButton4.GetComponent<UIButton>().enabled = true;
									m_ptrButton4.GetComponent<UIButton>().onClick = onclickDelegate;
									m_ptrFacePanel.GetComponent<UISprite>().fillAmount = .14f;
									// data
									haltDamageCost = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].powerIcon;
									haltDamageDuration = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].duration;
									buttonCostDict.Add( m_ptrButton4.GetComponent<UIButton>(), haltDamageCost );
									m_ptrButton4.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].code + "_2";
									m_ptrButton4.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.black;
									m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text = haltDamageCost.ToString();
									m_ptrButton4.transform.FindChild("lbl_button").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].label;
									// Traits
									m_ptrTraitsLabels[ 3 ].SetActive( true );
									m_ptrTraitsLabels[ 3 ].transform.FindChild("lblDescription").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].description;
								}
							}

						}
						else
						if( Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].earningType == "ChallengePoint%" )
						{
							// default attack button
							m_ptrButton1.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].code + "_2";
							// A default ChallengePoint% capability restyles the attack button and
							// trait panel 0 but leaves its cost label unchanged.
							m_ptrButton1.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.black;
							m_ptrButton1.transform.FindChild("lbl_button").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].label;
							m_ptrTraitsLabels[ 0 ].transform.FindChild("lblDescription").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].description;
						}
						else
						if( Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].earningType == "Repair Damage" )
						{
							// A default Repair Damage capability restyles the repair button and
							// trait panel 1 in the same way.
							m_ptrButton2.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Map.GetSharedInstance().m_pszCurrentShipCapabilities[ i ].code + "_2";
							m_ptrButton2.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.black;
							m_ptrButton2.transform.FindChild("lbl_button").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].label;
							m_ptrTraitsLabels[ 1 ].transform.FindChild("lblDescription").GetComponent<UILabel>().text = Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].description;
						}
					}
				}
			}
			
		}
		
	}
	
	/********************
	 * 		Perks		*
	 ********************/
	 
	// Additional Icons Perk
	public int GetNumberOfAdditionalCubesToBeSpawned()
	{
		// Returns the capability's earning only while the additional-icons timer is live, and 0
		// otherwise.
		if( additionalIconsTimer != null )
		{
			return numberOfAdditonalIcons;
		}
		return 0;
	}
	
    public void AdditionIcons()
    {
    	// Acts only when not paused, the challenge is not over and the count covers the perk cost.
    	if( m_bPaused == false &&
    	    ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver == false &&
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() >= additionalIconsCost )
    	{
			//to play the specefec sound on Start mission button
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_SpecialAbilitySound, 1.0f, false, 1, -1);

			// The cost is spent before the timer starts. A second activation replaces the timer
			// reference, so only the newest timer's expiry clears it.
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().DecrementNeutralCubesCount( additionalIconsCost );			
			// create a timer
			additionalIconsTimer = TimerController.SharedInstance().AddTimer( additionalIconsDuration );
			
			// The affordability checks after spending are the same as in the attack and repair
			// handlers.
			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons )
			{
				m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton1.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton1.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons )
			{
				m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton2.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton2.GetComponent<UIButton>().UpdateColor(true, true);
			}
			
			if( m_ptrButton3.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton3.GetComponent<UIButton>() ] )
			{
				m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton3.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton3.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( m_ptrButton4.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton4.GetComponent<UIButton>() ] )
			{
				m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton4.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton4.GetComponent<UIButton>().UpdateColor(true, true);
			}

    	}
    }

	// Halt Timer Perk
    public void HaltTimer()
    {
    	// Acts only when not paused, the challenge is not over and the count covers the halt-timer
    	// cost.
    	if( m_bPaused == false &&
    	    ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver == false &&
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() >= haltTimerCost )
    	{
			//to play the specefec sound on Start mission button
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_SpecialAbilitySound, 1.0f, false, 1, -1);

			// Spends the cost, starts the halt timer and pauses the countdown.
			// EVENT_TIMER_DESTROYED for haltTimer resumes the countdown, and the pause and resume
			// paths keep it paused meanwhile.
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().DecrementNeutralCubesCount( haltTimerCost );
			
			// create a timer
			haltTimer = TimerController.SharedInstance().AddTimer( haltTimerDuration );
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetRemainingTime().PauseTimer();
			
			// Call the challeng icon generation method
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().AddChallengeIconsForHaltTimer();
			
			// The affordability checks after spending are the same as in the other handlers.
			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons )
			{
				m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton1.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton1.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons )
			{
				m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton2.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton2.GetComponent<UIButton>().UpdateColor(true, true);
			}
			
			if( m_ptrButton3.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton3.GetComponent<UIButton>() ] )
			{
				m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton3.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton3.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( m_ptrButton4.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton4.GetComponent<UIButton>() ] )
			{
				m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton4.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton4.GetComponent<UIButton>().UpdateColor(true, true);
			}
    	}
    }
    
    // Halt Damage Perk
    public void HaltDamage()
    {
    	// Acts only when not paused, the challenge is not over and the count covers the
    	// halt-damage cost.
    	if( m_bPaused == false &&
    	    ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver == false &&
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() >= haltDamageCost )
    	{
			//to play the specefec sound halt damage perk
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_SpecialAbilitySound, 1.0f, false, 1, -1);

			// Spending the cost and starting haltDamageTimer makes AddDamage return early until
			// the timer expires.
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().DecrementNeutralCubesCount( haltDamageCost );

			// create a timer
			haltDamageTimer = TimerController.SharedInstance().AddTimer( haltDamageDuration );

			// The affordability checks after spending are the same as in the other handlers.
			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons )
			{
				m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton1.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton1.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons )
			{
				m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton2.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton2.GetComponent<UIButton>().UpdateColor(true, true);
			}
			
			if( m_ptrButton3.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton3.GetComponent<UIButton>() ] )
			{
				m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton3.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton3.GetComponent<UIButton>().UpdateColor(true, true);
			}

			if( m_ptrButton4.GetComponent<UIButton>().enabled &&
			    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() < buttonCostDict[ m_ptrButton4.GetComponent<UIButton>() ] )
			{
				m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 145, 45, 65, 255 );
				m_ptrButton4.GetComponent<UIButton>().defaultColor = new Color32( 65, 90, 100, 255 );
				m_ptrButton4.GetComponent<UIButton>().UpdateColor(true, true);
			}
    	}
    }

	/*
     * NAME : AddDamage
     * DESC : to add damage to ship
     */
    public void AddDamage()
    {
    	// can't add damage if timer is on
    	if( haltDamageTimer != null ||
    	    ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver == true )
    	{
	    	return;
    	}
    	
		// Fills the cell at index m_DamageValue, then counts it. From 2, cell 2 becomes filled and
		// the count becomes 3.
		m_pszActiveDamageBar[m_DamageValue].enabled = true;
		m_pszInActiveDamageBar[m_DamageValue].enabled = false;
		m_DamageValue++;		

		// change color
		Color32 toColor = (Color32)Color.green;
		// Colour bands by damage count: below 5, 5 to 7, or 8 and up.
		if( m_DamageValue < 5 )
		{
			toColor = new Color32( 0, 234, 46, 255 );
		}
		else
		if( m_DamageValue >= 5 &&
				m_DamageValue < 8 )
		{
			toColor = new Color32( 253, 243, 132, 255 );
		}
		else
		{
			toColor = new Color32( 206, 0, 8, 255 );
		}			

		// Recolours all ten filled sprites so every visible cell shares one colour.
		for( int i = 0; i < m_pszActiveDamageBar.Count; i++ )
		{
			UISprite ptrActiveBar = m_pszActiveDamageBar[ i ];
			ptrActiveBar.color = toColor;
		}

		// Fails when the count reaches the unlocked size: with 6 unlocked cells, the sixth hit
		// makes 6 == 6. m_ChallengeOver is set before the animation, blocking further damage,
		// button use and a late success during the 2.4 s delay.
		if ( m_DamageValue == m_DamageBarSize &&
		     ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver == false )
		{
			ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeOver = true;

			InvokeChallengeFail();
		}
	}

	/*
     * NAME : InvokeChallengeFail
     * DESC : invoke for challenge fail
     */
    public void InvokeChallengeFail()
    {
    	// Plays the failure panel animation and changes the state 2.4 s later, the same delay as
    	// the success path.
    	m_ptrFailureLabel.animation.Play("ChallengeBottomPanelsAnim");

		Invoke("SetChallengeFail", 2.4f);
    }
    
	/*
     * NAME : SetChallengeFail
     * DESC : sets challengefail in challenge
     */
    public void SetChallengeFail()
    {
    	// Stops the panel animation, then reports FAILURE to the current challenge.
    	m_ptrFailureLabel.animation.Stop("ChallengeBottomPanelsAnim");

		ChallengeControl.SharedInstance().GetCurrentChallenge().SetState( EChallengeState.FAILURE );
	}

	/*
	 * NAME : SetChallengeSuccess
	 * DESC : sets challenge success
	 */
    public void SetChallengeSuccess()
    {
    	// Stops the panel animation, then reports SUCCESS to the current challenge.
    	m_ptrSuccessLabel.animation.Stop("ChallengeBottomPanelsAnim");

		ChallengeControl.SharedInstance().GetCurrentChallenge().SetState( EChallengeState.SUCCESS );
	}
	
	
	/***********
	 * EVENTS	*
	 ***********/
	 
	/*
     * NAME : RegisterEvents
     * DESC : Registers for the events
     */
    public void RegisterEvents()
    {
    	// The three subscriptions are matched one for one by UnRegisterEvents.
    	EventHandler.SharedInstance().AddListener( EventId.EVENT_NEUTRAL_CUBE_COLLECTED, this );
    	EventHandler.SharedInstance().AddListener( EventId.EVENT_TIMER_DESTROYED, this );
    	EventHandler.SharedInstance().AddListener( EventId.EVENT_PLAY_FAIL_ANIM, this );
    }
    
	/*
	 * NAME : UnRegisterEvents
	 * DESC : unregisters the listening events
	 */
    public void UnRegisterEvents()
    {
    	// Removes the same three subscriptions that RegisterEvents adds.
    	EventHandler.SharedInstance().RemoveListener( EventId.EVENT_NEUTRAL_CUBE_COLLECTED, this );
    	EventHandler.SharedInstance().RemoveListener( EventId.EVENT_TIMER_DESTROYED, this );
    	EventHandler.SharedInstance().RemoveListener( EventId.EVENT_PLAY_FAIL_ANIM, this );
    }
    
	/*
     * NAME : Event_Handler_Callback
     * DESC : event hanlder callback
     */
    public void Event_Handler_Callback( EventId type, System.Object data )
    {
    	// Handles the three registered events; any other id is ignored.
    	switch( type )
    	{
		case EventId.EVENT_PLAY_FAIL_ANIM:
    		{
				// The payload is cast to ChallengeUI and compared to this object, so only the
				// targeted instance plays the failure sequence. A payload of another type makes
				// the cast throw.
				if( (ChallengeUI)data == this )
				{
					InvokeChallengeFail();
				}
			}
			break;
			case EventId.EVENT_NEUTRAL_CUBE_COLLECTED:
			{
				// The payload is the new cube count and is cast from object to int; a payload of
				// another type throws.
				m_ptrCubeCountText.text = ((int)data).ToString();

				// A button switches to its affordable look only when the count equals its cost
				// exactly; every other count leaves its look unchanged.
				if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() == ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).progressIcons )
				{
					m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 255, 255, 255, 255 );
					m_ptrButton1.GetComponent<UIButton>().defaultColor = new Color32( 0, 130, 160, 255 );
					m_ptrButton1.GetComponent<UIButton>().UpdateColor(true, true);
				}

				if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() == ((Scenarios_1_4_1)ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario()).repairIcons )
				{
					m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 255, 255, 255, 255 );
					m_ptrButton2.GetComponent<UIButton>().defaultColor = new Color32( 0, 130, 160, 255 );
					m_ptrButton2.GetComponent<UIButton>().UpdateColor(true, true);
				}
				
				// Perk buttons are checked only while enabled, so the cost lookup runs only for
				// keys ShowStartOverlay added.
				if( m_ptrButton3.GetComponent<UIButton>().enabled &&
				    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() == buttonCostDict[ m_ptrButton3.GetComponent<UIButton>() ] )
				{
					m_ptrButton3.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 255, 255, 255, 255 );
					m_ptrButton3.GetComponent<UIButton>().defaultColor = new Color32( 0, 130, 160, 255 );
					m_ptrButton3.GetComponent<UIButton>().UpdateColor(true, true);
				}

				if( m_ptrButton4.GetComponent<UIButton>().enabled &&
				    ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetNeutralCubesCount() == buttonCostDict[ m_ptrButton4.GetComponent<UIButton>() ] )
				{
					m_ptrButton4.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().color = new Color32( 255, 255, 255, 255 );
					m_ptrButton4.GetComponent<UIButton>().defaultColor = new Color32( 0, 130, 160, 255 );
					m_ptrButton4.GetComponent<UIButton>().UpdateColor(true, true);
				}
			}
			break;
			case EventId.EVENT_TIMER_DESTROYED:   
			{
				// Matches the expired timer against each tracked timer by reference and clears the
				// one it matches.
				if( (Timer)data == additionalIconsTimer )
				{
					additionalIconsTimer = null;
				}
				else
				if( (Timer)data == haltTimer )
				{
					// When the halt timer ends, the challenge countdown is resumed, with null
					// checks on both the challenge and its timer.
					haltTimer = null;
					STChallenge ptrChallenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
					Timer ptrRemainingTime = ptrChallenge != null ? ptrChallenge.GetRemainingTime() : null;
					if( ptrRemainingTime != null )
					{
						ptrRemainingTime.ResumeTimer(true);
					}
				}
				else
				if( (Timer)data == haltDamageTimer )
				{
					// Clearing this lets AddDamage add damage again.
					haltDamageTimer = null;
				}
				else
				if( (Timer)data == m_BlinkingAnimationTimer )
				{
					// Each blink expiry starts the next 0.4 s timer and flips the countdown
					// label's visibility, so it shows for 0.4 s and hides for 0.4 s in turn.
					m_BlinkingAnimationTimer = TimerController.SharedInstance().AddTimer( 1.0f * 0.4f );
					
					m_ptrTimer.enabled = !m_ptrTimer.enabled;
				}
			}
			break;
		}
	}
}
