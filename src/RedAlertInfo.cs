using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A red alert (group oc12): one challenge fought at once. Keys besides BaseTasks': "popupTitle",
/// "startDescription", "successDescription", "failureDescription", "failureCrewConsequence" (how
/// many free crew fall sick when it is lost), "challenge" (the challenge's "ocN-oM" code),
/// "difficulty", "scenarioType" (an "oc127-…"/"oc111-…" scenario code), "officers" and "aliens"
/// (who fights: rank codes or full codes) and the "cost" entry with its "cost" and "income" parts.
/// </summary>
public class RedAlertInfo : BaseTasks
{
	public string popupTitle;
	public string startDescription;
	public string successDescription;
	public string failureDescription;
	public int failureCrewConsequence;
	public ChallengeData challenge;
	public int difficulty;
	public BaseScenario scenarioType;
	public Cost cost;
	public Cost income;

	/// <summary>
	/// Who fights, as UpdateAvatarList last resolved them.
	/// </summary>
	public List<string> officers;
	public List<string> aliens;

	/// <summary>
	/// The system the alert was played in, set by the exploration map.
	/// </summary>
	public string quadrantCode;
	public string quadrantLabel;

	private List<string> m_pszOfficerCodes;
	private List<string> m_pszAlienCodes;

	public RedAlertInfo(Hashtable data) : base(data)
	{
		popupTitle = HashTableValues.GetText(data, "popupTitle");
		startDescription = HashTableValues.GetText(data, "startDescription");
		successDescription = HashTableValues.GetText(data, "successDescription");
		failureDescription = HashTableValues.GetText(data, "failureDescription");
		failureCrewConsequence = HashTableRetrieval.GetInt(data, "failureCrewConsequence");
		challenge = new ChallengeData(HashTableRetrieval.GetHashTableFromStringCode(HashTableValues.GetText(data, "challenge").Trim()));
		difficulty = HashTableRetrieval.GetInt(data, "difficulty");
		scenarioType = HashTableValues.GetScenario(HashTableValues.GetText(data, "scenarioType"));
		cost = HashTableValues.GetCost(data, "cost");
		income = HashTableValues.GetCost(data, "income");

		m_pszOfficerCodes = HashTableRetrieval.GetStringList(data, "officers");
		m_pszAlienCodes = HashTableRetrieval.GetStringList(data, "aliens");
		officers = new List<string>(m_pszOfficerCodes);
		aliens = new List<string>(m_pszAlienCodes);
	}

	/// <summary>
	/// Resolves who fights now: rank codes become the officers assigned at those ranks.
	/// </summary>
	public void UpdateAvatarList()
	{
		officers = GetCharacterCodes(m_pszOfficerCodes);
		aliens = GetCharacterCodes(m_pszAlienCodes);
	}
}
