using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the officer stories under way (any number at once, one for each officer or VIP): starts
/// them, stops them and forwards the frames to them. The selected story is the one whose speed-up
/// the main menu offers.
/// </summary>
public class OfficerStoryControl
{
	/** Self instance */
	private static OfficerStoryControl m_Instance = null;

	public List<OfficerStory> m_pszOfficerStories;
	public OfficerStory m_SelectedOfficerStory;

	public OfficerStoryControl()
	{
		m_pszOfficerStories = new List<OfficerStory>();
	}

	/**
	 *  Get shared instance of OfficerStoryControl.
	 */
	public static OfficerStoryControl SharedInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new OfficerStoryControl();
		}
		return m_Instance;
	}

	/// <summary>
	/// A new story: its popup asks the player to engage.
	/// </summary>
	public void StartOfficerStory(OfficerStoryInfo _Info, QuadrantSystemInfo _QuadrantSystem, ExplorationMapMenuAction _ExplorationMap)
	{
		m_pszOfficerStories.Add(new OfficerStory(_Info, _QuadrantSystem, _ExplorationMap));
	}

	/// <summary>
	/// A story restored at the step its saved status names.
	/// </summary>
	public void StartOfficerStory(OfficerStoryInfo _Info, QuadrantSystemInfo _QuadrantSystem, ExplorationMapMenuAction _ExplorationMap, Hashtable _StoryStatus)
	{
		m_pszOfficerStories.Add(new OfficerStory(_Info, _QuadrantSystem, _ExplorationMap, _StoryStatus));
	}

	/// <summary>
	/// Takes the story off the list and down (a started story announces its completion).
	/// </summary>
	public void StopOfficerStory(OfficerStory _Story)
	{
		m_pszOfficerStories.Remove(_Story);
		if (m_SelectedOfficerStory == _Story)
		{
			m_SelectedOfficerStory = null;
		}
		_Story.Destroy();
	}

	/// <summary>
	/// Every story's frame; a story may stop itself meanwhile.
	/// </summary>
	public void Update()
	{
		List<OfficerStory> stories = new List<OfficerStory>(m_pszOfficerStories);
		for (int i = 0; i < stories.Count; i++)
		{
			if (m_pszOfficerStories.Contains(stories[i]))
			{
				stories[i].Update();
			}
		}
	}
}
