/// <summary>
/// The difficulty levels a challenge can be started with where no data names one. The level sets
/// the skill the officers are measured against (20 points a level).
/// </summary>
public class ChallengeOption
{
	/// <summary>
	/// The first (easiest) level, used by the opening mission's challenge.
	/// </summary>
	public const int CHALLENGEOPTION1 = 1;
}
