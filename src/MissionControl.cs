/*
 * Keeps one lazily created list of running missions. Starting a mission first clears the
 * new-mission hint, then builds a Mission from the info, quadrant system and map action (plus an
 * optional Hashtable) and appends it. Stopping removes it from the list and then calls its
 * Destroy.
 */
using System.Collections;
using System.Collections.Generic;
public class MissionControl
{

	private static MissionControl m_Instance;
	
	public List<Mission> m_pszMissionList = new List<Mission>();
	

	#region Mission System
	
	public MissionControl()
	{		
		
	}
		
	/// <summary>
	/// The first call creates the instance, and every later call returns that same object.
	/// </summary>
	public static MissionControl SharedInstance()
    {
		if (m_Instance == null)
		{
			m_Instance = new MissionControl();
			
		}
		
		return m_Instance;
	}
	
	public void StartMission(MissionInfo _Info, QuadrantSystemInfo _QuadrantSystem, ExplorationMapMenuAction _explorationMap)
	{
        HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.NEW_MISSION);

		Mission _newMission = new Mission (_Info, _QuadrantSystem, _explorationMap);
		
		
		if (_newMission != null)
		{
			m_pszMissionList.Add(_newMission);
		}
	}
	
    public void StartMission(MissionInfo _Info, QuadrantSystemInfo _QuadrantSystem, ExplorationMapMenuAction _explorationMap, Hashtable data)
    {
        HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.NEW_MISSION);

        Mission _newMission = new Mission(_Info, _QuadrantSystem, _explorationMap, data);


        if (_newMission != null)
        {
            m_pszMissionList.Add(_newMission);
        }
    }

	public void StopMission(Mission _mission)
	{
		// The mission leaves the list before Destroy runs. A mission that was never in the list is
		// still destroyed.
		m_pszMissionList.Remove(_mission);
        _mission.Destroy();		
	}
	
	#endregion	
};
