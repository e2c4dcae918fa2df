// Stand-in for Stan's Assets' GooglePlayManager: the player's Google Play achievements; signed out, none are loaded.
using System.Collections.Generic;

/// <summary>
/// The Google Play games data loaded for the signed-in player. No one is signed in, so the
/// achievements stay empty.
/// </summary>
public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	private readonly Dictionary<string, GPAchievement> m_achievements = new Dictionary<string, GPAchievement>();

	/// The loaded achievements, by id.
	public Dictionary<string, GPAchievement> achievements
	{
		get { return m_achievements; }
	}

	/// The loaded achievement with this id, or null.
	public GPAchievement GetAchievement(string achievementId)
	{
		GPAchievement achievement;
		return achievementId != null && m_achievements.TryGetValue(achievementId, out achievement) ? achievement : null;
	}
}
