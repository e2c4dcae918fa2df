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

	/// Opens the service's achievements screen over the game; nothing is drawn here.
	public void ShowAchievementsUI()
	{
	}

	/// Adds steps to a loaded achievement, up to its total; an achievement not loaded is left alone.
	public void IncrementAchievementById(string achievementId, int numSteps)
	{
		GPAchievement achievement = GetAchievement(achievementId);
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && achievement != null)
		{
			achievement.currentSteps = System.Math.Min(achievement.totalSteps, achievement.currentSteps + numSteps);
		}
	}

	/// Forgets the account chosen for sign-in; signed out, none is chosen.
	public void clearDefaultAccount()
	{
	}
}
