using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A star system of a sector (group oc29). Keys: "code", "categoryCode", "label", "grid" ("x,y":
/// its place on the sector page), "explorationDescription", "explorationDuration" (seconds a probe
/// takes), "tasks" (its tasks in order: "oc11-…" episodes, "oc12-…" red alerts, "oc13-…" away
/// missions, "oc105-…" missions, and officer story codes such as "s12" from the game data's
/// "stories"), "unlockedvip" (the "oc110-…" VIPs its completion frees) and the "cost" entry with
/// its "cost" (of the probe) and "income" (the reward when a VIP is freed) parts.
/// </summary>
public class QuadrantSystemInfo
{
	public string code;
	public string categoryCode;
	public string label;
	public Vector2 grid;
	public string explorationDescription;
	public int explorationDuration;
	public List<BaseTasks> tasks;
	public string[] unlockedvip;
	public Cost cost;
	public Cost reward;

	public QuadrantSystemInfo(Hashtable data)
	{
		code = HashTableValues.GetText(data, "code");
		categoryCode = HashTableValues.GetText(data, "categoryCode");
		label = HashTableValues.GetText(data, "label");
		Vector3 place = HashTableValues.GetVector(data, "grid");
		grid = new Vector2(place.x, place.y);
		explorationDescription = HashTableValues.GetText(data, "explorationDescription");
		explorationDuration = HashTableRetrieval.GetInt(data, "explorationDuration");
		unlockedvip = HashTableRetrieval.GetStringList(data, "unlockedvip").ToArray();
		cost = HashTableValues.GetCost(data, "cost");
		reward = HashTableValues.GetCost(data, "income");

		tasks = new List<BaseTasks>();
		foreach (string task in HashTableRetrieval.GetStringList(data, "tasks"))
		{
			if (!task.Contains("-"))
			{
				tasks.Add(new OfficerStoryInfo(MainDriver.GetSharedInstance().g_hashStories[task] as Hashtable));
				continue;
			}
			Hashtable entity = HashTableRetrieval.GetHashTableFromStringCode(task);
			switch (task.Split('-')[0])
			{
				case "oc11":
					tasks.Add(new EpisodesInfo(entity));
					break;
				case "oc12":
					tasks.Add(new RedAlertInfo(entity));
					break;
				case "oc13":
					tasks.Add(new AwayMissionInfo(entity));
					break;
				case "oc105":
					tasks.Add(new MissionInfo(entity));
					break;
			}
		}
	}
}
