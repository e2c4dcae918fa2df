using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An object of the asteroid minigame (group "oc103"). Built from an entity with the keys code,
/// objectType, pathType, the numbers hitPoint, speed and spawningRate (at least 1), and cost:
/// an array of rows { recurringIncome, thresholdPoint }, each a cost dict (what destroying the
/// object gives, and what letting it through takes).
/// </summary>
public class MiniGame
{
	/// <summary>
	/// One cost row of a minigame object.
	/// </summary>
	public class MiniGameCost
	{
		/// <summary>What the player gets each time the object is destroyed.</summary>
		public Cost recurringIncome;
		/// <summary>What the player loses when the object gets through.</summary>
		public Cost thresholdPoint;

		public MiniGameCost(Hashtable costRow)
		{
			recurringIncome = new Cost(costRow["recurringIncome"] as Hashtable);
			thresholdPoint = new Cost(costRow["thresholdPoint"] as Hashtable);
		}
	}

	public string code;
	public int hitPoint;
	public int speed;
	public string objectType;
	public string pathType;
	public int spawningRate;
	public List<MiniGameCost> miniGamecost;

	public MiniGame(Hashtable miniGameData)
	{
		code = HashTableRetrieval.GetString(miniGameData, "code");
		hitPoint = HashTableRetrieval.GetInt(miniGameData, "hitPoint");
		speed = HashTableRetrieval.GetInt(miniGameData, "speed");
		objectType = HashTableRetrieval.GetString(miniGameData, "objectType");
		pathType = HashTableRetrieval.GetString(miniGameData, "pathType");
		spawningRate = HashTableRetrieval.GetInt(miniGameData, "spawningRate");
		miniGamecost = new List<MiniGameCost>();
		foreach (object row in HashTableRetrieval.GetArray(miniGameData, "cost"))
		{
			miniGamecost.Add(new MiniGameCost(row as Hashtable));
		}
	}
}
