/*
 * Constructing an instance registers it with the shared EventHandler for EVENT_GENERATE_REWARD.
 * The handler keeps a reference in its listener list, so Destroy must be called to remove it;
 * until then the instance stays reachable and keeps receiving the event.
 */
using UnityEngine;

public class EpisodeManager :	IEventListener
{
	
	#region Public_Members
	#endregion
	
	#region Private_Members
	#endregion
	
	#region Public_Methods
	
	public EpisodeManager()
	{
		Init();
		RegisterEvents();
		
	}
	private void Init()
	{
	}
	
	public	void Destroy()
	{
		UnRegisterEvents();
	}
	
	public void Update () {
		
	}
	
	private void GetObjectsRequiredForEpisode(string episodeCode)
	{
	}
	#endregion
	#region Protected_Methods
	#endregion
	
	#region Private_Methods
	#endregion
	
	#region Event_Methods
	
	public void RegisterEvents(){
		EventHandler.SharedInstance().AddListener(EventId.EVENT_GENERATE_REWARD,this);
	}
	public void UnRegisterEvents(){
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GENERATE_REWARD,this);
	}
	
	public void	Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
			case EventId.EVENT_GENERATE_REWARD:
				
			break;
		}
	}
	#endregion

}
