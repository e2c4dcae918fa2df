using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An episode (group oc11): steps played in order, then a reward. Keys besides BaseTasks':
/// "popupTitle", "startDescription", "successDescription", "failureDescription", "captainsLog",
/// "captainsLogCharacter" (who reads the log: a rank code or a full "ocN-oM" code; the captain when
/// missing), "behaviour" (the steps, see below), "difficulty" and "scenarioType" (one entry per
/// step: a number and an "oc127-…"/"oc111-…" scenario code, empty for steps that are no
/// challenge), "officers" and "aliens" (who plays the challenges: rank codes or full codes),
/// "officerReward" (an "oc110-…" officer given on success, or empty) and the "cost" entry with its
/// "cost" and "income" parts.
/// A step is written "ocN-oM" for a challenge, "oc13-oM" for an away mission, and "ocN-oM-S" for a
/// story: the entity "ocN-oM" names the story file and S the story in it.
/// </summary>
public class EpisodesInfo : BaseTasks
{
	public string popupTitle;
	public string startDescription;
	public string successDescription;
	public string failureDescription;
	public string captainsLog;
	public List<BaseEpisodeBehaviour> behaviour;
	public List<string> behaviourStrings;
	public List<int> difficulty;
	public List<BaseScenario> scenarioType;
	public string officerReward;
	public Cost cost;
	public Cost income;

	/// <summary>
	/// The system the episode was played in, set by the exploration map.
	/// </summary>
	public string quadrantCode;
	public string quadrantLabel;

	private string m_strCaptainsLogCharacter;
	private Avatar m_CaptainsLogCharacter;
	private List<string> m_pszOfficers;
	private List<string> m_pszAliens;

	public EpisodesInfo(Hashtable data) : base(data)
	{
		popupTitle = HashTableValues.GetText(data, "popupTitle");
		startDescription = HashTableValues.GetText(data, "startDescription");
		successDescription = HashTableValues.GetText(data, "successDescription");
		failureDescription = HashTableValues.GetText(data, "failureDescription");
		captainsLog = HashTableValues.GetText(data, "captainsLog");
		m_strCaptainsLogCharacter = HashTableValues.GetText(data, "captainsLogCharacter").Trim();
		if (m_strCaptainsLogCharacter.Length == 0)
		{
			m_strCaptainsLogCharacter = "oc66";
		}

		behaviourStrings = HashTableRetrieval.GetStringList(data, "behaviour");
		behaviour = new List<BaseEpisodeBehaviour>();
		foreach (string step in behaviourStrings)
		{
			string[] parts = step.Split('-');
			Hashtable entity = HashTableRetrieval.GetHashTableFromStringCode(parts[0] + "-" + parts[1]);
			if (parts[0] == "oc13")
			{
				behaviour.Add(new AwayMissionInfo(entity));
			}
			else if (parts.Length > 2)
			{
				behaviour.Add(new StoryInfo(entity));
			}
			else
			{
				behaviour.Add(new ChallengeData(entity));
			}
		}

		difficulty = new List<int>();
		foreach (string level in HashTableValues.GetListByPosition(data, "difficulty"))
		{
			difficulty.Add(HashTableRetrieval.ToInt(level));
		}
		scenarioType = new List<BaseScenario>();
		foreach (string scenario in HashTableValues.GetListByPosition(data, "scenarioType"))
		{
			scenarioType.Add(HashTableValues.GetScenario(scenario));
		}

		m_pszOfficers = HashTableRetrieval.GetStringList(data, "officers");
		m_pszAliens = HashTableRetrieval.GetStringList(data, "aliens");
		officerReward = HashTableValues.GetText(data, "officerReward");
		cost = HashTableValues.GetCost(data, "cost");
		income = HashTableValues.GetCost(data, "income");
	}

	/// <summary>
	/// The avatar shown with the captain's log, found (or made) when first asked for. The episode
	/// destroys and clears one it made (an alien or individual) once the log is read.
	/// </summary>
	public Avatar captainsLogCharacter
	{
		get
		{
			if (m_CaptainsLogCharacter == null)
			{
				m_CaptainsLogCharacter = GetAvatar(m_strCaptainsLogCharacter);
			}
			return m_CaptainsLogCharacter;
		}
		set
		{
			m_CaptainsLogCharacter = value;
		}
	}

	/// <summary>
	/// The characters of the episode's challenges and stories for this run: its officers (rank
	/// codes become the officers now assigned) followed by its aliens. An officer kept as the log's
	/// reader from an earlier run is looked up again too.
	/// </summary>
	public List<string> UpdateOfficers()
	{
		if (m_CaptainsLogCharacter != null && (m_CaptainsLogCharacter.GetAvatarRole() == EAvatarRole.OFFICER || m_CaptainsLogCharacter.GetAvatarRole() == EAvatarRole.CREW))
		{
			m_CaptainsLogCharacter = null;
		}
		List<string> characters = GetCharacterCodes(m_pszOfficers);
		characters.AddRange(GetCharacterCodes(m_pszAliens));
		return characters;
	}

	/// <summary>
	/// A rank code gives the officer assigned at that rank (a crew member for "oc24"); a full code
	/// gives the avatar of that code, made if there is none yet.
	/// </summary>
	private static Avatar GetAvatar(string code)
	{
		if (!code.Contains("-"))
		{
			EOfficerRank rank = Avatar.GetRankByStringCode(code);
			if (rank == EOfficerRank.crew)
			{
				return CharacterControl.SharedInstance().GetTempCrew(EAvatarGender.MALE);
			}
			return Avatar.GetAssignedOfficerAtRank(rank);
		}
		Avatar avatar = Avatar.GetAvatarByOfficerCode(code);
		return avatar != null ? avatar : CharacterControl.SharedInstance().InitAvatar(code, true);
	}
}
