// Stand-in for Stan's Assets' GPAchievement: one Google Play achievement and its progress.
/// <summary>
/// A Google Play achievement: its id and the steps done of the steps needed.
/// </summary>
public class GPAchievement
{
	public string id;
	public int currentSteps;
	public int totalSteps;
}
