using System.Collections;

/// <summary>
/// The rules of an energy challenge (diplomacy, engineering, medical, science; the ChallengeUI
/// screen): neutral cubes are collected and spent to fill a progress bar before the time runs out,
/// while the enemy adds damage that fills a damage bar. Keys besides BaseScenario's:
/// "progressIcons" (cubes one progress action costs, default 3), "progressPercentage" (percent
/// of the bar it fills, default 20), "repairIcons" (cubes one repair costs, default 2),
/// "repairValue" (damage segments it clears, default 2), "damageTime" (seconds between two hits,
/// default 6), "healthBarSize" (usable damage segments, 1 to 10, default 6) and
/// "totalChallengeTime" (the time limit in seconds, default 60).
/// </summary>
public class Scenarios_1_4_1 : BaseScenario
{
	public int progressIcons;
	public float progressPercentage;
	public int repairIcons;
	public int repairValue;
	public float damageTime;
	public int healthBarSize;

	/// <summary>
	/// The time limit in milliseconds, as the screen's clock formats it.
	/// </summary>
	public int totalChallengeTime;

	public Scenarios_1_4_1(Hashtable data) : base(data)
	{
		progressIcons = HashTableRetrieval.GetInt(data, "progressIcons", 3);
		progressPercentage = HashTableRetrieval.GetFloat(data, "progressPercentage", 20f);
		repairIcons = HashTableRetrieval.GetInt(data, "repairIcons", 2);
		repairValue = HashTableRetrieval.GetInt(data, "repairValue", 2);
		damageTime = HashTableRetrieval.GetFloat(data, "damageTime", 6f);
		healthBarSize = HashTableRetrieval.GetInt(data, "healthBarSize", 6);
		totalChallengeTime = (int)(HashTableRetrieval.GetFloat(data, "totalChallengeTime", 60f) * 1000);
	}
}
