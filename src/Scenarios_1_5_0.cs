using System.Collections;

/// <summary>
/// The rules of a combat challenge (space or character combat; the ChallengeUI2014 screen):
/// attack and defense cubes are collected, attacks bring the enemies' health down and heals bring
/// the officers' back up, while the enemies fire at the officers. Keys besides BaseScenario's:
/// "officersHealthPoints" (each officer's health, default 100), "enemiesHealthPoints" (each
/// enemy's, default 100), "timeIntervalForEnemyAttack" (seconds between two enemy shots, default
/// 5), "enemyAttackDamage" (health an enemy shot takes, default 10), "officerAttackDamage" (health
/// an officer's shot takes at attack level 1, default 10), "healValue" (health a heal gives back
/// at repair level 0, default 20) and "defaultThresholdDamageValue" (percent of an officer's
/// health the enemies can take in all, default 100; lower keeps the officers standing, as in the
/// opening mission).
/// </summary>
public class Scenarios_1_5_0 : BaseScenario
{
	public int officersHealthPoints;
	public int enemiesHealthPoints;
	public float timeIntervalForEnemyAttack;
	public int enemyAttackDamage;
	public int officerAttackDamage;
	public int healValue;
	public int defaultThresholdDamageValue;

	public Scenarios_1_5_0(Hashtable data) : base(data)
	{
		officersHealthPoints = HashTableRetrieval.GetInt(data, "officersHealthPoints", 100);
		enemiesHealthPoints = HashTableRetrieval.GetInt(data, "enemiesHealthPoints", 100);
		timeIntervalForEnemyAttack = HashTableRetrieval.GetFloat(data, "timeIntervalForEnemyAttack", 5f);
		enemyAttackDamage = HashTableRetrieval.GetInt(data, "enemyAttackDamage", 10);
		officerAttackDamage = HashTableRetrieval.GetInt(data, "officerAttackDamage", 10);
		healValue = HashTableRetrieval.GetInt(data, "healValue", 20);
		defaultThresholdDamageValue = HashTableRetrieval.GetInt(data, "defaultThresholdDamageValue", 100);
	}
}
