using UnityEngine;

/// <summary>
/// This Class holds the Related Id's & Data related to Starship Avtar's
/// </summary>
public class Avtar : IEventListener
{
	#region MemberIndex Of Utilities
	/// <summary>
	/// Column indices into a per-avatar data row; AVTAR_MAX is the column count, so a new column
	/// goes before it and AVTAR_MAX moves up by one.
	/// </summary>
	public const int AVTAR_ID 			= 0;
	public const int AVTAR_TYPE 		= 1;
	public const int AVTAR_STATE 		= 2;
	public const int AVTAR_ACTIONSTATE 	= 3;
	public const int AVTAR_CATEGORY 	= 4;
	public const int AVTAR_SKILLS 		= 5;
	public const int AVTAR_GENDER 		= 6;
	public const int AVTAR_SUBGENDER 	= 7;
	public const int AVTAR_NAME 		= 8;		
	public const int AVTAR_MAX 			= 9;
	#endregion
	
	/// <summary>
	/// Disclosure of Avtar Categories 
	/// </summary>
	public enum AvtarCategory
	{
		/// <summary>
		/// INVALID is -1 so that NONE takes 0 and the real categories start at 1.
		/// </summary>
		INVALID = -1,
		NONE,
		ACTIVE,
		RESERVE,
		SICK,
		RECRUITS,
	};	
	
	/// <summary>
	/// Disclosure of Avtar Types 
	/// </summary>
	public enum AvtarType
	{
		/// <summary>
		/// Same layout as the categories: INVALID is -1, NONE is 0, real types from 1.
		/// </summary>
		INVALID = -1,
		
		NONE,
		OFFICER,
		HELMSMAN,
		MEDICAL,
		ENGINEER,
		COUNSLER		
	};		
	
	public enum AvtarSkills
	{
		INVALID = -1,
		
		NONE,
		DIPLOMACY,
		SCIENCE,
		COMBACT,
		ENGINEERING		
	};	
	
	/// <summary>
	/// Disclosure of Avtar SubTypes 
	/// </summary>
	public enum AvtarSubType
	{
		INVALID = -1,
		
		NONE,
		FIRST,
		CHIEF,
		COMM,
		SECURITY
	};		

	/// <summary>
	/// Disclosure of Avtar Actions 
	/// </summary>
	private enum AvtarState
	{		
		/// <summary>
		/// IDLE is pinned to 0, so SPAWN is 1 and each later state counts up from there; reordering
		/// shifts every value after it.
		/// </summary>
		INVALID = -1,
		
		IDLE = 0,
		
		SPAWN,			
		
		WALK_1, WALK_2,
		
		WORK_1, WORK_2,
		
		SIT_1, SIT_2, TALK_1, TALK_2,
		
		SHAKEHAND_1, SHAKEHAND_2,
		
		THINK_1, THINK_2,
		
		DEAD_1, DEAD_2,
		
		SLEEP_1, SLEEP_2,
		
		FIRE,
		
		KNEEL_DOWN,
		
		JUMP
	};	

	/// <summary>
	/// Disclosure of Activity State 
	/// </summary>
	public enum AvtarActionState
	{
		INVALID = -1,
		
		NONE,
		PATH_FINDING,
		ASSIGNED,
		UNASSIGNED,
		SICK
	};			

	// Officer Gender Information
	public enum AvtarGender
	{	
		MALE, 
		
		FEMALE
	};
	
	public enum AvtarSubGender
	{
		HUMAN,
		ANDORIAN,
		VULCAN
	};	
	
	//Private unity GameObject Pointer.	
	private GameObject m_pGameObjectPtr = null;
	/// <summary>
	/// Three slots, each starting as an empty string rather than null.
	/// </summary>
	public string[] avtarNamesWithType = new string[]{string.Empty,string.Empty,string.Empty};
	
	public Avtar ()
	{
	
	}
	
	/// <summary>
	/// Register Events
	/// </summary>
	public void RegisterEvents ()
	{	
	}
	
	/// <summary>
	/// Unregister Events
	/// </summary>
	public void UnRegisterEvents ()
	{
	}
	
	/// <summary>
	/// Raises the event_ handler_ callback event.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='data'>
	/// Data.
	/// </param>
	public void Event_Handler_Callback (EventId type,object data)
	{
		// Every handled event currently falls through to break, so no event changes any state
		// here.
		switch (type)
		{	
			case EventId.EVENT_FIRST:
			{
				break;
			}
			case EventId.EVENT_TOUCH_MOVING:
			{
				break;
			}
			case EventId.EVENT_TOUCH_END:
			{
				break;
			}			
		}
	}
	
}
