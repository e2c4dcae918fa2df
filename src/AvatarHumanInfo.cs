using System.Collections;

/// <summary>
/// An individual human's entity (group oc90), also the look of a human officer. Keys: "gender"
/// ("Male"/"Female"), "isCrew" (wears a crew body rather than an officer's) and "skinColor" (the
/// "oc55-oN" code of its colour).
/// </summary>
public class AvatarHumanInfo : AvatarInfo
{
	public EAvatarGender gender;
	public bool isCrew;
	public STColor skinColor;

	public AvatarHumanInfo(Hashtable data) : base(data)
	{
		gender = GetGender(HashTableValues.GetText(data, "gender"));
		isCrew = HashTableRetrieval.GetBool(data, "isCrew");
		skinColor = new STColor(HashTableRetrieval.GetHashTableFromStringCode(HashTableValues.GetText(data, "skinColor")));
	}
}
