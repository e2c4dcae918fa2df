using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An officer's entity (group oc110), after Avatar has written the saved values of an owned officer
/// into it ("Combat", "Diplomacy", "Engineering", "Science", "OfficerCurrentProcessTime",
/// "OfficerCurrentProcessType" (a boxed int), "trainingCode", "OfficerLocatonPointKey"). The
/// officer's look is a human (oc90) or alien (oc100) entity named by "avatarInfo". Keys read as
/// the code reads them elsewhere: "unlocktype", "associatedRoom" (present or not) and the "cost"
/// array whose first element holds the "cost" (recruit price) and "cheat" (VIP hire price) parts.
/// </summary>
public class OfficerInfo : AvatarInfo
{
	public AvatarInfo avatarInfo;
	public EAvatarGender gender;
	public string genderString;
	public string race;

	/// <summary>
	/// The rank code ("oc66" captain … "oc73" security) and the rank it names.
	/// </summary>
	public string officerClassCode;
	public EOfficerRank officerClass;
	public EOfficerUniformType officerUniformType;

	/// <summary>
	/// The oc89 key of the uniform generation the officer always wears, or null.
	/// </summary>
	public string officerGeneration;
	public List<OfficerTraits> officerTraits;

	public int Combat;
	public int Diplomacy;
	public int Engineering;
	public int Science;

	public Cost cost;
	public Cost cheat;
	public string unlockType;

	/// <summary>
	/// The room whose unlocking brings the officer, or null when the entity names none.
	/// </summary>
	public string associatedRoom;

	/// <summary>
	/// For a VIP trapped in a planet: the "oc7-…" sector and "oc29-…" system to explore, and the
	/// planet's name.
	/// </summary>
	public string associatedSector;
	public string associatedPlanet;
	public string plantName;
	public int startLevel;

	/// <summary>
	/// The officer's story (a code of the game data's "stories"), or null.
	/// </summary>
	public OfficerStoryInfo introductoryChallenge;

	/// <summary>
	/// The full "oc110-…" code of the VIP that comes with this one, or empty.
	/// </summary>
	public string linkedVip;
	public bool isPurchasable;
	public bool isCaptain;
	public string lockedVIPMessage;
	public string unlockedVIPMessage;

	/// <summary>
	/// What the officer is busy with (1 = training), since when (seconds, as text), the training
	/// and the grid point ("A,B") of the room it is in.
	/// </summary>
	public int currentProcessType;
	public string currentProcessTime;
	public string trainingCode;
	public string OfficerLocatonPointKey;

	public OfficerInfo(Hashtable data) : base(data)
	{
		string look = HashTableValues.GetText(data, "avatarInfo").Trim();
		if (look.StartsWith("oc100-"))
		{
			avatarInfo = new AvatarAlienInfo(HashTableRetrieval.GetHashTableFromStringCode(look));
		}
		else
		{
			avatarInfo = new AvatarHumanInfo(HashTableRetrieval.GetHashTableFromStringCode(look));
		}
		genderString = HashTableValues.GetText(data, "gender");
		gender = GetGender(genderString);
		race = HashTableValues.GetText(data, "race");

		officerClassCode = HashTableValues.GetText(data, "officerClassCode").Trim();
		officerClass = Avatar.GetRankByStringCode(officerClassCode);
		string uniformType = HashTableValues.GetText(data, "officerUniformType").Trim();
		officerUniformType = uniformType.Length > 0 ? (EOfficerUniformType)System.Enum.Parse(typeof(EOfficerUniformType), uniformType) : EOfficerUniformType.NONE;
		officerGeneration = data.ContainsKey("officerGeneration") ? data["officerGeneration"].ToString() : null;

		officerTraits = new List<OfficerTraits>();
		foreach (string trait in HashTableRetrieval.GetStringList(data, "officerTraits"))
		{
			officerTraits.Add(new OfficerTraits(HashTableRetrieval.GetHashTableFromStringCode(trait)));
		}

		Combat = HashTableRetrieval.GetInt(data, "Combat");
		Diplomacy = HashTableRetrieval.GetInt(data, "Diplomacy");
		Engineering = HashTableRetrieval.GetInt(data, "Engineering");
		Science = HashTableRetrieval.GetInt(data, "Science");

		cost = HashTableValues.GetCost(data, "cost");
		cheat = HashTableValues.GetCost(data, "cheat");
		unlockType = HashTableValues.GetText(data, "unlocktype");
		associatedRoom = data.ContainsKey("associatedRoom") ? data["associatedRoom"].ToString() : null;
		associatedSector = HashTableValues.GetText(data, "associatedSector");
		associatedPlanet = HashTableValues.GetText(data, "associatedPlanet");
		plantName = HashTableValues.GetText(data, "plantName");
		startLevel = HashTableRetrieval.GetInt(data, "startLevel");

		string story = HashTableValues.GetText(data, "introductoryChallenge").Trim();
		introductoryChallenge = story.Length > 0 ? new OfficerStoryInfo(MainDriver.GetSharedInstance().g_hashStories[story] as Hashtable) : null;
		linkedVip = HashTableValues.GetText(data, "linkedVip");
		isPurchasable = HashTableRetrieval.GetBool(data, "isPurchasable");
		isCaptain = HashTableRetrieval.GetBool(data, "isCaptain");
		lockedVIPMessage = HashTableValues.GetText(data, "lockedVIPMessage");
		unlockedVIPMessage = HashTableValues.GetText(data, "unlockedVIPMessage");

		currentProcessType = HashTableRetrieval.GetInt(data, "OfficerCurrentProcessType");
		currentProcessTime = data.ContainsKey("OfficerCurrentProcessTime") ? data["OfficerCurrentProcessTime"].ToString() : "0";
		trainingCode = HashTableValues.GetText(data, "trainingCode");
		OfficerLocatonPointKey = HashTableValues.GetText(data, "OfficerLocatonPointKey");
	}

	/// <summary>
	/// The skill an achievement's currency type counts: Combat, Diplomacy, Engineering or Science;
	/// 0 for any other currency.
	/// </summary>
	public int GetSkillForCurrencyType(Achievements.ACHIEVEMENT_CURRENCY_TYPE currencyType)
	{
		switch (currencyType)
		{
			case Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMBAT:
				return Combat;
			case Achievements.ACHIEVEMENT_CURRENCY_TYPE.DIPLOMACY:
				return Diplomacy;
			case Achievements.ACHIEVEMENT_CURRENCY_TYPE.ENGINEERING:
				return Engineering;
			case Achievements.ACHIEVEMENT_CURRENCY_TYPE.SCIENCE:
				return Science;
		}
		return 0;
	}
}
