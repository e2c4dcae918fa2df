/*
 * Builds tappable cheat rows for episodes, red alerts and away missions, and starts the matching
 * task when a row is touched. CreateChallengeItem instantiates a row prefab, writes the task's
 * label, runtime type name and code into its three text labels, and parents it under the scroll
 * view for that task type. One listener, created lazily through GetSharedInstance and registered
 * in the constructor, gets EVENT_FIRST touches. It raycasts into the UI, reads the type name and
 * code back from the hit row's labels, and looks the task up by code in MainDriver's global lists;
 * Destroy removes the listener.
 */
using UnityEngine;

public class CheatChallengeItem : IEventListener
{
	private GameObject 	panelDisplay;
	
	private GameObject 	m_ptrdraggable;
	
	private GameObject 	cheatItem;
	
	/// <summary>
	/// Lazily created by GetSharedInstance, but constructing any instance registers it for
	/// EVENT_FIRST, so an instance made directly with new also receives touches.
	/// </summary>
	private static CheatChallengeItem m_ptrIcheatChallengeItem;
	
	public 			CheatChallengeItem ()
	{
		RegisterEvents();
	}
	
	public void 	Start ()
	{
		
	}
	
	/// <summary>
	/// The branches compare exact runtime types, so an object whose type is a subclass of these
	/// info classes matches none of them.
	/// </summary>
	public void 	CreateChallengeItem (GameObject objparent,Vector3 pos,BaseTasks basetask)
	{
		panelDisplay 	= 	objparent;		
		
		cheatItem 		= 	Object.Instantiate (Resources.Load("UI/Prefabs/challengeItem")) as GameObject;
		
		
		///WE ARE ASSIGING THE COMPONENTS TO THE OUR CHEAT COMM / CHALLENGE ITEM - PANEL.
		//set title for the items currently it includes episodes redalert and awaymissions////
		if(basetask.GetType()==typeof(EpisodesInfo))
		{
			m_ptrdraggable  =objparent.transform.FindChild("CenterPanel/ScrollViewForEpisodes").gameObject;
			cheatItem.transform.FindChild("mainboxone/TextOne").GetComponent<UILabel>().text	=	((EpisodesInfo)basetask).label;
			// TextTwo receives the full runtime type name, the same string
			// typeof(EpisodesInfo).ToString() yields, and Event_Handler_Callback compares it to
			// choose what to start, so this label must keep holding the type name.
			cheatItem.transform.FindChild("mainboxone/TextTwo").GetComponent<UILabel>().text	=	((EpisodesInfo)basetask).GetType().ToString();
			cheatItem.transform.FindChild("mainboxone/TextThree").GetComponent<UILabel>().text	=	((EpisodesInfo)basetask).code;	
		}
		else if(basetask.GetType()==typeof(RedAlertInfo))
		{
			m_ptrdraggable  =objparent.transform.FindChild("CenterPanel/ScrollViewForRedalerts").gameObject;
			cheatItem.transform.FindChild("mainboxone/TextOne").GetComponent<UILabel>().text	=	((RedAlertInfo)basetask).label;
			cheatItem.transform.FindChild("mainboxone/TextTwo").GetComponent<UILabel>().text	=	((RedAlertInfo)basetask).GetType().ToString();
			cheatItem.transform.FindChild("mainboxone/TextThree").GetComponent<UILabel>().text	=	((RedAlertInfo)basetask).code;			
		}
		else if(basetask.GetType()==typeof(AwayMissionInfo))
		{
			m_ptrdraggable  =objparent.transform.FindChild("CenterPanel/ScrollViewForAwaymissions").gameObject;
			
			cheatItem.transform.FindChild("mainboxone/TextOne").GetComponent<UILabel>().text	=	((AwayMissionInfo)basetask).label;
			cheatItem.transform.FindChild("mainboxone/TextTwo").GetComponent<UILabel>().text	=	((AwayMissionInfo)basetask).GetType().ToString();
			cheatItem.transform.FindChild("mainboxone/TextThree").GetComponent<UILabel>().text	=	((AwayMissionInfo)basetask).code;					
		}
		//set parent ////////////
		cheatItem.transform.parent = 		m_ptrdraggable.transform;
		
		//set position //////////
		cheatItem.transform.localPosition 	= pos;
	}	
	
	public void RegisterEvents ()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
	}
	
	public void UnRegisterEvents ()
	{
		// This calls RemoveListener with the same arguments as RegisterEvents.
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
	}
	
	public void Event_Handler_Callback (EventId type,object data)
	{
		switch (type)
		{
			case EventId.EVENT_FIRST:
			{
				/// This is to get the screen co-ordinates & also convert to world points to get given Object.
				RaycastHit 	objHit;
				
				/// This is for Point Position.
				Vector2			screenPos= 		(Vector2)data;
				
				// data must be a boxed Vector2, since unboxing any other type throws
				// InvalidCastException. The point is widened to a Vector3 with z of zero for
				// conversion, then moved 0.5 back along z so the ray cast toward +z begins half a
				// unit before the converted point.
				Vector3			worldPoint = 	UIController.camera_nui	.ScreenToWorldPoint (screenPos);
				
				worldPoint.z 	-= 				0.5f;
				
				if(Physics.Raycast(worldPoint,Vector3.forward,out objHit,Mathf.Infinity))				
				{
					// Only colliders tagged Cheat count, and the hit transform must carry the
					// mainboxone/TextTwo and TextThree children that CreateChallengeItem filled.
					if(objHit.collider.tag=="Cheat")
					{						
						///based on the caption tag & object type has been selected.						
						string code 	= 	objHit.collider.transform.FindChild("mainboxone/TextThree").GetComponent<UILabel>().text;
						
						string typeName 	= 	objHit.collider.transform.FindChild("mainboxone/TextTwo").GetComponent<UILabel>().text;
						
						// Dispatch depends on TextTwo matching a type name exactly; the TextThree
						// code is then looked up, and a code with no match passes null to the
						// start call.
						if(code!=null && typeName==typeof(EpisodesInfo).ToString())
						{
							EpisodeControl.SharedInstance().StartEpisode(GetCurrentEpisode(code),null,string.Empty,string.Empty,string.Empty);	
						}
						else if(code!=null && typeName==typeof(AwayMissionInfo).ToString())
						{						
							Debug.Log("Away Mission");							
							AwayMissionControl.SharedInstance().StartAwayMission(GetCurrentAwayMission(code),null,string.Empty,string.Empty,string.Empty);
							
							// Of the three branches, only the away mission branch hides the cheat
							// panel after starting.
							UIController.GetSharedInstance().SetPanel (UIController.GetSharedInstance().m_ptrCheatPanel,false);									
						}
						else if(code!=null && typeName==typeof(RedAlertInfo).ToString())
						{						
							Debug.Log("Red alert Info");							
							
							RedAlertControl.SharedInstance().StartRedAlert(GetCurrentRedAlertInfo(code),null,string.Empty,string.Empty,string.Empty);
						}					
					}
				}
				break;
			}			
		}
	}
	
	/// <summary>
	/// The first call constructs the instance, which also registers it for events; later calls
	/// return that same instance.
	/// </summary>
	public static CheatChallengeItem GetSharedInstance ()
	{
		/// if the variable is null then create new instance.
		if(m_ptrIcheatChallengeItem == null)
		{
			m_ptrIcheatChallengeItem = new CheatChallengeItem();	
		}
		/// finally return back to calling class.
		return m_ptrIcheatChallengeItem;
	}
	
	private EpisodesInfo GetCurrentEpisode (string code)
	{
		// Linear scan of the global episode list that returns the first entry whose code equals
		// the given one under string.Equals (ordinal, case-sensitive), or null when none does.
		for(int  i = 0; i<MainDriver.GetSharedInstance().g_AllEpisodes.Count;i++)
		{
			if(MainDriver.GetSharedInstance().g_AllEpisodes[i].code.Equals(code))
			{
				return MainDriver.GetSharedInstance().g_AllEpisodes[i];
			}
		} 
		return null;
	}
	
	/// <summary>
	/// Same first-match lookup as GetCurrentEpisode, run over the away mission list.
	/// </summary>
	public AwayMissionInfo GetCurrentAwayMission (string code)
	{
		for(int  i = 0; i<MainDriver.GetSharedInstance().g_AllAwayMissions.Count;i++)
		{
			if(MainDriver.GetSharedInstance().g_AllAwayMissions[i].code.Equals(code))
			{
				return MainDriver.GetSharedInstance().g_AllAwayMissions[i];
			}
		} 
		return null;
	}
	
	/// <summary>
	/// Same first-match lookup as GetCurrentEpisode, run over the red alert list.
	/// </summary>
	public RedAlertInfo GetCurrentRedAlertInfo (string code)
	{
		for(int  i = 0; i<MainDriver.GetSharedInstance().g_AllRedAlerts.Count;i++)
		{
			if(MainDriver.GetSharedInstance().g_AllRedAlerts[i].code.Equals(code))
			{
				return MainDriver.GetSharedInstance().g_AllRedAlerts[i];
			}
		} 
		return null;
	}
	
	/// <summary>
	/// Only removes the EVENT_FIRST listener that the constructor added.
	/// </summary>
	public 			void Destroy ()
	{
		UnRegisterEvents();
	}
}
