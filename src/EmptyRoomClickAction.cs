/*
 * Handles taps on room list entries in the empty room panel, and panel buttons that each play a
 * sound and raise an event. A tap gate guards the list: touch movement closes it, and Update
 * reopens it half a second after a touch ends. When the gate is open, EVENT_FIRST raycasts from
 * the mouse position to a tagged entry, reads that entry's state nodes into a Hashtable, and
 * raises EVENT_PERSONNELROOMSCROLL_CLICK. OnClickExclamation reads the same nodes from the entry's
 * parent and raises EVENT_SHOW_ROOMSCREENINFO. For one room code it also caches that payload for
 * the purchase menu's exit path to resend.
 */
using System.Collections;
using System;


using UnityEngine;
public class EmptyRoomClickAction : MonoBehaviour , IEventListener {
	
	private const string TAG_SCROLL="Roomscroll";
	private const string TAG_EXCLAIM="Exclaim";
	private Camera gameCamera;
	/// <summary>
	/// Static tap gate shared by every instance. It is cleared while a touch moves, set by Update
	/// half a second after a touch ends, and checked before a room entry tap is handled.
	/// </summary>
	public static bool m_bIsenableTap=false;
	public static bool m_btimerfortap;
	/// <summary>
	/// Seconds counted since the last touch end. This is a per-instance field, unlike the static
	/// flags it drives.
	/// </summary>
	public float m_fenableTap;
	/// <summary>
	/// These three flags hold the last state read from a tapped entry's UIenable, UIRequires and
	/// UIMaxLimit nodes. They are static, so they carry over between taps.
	/// </summary>
	public static bool scrollItemenable;
	public static bool scrollRequiresenable;
	public static bool scrollMaxLimitreached;
	/// <summary>
	/// Requirement text from the last tapped entry whose UIRequires node was active. Taps on other
	/// entries resend this older text.
	/// </summary>
	string textdisplay;
	void Start()
	{
		// The camera used for raycasts is found by path. Listeners are added here and removed in
		// OnDestroy.
		gameCamera=GameObject.Find("GameUI/Camera").camera;
		RegisterEvents();
	}
	void OnDestroy()
	{
		UnRegisterEvents();
	}
	public void Update() {
		
		if(m_btimerfortap == true){
			
			// Each frame adds deltaTime until the count reaches 0.5. At 60 frames a second that
			// takes about 30 frames, and the following frame resets the count and opens the gate.
			if(m_fenableTap < .5f)
			{
				m_fenableTap += 1 * Time.deltaTime;
			}
			else 
			{
				m_fenableTap = 0;
				m_btimerfortap = false; 
				m_bIsenableTap = true;
			}
		}
		
	}

	public void OnEnable()
	{
		
		/* Register back button interaction */
		EventDelegate tmpExitPlayer=new EventDelegate(this,"OnClickExit");
		// The handler is registered on every enable, so the device back button routes to
		// OnClickExit while the panel is showing.
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(tmpExitPlayer);
	}
	
	
	
	public void OnClickExit()
	{
		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt,1f,false);
		UIController.GetSharedInstance().isRoomStore=false;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMPANEL_EXIT);
	}
	
	public void OnClickScrollRooms()
	{
		
	}
	
	public void OnClickPersonnel()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt,1f,false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMPANEL_PERSONNEL);
	}
	
	public void OnClickOperations()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt,1f,false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMPANEL_OPERATIONS);
	}
	
	public void OnClickScience()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt,1f,false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMPANEL_SCIENCE);
	}
	
	public void OnClickSecurity()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt,1f,false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMPANEL_SECURITY);
	}
	public void OnClickFederationExchange()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt,1f,false);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Open,1f,false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_STORE);
	}

	/// <summary>
	/// Holds the payload last built in OnClickExclamation for room code o1925. Other codes leave it
	/// unchanged, and it stays null until that room's exclamation is tapped.
	/// </summary>
	private static Hashtable roomScreenInfo;

	public static Hashtable GetRoomScreenInfo()
	{
		
		return roomScreenInfo;
	}
	public void OnClickExclamation()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization,1f,false);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open,1f,false);
		
		var shmList=new Hashtable();
		// The hit is the tagged child, so its parent holds the code, UIdisable, UIenable,
		// UIRequires and UIMaxLimit nodes read below. The raycast must find a tagged collider
		// here, because the result is used without a null check.
		var ptrObjectC = GetRoomButtonObject(Input.mousePosition);
		var szCode=ptrObjectC.transform.parent.FindChild("code").GetComponent<UILabel>().text;
		// If neither UIdisable nor UIenable is active, scrollItemenable keeps its previous value.
		if(ptrObjectC.transform.parent.FindChild("UIdisable").gameObject.activeSelf)
		{
			scrollItemenable=false;
		}
		else if(ptrObjectC.transform.parent.FindChild("UIenable").gameObject.activeSelf)
		{
			scrollItemenable=true;
		}
		if(ptrObjectC.transform.parent.FindChild("UIRequires").gameObject.activeSelf)
		{
		
			scrollRequiresenable=true;
		}
		else if(!ptrObjectC.transform.parent.FindChild("UIRequires").gameObject.activeSelf)
		{
			scrollRequiresenable=false;
		}
		if(ptrObjectC.transform.parent.FindChild("UIMaxLimit").gameObject.activeSelf)
		{
			scrollMaxLimitreached=true;
		}
		else if(!ptrObjectC.transform.parent.FindChild("UIMaxLimit").gameObject.activeSelf)
		{
			scrollMaxLimitreached=false;
		}
		var bIsBuildComplete=true;
		
		shmList.Add("roomCode",szCode);
		shmList.Add("isbuild",bIsBuildComplete);
		// The flags are sent as the strings True or False from bool.ToString. The isbuild entry is
		// stored as a bool and is true on every call.
		shmList.Add("itemenable", scrollItemenable.ToString());
		shmList.Add("requireenable", scrollRequiresenable.ToString());
		shmList.Add("maxlimitenable", scrollMaxLimitreached.ToString());
		shmList.Add("tile",Map.GetClickedTile());
		// Only for this room code is the payload cached and isRoomStore cleared.
		if(szCode.Equals("o1925"))
		{
			roomScreenInfo=shmList;
			UIController.GetSharedInstance().isRoomStore=false;
		}
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO,shmList);
		
	}

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_END,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_MOVING,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PERSONNELROOMSCROLL_CLICK,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO,this);
	}
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PERSONNELROOMSCROLL_CLICK,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO,this);
		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_MOVING,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END,this);
	}

	public GameObject GetRoomButtonObject(Vector2 touchPos)
	{
		// The ray goes from the given screen point through gameCamera to infinite distance. Only
		// the nearest hit counts, so a tagged collider behind an untagged one yields null.
		var ray = gameCamera.ScreenPointToRay(touchPos);
		RaycastHit hit;
		
		var layerMask=1 << LayerMask.NameToLayer("NGUI");
		if(Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider)
		{
			
			if(hit.collider.tag== TAG_SCROLL || hit.collider.tag==TAG_EXCLAIM)
			{
				return hit.collider.gameObject;
			}
		}
		return null;
		
	}
	public void Event_Handler_Callback(EventId type, object data)
	{
		
		switch(type)
		{
		case EventId.EVENT_FIRST:
			// A tap is handled only while the gate is open. Here the hit object's own children are
			// read, whereas OnClickExclamation reads its parent's.
			if(m_bIsenableTap == true){
			var ptrObjectC = GetRoomButtonObject(Input.mousePosition);
			if(ptrObjectC!=null)
			{
				var uniqueID=ptrObjectC.transform.FindChild("UILabelDescription").GetComponent<UILabel>().text;
				var szCode=ptrObjectC.transform.FindChild("code").GetComponent<UILabel>().text;
				if(ptrObjectC.transform.FindChild("UIdisable").gameObject.activeSelf)
				{
					scrollItemenable=false;
				}
				else if(ptrObjectC.transform.FindChild("UIenable").gameObject.activeSelf)
				{
					scrollItemenable=true;
				}
				if(ptrObjectC.transform.FindChild("UIRequires").gameObject.activeSelf)
				{
					scrollRequiresenable=true;
					textdisplay=ptrObjectC.transform.FindChild("UIRequires/lbl_RoomsRequired").GetComponent<UILabel>().text;
				}
				else if(!ptrObjectC.transform.FindChild("UIRequires").gameObject.activeSelf)
				{
					scrollRequiresenable=false;
				}
				if(ptrObjectC.transform.FindChild("UIMaxLimit").gameObject.activeSelf)
				{
					scrollMaxLimitreached=true;
				}
				else if(!ptrObjectC.transform.FindChild("UIMaxLimit").gameObject.activeSelf)
				{
					scrollMaxLimitreached=false;
				}
				
				
				var shmList=new Hashtable();
				shmList.Add("roomName",uniqueID);
				shmList.Add("roomId",szCode);
				shmList.Add("itemenable", scrollItemenable.ToString());
				shmList.Add("requireenable", scrollRequiresenable.ToString());
				shmList.Add("maxlimitenable", scrollMaxLimitreached.ToString());
				shmList.Add("text", textdisplay);
				if(szCode.Equals("o1925"))
				{
					// Tapping this room code marks the room store as active. OnClickExclamation
					// for the same code, or OnClickExit, clears it again.
					UIController.GetSharedInstance().isRoomStore=true;
				}
				
				
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PERSONNELROOMSCROLL_CLICK,shmList);
				ptrObjectC=null;
			}}
			
			break;
		case EventId.EVENT_TOUCH_END:
			
			// Ending a touch starts the half-second countdown in Update instead of opening the
			// gate at once.
			m_btimerfortap=true;
			break;
		case EventId.EVENT_TOUCH_MOVING:
			// Any movement closes the gate. A drag that scrolls the list is therefore not handled
			// as a tap until the countdown after the touch ends has finished.
			m_bIsenableTap=false;
			break;
		
		case EventId.EVENT_ROOMTRAINING_SPEEPUP:
		
			m_bIsenableTap=false;
			break;
		case EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES:
		
			m_bIsenableTap=false;
			break;
		
		}
	}

}
