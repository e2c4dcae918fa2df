using System.Collections;

/// <summary>
/// The rules of a challenge that every scenario shares: how its cubes come. A scenario is an
/// entity of oc111 (Scenarios_1_4_1) or oc127 (Scenarios_1_5_0). Keys: "cubeGenerationTime"
/// (seconds between two waves of cubes, default 2), "cubesPerGeneration" (cubes in a wave,
/// default 1) and "cubeLifeTime" (seconds a cube stays to be tapped, default 4). A missing table
/// gives the defaults.
/// </summary>
public class BaseScenario
{
	public float cubeGenerationTime;
	public int cubesPerGeneration;
	public float cubeLifeTime;

	public BaseScenario(Hashtable data)
	{
		cubeGenerationTime = HashTableRetrieval.GetFloat(data, "cubeGenerationTime", 2f);
		cubesPerGeneration = HashTableRetrieval.GetInt(data, "cubesPerGeneration", 1);
		cubeLifeTime = HashTableRetrieval.GetFloat(data, "cubeLifeTime", 4f);
	}
}
