using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A training course of the training rooms (group oc14). Keys: "code", "label", "description",
/// "trainingtime" (seconds), the skill points it gives ("Combat", "diplomacy", "science",
/// "engineering"), "premiumbonus" and "premiumbonusdescription" (what a won training challenge
/// adds), "cost" (an array of rows, each with "level_id" and a "cost" dict) and
/// "alternativeChallenge" (the "ocN-oM" codes of the challenges one of which a training plays).
/// </summary>
public class OfficerTrainingInfo
{
	public string code;
	public string label;
	public string description;
	public string trainingtime;
	public int Combat;
	public int diplomacy;
	public int science;
	public int engineering;
	public int premiumbonus;
	public string premiumbonusdescription;
	public List<OfficerTrainingCost> Costlist;
	public List<string> alternativeChallenge;

	/// <summary>
	/// The empty training UIController hands out for an unknown code: no code, no gain, no cost.
	/// </summary>
	public OfficerTrainingInfo() : this(new Hashtable())
	{
	}

	public OfficerTrainingInfo(Hashtable data)
	{
		code = HashTableValues.GetText(data, "code");
		label = HashTableValues.GetText(data, "label");
		description = HashTableValues.GetText(data, "description");
		trainingtime = HashTableValues.GetText(data, "trainingtime");
		Combat = HashTableRetrieval.GetInt(data, "Combat");
		diplomacy = HashTableRetrieval.GetInt(data, "diplomacy");
		science = HashTableRetrieval.GetInt(data, "science");
		engineering = HashTableRetrieval.GetInt(data, "engineering");
		premiumbonus = HashTableRetrieval.GetInt(data, "premiumbonus");
		premiumbonusdescription = HashTableValues.GetText(data, "premiumbonusdescription");

		Costlist = new List<OfficerTrainingCost>();
		ArrayList rows = data != null ? data["cost"] as ArrayList : null;
		if (rows != null)
		{
			foreach (Hashtable row in rows)
			{
				Costlist.Add(new OfficerTrainingCost(row));
			}
		}
		alternativeChallenge = HashTableRetrieval.GetStringList(data, "alternativeChallenge");
	}
}
