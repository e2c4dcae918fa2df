using System.Collections;

/// <summary>
/// What every avatar's entity holds: its code (the entity key, e.g. "o1829"), the code of its group
/// (oc110 officers, oc24 crew, oc90 individual humans, oc100 aliens) and its name. The kinds of
/// avatar derive from it.
/// </summary>
public class AvatarInfo
{
	public string code;
	public string categoryCode;
	public string label;

	public AvatarInfo(Hashtable data)
	{
		code = HashTableValues.GetText(data, "code");
		categoryCode = HashTableValues.GetText(data, "categoryCode");
		label = HashTableValues.GetText(data, "label");
	}

	/// <summary>
	/// The gender a data text names: "Male" or "Female" (any case); anything else is NONE.
	/// </summary>
	protected static EAvatarGender GetGender(string gender)
	{
		switch (gender.Trim().ToLower())
		{
			case "male":
				return EAvatarGender.MALE;
			case "female":
				return EAvatarGender.FEMALE;
		}
		return EAvatarGender.NONE;
	}
}
