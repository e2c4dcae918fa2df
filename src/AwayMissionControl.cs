/// <summary>
/// Holds at most one running away mission: starts it, stops it, hands it back and forwards the
/// frames to it.
/// </summary>
public class AwayMissionControl
{
	/** Self instance */
	private static AwayMissionControl m_Instance = null;

	private AwayMission m_AwayMission;

	/** The info of the away mission whose constructor runs (it may open the away team's screen) */
	private AwayMissionInfo m_StartingInfo;

	public AwayMissionControl()
	{
	}

	/**
	 *  Get shared instance of AwayMissionControl.
	 */
	public static AwayMissionControl SharedInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new AwayMissionControl();
		}
		return m_Instance;
	}

	/// <summary>
	/// From the exploration map: the system alone, no label, code or officer.
	/// </summary>
	public void StartAwayMission(AwayMissionInfo _Info, QuadrantSystemInfo _QuadrantSystem)
	{
		StartAwayMission(_Info, _QuadrantSystem, string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// A new away mission becomes the current one; one still current is replaced without being
	/// stopped. Its info is the current one from the start of its constructor.
	/// </summary>
	public void StartAwayMission(AwayMissionInfo _Info, QuadrantSystemInfo _QuadrantSystem, string _QuadrantLabel, string _QuadrantCode, string _OfficerName)
	{
		m_StartingInfo = _Info;
		m_AwayMission = new AwayMission(_Info, _QuadrantSystem, _QuadrantLabel, _QuadrantCode, _OfficerName);
		m_StartingInfo = null;
	}

	/// <summary>
	/// Takes the current away mission down, which announces its result. It stops being current
	/// first, so an episode may start its next away mission on that announcement. Outside an
	/// episode the mission's dilithium count is closed.
	/// </summary>
	public void StopAwayMission()
	{
		if (m_AwayMission == null)
		{
			return;
		}
		AwayMission awayMission = m_AwayMission;
		m_AwayMission = null;
		awayMission.Destroy();
		if (EpisodeControl.SharedInstance().GetCurrentEpisode() == null)
		{
			ChallengeControl.SharedInstance().setCurrentMissionCompleted();
		}
	}

	public void Update()
	{
		if (m_AwayMission != null)
		{
			m_AwayMission.Update();
		}
	}

	public AwayMission GetCurrentAwayMission()
	{
		return m_AwayMission;
	}

	/// <summary>
	/// The current away mission's data (the starting one's while it is built), or null when none
	/// runs.
	/// </summary>
	public AwayMissionInfo GetCurrentAwayMissionInfo()
	{
		if (m_StartingInfo != null)
		{
			return m_StartingInfo;
		}
		return m_AwayMission != null ? m_AwayMission.GetAwayMissionInfo() : null;
	}
}
