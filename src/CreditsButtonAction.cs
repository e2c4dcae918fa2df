/*
 * Shows a credits list that scrolls upward by itself and pauses while the player touches it. Start
 * builds the labels under the draggable panel from the CreditsData dictionary in a plist: each
 * entry gets a bold designation label with an organization label as its child. Update moves the
 * panel up each frame unless a touch is in progress or the one-second timer started at the last
 * touch end is still running; the event callback sets and clears that flag and timer. The panel
 * wraps back to the bottom after scrolling far enough and resets to its start each time it is
 * enabled again.
 */
using UnityEngine;
using System.Collections;

public class CreditsButtonAction : MonoBehaviour, IEventListener {

    #region var_declarations

    /// <summary>
    /// Timer from the last touch end; scrolling waits while it is non-null, and only the destroyed
    /// event for this same timer clears it.
    /// </summary>
    private Timer m_ptrTimer;
    /// <summary>
    /// True between touch start and touch end; while it is set, MovePanelsUp leaves the panel where
    /// it is.
    /// </summary>
    private bool m_bTap;
    private GameObject m_ptrDraggableCreditPanel;
    /// <summary>
    /// Scroll speed in units per second, scaled by Time.deltaTime in MovePanelsUp.
    /// </summary>
    private float m_fSpeed = 0.5f;

    private XMLReader creditsData;
    private GameObject m_ptrCreditSprite;
    #endregion

    #region UNITY_UPDATE
    void Start()
    {
        m_ptrDraggableCreditPanel = transform.FindChild("Credits_Draggable").gameObject;
        SetCreditValues();
        // Listeners are added once here and removed only in OnDestroy, so a disabled panel still
        // receives touch and timer events.
        RegisterEvents();
    }

    void SetCreditValues()
    {
        // The plist is parsed only when the file exists; otherwise the table stays empty.
        string path = Application.streamingAssetsPath + "/CreditNew.plist";
        System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
        if(System.IO.File.Exists (path))
        {
            PListManager.ParsePListFile(path,ref hashtable);
        }        
        System.Collections.Hashtable m_CreditsDataDict;
        m_CreditsDataDict = hashtable ["CreditsData"] as System.Collections.Hashtable;
        Debug.Log("m_CreditsDataDict Count: " + m_CreditsDataDict.Count);
        // Hashtable keys come out in no set order, so the labels are not created in file order.
        foreach (string key in m_CreditsDataDict.Keys)
        {
            System.Collections.Hashtable m_ChildData_Hashtable;
            m_ChildData_Hashtable = m_CreditsDataDict[key] as System.Collections.Hashtable;
             
            GameObject PrimeObj = new GameObject();
            PrimeObj.transform.parent = m_ptrDraggableCreditPanel.transform;
            PrimeObj.AddComponent<UILabel>();
            PrimeObj.GetComponent<UILabel>().text = m_ChildData_Hashtable["Designation"].ToString();
            PrimeObj.GetComponent<UILabel>().fontStyle = FontStyle.Bold;
            PrimeObj.GetComponent<UILabel>().fontSize = 50;
            PrimeObj.GetComponent<UILabel>().color = Color.white;
            PrimeObj.GetComponent<UILabel>().name = m_ChildData_Hashtable["Designation"].ToString();
            PrimeObj.name = m_ChildData_Hashtable["Designation"].ToString();
            PrimeObj.GetComponent<UILabel>().trueTypeFont  = Resources.Load("Common/Fonts/HelveticaUltra_Comp") as Font;

            // Each designation label gets this same local position; its organization child is
            // parented after being styled, and its scale is then set to one.
            PrimeObj.transform.localPosition = new Vector3 (0.0f,100.0f,0.0f);
            
            GameObject ChildObj = new GameObject();
            ChildObj.AddComponent<UILabel>();
            ChildObj.GetComponent<UILabel>().text =  m_ChildData_Hashtable["Organization"].ToString();
            ChildObj.GetComponent<UILabel>().fontStyle = FontStyle.Bold;
            ChildObj.GetComponent<UILabel>().fontSize = 44;
            ChildObj.GetComponent<UILabel>().color = Color.white;
            ChildObj.transform.parent = PrimeObj.transform;
            ChildObj.name = m_ChildData_Hashtable["Organization"].ToString();
            ChildObj.GetComponent<UILabel>().trueTypeFont  = Resources.Load("Common/Fonts/HelveticaUltra_Comp") as Font;
            ChildObj.transform.localScale = Vector3.one;
        }
        
        m_ptrCreditSprite = null;

    }
    // OnEnable
    void OnEnable()
    {
        // Resets the scroll to y 0 on every show after the first. The first enable runs before
        // Start, when the panel is still null, so the panel is looked up here instead.
        if (m_ptrDraggableCreditPanel != null)
        {
            Vector3 pos = m_ptrDraggableCreditPanel.transform.localPosition;
            pos.y = 0.0f;
            m_ptrDraggableCreditPanel.transform.localPosition = pos;
        }
        else if (m_ptrDraggableCreditPanel == null)
        {
            m_ptrDraggableCreditPanel = transform.FindChild("Credits_Draggable").gameObject;
        }

        // Binds OnClickBack by name, so the device back button raises the same menu event as the
        // on-screen back button.
        EventDelegate del = new EventDelegate(this, "OnClickBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(del);  
    }

	// OnDestroy
	void OnDestroy () 
	{
		if (creditsData != null)creditsData = null;
		// Removing the three listeners stops EventHandler from calling back into the destroyed
		// object.
		UnRegisterEvents ();
	}

	// Update
	void Update () 
	{
		MovePanelsUp ();
	}
	#endregion 
	#region Button Clicks
	public void OnClickBack()
	{
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close,1.0f);
       
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENU_CLICK);
	}
	#endregion

	#region Helper_Functions

	void MovePanelsUp()
	{
        // At y 5000 or more the panel jumps to -520 and skips this frame's move, so the credits
        // loop from the bottom.
        if (m_ptrDraggableCreditPanel.transform.localPosition.y >= 5000f) 
		{
			Vector3 pos 		= m_ptrDraggableCreditPanel.transform.localPosition;
			pos.y 				= -520f;
			m_ptrDraggableCreditPanel.transform.localPosition = pos;
			return;
		}

        // A drag below -521 snaps the panel back to -520 without moving it this frame.
        if (m_ptrDraggableCreditPanel.transform.localPosition.y <= -521f) 
		{
			Vector3 pos 		= m_ptrDraggableCreditPanel.transform.localPosition;
			pos.y 				= -520f;
			m_ptrDraggableCreditPanel.transform.localPosition = pos;
		}
		else
		{
			// Scrolling stays paused during a touch and until the one-second timer after release
			// ends.
			if (m_bTap == true)return;

			if (m_ptrTimer != null)return ;

			m_ptrDraggableCreditPanel.transform.Translate (Vector3.up * m_fSpeed * Time.deltaTime);
		}
	}
	#endregion 


	#region Event_Functions

    public void RegisterEvents()
	{
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TOUCH_START, 			this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TOUCH_END, 				this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TIMER_DESTROYED, 			this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TOUCH_START, 			this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TOUCH_END, 			this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TIMER_DESTROYED, 		this);
	}

	#endregion 

	#region Interface_Callback

	public void Event_Handler_Callback (EventId type, object data)
	{
		switch(type)
		{
		case EventId.EVENT_TOUCH_START:
			{
				m_bTap = true;
			}
			break;
		case EventId.EVENT_TOUCH_END:
			{		
                m_bTap = false;
				// A new touch end replaces the stored timer; the destroyed event of an older timer
				// then no longer matches, so scrolling waits for the newest one.
				m_ptrTimer = TimerController.SharedInstance ().AddTimer (1.0f, Const.NOTIFICATION_TYPE.NONE, null);
			}
			break;

		case EventId.EVENT_TIMER_DESTROYED:
			{
				// Compares references, so scrolling resumes only when the destroyed timer is the
				// stored one.
				if ((Timer)data == m_ptrTimer)m_ptrTimer = null;
			}
			break;
		}
	}
	#endregion
}
