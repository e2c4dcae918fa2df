/*
 * Shows a quick-task bubble over its parent, either a looping repair animation or a speech bubble
 * that alternates with a blinking image. Initialize finds the child bubbles, picks the mode from
 * the task code and registers for timer-destroyed events. In the alternating mode
 * SetNotificationType starts a random timer and flips the bubble kind, and the destroyed event for
 * that timer calls it again, so the cycle runs until OnDestroy removes the pending timer and
 * unregisters.
 */
using UnityEngine;
using System;

public class NotificationBehaviour : MonoBehaviour, IEventListener {

	public void Initialize(string speech) {
		m_ptrImageBubble = transform.FindChild("ImageBubble").gameObject;
	}

	void Start () {}

	void OnDestroy()
	{
		m_QuickTask = null;
		// A switching timer that is still pending is removed through the event system and then
		// forgotten.
		if(m_ptrIBubbleChangingTimer != null)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REMOVE_TIMER, m_ptrIBubbleChangingTimer);
			m_ptrIBubbleChangingTimer = null;
		}
		UnRegisterEvents();
	}
	
	/// <summary>
	/// The non-"o2001" branch reads quickTaskDetails.code and speech only when a task is given, so
	/// a null argument is tolerated.
	/// </summary>
	public void Initialize(QuickTasksInfo quickTaskDetails = null) {
		m_ptrImageBubble = transform.FindChild("ImageBubble").gameObject;
		m_ptrSpeechBubble = transform.FindChild("SpeechBubble").gameObject;
		m_SpriteImage = m_ptrImageBubble.transform.GetChild(0).GetComponent<OTSprite>();
		m_QuickTask = quickTaskDetails;

		// Code "o2001" takes the animation path: the image bubble's own SpriteRenderer is hidden,
		// the child sprite steps frames once a second through MiniRepairAnimation, and no
		// switching timer is started.
		if(quickTaskDetails != null && quickTaskDetails.code == "o2001") // anim
		{
			m_ptrImageBubble.GetComponent<SpriteRenderer>().enabled = false;
			m_ptrImageBubble.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
			m_SpriteImage.frameIndex = 1;
			m_SpriteImage.renderer.sortingLayerName = "UI";
			InvokeRepeating("MiniRepairAnimation", .01f, MINI_REPAIR_IMAGE_CHANGE_TIME);
		}
		else
		{
			m_ptrImageBubble.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
			if(quickTaskDetails != null)
				m_SpriteImage.frameName = quickTaskDetails.code+"_1";
			m_SpriteImage.renderer.sortingLayerName = "UI";
			
			// On its first call SetNotificationType already formats a random line; the line picked
			// below replaces it and resizes the box for its own line count.
			SetNotificationType();
			if(quickTaskDetails != null)
			{
				FormatString(quickTaskDetails.speech[UnityEngine.Random.Range(0, quickTaskDetails.speech.Length)]);
				SetSpeechBubbleBoxSize();
			}
		}
		RegisterEvents();
	}

	private void SetSpeechBubbleBoxSize()
	{
		Transform bubbleBox = m_ptrSpeechBubble.transform.FindChild("BubbleBoxPieces");
		// Vector3.zero marks a scale not yet captured, so sizing always starts from the first
		// scale seen and does not accumulate; with a captured (1, 1, 1) and 3 lines, y becomes 1 +
		// 2 × 0.2 = 1.4 and x 1.05.
		if(bubbleInitialSize == Vector3.zero)
		{
			bubbleInitialSize = bubbleBox.localScale;
		}

		Vector3 size = bubbleInitialSize;
		size.y += (m_iNoOfLines - 1) * BUBBLE_SIZE_OFFSET_Y;
		size.x = size.x * 1.05f;
		bubbleBox.localScale = size;
	}

	void Update()
	{
		Vector3 size = new Vector3(0.4f, 0.4f, 1f);
		
		// Scale is reset to 0.4 every frame; when the parent is mirrored on x, negating the
		// child's x keeps the combined x scale positive so the text is not drawn backwards.
		if(transform.parent.localScale.x < 0.0f) {
			size.x = -0.4f;
		}

		transform.localScale = size;
	}
	
	private void SetNotificationType()
	{
		// Every call starts a new timer of 5 to 19 seconds, then flips the state: None or ImageBox
		// goes to SpeechBox, and SpeechBox goes to ImageBox with blinking.
		m_ptrIBubbleChangingTimer = TimerController.SharedInstance().AddTimer(GetRandomTime(), Const.NOTIFICATION_TYPE.NONE, null);
		if(m_eSavedNotificationType == ENotificationType.None)
		{
			m_eSavedNotificationType = ENotificationType.SpeechBox;
			
			m_ptrImageBubble.SetActive(false);
			m_ptrSpeechBubble.SetActive(true);
			
			if(m_QuickTask != null)
			{
				FormatString(m_QuickTask.speech[UnityEngine.Random.Range(0, m_QuickTask.speech.Length)]);
				SetSpeechBubbleBoxSize();
			}	
		}
		else if(m_eSavedNotificationType != ENotificationType.SpeechBox)
		{
			m_eSavedNotificationType = ENotificationType.SpeechBox;
			
			m_ptrImageBubble.SetActive(false);
			
			CancelInvoke("ImageBlink");
			
			m_ptrSpeechBubble.SetActive(true);
			
			if(m_QuickTask != null)
			{
				FormatString(m_QuickTask.speech[UnityEngine.Random.Range(0, m_QuickTask.speech.Length)]);
				SetSpeechBubbleBoxSize();
			}
		}
		else if(m_eSavedNotificationType != ENotificationType.ImageBox)
		{
			m_eSavedNotificationType = ENotificationType.ImageBox;
			
			m_ptrSpeechBubble.SetActive(false);
			m_ptrImageBubble.SetActive(true);
			
			InvokeRepeating("ImageBlink", 0.1f, IMAGE_BLINK_RATE);
		}
	}
	
	void MiniRepairAnimation () 
	{
		// Maps the counter to frames 1 to 12: a counter of 11 gives frame 12, and 12 wraps back to
		// frame 1.
		int i = (m_iCounter % MINIREPAIR_IMAGE_COUNT) + 1;
		m_SpriteImage.frameIndex = i;
		m_iCounter++;
	}
	
	void ImageBlink () 
	{
		if(m_iCounter % 2 == 0)
			m_SpriteImage.gameObject.SetActive(true);
		else
			m_SpriteImage.gameObject.SetActive(false);
		
		m_iCounter++;
	}
	
	int GetRandomTime()
	{
		// Range(0, 100) yields 0 to 99, so the result lies in 5 to 19; for example 37 % 15 = 7,
		// giving 12.
		int i = ((UnityEngine.Random.Range(0, 100)) % 15) + 5;
		return i;
	}


	void FormatString(string text)
	{
		TextMesh msg = m_ptrSpeechBubble.transform.FindChild("Message").GetComponent<TextMesh>();
		msg.renderer.sortingLayerName = "UI";

		// Greedy wrap at MAXLINE_CHARS: the first word is not counted, each later word adds its
		// length plus one, and on overflow the word starts a new line after a space and the count
		// restarts at zero. For "Fix the engine room now", "the" makes 4, "engine" 11, and "room"
		// 16 > 12 wraps, giving two lines.
		m_iNoOfLines = 1;
		int iLineCount = 0;
		string[] words = text.Split(' ');
		string sDisplayString = string.Empty;

		for(int i = 0; i < words.Length; i++)
		{	
			string sWord = words[i].Trim();
			if(i == 0)
			{
				sDisplayString = words[0];
				msg.text = sDisplayString;
			}
			
			if(i > 0)
			{
				iLineCount += sWord.Length + 1;
				if(iLineCount <= MAXLINE_CHARS)
				{
					sDisplayString = sDisplayString + " " + sWord;
				}
				else
				{
					iLineCount = 0;
					sDisplayString = sDisplayString + "\n " + sWord;
					m_iNoOfLines++;
				}
				msg.text = sDisplayString;
			}
		}
	}

	// Registering for events
	public void	RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
	}
	
	// Unregistering for events
	public void	UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
	}
	
	// Event handler	
	public void	Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
		case EventId.EVENT_TIMER_DESTROYED:
				// Only this object's own switching timer advances the cycle; destroyed events for
				// other timers are ignored.
				if((Timer)data == m_ptrIBubbleChangingTimer)
				{
					m_ptrIBubbleChangingTimer = null;
					SetNotificationType();
				}
			break;
		}
	}
	
	private GameObject m_ptrImageBubble = null;
	private GameObject m_ptrSpeechBubble = null;
	private Timer m_ptrIBubbleChangingTimer = null;
	private OTSprite m_SpriteImage = null;
	QuickTasksInfo m_QuickTask = null;
	/// <summary>
	/// Shared step count for MiniRepairAnimation and ImageBlink; ImageBlink shows the sprite on
	/// even values and hides it on odd ones.
	/// </summary>
	private int m_iCounter = 0;
	private int m_iNoOfLines = 0;
	private ENotificationType m_eSavedNotificationType = ENotificationType.None;
	private Vector3 bubbleInitialSize = Vector3.zero;

	private const float MINI_REPAIR_IMAGE_CHANGE_TIME  = 1f;
	private const float IMAGE_BLINK_RATE = 1f;
	private const float BUBBLE_SIZE_OFFSET_Y = 0.2f;
	private const int MINIREPAIR_IMAGE_COUNT = 12;
	private const int MAXLINE_CHARS = 12;
}
